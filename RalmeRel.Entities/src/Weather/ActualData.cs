/*
 * Plain string-field containers, each reached through a one-field wrapper: WeatherIndexRec holds a
 * WeatherIndexRecChild in tqzs, and ActualWeatherData holds an ActualData in tqsk.
 */
namespace RalmeRel.Entities.Weather
{
    /// <summary>
    /// 天气指数详细信息
    /// </summary>
    public class WeatherIndexRecChild
    {
        /// <summary>
        /// des and hint each come in 24, 48 and 72 variants, paired by suffix.
        /// </summary>
        public string des_24;
        public string des_48;
        public string des_72;
        public string hint_24;
        public string hint_48;
        public string hint_72;
    }

    /// <summary>
    /// 天气指数信息
    /// </summary>
    public class WeatherIndexRec
    {
        public WeatherIndexRecChild tqzs;
    }

    /// <summary>
    /// 当前天气描述和数据
    /// </summary>
    public class ActualData
    {
        /// <summary>
        /// Every value, temp and time included, is kept as text.
        /// </summary>
        public string alarm;
        public string areaID;
        public string cityName;
        public string date;
        public string fl;
        public string fx;
        public string img;
        public string sd;
        public string temp;
        public string tempF;
        public string time;
        public string weather;
    }

    /// <summary>
    /// 天气实况数据
    /// </summary>
    public class ActualWeatherData
    {
        public ActualData tqsk;
    }
}
