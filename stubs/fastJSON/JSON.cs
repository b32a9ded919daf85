// Stand-in for the fastJSON library (JSON.ToObject / JSON.ToJSON), which no package registry
// reachable here serves. It hands the work on to Newtonsoft.Json.
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace fastJSON
{
    /// <summary>
    /// JSON text to objects and back.
    /// </summary>
    public static class JSON
    {
        private static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            DateParseHandling = DateParseHandling.None,
            NullValueHandling = NullValueHandling.Ignore,
            MissingMemberHandling = MissingMemberHandling.Ignore
        };

        /// <summary>
        /// Reads JSON text as T. With T object, a JSON object comes back as Dictionary&lt;string, object&gt;,
        /// an array as List&lt;object&gt; and a boolean as bool.
        /// </summary>
        public static T ToObject<T>(string json)
        {
            if (typeof(T) == typeof(object))
            {
                return (T)ToPlain(JsonConvert.DeserializeObject<JToken>(json, Settings));
            }
            return JsonConvert.DeserializeObject<T>(json, Settings);
        }

        /// <summary>
        /// Writes an object as JSON text.
        /// </summary>
        public static string ToJSON(object obj)
        {
            return JsonConvert.SerializeObject(obj, Settings);
        }

        private static object ToPlain(JToken token)
        {
            switch (token?.Type)
            {
                case null:
                case JTokenType.Null:
                case JTokenType.Undefined:
                    return null;
                case JTokenType.Object:
                    return ((JObject)token).Properties().ToDictionary(p => p.Name, p => ToPlain(p.Value));
                case JTokenType.Array:
                    return token.Select(ToPlain).ToList();
                default:
                    return ((JValue)token).Value;
            }
        }
    }
}
