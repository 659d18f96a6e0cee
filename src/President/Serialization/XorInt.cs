using System;

namespace President
{
	/// <summary>
	/// An int kept masked in memory (value XOR a per-instance key), so it cannot be found or
	/// altered by scanning memory. Serialized as the plain number.
	/// </summary>
	public class XorInt : IObjSerializable, IObjDeserializable
	{
		static readonly Random s_random = new Random();

		int m_key;
		int m_masked;

		public XorInt() : this(0)
		{
		}

		public XorInt(int value)
		{
			lock (s_random)
			{
				m_key = s_random.Next(int.MinValue, int.MaxValue);
			}
			value_ = value;
		}

		public XorInt(int value, SerializationContext ctx) : this(value)
		{
		}

		int value_
		{
			get { return m_masked ^ m_key; }
			set { m_masked = value ^ m_key; }
		}

		public int value
		{
			get { return value_; }
			set { value_ = value; }
		}

		/// <summary>
		/// An unset (null) XorInt reads as 0.
		/// </summary>
		public static implicit operator int(XorInt x)
		{
			return ReferenceEquals(x, null) ? 0 : x.value_;
		}

		public static implicit operator XorInt(int x)
		{
			return new XorInt(x);
		}

		public static XorInt operator ++(XorInt x)
		{
			return new XorInt((int)x + 1);
		}

		public static XorInt operator --(XorInt x)
		{
			return new XorInt((int)x - 1);
		}

		object IObjSerializable.Serialize(SerializationContext ctx)
		{
			return value_;
		}

		void IObjDeserializable.Deserialize(SerializationContext ctx, object o)
		{
			value_ = Convert.ToInt32(o);
		}

		public override bool Equals(object obj)
		{
			var other = obj as XorInt;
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
