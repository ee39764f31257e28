/*
 * Maps rows of the weather_prov table to Province objects, keyed by provcode. Setters raise
 * PropertyChanging and PropertyChanged, each with the property name, only when the new value
 * differs. Through IArea, a province's path and its children are fetched from
 * AreaProviderFactory.Provider on every access. The children come via GetAreas, in the same way
 * that Area's children come via GetCities.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using Microsoft.Phone.Data.Linq.Mapping;

namespace RalmeRel.Entities.Area
{
    [Table(Name = "weather_prov")]
    public class Province:INotifyPropertyChanged, INotifyPropertyChanging,IArea
    {
        private string _Code;

        /// <summary>
        /// 省份代码
        /// </summary>
        [Column(Name = "provcode",IsPrimaryKey=true)]
        public string Code
        {
            get { return _Code; }
            set
            {
                if (_Code != value)
                {
                    this.OnPropertyChanging("Code");
                    _Code = value;
                    this.OnPropertyChanged("Code");
                }
            }
        }

        private string _Name;

        /// <summary>
        /// 省份名称
        /// </summary>
        [Column(Name = "provname")]
        public string Name
        {
            get { return _Name; }
            set
            {
                if (_Name != value)
                {
                    this.OnPropertyChanging("Name");
                    _Name = value;
                    this.OnPropertyChanged("Name");
                }
            }
        }

        private string _Pinyin;

        /// <summary>
        /// 拼音
        /// </summary>
        [Column(Name = "pinyin")]
        public string Pinyin
        {
            get { return _Pinyin; }
            set
            {
                if (_Pinyin != value)
                {
                    this.OnPropertyChanging("Pinyin");
                    _Pinyin = value;
                    this.OnPropertyChanged("Pinyin");
                }
            }
        }

        private string _Py;

        /// <summary>
        /// 拼音首写
        /// </summary>
        [Column(Name = "py")]
        public string Py
        {
            get { return _Py; }
            set
            {
                if (_Py != value)
                {
                    this.OnPropertyChanging("Py");
                    _Py = value;
                    this.OnPropertyChanged("Py");
                }
            }
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            if ((this.PropertyChanged != null))
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        protected virtual void OnPropertyChanging(string propertyName)
        {
            if ((this.PropertyChanging != null))
            {
                this.PropertyChanging(this, new PropertyChangingEventArgs(propertyName));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        IEnumerable<IArea> IArea.AreaPath
        {
            get
            {
                // The path is built by GetProvincePath, the province counterpart of GetAreaPath
                // and GetCityPath.
                return AreaProviderFactory.Provider.GetProvincePath(this);
            }
        }

        IEnumerable<IArea> IArea.Children
        {
            get
            {
                // Provinces list their children through GetAreas. Where those results are Area
                // objects, their own Children continue down through GetCities.
                return AreaProviderFactory.Provider.GetAreas(this);
            }
        }

        public event PropertyChangingEventHandler PropertyChanging;
    }
}
