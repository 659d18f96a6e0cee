
namespace President
{
	/// <summary>
	/// A time budget for work spread over frames: IsValid stays true until timeout seconds of real
<<<<<<< HEAD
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
=======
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
>>>>>>> panels
		}

		public bool IsValid
		{
			get
			{
<<<<<<< HEAD
				m_count++;
				return m_count <= m_minCount || Time.realtimeSinceStartup < m_deadline;
=======
				if (m_guaranteed > 0)
				{
					--m_guaranteed;
					return true;
				}
				return m_watch.Elapsed.TotalSeconds < m_timeout;
>>>>>>> panels
			}
		}
	}
}
