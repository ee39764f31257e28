/*
 * Holds one weather result as plain public fields with no behaviour. WeatherResult groups four
 * parts, and each part is a flat class whose values are all strings, so any numeric use needs
 * parsing by the caller. Every field starts null and is filled only by whatever code assigns it.
 */
namespace RalmeRel.Entities.InternalWeather
{
    /// <summary>
    /// 天气实时情况总类。
    /// 目前包括：天气基础信息，指数信息，实时信息，预警信息。
    /// </summary>
    public class WeatherResult
    {
        /// <summary>
        /// 天气基础信息总结
        /// </summary>
        public WeatherInfo weatherinfo;
        /// <summary>
        /// now, tqzs and tqyj hold the NowInfo, WeatherIndex and Alarm parts; any of them stays
        /// null when not assigned.
        /// </summary>
        public NowInfo now;
        public WeatherIndex tqzs;
        public Alarm tqyj;
    }

    /// <summary>
    /// 天气信息类，包括基本的天气气温，湿度，2天内的预报等等
    /// </summary>
    public class WeatherInfo
    {
        public string city;
        public string city_en;
        public string date_y;
        public string date;
        public string week;
        public string fchh;
        public string cityid;
        /// <summary>
        /// Numbered fields form per-slot series. temp, tempF, weather and wind run from 1 to 6,
        /// while img and img_title run from 1 to 12, and a slot's values are matched by their
        /// shared suffix.
        /// </summary>
        public string temp1;
        public string tempF1;
        public string weather1;
        public string img_title1;
        public string wind1;
        public string temp2;
        public string temp3;
        public string temp4;
        public string temp5;
        public string temp6;
        public string tempF2;
        public string tempF3;
        public string tempF4;
        public string tempF5;
        public string tempF6;
        public string weather2;
        public string weather3;
        public string weather4;
        public string weather5;
        public string weather6;
        public string img_title2;
        public string img_title3;
        public string img_title4;
        public string img_title5;
        public string img_title6;
        public string img_title7;
        public string img_title8;
        public string img_title9;
        public string img_title10;
        public string img_title11;
        public string img_title12;
        public string img1;
        public string img2;
        public string img3;
        public string img4;
        public string img5;
        public string img6;
        public string img7;
        public string img8;
        public string img9;
        public string img10;
        public string img11;
        public string img12;
        public string wind2;
        public string wind3;
        public string wind4;
        public string wind5;
        public string wind6;
        public string index_uv;
    }

    /// <summary>
    /// 实时气氛类，包括当前温度，湿度，风速，风向等等
    /// </summary>
    public class NowInfo
    {
        /// <summary>
        /// NowInfo repeats city and cityid, so it can be matched to its WeatherInfo by those
        /// values.
        /// </summary>
        public string city;
        public string cityid;
        public string temp;
        public string WD;
        public string WS;
        public string SD;
        public string WSE;
        public string time;
    }

    /// <summary>
    /// 天气指数类
    /// </summary>
    public class WeatherIndex
    {
        /// <summary>
        /// Fields come in eight pairs that share a prefix, one field ending in int and the other in
        /// des.
        /// </summary>
        public string cyint;
        public string cydes;
        public string agint;
        public string agdes;
        public string gmint;
        public string gmdes;
        public string uvint;
        public string uvdes;
        public string clint;
        public string cldes;
        public string xcint;
        public string xcdes;
        public string mrint;
        public string mrdes;
        public string ysint;
        public string ysdes;
    }

    /// <summary>
    /// 天气预警类
    /// </summary>
    public class Alarm
    {
        /// <summary>
        /// All seven alarm values are strings, grade and color included, so any comparison on them
        /// is textual.
        /// </summary>
        public string weather;
        public string grade;
        public string color;
        public string content;
        public string bz;
        public string fy;
        public string weatherno;
    }
}
