// Stands in for the MsgPack reader that the game's master data goes through (MsgPack.Deserialize); the reading is handed on to MessagePack-CSharp.
using System;
using System.Collections.Generic;
using MessagePack;

/// <summary>
/// MsgPack.Deserialize gives what MiniJSON's Json.Deserialize gives for the same data:
/// Dictionary&lt;string, object&gt; for maps, List&lt;object&gt; for arrays, long for integers,
/// double for floats, and string, bool, byte[] or null.
/// </summary>
public static class MsgPack
{
	public static object Deserialize(byte[] bytes)
	{
		return Plain(MessagePackSerializer.Deserialize<object>(bytes, MessagePackSerializerOptions.Standard));
	}

	static object Plain(object value)
	{
		switch (value)
		{
			case IDictionary<object, object> map:
				var dict = new Dictionary<string, object>(map.Count);
				foreach (var pair in map)
					dict[Convert.ToString(pair.Key, System.Globalization.CultureInfo.InvariantCulture)] = Plain(pair.Value);
				return dict;
			case object[] array:
				var list = new List<object>(array.Length);
				foreach (var item in array)
					list.Add(Plain(item));
				return list;
			case sbyte _: case byte _: case short _: case ushort _: case int _: case uint _: case long _:
				return Convert.ToInt64(value);
			case ulong u:
				return u <= long.MaxValue ? (object)(long)u : u;
			case float f:
				return (double)f;
			default:
				return value;
		}
	}
}
