// Stands in for MiniJSON (the Json class that Unity projects copy in); the reading is handed on to Newtonsoft.Json.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace MiniJSON
{
	/// <summary>
	/// Json.Deserialize gives what MiniJSON gives: Dictionary&lt;string, object&gt; for objects,
	/// List&lt;object&gt; for arrays, string, long, double, bool or null; null for text that does not parse.
	/// </summary>
	public static class Json
	{
		public static object Deserialize(string json)
		{
			if (json == null)
				return null;
			try
			{
				using (var reader = new JsonTextReader(new StringReader(json)))
				{
					reader.DateParseHandling = DateParseHandling.None;
					reader.FloatParseHandling = FloatParseHandling.Double;
					if (!reader.Read())
						return null;
					return ReadValue(reader);
				}
			}
			catch (JsonException)
			{
				return null;
			}
		}

		static object ReadValue(JsonReader reader)
		{
			switch (reader.TokenType)
			{
				case JsonToken.StartObject:
					var dict = new Dictionary<string, object>();
					while (reader.Read() && reader.TokenType != JsonToken.EndObject)
					{
						string key = (string)reader.Value;
						reader.Read();
						dict[key] = ReadValue(reader);
					}
					return dict;
				case JsonToken.StartArray:
					var list = new List<object>();
					while (reader.Read() && reader.TokenType != JsonToken.EndArray)
						list.Add(ReadValue(reader));
					return list;
				case JsonToken.Integer:
					return System.Convert.ToInt64(reader.Value);
				case JsonToken.Float:
					return System.Convert.ToDouble(reader.Value);
				default:
					return reader.Value;
			}
		}
	}
}
