/*
 * Wraps a TimeSpan that is stored unscaled and scaled on every read by one static factor shared by
 * all instances, so SetScale changes every span at once, including ones already loaded.
 * Serialization writes and reads the unscaled value, so the factor never reaches the data. The
 * properties, Add, Equals and the conversion to TimeSpan all see the scaled value.
 */
using System;

namespace President.Models
{
	public class ScalableTimeSpan : IObjSerializable, IObjDeserializable
	{
		private static float s_scale = 1f;

		private TimeSpan m_timeSpan;

		public ScalableTimeSpan()
		{
		}

		public ScalableTimeSpan(TimeSpan span)
		{
			this.m_timeSpan = span;
		}

		object IObjSerializable.Serialize(SerializationContext ctx)
		{
			return ObjSerializer.Serialize(this.m_timeSpan, ctx);
		}

		void IObjDeserializable.Deserialize(SerializationContext ctx, object o)
		{
			this.m_timeSpan = ObjSerializer.Deserialize<TimeSpan>(o, ctx);
		}

		public TimeSpan timeSpan
		{
			get
			{
				return this.m_timeSpan.Mul((double)ScalableTimeSpan.s_scale);
			}
		}

		/// <summary>
		/// Component, not total: a scaled span of 1 day 6 hours gives Days 1, Hours 6 and
		/// TotalHours 30.
		/// </summary>
		public int Days
		{
			get
			{
				return this.timeSpan.Days;
			}
		}

		public int Hours
		{
			get
			{
				return this.timeSpan.Hours;
			}
		}

		public int Milliseconds
		{
			get
			{
				return this.timeSpan.Milliseconds;
			}
		}

		public int Minutes
		{
			get
			{
				return this.timeSpan.Minutes;
			}
		}

		public int Seconds
		{
			get
			{
				return this.timeSpan.Seconds;
			}
		}

		public long Ticks
		{
			get
			{
				return this.timeSpan.Ticks;
			}
		}

		public double TotalDays
		{
			get
			{
				return this.timeSpan.TotalDays;
			}
		}

		public double TotalHours
		{
			get
			{
				return this.timeSpan.TotalHours;
			}
		}

		public double TotalMilliseconds
		{
			get
			{
				return this.timeSpan.TotalMilliseconds;
			}
		}

		public double TotalMinutes
		{
			get
			{
				return this.timeSpan.TotalMinutes;
			}
		}

		public double TotalSeconds
		{
			get
			{
				return this.timeSpan.TotalSeconds;
			}
		}

		public TimeSpan Add(TimeSpan span)
		{
			return this.timeSpan.Add(span);
		}

		public static void SetScale(float scale)
		{
			ScalableTimeSpan.s_scale = scale;
		}

		/// <summary>
		/// Compares scaled values against either a TimeSpan or another ScalableTimeSpan; anything
		/// else gives false.
		/// </summary>
		public override bool Equals(object o)
		{
			if (o is TimeSpan)
			{
				return this.timeSpan.Equals(o);
			}
			if (o is ScalableTimeSpan)
			{
				return this.timeSpan.Equals((o as ScalableTimeSpan).timeSpan);
			}
			return false;
		}

		/// <summary>
		/// A null span throws here.
		/// </summary>
		public static implicit operator TimeSpan(ScalableTimeSpan span)
		{
			return span.timeSpan;
		}
	}
}
