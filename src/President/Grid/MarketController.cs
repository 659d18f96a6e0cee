using President.Models.Defs;

namespace President.Grid
{
	/// <summary>
	/// A tap on a building with the market skill opens its market.
	/// </summary>
	public class MarketController : BuildingHandler
	{
		public override void OnTap()
		{
			if (buildingModel != null && buildingModel.HasMarketSkill())
			{
				GameUI.Instance.ShowMarket(buildingModel);
			}
		}
	}
}
