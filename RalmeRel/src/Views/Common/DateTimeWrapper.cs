/*
 * Date wrapper for the picker selectors that adds Chinese lunar calendar labels. The constructor
 * passes the date's year through minute to CalendarCls once. The results are cached in fields and
 * read by the three name properties. The year label joins tiangan and dizhi with 年, the month
 * label adds the 闰 prefix for leap months, and the day label appends dayGZ.
 */
using System;
using System.Globalization;
using System.Runtime.Serialization;
using RalmeRel.Business;
using Microsoft.Phone.Controls.Primitives;

namespace RalmeRel.Views.Common
{
    public class DateTimeWrapper : Microsoft.Phone.Controls.Primitives.DateTimeWrapper
    {
        private LunarInfo lunarInfo;
        private DateInfo lunar;
        private string monthGZ;
        private string dayGZ;

   
        private void SetLunar()
        {
            DateInfo di = new DateInfo() { year = this.DateTime.Year, month = this.DateTime.Month, day = this.DateTime.Day, hour = this.DateTime.Hour, minute = this.DateTime.Minute };
            // lunar feeds the month stem-branch text, while lunarInfo supplies the names used by
            // the three properties.
            lunar = CalendarCls.Lunar(di);
            this.lunarInfo = CalendarCls.GetLunarInfoByYanLi(di);
            monthGZ = CalendarCls.GetLlGZMonth(lunar);
            dayGZ = CalendarCls.GetLlGZDay(di);
        }

        public string LunarYearName
        {
            get { return string.Format("{0}{1}年", lunarInfo.tiangan, lunarInfo.dizhi); }
        }
        public string LunarMonthName
        {
            get { return string.Format("{0}{1}月 {2}月", lunarInfo.isLeepMonth ? "闰" : "", lunarInfo.monthname, monthGZ); }
        }
        public string LunarDayName
        {
            get { return string.Format("{0} {1}日", lunarInfo.dayname, dayGZ); }
        }

        public DateTimeWrapper(DateTime dateTime)
            : base(dateTime)
        {
            this.SetLunar();
        }

        public static bool CurrentCultureUsesTwentyFourHourClock()
        {
            // True when the long time pattern has no 't' AM/PM designator, meaning times use a
            // 24-hour clock.
            return -1 == CultureInfo.CurrentCulture.DateTimeFormat.LongTimePattern.IndexOf('t');
        }
    }
}
