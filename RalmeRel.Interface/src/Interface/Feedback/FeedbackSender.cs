/*
 * Sends a user's feedback text to the feedback service and reports the HTTP status of the reply.
 * The static constructor gathers device details once. SendFeedback copies them, together with the
 * caller's feedback, into a JSON body, and the shared RestClient posts it. ResponseCallBack passes
 * the numeric status code to the caller's callback, or a WebException to the error callback when
 * the request fails.
 */
using System;
using System.Net;
using RalmeRel.Weather.Interface.Common;
using Microsoft.Phone.Info;
using Newtonsoft.Json;

namespace RalmeRel.Interface.Feedback
{
    public static class FeedbackSender
    {
        #region Private

        private const string ProductId = "YOUR_SEND_PRODUCT_ID";
        private const string BaseUrl = "http://api.feedback.example/sendsuggest";

        private const string ProductName = "黄历天气";
        private const string OS = "Windows Phone 7";

        private static readonly string Platform;
        private static readonly string OSVersion;
        private static readonly string Version;
        private static readonly string DeviceId;

        private static readonly RestClient client;

        #endregion

        #region Constructor

        static FeedbackSender()
        {
            Platform = DeviceStatus.DeviceName;
            OSVersion = Environment.OSVersion.Version.ToString();
            Version = "0.0.1";

            client = new RestClient() { ResponseCallBack = ResponseCallBack };

            // Same hex form as in FeedbackReciver: the bytes as dash-separated hex with the dashes
            // removed.
            DeviceId = BitConverter.ToString((byte[])DeviceExtendedProperties.GetValue("DeviceUniqueId")).Replace("-", "");
        }

        #endregion


        /// <summary>
        /// entity.Id and entity.Content go out as questno and quest. A null property is left out of
        /// the JSON, because RestClient ignores nulls when it serializes.
        /// </summary>
        public static void SendFeedback(Feedback entity, Action<int> callback, Action<WebException> errorCallback)
        {
            var sendEntity = new SendEntity
            {
                ApplicationVersion = Version,
                Content = entity.Content,
                DeviceId = DeviceId,
                Os = OS,
                OsVersion = OSVersion,
                Product = ProductName,
                QuestionId = entity.Id,
                Type = Platform,
                ProductId = ProductId,
            };

            // entity is kept in the state object alongside the callbacks. The body is not a
            // string, so this picks RestClient's serializing Post overload.
            client.Post(BaseUrl, sendEntity, new StateObject() { Action = callback, Entity = entity, ErrorCallback = errorCallback });
        }


        /// <summary>
        /// Runs on the thread that completes the response. Only WebException is caught here, which
        /// is what EndGetResponse raises for a failed request such as an error status. On success,
        /// callback gets the status code, for example 200. The response is disposed after callback
        /// returns.
        /// </summary>
        private static void ResponseCallBack(IAsyncResult ar)
        {
            var requestState = (RequestState)ar.AsyncState;
            var stateObj = (StateObject)requestState.StateObject;

            try
            {
                using (var response = requestState.Request.EndGetResponse(ar) as HttpWebResponse)
                {
                    stateObj.Action((int)response.StatusCode);
                }
            }
            catch (WebException ex)
            {
                stateObj.ErrorCallback(ex);
            }
        }

        #region Type

        /// <summary>
        /// Property names map to the wire names the service expects. Type carries the device name,
        /// not a category.
        /// </summary>
        public class SendEntity
        {
            [JsonProperty("productid")]
            public string ProductId { get; set; }
            [JsonProperty("product")]
            public string Product { get; set; }
            [JsonProperty("os")]
            public string Os { get; set; }
            [JsonProperty("os_version")]
            public string OsVersion { get; set; }
            [JsonProperty("app_version")]
            public string ApplicationVersion { get; set; }
            [JsonProperty("type")]
            public string Type { get; set; }
            [JsonProperty("localid")]
            public string DeviceId { get; set; }
            [JsonProperty("questno")]
            public string QuestionId { get; set; }
            [JsonProperty("quest")]
            public string Content { get; set; }
        }

        private class StateObject
        {
            public Feedback Entity { get; set; }
            public Action<int> Action { get; set; }

            public Action<WebException> ErrorCallback { get; set; }
        }

        #endregion
    }
}
