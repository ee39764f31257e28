/*
 * Finds the device's position and asks a geo service which place it belongs to. Get starts a
 * GeoCoordinateWatcher. The first position stops the watcher and posts the rounded longitude and
 * latitude, while a NoData or Disabled status stops it and reports failure at once.
 * ResponseCallBack pulls one field out of the text reply. Success and failure both reach the same
 * action as an ActionResult; there is no separate error callback.
 */
using System;
using System.Device.Location;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using RalmeRel.Weather.Interface.Common;

namespace RalmeRel.Weather.Interface.WeatherCN
{
    public class Geo
    {
        #region Constructor

        static Geo()
        {
            client = new RestClient() { ResponseCallBack = ResponseCallBack };
        }

        #endregion


        /// <summary>
        /// A new watcher is created on each call. action is called either from a watcher event or
        /// from the response callback.
        /// </summary>
        public static void Get(Action<ActionResult> action)
        {
            var geo = new GeoCoordinateWatcher();

            geo.StatusChanged += (o, e) =>
            {
                // Other statuses, such as Ready or Initializing, are ignored, and the watcher
                // keeps waiting for a position.
                switch (e.Status)
                {
                    case GeoPositionStatus.NoData:
                    case GeoPositionStatus.Disabled:
                        geo.Stop();

                        var result = new ActionResult
                        {
                            Success = false,
                            Result = "定位失败，请重试"
                        };

                        action(result);
                        break;
                }
            };

            geo.PositionChanged += (o, e) =>
            {
                geo.Stop();

                // Rounded to three decimals with invariant culture, so a comma never becomes the
                // decimal separator. For example, 12.34567 and 8.9 give "12.346,8.900", sent as
                // {"gps":{"xy":"12.346,8.900"}}.
                var lon = e.Position.Location.Longitude.ToString("0.000", CultureInfo.InvariantCulture);
                var lat = e.Position.Location.Latitude.ToString("0.000", CultureInfo.InvariantCulture);
                var position = lon + "," + lat;

                var request = string.Format("{{\"gps\":{{\"xy\":\"{0}\"}}}}", position);

                client.Post(HttpUrl.Gps, request, new StateObject
                                                     {
                                                         Position = position,
                                                         Action = action,
                                                     });
            };

            geo.Start();
        }

        #region Private

        private static readonly RestClient client;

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
                    var str = reader.ReadToEnd();
                    reader.Close();

                    // Both '+' and '#' act as separators, and the second segment is taken. For
                    // example, "a+b#c" becomes "a#b#c", and Result is "b".
                    var results = Regex.Split(str.Replace("+", "#"), "#");

                    var result = new ActionResult
                    {
                        Success = true,
                        Result = results[1]
                    };

                    stateObj.Action(result);
                }
            }
            catch (WebException)
            {
                // Only a WebException becomes a failure result, carrying a fixed network-failure
                // message.
                var result = new ActionResult
                {
                    Success = false,
                    Result = "定位失败，当前网络不可用"
                };

                stateObj.Action(result);
            }
        }

        private class StateObject
        {
            public string Position { get; set; }
            public Action<ActionResult> Action { get; set; }
        }

        #endregion

        #region Help class

        /// <summary>
        /// Success tells which value Result holds: the extracted place text, or a fixed failure
        /// message.
        /// </summary>
        public class ActionResult
        {
            public bool Success { get; set; }
            public string Result { get; set; }
        }

        #endregion
    }
}
