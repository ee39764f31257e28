/*
 * Holds one answered feedback item. ask_time and answer_time arrive as counts of seconds and
 * become UTC DateTime values through DateTimeConverter. flag arrives as a number, which
 * BoolenConverter turns into a bool.
 */
using System;
using Newtonsoft.Json;

namespace RalmeRel.Interface.Feedback
{
    public class ReplyItem
    {
        [JsonProperty("questno")]
        public string QuestionId { get; set; }

        [JsonProperty("answer")]
        public string Reply { get; set; }

        [JsonProperty("ask_time")]
        [JsonConverter(typeof(DateTimeConverter))]
        public DateTime AskTime { get; set; }

        [JsonProperty("answer_time")]
        [JsonConverter(typeof(DateTimeConverter))]
        public DateTime ReplyTime { get; set; }

        [JsonProperty("flag")]
        [JsonConverter(typeof(BoolenConverter))]
        public bool Flag { get; set; }
    }
}
