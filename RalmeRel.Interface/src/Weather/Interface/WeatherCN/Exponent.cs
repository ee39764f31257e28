/*
 * Fetches weather index records for a city. Get posts a request naming the city's code four times
 * with different suffixes. ResponseCallBack splits the reply into records, deserializes each into
 * a WeatherIndexRec and passes the list to action. Failures go to the error callback as a
 * WebException.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using RalmeRel.Entities.Area;
using RalmeRel.Entities.Weather;
using RalmeRel.Weather.Interface.Common;

namespace RalmeRel.Weather.Interface.WeatherCN
{
    public static class Exponent
    {
        #region Private

        private static readonly RestClient client;

        #endregion

        #region Constructor

        static Exponent()
        {
            client = new RestClient() { ResponseCallBack = ResponseCallBack };
        }

        #endregion

        #region Public

        public static void Get(City city, Action<List<WeatherIndexRec>> action, Action<WebException> errorCallback)
        {
            // Doubled braces are literal. City code "123" gives
            // {"tqzs":{"city":"123ct,123uv,123cl,123xc"}}, which is sent as is because the string
            // overload of Post is chosen.
            var request = string.Format("{{\"tqzs\":{{\"city\":\"{0}ct,{0}uv,{0}cl,{0}xc\"}}}}", city.Code);

            client.Post(HttpUrl.Weather, request, new StateObject() { City = city, Action = action, ErrorCallback = errorCallback });
        }

        #endregion

        #region Help class

        /// <summary>
        /// Holds the requested city and both callbacks for the reply handler.
        /// </summary>
        private class StateObject 
        {
            public City City { get; set; }
            public Action<List<WeatherIndexRec>> Action { get; set; }
            public Action<WebException> ErrorCallback { get; set; }
        }

        #endregion


        /// <summary>
        /// An empty or blank reply splits into a single blank segment, so action receives an empty
        /// list rather than an error.
        /// </summary>
        private static void ResponseCallBack(IAsyncResult ar)
        {
            var requestState = (RequestState)ar.AsyncState;
            var stateObj = (StateObject)requestState.StateObject;

            try
            {
                var response = requestState.Request.EndGetResponse(ar) as HttpWebResponse;

                using (var resultStream = response.GetResponseStream())
                {
                    var reader = new StreamReader(resultStream);
                    var itemsJson = reader.ReadToEnd();
                    reader.Close();

                    // Records are separated by "##". Blank segments, such as a trailing one, are
                    // skipped, and result keeps the reply's order with one entry per record.
                    var itemJsons = Regex.Split(itemsJson, "##");

                    var result = new List<WeatherIndexRec>();

                    foreach (var itemJson in itemJsons)
                    {
                        if (string.IsNullOrWhiteSpace(itemJson)) continue;

                        // A segment that isn't valid JSON throws here, so no records reach action
                        // and the whole call goes to errorCallback instead.
                        var item = JsonSerializer.Deserialize<WeatherIndexRec>(itemJson);

                        result.Add(item);
                    }

                    stateObj.Action(result);
                }
            }
            catch (Exception ex)
            {
                // A reply that can't be read reaches errorCallback as a WebException too. action
                // runs on the thread that completes the response.
                stateObj.ErrorCallback(ex as WebException ?? new WebException(ex.Message, ex));
            }
        }
    }
}
