using System;
using System.Linq;
using RalmeRel.Business;
using RalmeRel.Common;
using RalmeRel.Database;

namespace RalmeRel.ViewModels.Almanac
{
    /// <summary>
    /// One day of the almanac: its solar and lunar names and the day's advice. Model is the day
    /// the almanac is on.
    /// </summary>
    public class AlmanacModel : NotifyObject
    {
        private static readonly AlmanacModel model = new AlmanacModel();

        public static AlmanacModel Model
        {
            get { return model; }
        }

        public DateTime Today { get; private set; }

        public string SolarDate { get; private set; }

        public string WeekName { get; private set; }

        /// <summary>
        /// The lunar year by its stem-branch, "甲辰年".
        /// </summary>
        public string LunarYear { get; private set; }

        public string LunarMonth { get; private set; }

        public string LunarDay { get; private set; }

        public string MonthGZ { get; private set; }

        public string DayGZ { get; private set; }

        public string Appropriate { get; private set; }

        public string Avoid { get; private set; }

        public string Favonian { get; private set; }

        public string Terrible { get; private set; }

        public string Fetus { get; private set; }

        /// <summary>
        /// Fills the names of the date and the advice of its lunar month and day stem-branch; a
        /// day with no advice row shows none.
        /// </summary>
        public void SetDate(DateTime date)
        {
            var solar = new DateInfo() { year = date.Year, month = date.Month, day = date.Day, hour = date.Hour, minute = date.Minute };
            var lunar = CalendarCls.Lunar(solar);
            var info = CalendarCls.GetLunarInfoByYanLi(solar);
            var dayGZ = CalendarCls.GetLlGZDay(solar);

            Entities.Advice advice;
            using (var context = new DataContext())
            {
                advice = context.Advices.FirstOrDefault(a => a.Code == lunar.month && a.DayGZ == dayGZ) ?? new Entities.Advice();
            }

            Today = date;
            SolarDate = date.ToString("yyyy年M月d日");
            WeekName = date.ToWeekName();
            LunarYear = info.tiangan + info.dizhi + "年";
            LunarMonth = (info.isLeepMonth ? "闰" : "") + info.monthname + "月";
            LunarDay = info.dayname;
            MonthGZ = CalendarCls.GetLlGZMonth(lunar) + "月";
            DayGZ = dayGZ + "日";
            Appropriate = advice.Appropriate;
            Avoid = advice.Avoid;
            Favonian = advice.Favonian;
            Terrible = advice.Terrible;
            Fetus = advice.Fetus;

            // Everything the page shows changed at once.
            OnPropertyChanged("");
        }
    }
}
