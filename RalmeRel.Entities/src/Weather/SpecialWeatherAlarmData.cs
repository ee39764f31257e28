/*
 * Alarm records for a city: AlarmRecData wraps an AlarmRecDataChild in warning, and CityAlarm
 * pairs a City with such a record.
 */
using RalmeRel.Entities.Area;

namespace RalmeRel.Entities.Weather
{
    public class AlarmRecDataChild
    {

        /// <summary>
        /// alarmDes starts null, while every other field starts as an empty string.
        /// </summary>
        public string alarmDes;
        public string city = "";
        public string cityno = "";
        public string content = "";
        public string ftime = "";
        public string province = "";
        public string sl = "";
        public string sl_no = "";
        public string st = "";
        public string st_no = "";
        public string xian = "";
    }

    public class AlarmRecData
    {
        public AlarmRecDataChild warning;
    }

    public class CityAlarm // UI展示的数据类
    {
        /// <summary>
        /// Stores both references as given, without checks.
        /// </summary>
        public CityAlarm(City cityalarm, AlarmRecData recdata)
        {
            Cityalarm = cityalarm;
            Recdata = recdata;
        }

        public City Cityalarm;
        public AlarmRecData Recdata;
    }

}
