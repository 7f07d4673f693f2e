// Stand-in for JsonFx.Json's reader and writer: hands on to Newtonsoft.Json (public fields by name,
// enums written as names and read as names or numbers, collections replaced rather than merged).
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace JsonFx.Json
{
	static class JsonFxSettings
	{
		public static readonly JsonSerializerSettings Settings = new JsonSerializerSettings {
			ObjectCreationHandling = ObjectCreationHandling.Replace,
			DateParseHandling = DateParseHandling.None,
			Converters = { new StringEnumConverter() },
		};
	}

	public class JsonReader
	{
		public static T Deserialize<T>(string value)
		{
			return JsonConvert.DeserializeObject<T>(value, JsonFxSettings.Settings);
		}
	}

	public class JsonWriter
	{
		public static string Serialize(object value)
		{
			return JsonConvert.SerializeObject(value, JsonFxSettings.Settings);
		}
	}
}
