/*
 * Wraps Newtonsoft.Json as extension methods: Deserialize reads a JSON string into T, and
 * Serialize writes any object to a JSON string, each with a new JsonSerializer on default
 * settings.
 */
using Newtonsoft.Json;

namespace RalmeRel.Business
{
    public static class JsonExtensions
    {
        public static T Deserialize<T>(this string json)
        {
            JsonSerializer serializer = new JsonSerializer();

            using (System.IO.StringReader stringReader = new System.IO.StringReader(json))
            {
                JsonTextReader jsonReader = new JsonTextReader(stringReader);
                return serializer.Deserialize<T>(jsonReader);
            }
        }

        public static string Serialize(this object obj)
        {
            JsonSerializer serializer = new JsonSerializer();

            using (var stringWriter = new System.IO.StringWriter())
            {
                serializer.Serialize(stringWriter, obj);
                stringWriter.Flush();
                // The text is taken from the writer's StringBuilder before the using block
                // disposes it.
                return stringWriter.GetStringBuilder().ToString();
            }
        }
    }
}
