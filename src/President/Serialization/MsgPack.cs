/*
 * Converts a plain object tree to MessagePack bytes and back. Write tests the value against exact
 * scalars first, then maps, then counted collections, then other sequences, and throws for
 * anything else. Read always builds the plain shapes, so a round trip can change types: an int
 * comes back as long, and a Dictionary<int, string> comes back as Dictionary<string, object>.
 */
using System;
using System.Buffers;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using MessagePack;

namespace President
{
	/// <summary>
	/// MessagePack bytes to and from the plain object tree: maps become Dictionary&lt;string,
	/// object&gt;, arrays List&lt;object&gt;, and scalars long/ulong/double/float/bool/string/byte[].
	/// The encoding itself is done by the MessagePack package's reader and writer.
	/// </summary>
	public static class MsgPack
	{
		public static byte[] Serialize(object o)
		{
			var buffer = new ArrayBufferWriter<byte>();
			var writer = new MessagePackWriter(buffer);
			Write(ref writer, o);
			// Flush must come first so pending bytes reach the buffer; WrittenSpan then holds
			// exactly the written bytes.
			writer.Flush();
			return buffer.WrittenSpan.ToArray();
		}

		public static object Deserialize(byte[] bytes)
		{
			var reader = new MessagePackReader(new ReadOnlyMemory<byte>(bytes));
			return Read(ref reader);
		}

		static void Write(ref MessagePackWriter writer, object o)
		{
			switch (o)
			{
				// Scalars are tested first because byte[] is an ICollection and string is an
				// IEnumerable, so either would otherwise be written as an array.
				case null: writer.WriteNil(); return;
				case string s: writer.Write(s); return;
				case bool b: writer.Write(b); return;
				case int i: writer.Write(i); return;
				case long l: writer.Write(l); return;
				case short sh: writer.Write(sh); return;
				case sbyte sb: writer.Write(sb); return;
				case byte by: writer.Write(by); return;
				case ushort us: writer.Write(us); return;
				case uint ui: writer.Write(ui); return;
				case ulong ul: writer.Write(ul); return;
				case float f: writer.Write(f); return;
				case double d: writer.Write(d); return;
				case decimal m: writer.Write((double)m); return;
				case char c: writer.Write(c.ToString()); return;
				case byte[] bin: writer.Write(bin); return;
				// Enums go out as their names, so MobType.CAR is written as "CAR" and comes back
				// as a string.
				case Enum e: writer.Write(e.ToString()); return;
			}
			// This is tested before ICollection because every IDictionary is also an ICollection.
			if (o is IDictionary dict)
			{
				writer.WriteMapHeader(dict.Count);
				foreach (DictionaryEntry kv in dict)
				{
					Write(ref writer, kv.Key);
					Write(ref writer, kv.Value);
				}
				return;
			}
			if (o is ICollection coll)
			{
				writer.WriteArrayHeader(coll.Count);
				foreach (var x in coll)
					Write(ref writer, x);
				return;
			}
			// A sequence without Count is copied to a list first so the array header can carry a
			// length.
			if (o is IEnumerable seq)
			{
				var list = new List<object>();
				foreach (var x in seq)
					list.Add(x);
				Write(ref writer, list);
				return;
			}
			throw new ArgumentException("MsgPack cannot write " + o.GetType());
		}

		static object Read(ref MessagePackReader reader)
		{
			switch (reader.NextMessagePackType)
			{
				case MessagePackType.Nil:
					reader.ReadNil();
					return null;
				case MessagePackType.Boolean:
					return reader.ReadBoolean();
				case MessagePackType.Integer:
					// Only the uint64 format reads as ulong; every other integer format comes back
					// as long.
					if (reader.NextCode == MessagePackCode.UInt64)
						return reader.ReadUInt64();
					return reader.ReadInt64();
				case MessagePackType.Float:
					if (reader.NextCode == MessagePackCode.Float32)
						return reader.ReadSingle();
					return reader.ReadDouble();
				case MessagePackType.String:
					return reader.ReadString();
				case MessagePackType.Binary:
					return reader.ReadBytes()?.ToArray();
				case MessagePackType.Array:
				{
					int n = reader.ReadArrayHeader();
					var list = new List<object>(n);
					for (int i = 0; i < n; i++)
						list.Add(Read(ref reader));
					return list;
				}
				case MessagePackType.Map:
				{
					int n = reader.ReadMapHeader();
					var map = new Dictionary<string, object>(n);
					for (int i = 0; i < n; i++)
					{
						var key = Read(ref reader);
						// Keys become invariant-culture strings, so keys 1 and "1" share one entry
						// and the later value wins.
						map[Convert.ToString(key, System.Globalization.CultureInfo.InvariantCulture)] = Read(ref reader);
					}
					return map;
				}
				case MessagePackType.Extension:
				{
					// The extension's type code is dropped, and only its data comes back, as
					// byte[].
					var ext = reader.ReadExtensionFormat();
					return ext.Data.ToArray();
				}
				default:
					throw new FormatException("unknown msgpack code " + reader.NextCode);
			}
		}
	}
}
