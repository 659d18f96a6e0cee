/*
 * TimeLerpingValue moves a float linearly from a start toward a target at a fixed speed per
 * second, counted from a recorded time, and predicts when given values are reached. TimerModel
 * holds a serialized start time and completion time and tests whether a moment falls between them.
 */
using UnityEngine;
using System;

namespace President.Models
{
	public class TimeLerpingValue
	{
		private float m_start;
		private float m_target;
		
		private float m_speed;
		private DateTime m_lastUpdatedAt = DateTime.MinValue;
		
		protected static Logger logger = new Logger("default");
		
		/// <summary>
		/// A gap under 0.001 counts as zero, so near the target this reports no direction instead
		/// of a tiny drift.
		/// </summary>
		public float incrementPerSec { get { return m_speed * direction; } }
		public float direction
		{
			get
			{
				float sign = m_target - GetFloat();
				if (Mathf.Abs(sign) < 0.001f)
				{
					sign = 0;
				}
				
				return Math.Sign(sign);
			}
		}
		
		/// <summary>
		/// Returns MaxValue when the value is falling, the speed is zero, the target is NaN or the
		/// target lies beyond m_target; otherwise, a current value of 20, a target of 30 and a
		/// speed of 2 give now plus 5 seconds.
		/// </summary>
		public DateTime GetUpTo(float target)
		{
			if (float.IsNaN(target) || incrementPerSec < 0 || m_speed == 0)
			{
				return DateTime.MaxValue;
			}
			
			float value = GetFloat();
			
			if (m_target < target)
			{
				return DateTime.MaxValue;
			}
			
			return TimeProvider.time.AddSeconds((target - value) / m_speed);
		}
		
		public DateTime GetDownTo(float target)
		{
			if (float.IsNaN(target) || incrementPerSec > 0 || m_speed == 0)
			{
				return DateTime.MaxValue;
			}
			
			float value = GetFloat();
			
			if (m_target > target)
			{
				return DateTime.MaxValue;
			}
			
			return TimeProvider.time.AddSeconds((value - target) / m_speed);
		}
		
		public bool isFitted
		{
			get
			{
				return GetFloat() - m_target < float.Epsilon;
			}
		}
		
		/// <summary>
		/// Measured from the last update over the full start-to-target distance, not from now:
		/// start 10, target 50 and speed 2 give the update time plus 20 seconds.
		/// </summary>
		public DateTime GetFitAt()
		{
			float move = Mathf.Abs(m_target - m_start);
			double speed = Math.Abs(m_speed);
			
			if (speed > double.Epsilon)
			{
				return m_lastUpdatedAt.AddSeconds(move / speed);
			}
			else
			{
				return DateTimeUtil.Never;
			}
		}
		
		public float GetTargetValue()
		{
			return m_target;
		}
		
		public float GetFloat()
		{
			return (float)CalculateValue(TimeProvider.defaultProvider);
		}
		
		public int GetInt()
		{
			return (int)CalculateValue(TimeProvider.defaultProvider);
		}
		
		public void SetStartValue(float value)
		{
			m_start = value;
		}
		
		public void Initialize(float start, float target, DateTime lastUpdatedAt, float speed)
		{
			m_start = start;
			m_target = target;
			
			m_lastUpdatedAt = lastUpdatedAt;
			
			m_speed = speed;
		}
		
		/// <summary>
		/// Start 10, target 50, speed 2 and 5 seconds elapsed give min(10 + 10, 50) = 20, so the
		/// result never passes the target. Before any timestamp is set, or while the provider is
		/// invalid, it returns the start unchanged.
		/// </summary>
		private double CalculateValue(ITimeProvider provider)
		{
			if (!provider.isValid)
			{
				return m_start;
			}
			
			if (m_lastUpdatedAt == DateTime.MinValue)
			{
				return m_start;
			}
			
			var current = provider.GetTime();
			var elapsedSec = (current - m_lastUpdatedAt).TotalMilliseconds / 1000;
			
			if (m_start > m_target)
			{
				return Math.Max(m_start - (elapsedSec * m_speed), m_target);
			}
			else
			{
				return Math.Min(m_start + (elapsedSec * m_speed), m_target);
			}
		}
		
		public void Set(float start, float target, float speed)
		{
			m_start = start;
			m_target = target;
			// With an invalid provider the previous timestamp is kept; if that is still MinValue,
			// the value stays at its start.
			if (TimeProvider.defaultProvider.isValid)
			{
				m_lastUpdatedAt = TimeProvider.time;
			}
			m_speed = speed;
		}
	}
	
	public class TimerModel : ModelBase
	{
		[SerializableField("startedAt", "開始時間")]
		protected DateTime m_startedAt;
		
		[SerializableField("completedAt", "終了時間")]
		protected DateTime m_completedAt;
		public TimerModel() {}
		
		public TimerModel(DateTime start, DateTime finish, string hash) : base(hash)
		{
			m_startedAt = start;
			m_completedAt = finish;
		}
		
		public virtual DateTime startedAt { get { return m_startedAt; } }
		public virtual DateTime completedAt { get { return m_completedAt; } }
		
		/// <summary>
		/// The window excludes its start and includes its end: a check at exactly startedAt is
		/// false and one at completedAt is true; both bounds come from virtual getters.
		/// </summary>
		public bool InTime(DateTime checkTime)
		{
			return (checkTime <= completedAt) && (checkTime > startedAt);
		}
	}
}
