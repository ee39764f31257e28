/*
 * Covers three separate parts of the app. The first is a navigation to a missing page, which must
 * be reported both in a message box and in the analytics log while the app keeps running. The
 * second is the data store registry's assignment flag and change notification. The third is the
 * lunar labels on the date picker's wrapper.
 */
using System;
using System.IO;
using Expression.Blend.DataStore.DataStore;
using PhoneHost;
using RalmeRel.Views.Common;
using Xunit;

namespace RalmeRel.Tests
{
    public class AppTests
    {
        [Fact]
        public void AFailedNavigationIsReportedAndTheAppGoesOn()
        {
            PhoneRun.Install();
            var output = new StringWriter();
            var stdout = Console.Out;
            // Captures everything the stubbed MessageBox and the analytics logging print. The
            // finally block puts the real console back even when an assertion fails, so other
            // tests do not write into this writer.
            Console.SetOut(output);
            try
            {
                var phone = new Phone();
                phone.Start();
                phone.Page.NavigationService.Navigate(new Uri("/Views/Nowhere.xaml", UriKind.Relative));

                Assert.True(phone.Touch("wait"));
                Assert.Contains("MessageBox: System.InvalidOperationException: No XAML was found at the location '/Views/Nowhere.xaml'.", output.ToString());
                Assert.Contains("Flurry: LogError No XAML", output.ToString());
                Assert.StartsWith("--- CityManage ---", phone.Screen());
            }
            finally
            {
                Console.SetOut(stdout);
            }
        }

        [Fact]
        public void TheDataStoreRegistryNotifiesItsStoresAndHoldsAssignmentsWhileLoading()
        {
            var registry = new DataStoreGlobalStorage() { Loading = true };
            Assert.True(registry.AssignementAllowed);

            var store = new DataStore();
            string changed = null;
            store.PropertyChanged += (o, e) => changed = e.PropertyName;
            registry.Register(store);
            // Registering a store while Loading is true turns AssignementAllowed from true to
            // false. Setting Loading to false makes it true again.
            Assert.False(registry.AssignementAllowed);
            registry.Loading = false;
            Assert.True(registry.AssignementAllowed);

            // A change raised on the registry reaches every registered store, here the one store's
            // PropertyChanged handler.
            registry.OnPropertyChanged("Theme");
            Assert.Equal("Theme", changed);
        }

        [Fact]
        public void TheDatePickersWrapperCarriesLunarLabels()
        {
            var wrapper = new DateTimeWrapper(new DateTime(2024, 2, 10));

            Assert.Equal("甲辰年", wrapper.LunarYearName);
            Assert.Equal("正月 丙寅月", wrapper.LunarMonthName);
            Assert.Equal("初一 甲辰日", wrapper.LunarDayName);
        }
    }
}
