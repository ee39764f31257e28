// Stand-in for the web services the app calls: app.weather.com.cn (/weather, /alarm, /ws, /geo),
// api.weather.example (/getweatherinfo) and api.feedback.example (/sendsuggest, /getanswer). One
// small HTTP server on 127.0.0.1 that the app reaches as its proxy (http_proxy=http://127.0.0.1:PORT).
// Every reply is computed from the request, cities.json, settings.json and the stored feedback;
// feedback is answered only by an operator's line in answers.txt of the state folder.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace WebServices
{
    public static class Program
    {
        private static JArray cities;
        private static JObject settings;
        private static string stateFolder;
        private static readonly object feedbackLock = new object();
        private static readonly Dictionary<string, int> images = new Dictionary<string, int>()
        {
            { "晴", 0 }, { "多云", 1 }, { "阴", 2 }, { "小雨", 7 }, { "中雨", 8 }, { "小雪", 14 }
        };

        /// <summary>
        /// WebServices.exe PORT [STATE_FOLDER]: serves until killed.
        /// </summary>
        public static void Main(string[] args)
        {
            var home = AppDomain.CurrentDomain.BaseDirectory;
            cities = JArray.Parse(File.ReadAllText(Path.Combine(home, "cities.json")));
            settings = JObject.Parse(File.ReadAllText(Path.Combine(home, "settings.json")));
            stateFolder = args.Length > 1 ? args[1] : Directory.GetCurrentDirectory();
            Directory.CreateDirectory(stateFolder);

            var listener = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
            listener.Start();
            Console.WriteLine("web services on 127.0.0.1:{0}, state in {1}", args[0], stateFolder);
            while (true)
            {
                var client = listener.AcceptTcpClient();
                ThreadPool.QueueUserWorkItem(o => Serve(client));
            }
        }

        private class HttpError : Exception
        {
            public readonly int Status;

            public HttpError(int status, string message) : base(message)
            {
                Status = status;
            }
        }

        #region HTTP

        private static void Serve(TcpClient client)
        {
            using (client)
            using (var stream = client.GetStream())
            {
                var target = ReadLine(stream).Split(' ')[1];
                var headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                for (var line = ReadLine(stream); line.Length > 0; line = ReadLine(stream))
                {
                    var colon = line.IndexOf(':');
                    headers[line.Substring(0, colon)] = line.Substring(colon + 1).Trim();
                }

                string expect;
                if (headers.TryGetValue("Expect", out expect) && expect.Equals("100-continue", StringComparison.OrdinalIgnoreCase))
                {
                    Write(stream, "HTTP/1.1 100 Continue\r\n\r\n");
                }

                string length;
                var body = new byte[headers.TryGetValue("Content-Length", out length) ? int.Parse(length) : 0];
                for (int read = 0; read < body.Length;)
                {
                    read += stream.Read(body, read, body.Length - read);
                }

                int status = 200;
                string reply;
                try
                {
                    var path = new Uri(new Uri("http://localhost"), target).AbsolutePath;
                    reply = Route(path, Encoding.UTF8.GetString(body));
                }
                catch (HttpError e)
                {
                    status = e.Status;
                    reply = e.Message;
                }
                catch (Exception e)
                {
                    status = 400;
                    reply = e.Message;
                }

                var bytes = Encoding.UTF8.GetBytes(reply);
                Write(stream, string.Format("HTTP/1.1 {0} {1}\r\nContent-Type: text/plain; charset=utf-8\r\nContent-Length: {2}\r\nConnection: close\r\n\r\n", status, status == 200 ? "OK" : "Error", bytes.Length));
                stream.Write(bytes, 0, bytes.Length);
            }
        }

        private static string ReadLine(Stream stream)
        {
            var line = new StringBuilder();
            for (int b = stream.ReadByte(); b != '\n' && b != -1; b = stream.ReadByte())
            {
                if (b != '\r')
                {
                    line.Append((char)b);
                }
            }
            return line.ToString();
        }

        private static void Write(Stream stream, string text)
        {
            var bytes = Encoding.ASCII.GetBytes(text);
            stream.Write(bytes, 0, bytes.Length);
        }

        private static string Route(string path, string body)
        {
            var request = JObject.Parse(body);
            switch (path)
            {
                case "/weather":
                    var city = City((string)request["tqyb"]["cityId"]);
                    return Forecast(city) + "#," + Actual(city) + "#," + Ad(city);
                case "/alarm":
                    return string.Join("##", ((string)request["sxyj"]["city"]).Split(',').Select(City).Where(c => c["alarm"] != null).Select(Warning));
                case "/ws":
                    return string.Join("##", ((string)request["tqzs"]["city"]).Split(',').Select(Index));
                case "/geo":
                    return Geo((string)request["gps"]["xy"]);
                case "/getweatherinfo":
                    return WeatherInfo(request);
                case "/sendsuggest":
                    return SendSuggest(request);
                case "/getanswer":
                    return GetAnswer(request);
                default:
                    throw new HttpError(404, "no service at " + path);
            }
        }

        #endregion

        #region Weather

        private static JObject City(string code)
        {
            var city = cities.Cast<JObject>().SingleOrDefault(c => (string)c["code"] == code);
            if (city == null)
            {
                throw new HttpError(404, "unknown city " + code);
            }
            return city;
        }

        private static string Json(object value)
        {
            return JsonConvert.SerializeObject(value, Formatting.None);
        }

        private static string Fahrenheit(int celsius)
        {
            return (celsius * 9 / 5 + 32) + "℉";
        }

        /// <summary>
        /// Day i's weather and its high and low, in Celsius and Fahrenheit, as both forecasts
        /// give them.
        /// </summary>
        private static void Day(JObject part, int i, JToken day)
        {
            part["weather" + i] = day[0];
            part["temp" + i] = string.Format("{0}℃~{1}℃", day[1], day[2]);
            part["tempF" + i] = Fahrenheit((int)day[1]) + "~" + Fahrenheit((int)day[2]);
        }

        private static JObject Today(JObject city)
        {
            var now = DateTime.Now;
            return new JObject()
            {
                { "city", city["name"] },
                { "city_en", city["name_en"] },
                { "date_y", now.ToString("yyyy年M月d日") },
                { "week", CultureInfo.GetCultureInfo("zh-CN").DateTimeFormat.GetDayName(now.DayOfWeek) },
                // The forecast of the evening is issued at 18 o'clock.
                { "fchh", now.Hour >= 18 ? "18" : "08" }
            };
        }

        private static string Forecast(JObject city)
        {
            var tqyb = Today(city);
            tqyb["areaID"] = city["code"];
            var days = (JArray)city["days"];
            for (int i = 1; i <= days.Count; i++)
            {
                var day = days[i - 1];
                Day(tqyb, i, day);
                tqyb["fx" + i] = day[3];
                tqyb["fl" + i] = day[4];
                tqyb["img" + i] = images[(string)day[0]].ToString();
            }
            return Json(new JObject() { { "tqyb", tqyb } });
        }

        private static string Actual(JObject city)
        {
            var now = city["now"];
            var weather = (string)city["days"][0][0];
            var tqsk = new JObject()
            {
                { "areaID", city["code"] },
                { "cityName", city["name"] },
                { "date", DateTime.Now.ToString("yyyy年M月d日") },
                { "time", DateTime.Now.ToString("HH:mm") },
                { "temp", now[0].ToString() },
                { "tempF", Fahrenheit((int)now[0]) },
                { "fx", now[1] },
                { "fl", now[2] },
                { "sd", now[3] },
                { "weather", weather },
                { "img", images[weather].ToString() },
                { "alarm", city["alarm"] == null ? "0" : "1" }
            };
            return Json(new JObject() { { "tqsk", tqsk } });
        }

        private static string Ad(JObject city)
        {
            var roll = new JObject() { { "color", "#FFFFFF" }, { "content", string.Format("{0}今天{1}", city["name"], city["days"][0][0]) }, { "url", "" } };
            return Json(new JObject() { { "roll", new JArray(roll) } });
        }

        private static string Warning(JObject city)
        {
            var alarm = city["alarm"];
            var warning = new JObject()
            {
                { "city", city["name"] },
                { "cityno", city["code"] },
                { "province", city["province"] },
                { "xian", "" },
                { "st", alarm[0] },
                { "st_no", alarm[1] },
                { "sl", alarm[2] },
                { "sl_no", alarm[3] },
                { "content", alarm[4] },
                { "alarmDes", string.Format("{0}{1}预警", alarm[0], alarm[2]) },
                { "ftime", DateTime.Now.ToString("yyyy-MM-dd HH:mm") }
            };
            return Json(new JObject() { { "warning", warning } });
        }

        /// <summary>
        /// An item is a city code with the index's two letters after it, e.g. 101010100uv.
        /// </summary>
        private static string Index(string item)
        {
            var index = City(item.Substring(0, item.Length - 2))["indices"][item.Substring(item.Length - 2)];
            if (index == null)
            {
                throw new HttpError(404, "unknown index " + item);
            }
            var tqzs = new JObject();
            foreach (var hours in new[] { "24", "48", "72" })
            {
                tqzs["hint_" + hours] = index[0];
                tqzs["des_" + hours] = index[1];
            }
            return Json(new JObject() { { "tqzs", tqzs } });
        }

        /// <summary>
        /// The code of the city nearest to "longitude,latitude", between the first two separators.
        /// </summary>
        private static string Geo(string xy)
        {
            var point = xy.Split(',').Select(v => double.Parse(v, CultureInfo.InvariantCulture)).ToArray();
            var nearest = cities.OrderBy(c => Math.Pow((double)c["lon"] - point[0], 2) + Math.Pow((double)c["lat"] - point[1], 2)).First();
            return string.Format("gps+{0}#{1}", nearest["code"], nearest["name"]);
        }

        /// <summary>
        /// The parts that option names, once chkcode = md5("code|option|yyyy-MM-dd|key") holds.
        /// </summary>
        private static string WeatherInfo(JObject request)
        {
            var code = (string)request["citycode"];
            var option = (string)request["option"];
            string check;
            using (var md5 = MD5.Create())
            {
                var source = string.Format("{0}|{1}|{2:yyyy-MM-dd}|{3}", code, option, DateTime.Now, settings["checkKey"]);
                check = BitConverter.ToString(md5.ComputeHash(Encoding.UTF8.GetBytes(source))).Replace("-", "").ToLower();
            }
            if (check != (string)request["chkcode"])
            {
                throw new HttpError(403, "wrong check code");
            }

            var city = City(code);
            var parts = option.Split(',');
            var result = new JObject();
            if (parts.Contains("weatherinfo"))
            {
                var info = Today(city);
                info["cityid"] = code;
                info["index_uv"] = city["indices"]["uv"][0];
                var days = (JArray)city["days"];
                for (int i = 1; i <= days.Count; i++)
                {
                    var day = days[i - 1];
                    Day(info, i, day);
                    info["wind" + i] = (string)day[3] + day[4];
                    info["img" + (2 * i - 1)] = info["img" + (2 * i)] = images[(string)day[0]].ToString();
                    info["img_title" + (2 * i - 1)] = info["img_title" + (2 * i)] = day[0];
                }
                result["weatherinfo"] = info;
            }
            if (parts.Contains("now"))
            {
                var now = city["now"];
                result["now"] = new JObject()
                {
                    { "city", city["name"] }, { "cityid", code }, { "temp", now[0].ToString() }, { "WD", now[1] },
                    { "WS", now[2] }, { "SD", now[3] }, { "WSE", ((string)now[2]).TrimEnd('级') }, { "time", DateTime.Now.ToString("HH:mm") }
                };
            }
            if (parts.Contains("tqzs"))
            {
                var indices = city["indices"];
                result["tqzs"] = new JObject()
                {
                    { "cyint", indices["ct"][0] }, { "cydes", indices["ct"][1] }, { "uvint", indices["uv"][0] }, { "uvdes", indices["uv"][1] },
                    { "clint", indices["cl"][0] }, { "cldes", indices["cl"][1] }, { "xcint", indices["xc"][0] }, { "xcdes", indices["xc"][1] }
                };
            }
            if (parts.Contains("tqyj") && city["alarm"] != null)
            {
                var alarm = city["alarm"];
                result["tqyj"] = new JObject()
                {
                    { "weather", alarm[0] }, { "weatherno", alarm[1] }, { "grade", alarm[2] }, { "color", alarm[2] }, { "content", alarm[4] }
                };
            }
            return Json(result);
        }

        #endregion

        #region Feedback

        private static string QuestionsFile
        {
            get { return Path.Combine(stateFolder, "questions.json"); }
        }

        private static JArray Questions()
        {
            return File.Exists(QuestionsFile) ? JArray.Parse(File.ReadAllText(QuestionsFile)) : new JArray();
        }

        private static void CheckProduct(JObject request, string setting)
        {
            if ((string)request["productid"] != (string)settings[setting])
            {
                throw new HttpError(403, "unknown product");
            }
        }

        private static string SendSuggest(JObject request)
        {
            CheckProduct(request, "sendProductId");
            lock (feedbackLock)
            {
                var questions = Questions();
                request["ask_time"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
                questions.Add(request);
                File.WriteAllText(QuestionsFile, questions.ToString());
            }
            return "{\"result\":0}";
        }

        /// <summary>
        /// Answers of the asked questions of that device: answers.txt holds one "questno TAB answer"
        /// line for each question that an operator answered.
        /// </summary>
        private static string GetAnswer(JObject request)
        {
            CheckProduct(request, "receiveProductId");
            var answersFile = Path.Combine(stateFolder, "answers.txt");
            var answers = new Dictionary<string, string>();
            long answerTime = 0;
            if (File.Exists(answersFile))
            {
                foreach (var line in File.ReadAllLines(answersFile).Where(l => l.Contains('\t')))
                {
                    answers[line.Substring(0, line.IndexOf('\t'))] = line.Substring(line.IndexOf('\t') + 1);
                }
                answerTime = new DateTimeOffset(File.GetLastWriteTimeUtc(answersFile)).ToUnixTimeSeconds();
            }

            var asked = new HashSet<string>(request["vecquestno"].Select(q => (string)q["questno"]));
            var replies = new JArray();
            lock (feedbackLock)
            {
                foreach (var question in Questions().Where(q => (string)q["localid"] == (string)request["localid"] && asked.Contains((string)q["questno"])))
                {
                    string answer;
                    if (answers.TryGetValue((string)question["questno"], out answer))
                    {
                        replies.Add(new JObject() { { "questno", question["questno"] }, { "answer", answer }, { "ask_time", question["ask_time"] }, { "answer_time", answerTime }, { "flag", 1 } });
                    }
                }
            }
            return Json(new JObject() { { "vecanswer", replies } });
        }

        #endregion
    }
}
