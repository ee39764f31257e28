/*
 * Maps rows of the weather_area table to Area objects and ties them into the IArea hierarchy. Each
 * setter raises PropertyChanging and then PropertyChanged, both naming the property, and only when
 * the new string differs from the stored one. The two IArea members are implemented explicitly, so
 * they are reachable only through an IArea reference. Each access asks
 * AreaProviderFactory.Provider afresh rather than caching a result.
 */
using System.Collections.Generic;
using Microsoft.Phone.Data.Linq.Mapping;
using System.Data.Linq.Mapping;
using System.ComponentModel;
using System.Data.Linq;

namespace RalmeRel.Entities.Area
{
    [Table(Name ="weather_area")]
    public class Area:INotifyPropertyChanged, INotifyPropertyChanging,IArea
    {
        private string code;
        [Column(Name="areacode")]
        public string Code
        {
            get{ return code;}
            set
            {
                if (code != value)
                {
                    this.OnPropertyChanging("Code");
                    code = value;
                    this.OnPropertyChanged("Code");
                }
            }
        }

        private string name;
        [Column(Name="areaname")]
        public string Name
        {
            get { return name; }
            set
            {
                if (name != value)
                {
                    this.OnPropertyChanging("Name");
                    name = value;
                    this.OnPropertyChanged("Name");
                }
            }
        }

        /// <summary>
        /// Uses the same provcode column name that Province maps as its primary key.
        /// </summary>
        private string provinceCode;
        [Column(Name = "provcode")]
        public string ProvinceCode
        {
            get { return provinceCode; }
            set
            {
                if (provinceCode != value)
                {
                    this.OnPropertyChanging("ProvinceCode");
                    provinceCode = value;
                    this.OnPropertyChanged("ProvinceCode");
                }
            }
        }

        private string pinyin;
        [Column(Name="pinyin")]
        public string Pinyin
        {
            get { return pinyin; }
            set
            {
                if (pinyin != value)
                {
                    this.OnPropertyChanging("Pinyin");
                    pinyin = value;
                    this.OnPropertyChanged("Pinyin");
                }
            }
        }

        private string py;
        [Column(Name="py")]
        public string Py
        {
            get { return py; }
            set
            {
                if (py != value)
                {
                    this.OnPropertyChanging("Py");
                    py = value;
                    this.OnPropertyChanged("Py");
                }
            }
        }

        /// <summary>
        /// Unlike Advice, both notifications carry the property name, so a listener can tell which
        /// value is changing.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if ((this.PropertyChanged != null))
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        protected virtual void OnPropertyChanging(string propertyName)
        {
            if ((this.PropertyChanging != null))
            {
                PropertyChanging(this, new PropertyChangingEventArgs(propertyName));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// 获得父地区的列表。
        /// </summary>
        IEnumerable<IArea> IArea.AreaPath
        {
            // Delegates to the provider's GetAreaPath with this area. The result depends on
            // whatever provider is installed when the property is read.
            get
            {
                return AreaProviderFactory.Provider.GetAreaPath(this);
            }
        }

        /// <summary>
        /// 返回下级地区
        /// </summary>
        IEnumerable<IArea> IArea.Children
        {
            // Children of an area come from the provider's GetCities, which receives this Area as
            // the parent.
            get
            {
                return AreaProviderFactory.Provider.GetCities(this);
            }
        }

        public event PropertyChangingEventHandler PropertyChanging;
    }    
}
