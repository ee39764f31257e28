/*
 * Maps a date to a short weekday label and adds a ForEach helper for any sequence.
 */
using System;

namespace RalmeRel.Business
{
    public static class DateTimeExtensions
    {
        public static string ToWeekName(this DateTime date)
        {
            // Sunday comes first to match DayOfWeek, where Sunday is 0, so the enum value indexes
            // the array directly.
            string[] names = new string[] { "周日", "周一", "周二", "周三", "周四", "周五", "周六" };

            return names[(int)date.DayOfWeek];
        }

        public static void ForEach<T>(this System.Collections.Generic.IEnumerable<T> list, Action<T> action)
        {
            foreach (T item in list)
            {
                action(item);
            }
        }
    }
}
