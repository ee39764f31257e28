namespace RalmeRel.Weather.Interface.WeatherCN
{
    public static class HttpUrl
    {
        /// <summary>
        /// Must stay above the other fields. Static fields initialize in text order, and otherwise
        /// the URLs below would lack the host.
        /// </summary>
        private static string Ip = @"http://app.weather.com.cn";

        public static string Gps = Ip + @"/geo";
        public static string UserInfoFeedBack = Ip + @"/autosjwp.jsp";
        public static string Weather = Ip + @"/ws";
        public static string WeatherAlarm = Ip + @"/alarm";
        public static string WeatherNew = Ip + @"/weather";
    }
}
