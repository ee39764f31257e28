/*
 * Lists the endpoint addresses of the public weather service, each built from one base address.
 */
namespace RalmeRel.Weather.Interface.WeatherCN
{
    public static class HttpUrl
    {
        /// <summary>
        /// Declared before the other fields because static initializers run in textual order.
        /// Placed after them, it would still be null when they are built.
        /// </summary>
        private static string BaseUrl = @"http://app.weather.com.cn";

        public static string Gps = BaseUrl + @"/geo";
        public static string UserInfoFeedBack = BaseUrl + @"/autosjwp.jsp";
        public static string Weather = BaseUrl + @"/ws";
        public static string WeatherAlarm = BaseUrl + @"/alarm";
        public static string WeatherNew = BaseUrl + @"/weather";
    }
}
