/*
 * Checks the JSON extension round trip on a list of cities, and that ToWeekName maps 11 February
 * 2024, a Sunday, to 周日.
 */
using System;
using System.Collections.Generic;
using RalmeRel.Business;
using Xunit;

namespace RalmeRel.Tests
{
    public class BusinessTests
    {
        [Fact]
        public void JsonExtensionsRoundTrip()
        {
            var cities = new List<Entities.Area.City>() { new Entities.Area.City() { Code = "101010100", Name = "北京" } };

            var back = cities.Serialize().Deserialize<List<Entities.Area.City>>();

            Assert.Equal("101010100", back[0].Code);
            Assert.Equal("北京", back[0].Name);
        }

        [Fact]
        public void WeekNamesStartOnSunday()
        {
            Assert.Equal("周日", new DateTime(2024, 2, 11).ToWeekName());
            Assert.Equal("周六", new DateTime(2024, 2, 10).ToWeekName());
        }
    }
}
