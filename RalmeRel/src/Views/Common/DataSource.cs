/*
 * Date-part data sources for the toolkit's looping selectors. The abstract base makes them hand
 * out this namespace's DateTimeWrapper, which carries lunar calendar text, and maps null to null.
 * The year, month and day sources each step one field and clamp the day to the target month's
 * length.
 */
using System;
using System.Linq;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Controls.Primitives;

namespace RalmeRel.Views.Common
{
    abstract class DataSource : Microsoft.Phone.Controls.DataSource
    {
        protected override Microsoft.Phone.Controls.Primitives.DateTimeWrapper GetDateTimeWrapper(DateTime? value)
        {
            if (value.HasValue)
            {
                // Resolves to RalmeRel.Views.Common.DateTimeWrapper, because a type in the same
                // namespace takes precedence over imported ones.
                return new DateTimeWrapper(value.Value);
            }


            return null;
        }
    }

    class YearDataSource : DataSource
    {
        protected override DateTime? GetRelativeTo(DateTime relativeDate, int delta)
        {
            // Returns null for the years 1601 and 3000, so the year selector offers nothing
            // further from them.
            if (1601 == relativeDate.Year || 3000 == relativeDate.Year)
            {
                return null;
            }

            int year = relativeDate.Year + delta;
            // Clamps the day when the month is shorter, so 29 February 2024 plus one year gives 28
            // February 2025.
            int day = Math.Min(relativeDate.Day, DateTime.DaysInMonth(year, relativeDate.Month));

            return new DateTime(year, relativeDate.Month, day, relativeDate.Hour, relativeDate.Minute, relativeDate.Second);
        }
    }

    class MonthDataSource : DataSource
    {
        protected override DateTime? GetRelativeTo(DateTime relativeDate, int delta)
        {
            const int MonthModulo = 12;
            // Wraps within the year: January with delta -1 gives (12 + 0 - 1) % 12 + 1 = 12.
            int month = (MonthModulo + relativeDate.Month - 1 + delta) % MonthModulo + 1;
            int day = Math.Min(relativeDate.Day, DateTime.DaysInMonth(relativeDate.Year, month));

            return new DateTime(relativeDate.Year, month, day, relativeDate.Hour, relativeDate.Minute, relativeDate.Second);
        }
    }

    class DayDataSource : DataSource
    {
        protected override DateTime? GetRelativeTo(DateTime relativeDate, int delta)
        {
            int days = DateTime.DaysInMonth(relativeDate.Year, relativeDate.Month);
            // Wraps within the month: 31 January with delta +1 gives (31 + 30 + 1) % 31 + 1 = 1.
            int day = (days + relativeDate.Day - 1 + delta) % days + 1;

            return new DateTime(relativeDate.Year, relativeDate.Month, day, relativeDate.Hour, relativeDate.Minute, relativeDate.Second);
        }
    }
}
