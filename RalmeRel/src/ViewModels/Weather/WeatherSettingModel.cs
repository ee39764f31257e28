using RalmeRel.Common;

namespace RalmeRel.ViewModels.Weather
{
    /// <summary>
    /// When the weather is updated: the hours of the day it begins and ends, and the two split
    /// times in hours. Each change is saved in isolated storage.
    /// </summary>
    public class WeatherSettingModel : NotifyObject
    {
        private const string FileName = "WeatherSetting.json";

        private static WeatherSettingModel instance;
        private int updateBegin = 7;
        private int updateEnd = 22;
        private decimal updateSplit1 = 8.0m;
        private decimal updateSplit2 = 18.0m;

        public static WeatherSettingModel Instance
        {
            get { return instance ?? (instance = Storage.Load<WeatherSettingModel>(FileName) ?? new WeatherSettingModel()); }
        }

        public int UpdateBegin
        {
            get { return updateBegin; }
            set { updateBegin = value; Changed("UpdateBegin"); }
        }

        public int UpdateEnd
        {
            get { return updateEnd; }
            set { updateEnd = value; Changed("UpdateEnd"); }
        }

        public decimal UpdateSplit1
        {
            get { return updateSplit1; }
            set { updateSplit1 = value; Changed("UpdateSplit1"); }
        }

        public decimal UpdateSplit2
        {
            get { return updateSplit2; }
            set { updateSplit2 = value; Changed("UpdateSplit2"); }
        }

        private void Changed(string propertyName)
        {
            OnPropertyChanged(propertyName);
            // Loading sets the values too, before this is the instance.
            if (instance == this)
            {
                Storage.Save(FileName, this);
            }
        }
    }
}
