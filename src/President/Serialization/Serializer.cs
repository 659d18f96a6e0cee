/*
 * Joins ObjSerializer's typed-object-to-tree step with two formats: MsgPack bytes and JSON text.
 * Every call builds a fresh SerializationContext unless a JSON caller passes one, so nothing
 * carries over between calls. JSON text is first parsed into the same shapes MsgPack.Read makes,
 * and ObjSerializer then rebuilds the type from that tree.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json;

namespace President
{
	/// <summary>
	/// Typed objects to and from bytes: ObjSerializer makes the object tree, MsgPack the bytes.
	/// jsonSerializer does the same with JSON text.
	/// </summary>
	public static class Serializer
	{
		/// <summary>
		/// JsonSerializer holds no fields, so this one shared instance carries no state between
		/// callers.
		/// </summary>
		public static readonly JsonSerializer jsonSerializer = new JsonSerializer();

		public static byte[] Serialize(object o)
		{
			return MsgPack.Serialize(ObjSerializer.Serialize(o, new SerializationContext()));
		}

		public static T Deserialize<T>(byte[] bytes)
		{
			return (T)Deserialize(typeof(T), bytes);
		}

		public static object Deserialize(Type t, byte[] bytes)
		{
			return ObjSerializer.Deserialize(t, MsgPack.Deserialize(bytes), new SerializationContext());
		}

		/// <summary>
		/// JSON text to and from typed objects through the same object tree.
		/// </summary>
		public class JsonSerializer
		{
			public string Serialize(object o)
			{
				return Serialize(o, false);
			}

			public string Serialize(object o, bool pretty)
			{
				var tree = ObjSerializer.Serialize(o, new SerializationContext());
				// System.Text.Json writes the tree by its runtime types, and pretty only adds
				// indentation.
				return System.Text.Json.JsonSerializer.Serialize(tree, new JsonSerializerOptions { WriteIndented = pretty });
			}

			public T Deserialize<T>(string text)
			{
				return Deserialize<T>(text, null);
			}

			public T Deserialize<T>(string text, SerializationContext ctx)
			{
				return (T)Deserialize(typeof(T), text, ctx);
			}

			public object Deserialize(Type t, string text)
			{
				return Deserialize(t, text, null);
			}

			public object Deserialize(Type t, string text, SerializationContext ctx)
			{
				using (var doc = JsonDocument.Parse(text))
				{
					// The document is disposed once ToTree has copied every value out, so the tree
					// never refers back to it.
					return ObjSerializer.Deserialize(t, ToTree(doc.RootElement), ctx ?? new SerializationContext());
				}
			}

			static object ToTree(JsonElement e)
			{
				switch (e.ValueKind)
				{
					case JsonValueKind.Object:
						var map = new Dictionary<string, object>();
						foreach (var p in e.EnumerateObject())
							map[p.Name] = ToTree(p.Value);
						return map;
					case JsonValueKind.Array:
						var list = new List<object>();
						foreach (var x in e.EnumerateArray())
							list.Add(ToTree(x));
						return list;
					case JsonValueKind.String:
						return e.GetString();
					case JsonValueKind.Number:
						long l;
						// Numbers that fit a long stay long and the rest become double: "42" gives
						// 42L, while "42.5" and "9999999999999999999" give double.
						if (e.TryGetInt64(out l))
							return l;
						return e.GetDouble();
					case JsonValueKind.True:
						return true;
					case JsonValueKind.False:
						return false;
					default:
						return null;
				}
			}
		}
	}
}
