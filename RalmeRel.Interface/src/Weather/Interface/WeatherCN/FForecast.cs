/*
 * Fetches a city's weather by posting its code through one shared static RestClient and returning
 * the parsed result through callbacks. Get sends the request with a StateObject carrying the city
 * and both callbacks. The client's response event runs ResponseCallBack, which recovers that
 * state, parses the reply and then calls the success or error callback.
 */
using RalmeRel.Entities.Area;
using RalmeRel.Entities.Weather;
using RalmeRel.Weather.Interface.Common;
using System;
using System.Net;
using System.Text.RegularExpressions;
using System.IO;

namespace RalmeRel.Weather.Interface.WeatherCN
{
    public static class FForecast
    {
        /// <summary>
        /// Shared by every call, so per-request data travels in each StateObject rather than in
        /// fields.
        /// </summary>
        private static RestClient client = null;

        /// <summary>
        /// The handler is attached once, before any Get can post.
        /// </summary>
        static FForecast()
        {
            client = new RestClient();
            client.ResponseCallBack += ResponseCallBack;
        }

        public static void Get(City city,Action<CityWeatherData> action,Action<WebException> errorCallback)
        {
            // For a city code X the body is {"tqyb":{"cityId":"X"}}.
            string request = "{\"tqyb\":{\"cityId\":\"" + city.Code + "\"}}";
            client.Post(HttpUrl.WeatherNew, request, new StateObject() { City = city, Action = action, ErrorCallback = errorCallback });
        }

        private static void ResponseCallBack(IAsyncResult ar)
        { 
            RequestState requestState = ar.AsyncState as RequestState;
            StateObject stateObj = requestState.StateObject as StateObject;
            var city = stateObj.City;
            try
            {
                HttpWebResponse response = requestState.Request.EndGetResponse(ar) as HttpWebResponse;
                using (Stream stream = response.GetResponseStream())
                {
                    StreamReader reader = new StreamReader(stream);
                    string responseText = reader.ReadToEnd();
                    reader.Close();
                    // The reply holds three JSON parts joined by "#,": forecast first, then
                    // current conditions, then the ad part.
                    var jsons = Regex.Split(responseText, "#,");
                    ForecastWeatherData forecast = JsonSerializer.Deserialize<ForecastWeatherData>(jsons[0]);
                    // Night is flagged only when the forecast hour fchh is exactly "18"; any other
                    // value, null included, counts as day.
                    forecast.tqyb.IsNight = forecast.tqyb.fchh == "18";
                    ActualWeatherData actual = JsonSerializer.Deserialize<ActualWeatherData>(jsons[1]);
                    AD ad = JsonSerializer.Deserialize<AD>(jsons[2]);
                    CityWeatherData weatherData = new CityWeatherData(city, forecast, actual, ad);
                    // Stamped with local time when parsed, not with a time taken from the reply.
                    weatherData.UpDataTime = DateTime.Now;
                    stateObj.Action(weatherData);
                }
            }
            catch (Exception ex)
            {
                // A reply that can't be read as its three parts reaches the error callback as a
                // WebException too.
                stateObj.ErrorCallback(ex as WebException ?? new WebException(ex.Message, ex));
            }
        }

        class StateObject
        {
            public City City { get; set; }

            public Action<CityWeatherData> Action { get; set; }

            public Action<WebException> ErrorCallback { get; set; }
        }
    }
}
