using System;

namespace RalmeRel.Business
{
    /// <summary>
    /// Solar to lunar dates and the stem-branch names, from the lunar month table of 1900-2100.
    /// </summary>
    public static class CalendarCls
    {
        #region Private

        /// <summary>
        /// One entry a lunar year from 1900: bits 15 to 4 mark the 30-day months 1 to 12, bits 3
        /// to 0 give the leap month (0 for none) and bit 16 marks a 30-day leap month.
        /// </summary>
        private static readonly int[] LunarTable =
        {
            0x04bd8, 0x04ae0, 0x0a570, 0x054d5, 0x0d260, 0x0d950, 0x16554, 0x056a0, 0x09ad0, 0x055d2,
            0x04ae0, 0x0a5b6, 0x0a4d0, 0x0d250, 0x1d255, 0x0b540, 0x0d6a0, 0x0ada2, 0x095b0, 0x14977,
            0x04970, 0x0a4b0, 0x0b4b5, 0x06a50, 0x06d40, 0x1ab54, 0x02b60, 0x09570, 0x052f2, 0x04970,
            0x06566, 0x0d4a0, 0x0ea50, 0x16a95, 0x05ad0, 0x02b60, 0x186e3, 0x092e0, 0x1c8d7, 0x0c950,
            0x0d4a0, 0x1d8a6, 0x0b550, 0x056a0, 0x1a5b4, 0x025d0, 0x092d0, 0x0d2b2, 0x0a950, 0x0b557,
            0x06ca0, 0x0b550, 0x15355, 0x04da0, 0x0a5b0, 0x14573, 0x052b0, 0x0a9a8, 0x0e950, 0x06aa0,
            0x0aea6, 0x0ab50, 0x04b60, 0x0aae4, 0x0a570, 0x05260, 0x0f263, 0x0d950, 0x05b57, 0x056a0,
            0x096d0, 0x04dd5, 0x04ad0, 0x0a4d0, 0x0d4d4, 0x0d250, 0x0d558, 0x0b540, 0x0b6a0, 0x195a6,
            0x095b0, 0x049b0, 0x0a974, 0x0a4b0, 0x0b27a, 0x06a50, 0x06d40, 0x0af46, 0x0ab60, 0x09570,
            0x04af5, 0x04970, 0x064b0, 0x074a3, 0x0ea50, 0x06b58, 0x05ac0, 0x0ab60, 0x096d5, 0x092e0,
            0x0c960, 0x0d954, 0x0d4a0, 0x0da50, 0x07552, 0x056a0, 0x0abb7, 0x025d0, 0x092d0, 0x0cab5,
            0x0a950, 0x0b4a0, 0x0baa4, 0x0ad50, 0x055d9, 0x04ba0, 0x0a5b0, 0x15176, 0x052b0, 0x0a930,
            0x07954, 0x06aa0, 0x0ad50, 0x05b52, 0x04b60, 0x0a6e6, 0x0a4e0, 0x0d260, 0x0ea65, 0x0d530,
            0x05aa0, 0x076a3, 0x096d0, 0x04afb, 0x04ad0, 0x0a4d0, 0x1d0b6, 0x0d250, 0x0d520, 0x0dd45,
            0x0b5a0, 0x056d0, 0x055b2, 0x049b0, 0x0a577, 0x0a4b0, 0x0aa50, 0x1b255, 0x06d20, 0x0ada0,
            0x14b63, 0x09370, 0x049f8, 0x04970, 0x064b0, 0x168a6, 0x0ea50, 0x06b20, 0x1a6c4, 0x0aae0,
            0x092e0, 0x0d2e3, 0x0c960, 0x0d557, 0x0d4a0, 0x0da50, 0x05d55, 0x056a0, 0x0a6d0, 0x055d4,
            0x052d0, 0x0a9b8, 0x0a950, 0x0b4a0, 0x0b6a6, 0x0ad50, 0x055a0, 0x0aba4, 0x0a5b0, 0x052b0,
            0x0b273, 0x06930, 0x07337, 0x06aa0, 0x0ad50, 0x14b55, 0x04b60, 0x0a570, 0x054e4, 0x0d160,
            0x0e968, 0x0d520, 0x0daa0, 0x16aa6, 0x056d0, 0x04ae0, 0x0a9d4, 0x0a2d0, 0x0d150, 0x0f252,
            0x0d520
        };

        /// <summary>
        /// 1900-01-31 is the first day of the lunar year 1900.
        /// </summary>
        private static readonly DateTime FirstDay = new DateTime(1900, 1, 31);

        private static readonly string[] Gan = { "甲", "乙", "丙", "丁", "戊", "己", "庚", "辛", "壬", "癸" };
        private static readonly string[] Zhi = { "子", "丑", "寅", "卯", "辰", "巳", "午", "未", "申", "酉", "戌", "亥" };
        private static readonly string[] MonthNames = { "正", "二", "三", "四", "五", "六", "七", "八", "九", "十", "冬", "腊" };
        private static readonly string[] DayTens = { "初", "十", "廿", "三" };
        private static readonly string[] Digits = { "一", "二", "三", "四", "五", "六", "七", "八", "九", "十" };

        private static int LeapMonth(int year)
        {
            return LunarTable[year - 1900] & 0xf;
        }

        private static int MonthDays(int year, int month, bool leap)
        {
            int info = LunarTable[year - 1900];
            if (leap)
            {
                return (info & 0x10000) != 0 ? 30 : 29;
            }
            return (info & (0x10000 >> month)) != 0 ? 30 : 29;
        }

        private static int YearDays(int year)
        {
            int days = LeapMonth(year) == 0 ? 0 : MonthDays(year, 0, true);
            for (int month = 1; month <= 12; month++)
            {
                days += MonthDays(year, month, false);
            }
            return days;
        }

        /// <summary>
        /// The lunar date of a solar date, and whether its month is the leap one.
        /// </summary>
        private static DateInfo ToLunar(DateInfo solar, out bool leap)
        {
            var date = new DateTime(solar.year, solar.month, solar.day);
            if (date < FirstDay || date.Year > 2100)
            {
                throw new ArgumentOutOfRangeException("solar", "The lunar month table covers 1900-01-31 to 2100-12-31.");
            }

            int offset = (date - FirstDay).Days;
            int year = 1900;
            while (offset >= YearDays(year))
            {
                offset -= YearDays(year);
                year++;
            }

            int leapMonth = LeapMonth(year);
            int month = 1;
            leap = false;
            while (true)
            {
                int days = MonthDays(year, month, leap);
                if (offset < days)
                {
                    break;
                }
                offset -= days;
                // The leap month follows the month of the same number.
                if (!leap && month == leapMonth)
                {
                    leap = true;
                }
                else
                {
                    leap = false;
                    month++;
                }
            }

            return new DateInfo() { year = year, month = month, day = offset + 1, hour = solar.hour, minute = solar.minute };
        }

        private static string GanZhi(int index)
        {
            return Gan[index % 10] + Zhi[index % 12];
        }

        #endregion

        /// <summary>
        /// The lunar date of a solar date; hour and minute are carried over.
        /// </summary>
        public static DateInfo Lunar(DateInfo solar)
        {
            bool leap;
            return ToLunar(solar, out leap);
        }

        public static LunarInfo GetLunarInfoByYanLi(DateInfo solar)
        {
            bool leap;
            var lunar = ToLunar(solar, out leap);
            // 甲子 years are those with year % 60 == 4, e.g. 1984.
            int yearIndex = (lunar.year - 4) % 60;

            return new LunarInfo()
            {
                tiangan = Gan[yearIndex % 10],
                dizhi = Zhi[yearIndex % 12],
                isLeepMonth = leap,
                monthname = MonthNames[lunar.month - 1],
                dayname = lunar.day == 10 ? "初十" : lunar.day == 20 ? "二十" : lunar.day == 30 ? "三十" : DayTens[lunar.day / 10] + Digits[lunar.day % 10 - 1]
            };
        }

        /// <summary>
        /// The month's stem-branch from the lunar year and month: 正月 is a 寅 month, and its stem
        /// follows the year's (丙寅 in 甲 and 己 years).
        /// </summary>
        public static string GetLlGZMonth(DateInfo lunar)
        {
            int yearStem = (lunar.year - 4) % 10;
            int stem = (yearStem * 2 + 1 + lunar.month) % 10;
            int branch = (lunar.month + 1) % 12;

            return Gan[stem] + Zhi[branch];
        }

        /// <summary>
        /// The day's stem-branch from the solar date: 1900-01-01 is a 甲戌 day.
        /// </summary>
        public static string GetLlGZDay(DateInfo solar)
        {
            int days = (new DateTime(solar.year, solar.month, solar.day) - new DateTime(1900, 1, 1)).Days;

            return GanZhi((days % 60 + 60 + 10) % 60);
        }
    }
}
