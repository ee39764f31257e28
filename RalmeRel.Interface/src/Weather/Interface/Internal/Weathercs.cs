/*
 * Requests weather data for a city from an internal weather service. Get signs the request with a
 * check code derived from the city code, the requested option, today's local date and a fixed key,
 * then posts a hand-built JSON string. ResponseCallBack deserializes the reply into a
 * WeatherResult for the callback, or routes any failure to the error callback as a WebException.
 */
using System;
using System.Net;
using System.Text;
using RalmeRel.Business;
using RalmeRel.Entities.Area;
using RalmeRel.Entities.InternalWeather;
using RalmeRel.Weather.Interface.Common;

namespace RalmeRel.Weather.Interface.Internal
{
    public static class Weathercs
    {
        #region Private

        private const string BaseUrl = "http://api.weather.example/getweatherinfo";
        private const string CheckKey = "YOUR_CHECK_KEY";

        private static readonly RestClient client;

        #endregion

        #region Constructor

        static Weathercs()
        {
            client = new RestClient();
            client.ResponseCallBack = ResponseCallBack;
        }

        #endregion

        public static void Get(City city, DataType type, Action<WeatherResult> callback, Action<WebException> errorCallback)
        {
            // Spaces in the enum's text are removed, so a text such as "A, B" is sent as "A,B".
            var option = type.ToString().Replace(" ", "");
            var cityCode = city.Code;

            var md5 = new MD5Managed();
            // The date part makes the check code change each day. For example, city code "123"
            // with option "X" hashes "123|X|<today as yyyy-MM-dd>|<key>". The hash bytes then
            // become lowercase hex with no dashes.
            var source = string.Format("{0}|{1}|{2:yyyy-MM-dd}|{3}", cityCode, option, DateTime.Now, CheckKey);
            var checkCode = BitConverter.ToString(md5.ComputeHash(Encoding.UTF8.GetBytes(source))).Replace("-", "").ToLower();

            // Doubled braces are literal braces, giving
            // {"citycode":"123","option":"X","chkcode":"<hex>"}. Because it is a string, it is
            // posted without further serialization.
            var request = string.Format("{{\"citycode\":\"{0}\",\"option\":\"{1}\",\"chkcode\":\"{2}\"}}", cityCode, option, checkCode);

            client.Post(BaseUrl, request, new StateObject() { City = city, Action = callback, ErrorCallback = errorCallback });
        }

        private static void ResponseCallBack(IAsyncResult ar)
        {
            var requestState = (RequestState)ar.AsyncState;
            var stateObj = (StateObject)requestState.StateObject;

            try
            {
                var response = requestState.Request.EndGetResponse(ar) as HttpWebResponse;

                using (var resultStream = response.GetResponseStream())
                {
                    var result = JsonSerializer.Deserialize<WeatherResult>(resultStream);

                    stateObj.Action(result);
                }
            }
            catch (Exception ex)
            {
                // Non-web failures, such as an unreadable reply or an exception thrown by
                // callback, are wrapped so callers only handle WebException.
                stateObj.ErrorCallback(ex as WebException ?? new WebException(ex.Message, ex));
            }
        }

        #region Help class

        private class StateObject
        {
            public City City { get; set; }
            public Action<WeatherResult> Action { get; set; }

            public Action<WebException> ErrorCallback { get; set; }
        }

        #endregion
    }
}
