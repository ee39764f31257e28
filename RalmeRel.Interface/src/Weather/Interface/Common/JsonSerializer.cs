/*
 * Wraps Newtonsoft's serializer with default settings to read an object of type T from a string or
 * from a stream. The stream is left for the caller to close.
 */
using System.IO;
using Newtonsoft.Json;

namespace RalmeRel.Weather.Interface.Common
{
    public static class JsonSerializer
    {
        public static T Deserialize<T>(string text)
        {
            var serializer = new Newtonsoft.Json.JsonSerializer();
            var reader = new JsonTextReader(new StringReader(text));

            return serializer.Deserialize<T>(reader);
        }

        public static T Deserialize<T>(Stream stream)
        {
            var serializer = new Newtonsoft.Json.JsonSerializer();
            var reader = new JsonTextReader(new StreamReader(stream));

            return serializer.Deserialize<T>(reader);
        }
    }
}
