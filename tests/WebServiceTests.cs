/*
 * Calls the app's web-service clients directly and checks what their callbacks receive. Await
 * turns each client's success-and-error callback pair into a blocking call that returns the result
 * or throws the WebException. Answering swaps the process-wide default proxy for a one-request
 * loopback server, so a test can feed a cut reply or drop the connection. Test parallelization is
 * turned off because Answering and the location test change process-wide settings that concurrent
 * tests would see.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using RalmeRel.Entities.Area;
using RalmeRel.Entities.InternalWeather;
using RalmeRel.Entities.Weather;
using RalmeRel.Interface.Feedback;
using RalmeRel.Weather.Interface.Internal;
using RalmeRel.Weather.Interface.WeatherCN;
using Alarm = RalmeRel.Weather.Interface.WeatherCN.Alarm;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RalmeRel.Tests
{
    /// <summary>
    /// Runs against the web-services stand-in that test.sh starts (http_proxy, WEB_SERVICES_STATE).
    /// </summary>
    public class WebServiceTests
    {
        /// <summary>
        /// Shared across tests. Several checks use Assert.Same, so a client must hand back the very
        /// City instance it was given.
        /// </summary>
        private static readonly City Beijing = new City() { Code = "101010100", Name = "北京" };
        private static readonly City Shanghai = new City() { Code = "101020100", Name = "上海" };
        private static readonly City Guangzhou = new City() { Code = "101280101", Name = "广州" };

        /// <summary>
        /// Starts a call and waits for its callback or its error callback.
        /// </summary>
        internal static T Await<T>(Action<Action<T>, Action<WebException>> call)
        {
            // Either callback sets the event, so the wait ends on the first answer of either kind;
            // twenty seconds without one fails the test.
            var done = new ManualResetEvent(false);
            T result = default(T);
            WebException error = null;
            call(r => { result = r; done.Set(); }, e => { error = e; done.Set(); });
            Assert.True(done.WaitOne(TimeSpan.FromSeconds(20)), "no answer");
            if (error != null)
            {
                // Rethrowing on the test thread lets Assert.Throws<WebException> see a failure
                // reported through the error callback.
                throw error;
            }
            // With no error, this returns the value stored by the success callback.
            return result;
        }

        /// <summary>
        /// Makes call through a proxy that reads its one request and answers it with reply, or
        /// drops the connection when reply is null: the network is gone.
        /// </summary>
        private static void Answering(string reply, Action call)
        {
            // Port 0 lets the system pick a free port, which is read back from LocalEndpoint when
            // the proxy is built.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var served = Task.Run(() =>
            {
                // Only one connection is accepted, so a second request from call would get no
                // answer.
                using (var client = listener.AcceptTcpClient())
                using (var stream = client.GetStream())
                {
                    var reader = new StreamReader(stream, Encoding.ASCII);
                    var head = "";
                    // Header lines are read up to the first empty line, which ends the request
                    // head.
                    for (var line = reader.ReadLine(); !string.IsNullOrEmpty(line); line = reader.ReadLine())
                    {
                        head += line + "\n";
                    }
                    // A client that sent Expect: 100-continue waits for this interim reply before
                    // sending its body. Other clients get nothing, and writing zero bytes does
                    // nothing.
                    var answer = head.Contains("100-continue") ? "HTTP/1.1 100 Continue\r\n\r\n" : "";
                    stream.Write(Encoding.ASCII.GetBytes(answer), 0, answer.Length);
                    var length = Regex.Match(head, "Content-Length: (\\d+)");
                    // The body is read through the same reader, not the stream, because the reader
                    // may already hold part of it in its buffer. It is drained up to
                    // Content-Length, or not read at all when that header is missing.
                    var body = new char[length.Success ? int.Parse(length.Groups[1].Value) : 0];
                    for (int read = 0; read < body.Length;)
                    {
                        read += reader.Read(body, read, body.Length - read);
                    }
                    if (reply == null)
                    {
                        // Returning disposes the client, so the connection closes with no
                        // response, as with a lost network.
                        return;
                    }

                    var bytes = Encoding.UTF8.GetBytes(reply);
                    // Content-Length counts UTF-8 bytes, not characters. A reply holding one
                    // Chinese character, three bytes long, would otherwise be cut short.
                    answer = "HTTP/1.1 200 OK\r\nContent-Length: " + bytes.Length + "\r\nConnection: close\r\n\r\n";
                    stream.Write(Encoding.ASCII.GetBytes(answer), 0, answer.Length);
                    stream.Write(bytes, 0, bytes.Length);
                }
            });
            // The previous default proxy is put back in finally, so a failed assertion in call
            // does not leave later tests pointing at a stopped listener.
            var proxy = WebRequest.DefaultWebProxy;
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
            try
            {
                call();
                // Waiting on the server task makes sure the request actually reached it.
                Assert.True(served.Wait(TimeSpan.FromSeconds(20)), "no request");
            }
            finally
            {
                WebRequest.DefaultWebProxy = proxy;
                listener.Stop();
            }
        }

        /// <summary>
        /// Geo.Get takes only a success callback, so failures arrive as a result whose Success is
        /// false rather than as an exception.
        /// </summary>
        private static Geo.ActionResult Locate()
        {
            return Await<Geo.ActionResult>((action, error) => Geo.Get(action));
        }

        [Fact]
        public void ForecastBringsTheCitysWeather()
        {
            var weather = Await<CityWeatherData>((action, error) => FForecast.Get(Beijing, action, error));

            Assert.Same(Beijing, weather.CityData);
            Assert.Equal("北京", weather.Fwd.tqyb.city);
            // The date is compared against the local clock, in a year-month-day form with no
            // leading zeros.
            Assert.Equal(DateTime.Now.ToString("yyyy年M月d日"), weather.Fwd.tqyb.date_y);
            // IsNight is expected from 18:00 local time onwards.
            Assert.Equal(DateTime.Now.Hour >= 18, weather.Fwd.tqyb.IsNight);
            Assert.EndsWith("℃", weather.Fwd.tqyb.temp6);
            Assert.Equal("101010100", weather.Awd.tqsk.areaID);
            Assert.Contains("北京", weather.AdData.roll[0].content);
            // UpDataTime must be set when the reply arrives, within the last minute.
            Assert.True(weather.UpDataTime > DateTime.Now.AddMinutes(-1));
        }

        [Fact]
        public void AnUnknownCityReachesTheErrorCallback()
        {
            var unknown = new City() { Code = "101190201", Name = "无锡" };
            // A code the service does not serve ends in the error callback, which Await rethrows.
            Assert.Throws<WebException>(() => Await<CityWeatherData>((action, error) => FForecast.Get(unknown, action, error)));

            // A reply cut short after its forecast part fails the same way.
            Answering("{\"tqyb\":{\"city\":\"北京\"}}", () => Assert.Throws<WebException>(() => Await<CityWeatherData>((action, error) => FForecast.Get(Beijing, action, error))));
        }

        [Fact]
        public void AlarmsAreMatchedToTheirCities()
        {
            // The one-city overload returns exactly one record, tied to the instance passed in.
            var one = Await<IEnumerable<CityAlarm>>((action, error) => Alarm.Get(Beijing, action, error)).ToList();
            Assert.Same(Beijing, one.Single().Cityalarm);
            Assert.Equal("大风", one.Single().Recdata.warning.st);

            // Shanghai has no alarm, so two records come back for three cities.
            var several = Await<IEnumerable<CityAlarm>>((action, error) => Alarm.Get(new[] { Guangzhou, Shanghai, Beijing }, action, error)).ToList();
            // The reply order is not checked. Sorting by Code puts 101010100 before 101280101, so
            // Beijing comes first.
            Assert.Equal(new[] { Beijing, Guangzhou }, several.Select(a => a.Cityalarm).OrderBy(c => c.Code));
            Assert.Equal("暴雨", several.Single(a => a.Cityalarm == Guangzhou).Recdata.warning.st);
        }

        [Fact]
        public void ExponentBringsTheFourIndices()
        {
            var indices = Await<List<WeatherIndexRec>>((action, error) => Exponent.Get(Beijing, action, error));

            // Assert.Equal on sequences also checks order, so the four hints must come back in
            // this order.
            Assert.Equal(new[] { "冷", "弱", "较不宜", "适宜" }, indices.Select(i => i.tqzs.hint_24));

            // A reply that ends with the separator holds no blank record.
            Answering("{\"tqzs\":{\"hint_24\":\"冷\"}}##", () => indices = Await<List<WeatherIndexRec>>((action, error) => Exponent.Get(Beijing, action, error)));
            // After the split at the separator, the trailing empty piece is dropped, leaving one
            // record.
            Assert.Equal(new[] { "冷" }, indices.Select(i => i.tqzs.hint_24));
        }

        [Fact]
        public void GeoFindsTheNearestCityOrSaysWhy()
        {
            // The position set here must resolve to Guangzhou's code.
            Environment.SetEnvironmentVariable("PHONE_LOCATION", "23.100,113.200");
            try
            {
                var found = Locate();
                Assert.True(found.Success);
                Assert.Equal("101280101", found.Result);

                // A dropped connection yields a message different from the one for the no-position
                // case below.
                Answering(null, () => Assert.Equal("定位失败，当前网络不可用", Locate().Result));
            }
            finally
            {
                // Cleared in finally, so the check below and later tests run with no position.
                Environment.SetEnvironmentVariable("PHONE_LOCATION", null);
            }

            var off = Locate();
            // Without a position the lookup fails and reports the retry message.
            Assert.False(off.Success);
            Assert.Equal("定位失败，请重试", off.Result);
        }

        [Fact]
        public void WeathercsIsAnsweredWithTheAskedParts()
        {
            // The asked parts are combined as flags. Each asked part comes back filled, while
            // tqzs, which was not asked, stays null.
            var result = Await<WeatherResult>((action, error) => Weathercs.Get(Guangzhou, DataType.weatherinfo | DataType.now | DataType.tqyj, action, error));

            Assert.Equal("广州", result.weatherinfo.city);
            Assert.Equal("101280101", result.now.cityid);
            Assert.Equal("暴雨", result.tqyj.weather);
            Assert.Null(result.tqzs);
        }

        [Fact]
        public void FeedbackIsSentAndOnlyAnsweredQuestionsGetReplies()
        {
            // Fresh 32-digit ids keep answers written by earlier runs from matching.
            var answered = new Feedback() { Id = Guid.NewGuid().ToString("N"), Content = "能加上空气质量吗？" };
            var unanswered = new Feedback() { Id = Guid.NewGuid().ToString("N"), Content = "很好用" };
            // SendFeedback reports the HTTP status code, which is expected to be 200 for each
            // send.
            Assert.Equal(200, Await<int>((action, error) => FeedbackSender.SendFeedback(answered, action, error)));
            Assert.Equal(200, Await<int>((action, error) => FeedbackSender.SendFeedback(unanswered, action, error)));

            // Only the first question gets an answer line: its id, a tab, then the reply.
            File.AppendAllText(Path.Combine(Environment.GetEnvironmentVariable("WEB_SERVICES_STATE"), "answers.txt"), answered.Id + "\t下个版本加上。\n");

            var reply = Await<FeedbackReply>((action, error) => FeedbackReciver.ReciveFeedback(new[] { answered.Id, unanswered.Id }, action, error));
            // Single requires exactly one reply, since the unanswered id yields none.
            var item = reply.Replies.Single();
            Assert.Equal(answered.Id, item.QuestionId);
            Assert.Equal("下个版本加上。", item.Reply);
            Assert.True(item.Flag);
            // AskTime is compared with UTC time, allowing five minutes.
            Assert.True(item.AskTime > DateTime.UtcNow.AddMinutes(-5));
        }
    }
}
