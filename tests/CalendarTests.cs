/*
 * Tests CalendarCls's conversion of solar dates to lunar ones, together with the stem-branch names
 * of the year, month and day. Solar fixes the time at 8:30, so the tests can check that hour and
 * minute pass through Lunar unchanged. Describe combines Lunar and GetLunarInfoByYanLi into one
 * string for each date.
 */
using System;
using RalmeRel.Business;
using Xunit;

namespace RalmeRel.Tests
{
    public class CalendarTests
    {
        private static DateInfo Solar(int year, int month, int day)
        {
            return new DateInfo() { year = year, month = month, day = day, hour = 8, minute = 30 };
        }

        /// <summary>
        /// The lunar date and names as "year month day yearGZ leap? monthname dayname".
        /// </summary>
        private static string Describe(int year, int month, int day)
        {
            var lunar = CalendarCls.Lunar(Solar(year, month, day));
            var info = CalendarCls.GetLunarInfoByYanLi(Solar(year, month, day));
            return string.Format("{0}-{1}-{2} {3}{4} {5}{6}月{7}", lunar.year, lunar.month, lunar.day, info.tiangan, info.dizhi, info.isLeepMonth ? "闰" : "", info.monthname, info.dayname);
        }

        [Fact]
        public void TheLunarNewYearStartsTheYearAndItsStemBranch()
        {
            Assert.Equal("2023-12-30 癸卯 腊月三十", Describe(2024, 2, 9));
            // 10 February 2024 is the lunar new year, so both the lunar year and its stem-branch
            // change from the day before.
            Assert.Equal("2024-1-1 甲辰 正月初一", Describe(2024, 2, 10));
            // 1 January changes neither.
            Assert.Equal("2023-11-20 癸卯 冬月二十", Describe(2024, 1, 1));

            var lunar = CalendarCls.Lunar(Solar(2024, 2, 10));
            Assert.Equal(8, lunar.hour);
            Assert.Equal(30, lunar.minute);
        }

        [Fact]
        public void TheLeapMonthFollowsItsNamesake()
        {
            // The 30-day second month of 2023, its 29-day leap month, then the third month.
            Assert.Equal("2023-2-30 癸卯 二月三十", Describe(2023, 3, 21));
            // The leap month keeps the number 2, and only isLeepMonth tells it apart. Its day
            // count starts again at 1.
            Assert.Equal("2023-2-1 癸卯 闰二月初一", Describe(2023, 3, 22));
            Assert.Equal("2023-2-29 癸卯 闰二月廿九", Describe(2023, 4, 19));
            Assert.Equal("2023-3-1 癸卯 三月初一", Describe(2023, 4, 20));
        }

        [Fact]
        public void MonthAndDayStemBranches()
        {
            // GetLlGZMonth takes a lunar date. The first month of lunar 2024 is 丙寅, the same name
            // the date picker shows for 正月, and the twelfth month of lunar 2023 is 乙丑.
            Assert.Equal("丙寅", CalendarCls.GetLlGZMonth(new DateInfo() { year = 2024, month = 1, day = 1 }));
            Assert.Equal("乙丑", CalendarCls.GetLlGZMonth(new DateInfo() { year = 2023, month = 12, day = 30 }));
            // GetLlGZDay takes a solar date instead.
            Assert.Equal("戊午", CalendarCls.GetLlGZDay(Solar(2000, 1, 1)));
            Assert.Equal("甲辰", CalendarCls.GetLlGZDay(Solar(2024, 2, 10)));
        }

        [Fact]
        public void DatesOutsideTheTableFail()
        {
            // Dates before or after the lunar table throw ArgumentOutOfRangeException rather than
            // giving a wrong date.
            Assert.Throws<ArgumentOutOfRangeException>(() => CalendarCls.Lunar(Solar(1900, 1, 30)));
            Assert.Throws<ArgumentOutOfRangeException>(() => CalendarCls.GetLunarInfoByYanLi(Solar(2101, 1, 1)));
        }
    }
}
