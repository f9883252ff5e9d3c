// Stand-in for the Facebook SDK's MiniJSON: objects as Dictionary<string, object>, arrays as List<object>, whole numbers as long.
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Facebook.MiniJSON
{
    public static class Json
    {
        public static object Deserialize(string json)
        {
            if (string.IsNullOrEmpty(json)) return null;
            // Malformed JSON makes Newtonsoft.Json throw here, where the SDK's MiniJSON returns
            // null.
            return Convert(JToken.ReadFrom(new JsonTextReader(new StringReader(json)) { DateParseHandling = DateParseHandling.None }));
        }

        private static object Convert(JToken token)
        {
            if (token is JObject) return ((JObject)token).Properties().ToDictionary(p => p.Name, p => Convert(p.Value));
            if (token is JArray) return token.Select(Convert).ToList();
            return ((JValue)token).Value;
        }

        public static string Serialize(object obj)
        {
            return JsonConvert.SerializeObject(obj);
        }
    }
}
