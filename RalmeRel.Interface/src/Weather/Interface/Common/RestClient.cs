/*
 * Issues asynchronous HTTP GET and POST requests whose replies go to a callback. The Get and Post
 * overloads fill in defaults and funnel into the two GetResponse methods. An object body is first
 * serialized to JSON, a string body is written as UTF-8, and a stream body is copied. GetRequest
 * builds each request with the shared cookies, credentials and headers, and writes the body before
 * GetResponse starts the response. GetResponse passes a RequestState so the callback can end the
 * request and recover the caller's state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using Newtonsoft.Json;

namespace RalmeRel.Weather.Interface.Common
{
    public class RestClient
    {
        #region Public

        /// <summary>
        /// Applied to a request only when it is non-null.
        /// </summary>
        public ICredentials Credentials { get; set; }
        /// <summary>
        /// Body used by the Post overloads that take neither a body nor a stream.
        /// </summary>
        public string RequestString
        {
            get;
            set;
        }
        /// <summary>
        /// Default callback, used by the overloads that take no callback of their own.
        /// </summary>
        public AsyncCallback ResponseCallBack { get; set; }

        public Dictionary<string, string> Header
        {
            // Created on first use. Its entries are copied onto each request.
            get { return _header ?? (_header = new Dictionary<string, string>()); }
        }

        public CookieContainer CookieContainer
        {
            // Created on first use and given to every request, so cookies set by one reply are
            // sent with this client's later requests.
            get { return _cookieContainer ?? (_cookieContainer = new CookieContainer()); }
        }

        #region Get

        public void Get(string url)
        {
            // The cast picks the object overload. A bare null would bind to the AsyncCallback
            // overload instead and skip ResponseCallBack.
            Get(url, (object)null);
        }

        public void Get(string url, object stateObj)
        {
            Get(url, ResponseCallBack, stateObj);
        }

        public void Get(string url, AsyncCallback callback)
        {
            Get(url, callback, null);
        }

        public void Get(string url, AsyncCallback callback, object stateObj)
        {
            Get(url, callback, false, stateObj);
        }

        public void Get(string url, AsyncCallback callback, bool antiCache)
        {
            Get(url, callback, antiCache, null);
        }

        /// <summary>
        /// With antiCache, a rand parameter holding the current ticks is appended, using &amp; if
        /// the URL already has a query. So "a" becomes "a?rand=&lt;ticks&gt;" and "a?x=1" becomes
        /// "a?x=1&amp;rand=&lt;ticks&gt;". The empty string body means nothing is written.
        /// </summary>
        public void Get(string url, AsyncCallback callback, bool antiCache, object stateObj)
        {
            if (antiCache)
            {
                var separator = url.Contains("?") ? "&" : "?";
                var antiCacheUrl = url + separator + "rand=" + DateTime.Now.Ticks;

                GetResponse(antiCacheUrl, "GET", "", callback, stateObj);
            }
            else GetResponse(url, "GET", "", callback, stateObj);
        }

        #endregion

        #region Post

        public void Post(string url)
        {
            // Sends RequestString as the body. The call reaches the string overload through
            // Post(url, callback, stateObj).
            Post(url, ResponseCallBack, (object)null);
        }

        public void Post(string url, object stateObj)
        {
            Post(url, ResponseCallBack, stateObj);
        }

        public void Post(string url, AsyncCallback callback)
        {
            Post(url, RequestString, callback);
        }

        public void Post(string url, AsyncCallback callback, object stateObj)
        {
            Post(url, RequestString, callback, stateObj);
        }

        public void Post(string url, object request, object stateObj)
        {
            Post(url, request, ResponseCallBack, stateObj);
        }

        public void Post(string url, object request, AsyncCallback callback)
        {
            Post(url, request, callback, null);
        }

        /// <summary>
        /// Serializes request to JSON with null properties left out, then continues as a string
        /// body. An argument whose static type is string binds to the string overloads instead, so
        /// it is sent as is rather than quoted again.
        /// </summary>
        public void Post(string url, object request, AsyncCallback callback, object stateObj)
        {
            var serializer = new Newtonsoft.Json.JsonSerializer();
            serializer.NullValueHandling = NullValueHandling.Ignore;

            var tw = new StringWriter();
            serializer.Serialize(tw, request);

            var requestString = tw.GetStringBuilder().ToString();

            Post(url, requestString, callback, stateObj);
        }

        public void Post(string url, string requestString)
        {
            Post(url, requestString, (object)null);
        }

        public void Post(string url, string requestString, object stateObj)
        {
            Post(url, requestString, ResponseCallBack, stateObj);
        }

        public void Post(string url, string requestString, AsyncCallback callback)
        {
            Post(url, requestString, callback, null);
        }

        public void Post(string url, string requestString, AsyncCallback callback, object stateObj)
        {
            GetResponse(url, "POST", requestString, callback, stateObj);
        }

        public void Post(string url, Stream requestStream)
        {
            Post(url, requestStream, ResponseCallBack);
        }

        public void Post(string url, Stream requestStream, object stateObj)
        {
            Post(url, requestStream, ResponseCallBack, stateObj);
        }

        public void Post(string url, Stream requestStream, AsyncCallback callback)
        {
            Post(url, requestStream, callback, null);
        }

        public void Post(string url, Stream requestStream, AsyncCallback callback, object stateObj)
        {
            GetResponse(url, "POST", requestStream, callback, stateObj);
        }

        #endregion

        #region Base

        /// <summary>
        /// The body is already written inside GetRequest before this starts the response. The
        /// callback receives state as AsyncState and ends the request through
        /// state.Request.EndGetResponse.
        /// </summary>
        public void GetResponse(string url, string method, string requestString, AsyncCallback callback, object stateObj)
        {
            var request = GetRequest(url, method, requestString);

            var state = new RequestState
                            {
                                Request = request,
                                StateObject = stateObj
                            };

            request.BeginGetResponse(callback, state);
        }

        public void GetResponse(string url, string method, Stream requestStream, AsyncCallback callback, object stateObj)
        {
            var request = GetRequest(url, method, requestStream);

            var state = new RequestState
            {
                Request = request,
                StateObject = stateObj
            };

            request.BeginGetResponse(callback, state);
        }
        #endregion

        #endregion

        #region Private Method

        /// <summary>
        /// A null or empty requestString sends no body. EndGetRequestStream waits for the stream,
        /// so the body is fully written and the stream closed by the time this returns. The empty
        /// lambda only fills the Begin call's callback argument.
        /// </summary>
        private HttpWebRequest GetRequest(string url, string method, string requestString)
        {
            var request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = method;
            request.CookieContainer = CookieContainer;

            if (Credentials != null)
            {
                request.Credentials = Credentials;
            }

            // Header entries are copied onto every request, so changing Header affects all later
            // calls. They are set before the body is written.
            foreach (var item in Header)
            {
                request.Headers[item.Key] = item.Value;
            }

            if (!string.IsNullOrEmpty(requestString))
            {
                System.IAsyncResult resultRQ = request.BeginGetRequestStream(a => { }, null);

                using (var sw = request.EndGetRequestStream(resultRQ))
                {
                    var bytes = Encoding.UTF8.GetBytes(requestString);
                    sw.Write(bytes, 0, bytes.Length);
                }
            }

            return request;
        }

        private HttpWebRequest GetRequest(string url, string method, Stream requestStream)
        {
            var request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = method;
            request.CookieContainer = CookieContainer;

            if (Credentials != null)
            {
                request.Credentials = Credentials;
            }

            foreach (var item in Header)
            {
                request.Headers[item.Key] = item.Value;
            }

            // A null stream sends no body. Otherwise the stream is copied from its current
            // position to its end in 1024-byte chunks, and the caller keeps ownership of
            // requestStream.
            if (requestStream != null)
            {
                System.IAsyncResult resultRQ = request.BeginGetRequestStream(a => { }, null);

                using (var sw = request.EndGetRequestStream(resultRQ))
                {
                    var streamReader = new BinaryReader(requestStream);
                    var buffer = new byte[1024];
                    int read;

                    while ((read = streamReader.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        sw.Write(buffer, 0, read);
                    }
                }
            }

            return request;
        }

        #endregion


        #region Field

        private Dictionary<string, string> _header;
        private CookieContainer _cookieContainer;

        #endregion
    }

    /// <summary>
    /// Passed as AsyncState so a response callback can reach both the request it must end and the
    /// caller's state object.
    /// </summary>
    public class RequestState
    {
        public HttpWebRequest Request { get; set; }
        public object StateObject { get; set; }
    }
}
