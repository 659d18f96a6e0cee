/*
 * Time source that returns a time set by hand and always reports valid. Authorized-time updates go
 * to the parent, and are dropped when there is none.
 */
using UnityEngine;
using System;

namespace President
{
	public class ManualTimeProvider : ITimeProvider
	{
		private DateTime m_time;
		private ITimeProvider m_parent;

		public ManualTimeProvider(DateTime t, ITimeProvider parent)
		{
			m_time = t;
			m_parent = parent;
		}

		public DateTime GetTime()
		{
			return m_time;
		}
		public bool isValid
		{
			get
			{
				return true;
			}
		}

		public void SetTime(DateTime t)
		{
			m_time = t;
		}

		public void SetAuthorizedTime(DateTime time)
		{
			if (m_parent != null)
			{
				m_parent.SetAuthorizedTime(time);
			}
		}
	}
}
