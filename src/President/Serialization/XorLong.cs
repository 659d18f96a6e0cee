/*
 * Keeps a long only in masked form, m_masked being the value XORed with a random m_key picked per
 * instance; each read XORs again to get it back. ObjSerializer writes it as the plain number and
 * reads it back into a new instance.
 */
using System;

namespace President
{
	/// <summary>
	/// A long kept masked in memory (value XOR a per-instance key). Serialized as the plain number.
	/// </summary>
	public class XorLong : IObjSerializable, IObjDeserializable
	{
		static readonly Random s_random = new Random();

		long m_key;
		long m_masked;

		public XorLong() : this(0L)
		{
		}

		public XorLong(long value)
		{
			// Random is not thread-safe, so the shared generator is used under a lock.
			lock (s_random)
			{
				m_key = s_random.NextInt64(long.MinValue, long.MaxValue);
			}
			value_ = value;
		}

		public XorLong(long value, SerializationContext ctx) : this(value)
		{
		}

		long value_
		{
			// XORing twice with the same key returns the value: with key 6 and value 5 the stored
			// mask is 3, and 3 ^ 6 is 5.
			get { return m_masked ^ m_key; }
			set { m_masked = value ^ m_key; }
		}

		/// <summary>
		/// An unset (null) XorLong reads as 0.
		/// </summary>
		public static implicit operator long(XorLong x)
		{
			return ReferenceEquals(x, null) ? 0L : x.value_;
		}

		/// <summary>
		/// Each conversion creates an instance with a fresh key.
		/// </summary>
		public static implicit operator XorLong(long x)
		{
			return new XorLong(x);
		}

		object IObjSerializable.Serialize(SerializationContext ctx)
		{
			return value_;
		}

		void IObjDeserializable.Deserialize(SerializationContext ctx, object o)
		{
			// Convert.ToInt64 accepts both the int and the long that Narrow may write.
			value_ = Convert.ToInt64(o);
		}

		public override bool Equals(object obj)
		{
			var other = obj as XorLong;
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
