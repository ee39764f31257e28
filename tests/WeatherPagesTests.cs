/*
 * Checks the weather and city-management pages. Most tests script whole launches of the phone host
 * and read the printed pages back. One drives a Phone object in this process so it can reach a
 * page's private controls. The constructor wipes saved state before each test, so a test that
 * launches twice sees only what its own first launch saved.
 */
using System;
using System.Reflection;
using System.Windows.Controls;
using PhoneHost;
using Xunit;

namespace RalmeRel.Tests
{
    public class WeatherPagesTests
    {
        public WeatherPagesTests()
        {
            PhoneRun.Install();
        }

        [Fact]
        public void FirstLaunchSendsToCityManagementAndAHotCityShowsItsWeather()
        {
            // With no saved city the first launch opens city management. Tap Pivot 1 moves to its
            // second item, the third hot city is added, and back returns to the main page, which
            // is then the last page.
            var output = PhoneRun.Launch("tap Pivot 1", "tap HotCities 2", "back");

            // The session start must be the very first output, before any page.
            Assert.StartsWith("Flurry: StartSession", output);
            Assert.Contains("Flurry: LogEvent CityManage", output);
            var main = PhoneRun.LastPage(output);
            Assert.StartsWith("--- MainPage ---", main);
            Assert.Contains("CityName: 广州", main);
            Assert.Contains("Temp: 18", main);
            Assert.Contains("Weather1: 中雨", main);
            Assert.Contains("Temp6: 23℃~15℃", main);
            Assert.Contains("AlarmTitle: 暴雨黄色预警", main);
        }

        [Fact]
        public void TheAreaTreeIsBrowsedDownAndBackUp()
        {
            // pages[3] follows the first sub-area tap. pages[4] follows the tap on path entry 1,
            // which goes back up one level, and pages[5] the tap on entry 0, which returns to the
            // province list with no path. The last two taps go down again to a leaf, which adds
            // the city.
            var output = PhoneRun.Launch("tap Pivot 1", "tap ProvinceList 2", "tap SubAreaList 1", "tap AreaPath 1", "tap AreaPath 0", "tap ProvinceList 2", "tap SubAreaList 1", "tap SubAreaList 1");
            var pages = PhoneRun.Pages(output);

            Assert.Contains("AreaPath:\n  [0] 全国\n  [1] 江苏\n  [2] 苏州\nSubAreaList:\n  [0] 苏州\n  [1] 常熟", pages[3]);
            Assert.Contains("AreaPath:\n  [0] 全国\n  [1] 江苏\nSubAreaList:\n  [0] 南京\n  [1] 苏州", pages[4]);
            Assert.Contains("ProvinceList:", pages[5]);
            Assert.DoesNotContain("AreaPath:", pages[5]);
            Assert.Contains("CityList:\n  [0] Name: 常熟, Province: [江苏]", PhoneRun.LastPage(output));
        }

        [Fact]
        public void CitiesAreFoundByNamePinyinAndInitials()
        {
            // Each search takes its first result and adds it, so the list order is the order of
            // the three searches: by characters, by full pinyin prefix and by initials.
            var output = PhoneRun.Launch("tap Pivot 1", "type textBox 成", "tap SearchResult 0", "tap Pivot 1", "type textBox nanj", "tap SearchResult 0", "tap Pivot 1", "type textBox cs", "tap SearchResult 0");

            Assert.Contains("CityList:\n  [0] Name: 成都, Province: [四川]\n  [1] Name: 南京, Province: [江苏]\n  [2] Name: 常熟, Province: [江苏]", PhoneRun.LastPage(output));
        }

        [Fact]
        public void TheProvincesAndTheFoundCitiesCanBeListedAgain()
        {
            // An in-process Phone keeps the page object reachable, which a separate process would
            // not.
            var phone = new Phone();
            phone.Start();
            phone.Touch("tap Pivot 1");
            phone.Touch("type textBox nanj");

            // A list reads its source again each time it lays its items out.
            foreach (var name in new[] { "ProvinceList", "SearchResult" })
            {
                // Reflection reads the private instance field named after the control. NotEmpty
                // enumerates ItemsSource again after the page has laid it out, so a source that
                // yields its items only once would be empty here and fail.
                var list = (ListBox)phone.Page.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(phone.Page);
                Assert.NotEmpty(list.ItemsSource);
            }
        }

        [Fact]
        public void AFailedFetchIsReportedAndRefreshFetchesAgain()
        {
            // No network: adding the city fails, the app reports it and goes on.
            var offline = PhoneRun.LaunchWith("http://127.0.0.1:1", "tap Pivot 1", "tap HotCities 0", "back");
            Assert.Contains("Flurry: LogError", offline);
            // The city is still added and named, but no temperature is shown.
            Assert.Contains("CityName: 北京", PhoneRun.LastPage(offline));
            Assert.DoesNotContain("℃", PhoneRun.LastPage(offline));

            // No Install runs between the two launches, so the city saved offline is still there;
            // bar 1 fetches it again through the normal route.
            var online = PhoneRun.Launch("bar 1");
            Assert.Contains("Temp1: 3℃~-7℃", PhoneRun.LastPage(online));
        }

        [Fact]
        public void TheCitiesAreSavedOnDeactivationAndLoadedOnActivation()
        {
            // Deactivate and activate happen in one process. The main page afterwards holds
            // exactly the one added city with its weather.
            var output = PhoneRun.Launch("tap Pivot 1", "tap HotCities 1", "back", "deactivate", "activate");

            Assert.Contains("pivot: item 0 of 1\nCityName: 上海\nTemp: 8", PhoneRun.LastPage(output));
        }

        [Fact]
        public void ACityIsDeletedInDeleteMode()
        {
            // Two cities are added. The first bar 0 enters delete mode and the delete button of
            // item 0 removes the first city. After the second bar 0 the bar shows its three
            // buttons again.
            var output = PhoneRun.Launch("tap Pivot 1", "tap HotCities 0", "tap Pivot 1", "tap HotCities 1", "bar 0", "tap DeleteButton#0", "bar 0");

            var page = PhoneRun.LastPage(output);
            Assert.Contains("CityList:\n  [0] Name: 上海, Province: [上海]\nbar: 0 删除 | 1 添加 | 2 排序", page);
        }

        [Fact]
        public void TheDraggedOrderIsKeptAcrossARestart()
        {
            // Hot cities 0, 1 and 4 are added in that order; the list is then reordered by a drag
            // in sort mode and the app closed.
            PhoneRun.Launch("tap Pivot 1", "tap HotCities 0", "tap Pivot 1", "tap HotCities 1", "tap Pivot 1", "tap HotCities 4", "bar 2", "drag DragArea 10 80 150", "bar 0", "back");

            // This second launch has no Install before it. The saved order puts hot city 1 on the
            // main page's first pivot item and at the top of the list, and the city added first
            // now comes last.
            var output = PhoneRun.Launch("bar 0");
            Assert.Contains("pivot: item 0 of 3\nCityName: 上海", output);
            Assert.Contains("CityList:\n  [0] Name: 上海, Province: [上海]\n  [1] Name: 杭州, Province: [浙江]\n  [2] Name: 北京, Province: [北京]", PhoneRun.LastPage(output));
        }
    }
}
