/*
 * Keeps a float only as its bit pattern XORed with a random key chosen per instance. value_
 * applies the key on every read and write, so the stored field never holds the plain bits.
 * Equality, hashing, text and serialization all use the unmasked number, so two instances with
 * different keys but the same value compare equal.
 */
using System;

namespace President
{
	/// <summary>
	/// A float kept masked in memory (its bits XOR a per-instance key). Serialized as the plain
	/// number.
	/// </summary>
	public class XorFloat : IObjSerializable, IObjDeserializable
	{
		static readonly Random s_random = new Random();

		int m_key;
		int m_masked;

		public XorFloat() : this(0f)
		{
		}

		public XorFloat(float value)
		{
			lock (s_random)
			{
				m_key = s_random.Next(int.MinValue, int.MaxValue);
			}
			value_ = value;
		}

		public XorFloat(float value, SerializationContext ctx) : this(value)
		{
		}

		float value_
		{
			// XOR with the same key twice restores the bits, so a written value reads back
			// unchanged: 1.5f gives 1.5f.
			get { return BitConverter.Int32BitsToSingle(m_masked ^ m_key); }
			set { m_masked = BitConverter.SingleToInt32Bits(value) ^ m_key; }
		}

		/// <summary>
		/// An unset (null) XorFloat reads as 0.
		/// </summary>
		public static implicit operator float(XorFloat x)
		{
			return ReferenceEquals(x, null) ? 0f : x.value_;
		}

		public static implicit operator XorFloat(float x)
		{
			return new XorFloat(x);
		}

		object IObjSerializable.Serialize(SerializationContext ctx)
		{
			return value_;
		}

		void IObjDeserializable.Deserialize(SerializationContext ctx, object o)
		{
			value_ = Convert.ToSingle(o, System.Globalization.CultureInfo.InvariantCulture);
		}

		public override bool Equals(object obj)
		{
			var other = obj as XorFloat;
			return !ReferenceEquals(other, null) && other.value_ == value_;
		}

		public override int GetHashCode()
		{
			return value_.GetHashCode();
		}

		public override string ToString()
		{
			return value_.ToString();
		}
	}
}
