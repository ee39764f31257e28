/*
 * Asks the feedback service for replies to earlier feedback items. ReciveFeedback packs the given
 * ids and the device id into a JSON body, and the shared RestClient posts it. The static
 * ResponseCallBack then deserializes the reply into a FeedbackReply and hands it to the caller's
 * callback. Each call's callbacks travel with their own request inside a StateObject, so
 * overlapping calls keep their own handlers. Any failure while reading the reply goes to the error
 * callback instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using RalmeRel.Weather.Interface.Common;
using Microsoft.Phone.Info;
using Newtonsoft.Json;

namespace RalmeRel.Interface.Feedback
{
    public static class FeedbackReciver
    {
        #region Private

        private const string ProductId = "YOUR_RECEIVE_PRODUCT_ID";
        private const string BaseUrl = "http://api.feedback.example/getanswer";

        private const string ProductName = "黄历天气";
        private const string OS = "Windows Phone 7";

        private static readonly string Platform;
        private static readonly string OSVersion;
        private static readonly string Version;
        private static readonly string DeviceId;

        private static readonly RestClient client;

        #endregion

        #region Constructor

        static FeedbackReciver()
        {
            Platform = DeviceStatus.DeviceName;
            OSVersion = Environment.OSVersion.Version.ToString();
            Version = "0.0.1";

            client = new RestClient() { ResponseCallBack = ResponseCallBack };

            // DeviceUniqueId comes back as a byte array. BitConverter renders it as dash-separated
            // hex and the dashes are then removed, so bytes 0x0A,0xFF become "0AFF".
            DeviceId = BitConverter.ToString((byte[])DeviceExtendedProperties.GetValue("DeviceUniqueId")).Replace("-", "");
        }

        #endregion


        public static void ReciveFeedback(IEnumerable<string> feedbacks, Action<FeedbackReply> callback, Action<WebException> errorCallback)
        {
            // The Select is lazy, but Post serializes the entity before it returns, so the ids are
            // read during this call. Ids "7" and "9" are sent as vecquestno
            // [{"questno":"7"},{"questno":"9"}].
            var sendEntity = new SendEntity
            {
                DeviceId = DeviceId,
                ProductId = ProductId,
                FeedbackIds = feedbacks.Select(id => new FeedbackId { Id = id })
            };

            // Because sendEntity is not a string, this binds to RestClient's object overload,
            // which serializes it to JSON and leaves out null properties.
            client.Post(BaseUrl, sendEntity, new StateObject() { Action = callback, Entities = feedbacks, ErrorCallback = errorCallback });
        }

        /// <summary>
        /// Runs on the thread that completes the response. EndGetResponse raises a WebException for
        /// a failed request. Since callback runs inside the try, an exception that callback throws
        /// also ends up in errorCallback.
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
                    // Fully qualified because Newtonsoft.Json, imported above, also has a type
                    // with this name.
                    var result = RalmeRel.Weather.Interface.Common.JsonSerializer.Deserialize<FeedbackReply>(resultStream);

                    stateObj.Action(result);
                }
            }
            catch (Exception ex)
            {
                // A malformed reply body goes to errorCallback as a WebException too.
                stateObj.ErrorCallback(ex as WebException ?? new WebException(ex.Message, ex));
            }
        }

        #region Type

        public class SendEntity
        {
            [JsonProperty("productid")]
            public string ProductId { get; set; }
            [JsonProperty("localid")]
            public string DeviceId { get; set; }
            [JsonProperty("vecquestno")]
            public IEnumerable<FeedbackId> FeedbackIds { get; set; }
        }

        public class FeedbackId
        {
            [JsonProperty("questno")]
            public string Id { get; set; }
        }

        /// <summary>
        /// Carries the requested ids and both callbacks from ReciveFeedback, through RequestState,
        /// to ResponseCallBack.
        /// </summary>
        private class StateObject
        {
            public IEnumerable<string> Entities { get; set; }
            public Action<FeedbackReply> Action { get; set; }

            public Action<WebException> ErrorCallback { get; set; }
        }

        #endregion
    }
}
