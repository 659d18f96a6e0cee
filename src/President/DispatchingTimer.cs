using UnityEngine;

namespace President
{
	/// <summary>
	/// A time budget for work spread over frames: IsValid stays true until timeout seconds of real
	/// time have passed since the timer was made, but always for the first minCount reads, so each
	/// frame makes some progress however slow it is.
	/// </summary>
	public class DispatchingTimer
	{
		private readonly float m_deadline;
		private readonly int m_minCount;
		private int m_count;

		public DispatchingTimer(float timeout, int minCount = 0)
		{
			m_deadline = Time.realtimeSinceStartup + timeout;
			m_minCount = minCount;
		}

		public bool IsValid
		{
			get
			{
				m_count++;
				return m_count <= m_minCount || Time.realtimeSinceStartup < m_deadline;
			}
		}
	}
}
