/*
 * Fetches weather alarms for one or more cities. Get joins the city codes into one request and
 * keeps the cities in the request's state. ResponseCallBack splits the reply into records and
 * deserializes each into an AlarmRecData. It pairs each record with the requested city whose code
 * matches the record's cityno, then passes the list of CityAlarm objects to the caller.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using RalmeRel.Entities.Area;
using RalmeRel.Entities.Weather;
using RalmeRel.Weather.Interface.Common;

namespace RalmeRel.Weather.Interface.WeatherCN
{
    public static class Alarm
    {
        #region Private

        private static readonly RestClient client;

        #endregion

        #region Constructor

        static Alarm()
        {
            client = new RestClient();
            client.ResponseCallBack = ResponseCallBack;
        }

        #endregion

        public static void Get(City city, Action<IEnumerable<CityAlarm>> action, Action<WebException> errorCallback)
        {
            // Wraps the single city so both overloads share one request path.
            var cities = new[] { city };

            Get(cities, action, errorCallback);
        }

        public static void Get(IEnumerable<City> cities, Action<IEnumerable<CityAlarm>> action, Action<WebException> errorCallback)
        {
            // Codes "1" and "2" give the body {"sxyj":{"city":"1,2"}}.
            var cityCode = string.Join(",", cities.Select(c => c.Code));
            var request = "{\"sxyj\":{\"city\":\"" + cityCode + "\"}}";

            // cities is enumerated again in the callback, so it must still yield the same cities
            // when the reply arrives.
            client.Post(HttpUrl.WeatherAlarm, request, new StateObject() { Cities = cities, Action = action, ErrorCallback = errorCallback });
        }
        private static void ResponseCallBack(IAsyncResult ar)
        {
            var requestState = (RequestState)ar.AsyncState;
            var stateObj = (StateObject)requestState.StateObject;

            var cityEntities = stateObj.Cities;

            try
            {
                var response = requestState.Request.EndGetResponse(ar) as HttpWebResponse;

                using (var resultStream = response.GetResponseStream())
                {
                    var reader = new StreamReader(resultStream);
                    var json = reader.ReadToEnd();
                    reader.Close();

                    // Records are separated by "##". Blank segments are skipped, so an empty reply
                    // gives an empty list.
                    var alarmStrs = Regex.Split(json, "##");

                    var result = new List<CityAlarm>();
                    foreach (var alarmStr in alarmStrs)
                    {
                        if (string.IsNullOrWhiteSpace(alarmStr)) continue;

                        var rec = JsonSerializer.Deserialize<AlarmRecData>(alarmStr);

                        // A record whose cityno matches no requested city gets a null city. Two
                        // requested cities with the same code make SingleOrDefault throw, and the
                        // catch turns that into an error callback.
                        var cityEntity = cityEntities.SingleOrDefault(c => c.Code == rec.warning.cityno);
                        var alarmEntity = new CityAlarm(cityEntity, rec);

                        result.Add(alarmEntity);
                    }

                    stateObj.Action(result);
                }
            }
            catch (Exception ex)
            {
                // A reply that can't be read reaches errorCallback as a WebException too. Both
                // callbacks run on the thread that completes the response, not the UI thread.
                stateObj.ErrorCallback(ex as WebException ?? new WebException(ex.Message, ex));
            }
        }

        #region Help class

        /// <summary>
        /// Carries the requested cities and both callbacks, through RequestState, to
        /// ResponseCallBack.
        /// </summary>
        private class StateObject
        {
            public IEnumerable<City> Cities { get; set; }
            public Action<IEnumerable<CityAlarm>> Action { get; set; }

            public Action<WebException> ErrorCallback { get; set; }
        }

        #endregion
    }
}
