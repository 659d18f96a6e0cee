using System.Diagnostics;

namespace President
{
	/// <summary>
	/// A time budget for work spread over frames: IsValid stays true until timeout seconds of real
	/// time have passed since it was made, and for the first guaranteed reads whatever the time, so
	/// each frame gets at least that many steps done.
	/// </summary>
	public class DispatchingTimer
	{
		private readonly Stopwatch m_watch = Stopwatch.StartNew();
		private readonly float m_timeout;
		private int m_guaranteed;

		public DispatchingTimer(float timeout, int guaranteed = 0)
		{
			m_timeout = timeout;
			m_guaranteed = guaranteed;
		}

		public bool IsValid
		{
			get
			{
				if (m_guaranteed > 0)
				{
					--m_guaranteed;
					return true;
				}
				return m_watch.Elapsed.TotalSeconds < m_timeout;
			}
		}
	}
}
