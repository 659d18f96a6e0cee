/*
 * Pair of time spans, a span and an interval, serialized under the keys timeSpan and interval.
 */
using System;

namespace President.Models
{
	public class EventPanelSetting
	{
		public EventPanelSetting ()
		{}
		
		public EventPanelSetting (TimeSpan span,TimeSpan interval)
		{
			m_span = span;
			m_interval = interval;
		}
		
		/// <summary>
		/// Shared instance with both spans set to zero, built once when the class is first used.
		/// </summary>
		public static EventPanelSetting nullSetting = new EventPanelSetting(new TimeSpan(0),new TimeSpan(0));
		[SerializableField("timeSpan")]
		protected TimeSpan m_span;
		[SerializableField("interval")]
		protected TimeSpan m_interval;
		public TimeSpan span {
			get {
				return m_span;
			}
		}
		public TimeSpan interval {
			get {
				return m_interval;
			}
		}
	}
}
