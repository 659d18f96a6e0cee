 using System.Collections.Generic;
using System.Linq;
namespace President.Models.Defs {

	// between data and battle logic
	internal static class StoreBuildingDefExtensions {
		
		public
		static
		IEnumerable<StoreBuildingDef>
		GetStores(this BuildingParameterDef buildingParam)
		{
			// Stores depend only on the building, not on the parameter's level.
			return buildingParam.building.GetStores ();
		}

		public
		static
		IEnumerable<StoreBuildingDef>
		GetStores(this BuildingDef building)
		{
			return StoreBuildingDef.Get (building);
		}

		public
		static
		IEnumerable<StoreBuildingDef>
		CoinStores(this IEnumerable<StoreBuildingDef> prices)
		{
			// Keeps stores whose price for the current session's own user has a positive coin
			// part. The filter is lazy, so prices are read when the result is enumerated.
			return prices.Where (x => x.GetPrice (Session.current.self).coin > 0);
		}

		public
		static
		IEnumerable<StoreBuildingDef>
		Buyables(this IEnumerable<StoreBuildingDef> stores, UserModel user)
		{
			// Stores the user has the level for, has not bought up to the limit, and can pay for.
			return stores.Where (x => x.requiredLevel.GetValue () <= user.level.GetValue ())
				.Where (x => user.IsBuyable (x))
				.Where (x => user.IsPayable (x.GetPrice (user)));
		}
	}
}
