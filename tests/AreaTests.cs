/*
 * Tests the area hierarchy of provinces, areas and cities. Before each test it installs a fresh
 * AreaProvider in AreaProviderFactory. The tests use the provider's lists and paths, walk the
 * Country tree through IArea, and run the city search query directly on the database DataContext.
 * Paths always begin at the country node, which is named 全国.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RalmeRel.Business;
using RalmeRel.Database;
using RalmeRel.Entities.Area;
using Xunit;

namespace RalmeRel.Tests
{
    public class AreaTests
    {
        private readonly AreaProvider provider = new AreaProvider();

        public AreaTests()
        {
            AreaProviderFactory.SetProvider(provider);
        }

        private static string[] Names(IEnumerable<IArea> areas)
        {
            return areas.Select(a => a.Name).ToArray();
        }

        private T Province<T>(string name) where T : class, IArea
        {
            // Single throws if no province, or more than one, has the name. The as T cast gives
            // null when the province is not of type T.
            return provider.GetProvinces().Single(p => p.Name == name) as T;
        }

        [Fact]
        public void ProvincesAreSortedByPinyin()
        {
            // Provinces sort by pinyin, so Beijing, Guangdong, Jiangsu come before Shanghai,
            // Sichuan, Zhejiang; Shanghai precedes Sichuan because h sorts before i.
            Assert.Equal(new[] { "北京", "广东", "江苏", "上海", "四川", "浙江" }, Names(provider.GetProvinces()));
        }

        [Fact]
        public void AreasAndCitiesFollowTheirCodes()
        {
            var guangdong = Province<Province>("广东");
            Assert.Equal(new[] { "广州", "深圳" }, Names(provider.GetAreas(guangdong)));

            var guangzhou = (Area)provider.GetAreas(guangdong).First();
            Assert.Equal(new[] { "广州", "番禺" }, Names(provider.GetCities(guangzhou)));
        }

        [Fact]
        public void PathsRunFromTheCountryDown()
        {
            var jiangsu = Province<Province>("江苏");
            var suzhou = (Area)provider.GetAreas(jiangsu).Single(a => a.Name == "苏州");
            var changshu = (City)provider.GetCities(suzhou).Single(c => c.Name == "常熟");

            Assert.Equal(new[] { "全国", "江苏" }, Names(provider.GetProvincePath(jiangsu)));
            Assert.Equal(new[] { "全国", "江苏", "苏州" }, Names(provider.GetAreaPath(suzhou)));
            Assert.Equal(new[] { "全国", "江苏", "苏州", "常熟" }, Names(provider.GetCityPath(changshu)));
            Assert.Equal("江苏", provider.GetProvinceName(changshu));
        }

        [Fact]
        public void TheTreeIsWalkedThroughIArea()
        {
            var country = new Country();
            var zhejiang = country.Children.Single(p => p.Name == "浙江");
            Assert.Equal(new[] { "全国", "浙江" }, Names(zhejiang.AreaPath));

            var ningbo = zhejiang.Children.Single(a => a.Name == "宁波");
            Assert.Equal(new[] { "全国", "浙江", "宁波" }, Names(ningbo.AreaPath));

            var city = ningbo.Children.Single();
            Assert.Equal("101210401", city.Code);
            // The city and its area share the name 宁波, so the name appears twice in the path.
            Assert.Equal(new[] { "全国", "浙江", "宁波", "宁波" }, Names(city.AreaPath));
            // A leaf city has Children null, not an empty list.
            Assert.Null(city.Children);
        }

        [Fact]
        public void AnAreaWithoutItsProvinceHasNoPath()
        {
            var orphan = new Area() { Code = "1019901", Name = "无省", ProvinceCode = "10199" };
            // Province code 10199 matches no province, so building the path throws instead of
            // returning a shorter path.
            Assert.Throws<InvalidOperationException>(() => provider.GetAreaPath(orphan));
        }

        [Theory]
        [InlineData("苏", "苏州")]
        [InlineData("hang", "杭州")]
        [InlineData("cs", "常熟")]
        public void CitiesAreFoundByNamePinyinOrInitials(string key, string name)
        {
            // The query of CityManage's search box.
            using (var dc = new DataContext())
            {
                // A key matches the start of the name, of the full pinyin or of the initials. For
                // example, "cs" matches 常熟 only through its initials.
                var found = from c in dc.Cities
                            where c.Name.StartsWith(key) || c.Pinyin.StartsWith(key) || c.Py.StartsWith(key)
                            select c;
                Assert.Equal(new[] { name }, found.Select(c => c.Name).ToArray());
            }
        }
    }
}
