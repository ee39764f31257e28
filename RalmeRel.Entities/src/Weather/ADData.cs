/*
 * ADRoll holds one entry's color, content and url, and AD keeps an array of them.
 */
namespace RalmeRel.Entities.Weather
{
    public class ADRoll
    {
        public string color;
        public string content;
        public string url;
    }

    public class AD
    {
        public ADRoll[] roll;
    }
}
