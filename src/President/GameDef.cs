namespace President
{
	public static class GameDef
	{
		/// <summary>
		/// How a match ended for the player.
		/// </summary>
		public enum ResultStatus
		{
			Win,
			Lose,
		}
	}
}
