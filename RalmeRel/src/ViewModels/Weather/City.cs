using Newtonsoft.Json;
using RalmeRel.Common;

namespace RalmeRel.ViewModels.Weather
{
    /// <summary>
    /// A city the user manages: Index is its place in the managed list, IsShow whether the main
    /// page shows it.
    /// </summary>
    public class City : NotifyObject
    {
        private string code;
        private string name;
        private bool isGeo;
        private int index;
        private bool isShow;
        private string secondaryTitle;
        private double opacity = 1;

        public string Code
        {
            get { return code; }
            set { code = value; OnPropertyChanged("Code"); }
        }

        public string Name
        {
            get { return name; }
            set { name = value; OnPropertyChanged("Name"); }
        }

        public bool IsGeo
        {
            get { return isGeo; }
            set { isGeo = value; OnPropertyChanged("IsGeo"); }
        }

        public int Index
        {
            get { return index; }
            set { index = value; OnPropertyChanged("Index"); }
        }

        public bool IsShow
        {
            get { return isShow; }
            set { isShow = value; OnPropertyChanged("IsShow"); }
        }

        /// <summary>
        /// The province, as "[广东]".
        /// </summary>
        public string SecondaryTitle
        {
            get { return secondaryTitle; }
            set { secondaryTitle = value; OnPropertyChanged("SecondaryTitle"); }
        }

        /// <summary>
        /// 0 while the city's row is dragged in the managed list.
        /// </summary>
        [JsonIgnore]
        public double Opacity
        {
            get { return opacity; }
            set { opacity = value; OnPropertyChanged("Opacity"); }
        }
    }
}
