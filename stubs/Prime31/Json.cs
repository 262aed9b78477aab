// Stand-in for Prime31's Json and for MiniJSON: both hand on to Newtonsoft.Json. decode gives List<object>,
// Dictionary<string, object>, long, double, bool and string.
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Prime31
{
	public static class Json
	{
		public static string encode(object obj) { return JsonConvert.SerializeObject(obj); }

		public static object decode(string json)
		{
			try
			{
				return Plain(JToken.Parse(json));
			}
			catch (JsonException)
			{
				return null;
			}
		}

		static object Plain(JToken token)
		{
			switch (token.Type)
			{
			case JTokenType.Array:
				List<object> list = new List<object>();
				foreach (JToken item in token) list.Add(Plain(item));
				return list;
			case JTokenType.Object:
				Dictionary<string, object> dict = new Dictionary<string, object>();
				foreach (JProperty property in ((JObject)token).Properties()) dict[property.Name] = Plain(property.Value);
				return dict;
			case JTokenType.Null:
				return null;
			default:
				// Newtonsoft turns date-like strings into DateTime here, unlike MiniJSON, which
				// keeps them as strings.
				return ((JValue)token).Value;
			}
		}
	}
}

public static class MiniJSON
{
	public static object jsonDecode(string json) { return Prime31.Json.decode(json); }
}
