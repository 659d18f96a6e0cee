using System.Linq;
using UnityEngine;
using President.Models;
using President.Models.Defs;

namespace President
{
	/// <summary>
	/// What the buy panels (PanelBuyBuilding, PanelBuyLand) ask of the user: the selected building
	/// is built where it stands, at its store price; the selected field is added to the land.
	/// </summary>
	public static class BuyPanelExtensions
	{
		public static PresidentAction BuyBuilding(this UserModel user, BuildingModel building)
		{
			var store = StoreBuildingDef.Get(building.def).First();
			return Core.BuildingActionExtensions.Build(user, store.GetPrice(user), store, building.x, building.y, building.rotation);
		}

		public static ExtendLandAction BuyField(this UserModel user, Vector2 field)
		{
			return Core.LandExtensions.Extend(user, new RectArea(field, Vector2.one));
		}
	}
}
