/*
 * Maps rows of the weather_city table to City objects within the IArea hierarchy. Four indexes are
 * declared for the Windows Phone local database: single-column ones on Py, Name and Pinyin, and a
 * combined one on Name, Pinyin and Py. Setters raise PropertyChanging and PropertyChanged with the
 * property name only when the value actually changes. Unlike Area and Province, a City reports no
 * children.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using Microsoft.Phone.Data.Linq.Mapping;

namespace RalmeRel.Entities.Area
{
    [IndexAttribute(Name = "city_py", Columns = "Py")]
    [IndexAttribute(Name = "city_name", Columns = "Name")]
    [IndexAttribute(Name = "city_search", Columns = "Name,Pinyin,Py")]
    [IndexAttribute(Name = "city_pinyin", Columns = "Pinyin")]
    [Table(Name = "weather_city")]
    public class City:INotifyPropertyChanged, INotifyPropertyChanging,IArea
    {
        private string code;

        [Column(Name = "citycode")]
        public string Code
        {
            get
            {
                return code;
            }
            set
            {
                // String comparison is by content, so setting null over null, or equal text over
                // equal text, raises no events.
                if (code != value)
                {
                    this.OnPropertyChanging("Code");
                    code = value;
                    this.OnPropertyChanged("Code");
                }
            }
        }

        private string name;

        [Column(Name="cityname")]
        public string Name
        {
            get
            {
                return name;
            }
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
        /// Stores a value of the same areacode column that Area maps to its Code.
        /// </summary>
        private string areaCode;

        [Column(Name="areacode")]
        public string AreaCode
        {
            get
            {
                return areaCode;
            }
            set
            {
                if (areaCode != value)
                {
                    this.OnPropertyChanging("AreaCode");
                    areaCode = value;
                    this.OnPropertyChanged("AreaCode");
                }
            }
        }

        private string pinyin;

        [Column(Name="pinyin")]
        public string Pinyin
        {
            get
            {
                return pinyin;
            }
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
            get
            {
                return py;
            }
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
        /// City keeps a provincename column as text, whereas Area links upward through a provcode
        /// value.
        /// </summary>
        private string provinceName;

        [Column(Name="provincename")]
        public string ProvinceName
        {
            get
            {
                return provinceName;
            }
            set
            {
                if (provinceName != value)
                {
                    this.OnPropertyChanging("ProvinceName");
                    provinceName = value;
                    this.OnPropertyChanged("ProvinceName");
                }
            }
        }

        /// <summary>
        /// Each notification builds fresh arguments that name the property, so a listener can tell
        /// a Code change from a Name change.
        /// </summary>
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
                // The path for a city comes from GetCityPath, a different provider method from the
                // ones Area and Province use.
                return AreaProviderFactory.Provider.GetCityPath(this);
            }
        }

        IEnumerable<IArea> IArea.Children
        {
            get
            {
                // Returns null rather than an empty sequence. Code walking the tree through
                // IArea.Children must test for null before enumerating a city's children.
                return null;
            }
        }

        public event PropertyChangingEventHandler PropertyChanging;
    }
}
