/*
 * Drives the phone host through text commands and checks the pages it prints for the almanac's
 * start day, its swipe ring and its date picker. The constructor calls PhoneRun.Install before
 * every test, because xUnit builds a new instance of the class for each test. PhoneRun.Launch runs
 * one command list from a fresh start and returns the whole output. Pages splits that output so
 * that pages[0] is the screen at launch and pages[k] the screen after the k-th command. LastPage
 * gives the final screen. The ToTheNewYearOf2024 helper supplies the shared steps that lead to one
 * fixed date.
 */
using System;
using System.Linq;
using Xunit;

namespace RalmeRel.Tests
{
    public class AlmanacPagesTests
    {
        public AlmanacPagesTests()
        {
            PhoneRun.Install();
        }

        /// <summary>
        /// From a first launch, back to the main page and on to the almanac, then the date picker
        /// turned from today to 2024-02-10.
        /// </summary>
        private static string[] ToTheNewYearOf2024(params string[] then)
        {
            // Turns are offsets from today, so the fixed date is reached in any year. For example,
            // on 15 July 2025 the turns are -1, -5 and -5. The day is capped at 29 because
            // February 2024 has only 29 days, so on the 31st the day turn is 10 - 29 = -19.
            var today = DateTime.Now;
            var turns = new[]
            {
                "back", "menu 0", "bar 0",
                "turn PrimarySelector " + (2024 - today.Year),
                "turn SecondarySelector " + (2 - today.Month),
                "turn TertiarySelector " + (10 - Math.Min(today.Day, 29))
            };
            return turns.Concat(then).ToArray();
        }

        [Fact]
        public void TheAlmanacOpensOnTodayAndSwipingKeepsTheRingRight()
        {
            // The back and menu 0 commands make pages[2] the almanac. Each tap then moves the list
            // one item further, and the last tap, to item 0, is the fifth swipe.
            var output = PhoneRun.Launch("back", "menu 0", "tap AcmanacList 1", "tap AcmanacList 2", "tap AcmanacList 3", "tap AcmanacList 4", "tap AcmanacList 0");
            var pages = PhoneRun.Pages(output);
            var today = DateTime.Now;
            // Builds the SolarDate line exactly as a page prints it for today plus the given
            // number of days.
            Func<int, string> solar = days => "SolarDate: " + today.AddDays(days).ToString("yyyy年M月d日");

            Assert.Contains("--- HomePage ---\nAcmanacList: item 0 of 5\n" + solar(0) + "\nWeekName: 周", pages[2]);
            Assert.Contains("LunarYear: ", pages[2]);
            // Each swipe keeps its neighbours and refreshes the two far slots, so the ring of
            // five goes on past its start: slot 0 comes back as today+5.
            for (int day = 1; day <= 5; day++)
            {
                Assert.Contains("AcmanacList: item " + day % 5 + " of 5\n" + solar(day), pages[2 + day]);
            }
        }

        [Fact]
        public void ThePickedDayOpensWithItsLunarNamesAndAdvice()
        {
            var output = PhoneRun.Launch(ToTheNewYearOf2024("bar 0"));
            // This is the picker after the three turns, the sixth command. The final "bar 0"
            // confirms the pick and opens the almanac that LastPage returns.
            var picker = PhoneRun.Pages(output)[6];

            // Each selector prints the previous item, then the current one between "<" and ">",
            // then the next one.
            Assert.Contains("PrimarySelector: Number: 2023, Lunar: 癸卯年 < Number: 2024, Lunar: 甲辰年 > Number: 2025, Lunar: 乙巳年", picker);
            Assert.Contains("SecondarySelector: Number: 01, Lunar: 冬月 甲子月 < Number: 02, Lunar: 正月 丙寅月 > Number: 03, Lunar: 二月 丁卯月", picker);
            Assert.Contains("TertiarySelector: Number: 09, Lunar: 三十 癸卯日 < Number: 10, Lunar: 初一 甲辰日 > Number: 11, Lunar: 初二 乙巳日", picker);
            var almanac = PhoneRun.LastPage(output);
            Assert.Contains("SolarDate: 2024年2月10日\nWeekName: 周六\nLunarYear: 甲辰年\nLunarMonth: 正月\nLunarDay: 初一\nMonthGZ: 丙寅月\nDayGZ: 甲辰日", almanac);
            Assert.Contains("Appropriate: 嫁娶 开光 求嗣 会亲友 安床 牧养 塑绘 针灸\nAvoid: 入宅 移徙 出火 分居 安香 作灶 开市 交易 立券 安葬 动土 伐木", almanac);
            Assert.Contains("Fetus: 占门栖 房内东", almanac);
        }

        [Fact]
        public void DaysAndMonthsWrapAndCancelOrBackKeepTheDay()
        {
            // Commands 7 and 8 confirm the pick and reopen the picker. The turns of 19 and 10 give
            // pages 9 and 10, "bar 1" gives page 11, and "bar 0" reopens the picker. The year turn
            // is then left with "back", so the last page must still show 10 February.
            var output = PhoneRun.Launch(ToTheNewYearOf2024("bar 0", "bar 0", "turn TertiarySelector 19", "turn SecondarySelector 10", "bar 1", "bar 0", "turn PrimarySelector 1", "back"));
            var pages = PhoneRun.Pages(output);

            // 29 February 2024 is followed by 1 February, December by January of the same year.
            Assert.Contains("< Number: 29, Lunar: 二十 癸亥日 > Number: 01, Lunar: 廿二 乙未日", pages[9]);
            Assert.Contains("< Number: 12, Lunar: 冬月 丙子月 > Number: 01, Lunar: 腊月 乙丑月", pages[10]);
            Assert.Contains("SolarDate: 2024年2月10日", pages[11]);
            Assert.Contains("SolarDate: 2024年2月10日", PhoneRun.LastPage(output));
        }
    }
}
