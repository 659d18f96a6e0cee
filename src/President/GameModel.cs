namespace President
{
	/// <summary>
	/// The player's latest counts as the server last reported them (gold, development points, VIP
	/// points).
	/// </summary>
	public class GameModel : Singleton<GameModel>
	{
		public class Vip
		{
			public int point;
		}

		public class State
		{
			public int gold;
			public int dp;
			public Vip vip = new Vip();
		}

		private State m_state = new State();

		public State state
		{
			get { return m_state; }
		}
	}
}
