// Stand-in for LitJson: the game only imports the namespace (`using LitJson;`); JsonMapper hands its work to System.Text.Json.
using System.Text.Json;

namespace LitJson
{
	public static class JsonMapper
	{
		static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

		public static string ToJson(object obj)
		{
			return JsonSerializer.Serialize(obj, obj == null ? typeof(object) : obj.GetType(), options);
		}

		public static T ToObject<T>(string json)
		{
			return JsonSerializer.Deserialize<T>(json, options);
		}
	}
}
