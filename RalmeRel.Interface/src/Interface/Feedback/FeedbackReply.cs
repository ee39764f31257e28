/*
 * Defines the shape of a feedback reply, plus two read-only JSON converters used by its items: one
 * turns a count of seconds into a UTC DateTime, the other turns a number into a bool.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace RalmeRel.Interface.Feedback
{
    public class FeedbackReply
    {
        [JsonProperty("vecanswer")]
        public IEnumerable<ReplyItem> Replies { get; set; }
    }

    /// <summary>
    /// Reads a count of seconds. Writing is not supported.
    /// </summary>
    public class DateTimeConverter : DateTimeConverterBase
    {
        /// <summary>
        /// Tick count of the Unix epoch, the zero point of JavaScript millisecond timestamps.
        /// </summary>
        static readonly long InitialJavaScriptDateTicks = 621355968000000000;

        internal static DateTime ConvertJavaScriptTicksToDateTime(long javaScriptTicks)
        {

            return new DateTime(
                (javaScriptTicks * TimeSpan.TicksPerMillisecond) + InitialJavaScriptDateTicks,
                DateTimeKind.Utc);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            long ticks = Convert.ToInt64(reader.Value);

            // The JSON value is in seconds, so it is scaled to milliseconds first. For example, 1
            // becomes 1000 ms, which is 10,000,000 ticks past the epoch. A null value converts to
            // 0 and yields the epoch itself.
            return ConvertJavaScriptTicksToDateTime(ticks * 1000);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }
    }

    public class BoolenConverter : JsonConverter
    {
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // Any nonzero number gives true and 0 gives false. A null value converts to 0, so it
            // reads as false.
            int number = Convert.ToInt32(reader.Value);

            return Convert.ToBoolean(number);
        }

        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(bool);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }
    }
}
