using System;
using UnityEngine;

namespace President
{
	/// <summary>
	/// Game clock of a local (pseudo) play: starts at the given time and runs on with the frame
	/// clock, scaled by timeScale, until paused. The server's time is handed on to the parent.
	/// </summary>
	public class UnityTimeProvider : ITimeProvider
	{
		private DateTime m_start;
		private ITimeProvider m_parent;
		private double m_elapsed;
		private float m_lastRealtime;
		private bool m_paused;

		public float timeScale = 1f;

		public UnityTimeProvider(DateTime start, ITimeProvider parent)
		{
			m_start = start;
			m_parent = parent;
			m_lastRealtime = Time.realtimeSinceStartup;
		}

		public bool isValid
		{
			get { return true; }
		}

		public DateTime GetTime()
		{
			Advance();
			return m_start.AddSeconds(m_elapsed);
		}

		public void SetAuthorizedTime(DateTime time)
		{
			if (m_parent != null)
			{
				m_parent.SetAuthorizedTime(time);
			}
		}

		public void Pause()
		{
			Advance();
			m_paused = true;
		}

		public void Resume()
		{
			Advance();
			m_paused = false;
		}

		private void Advance()
		{
			var now = Time.realtimeSinceStartup;
			if (!m_paused)
			{
				m_elapsed += (now - m_lastRealtime) * timeScale;
			}
			m_lastRealtime = now;
		}
	}
}
