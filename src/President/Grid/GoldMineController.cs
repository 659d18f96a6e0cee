namespace President.Grid
{
	/// <summary>
	/// The building that a gold-mine surprise places: taps on it go to that surprise.
	/// </summary>
	public class GoldMineController : BuildingHandler
	{
		public SurpriseGoldMine host { get; set; }

		public override void OnTap()
		{
			if (host != null)
			{
				host.OnTapped();
			}
		}
	}
}
