using System;
using System.Collections.Generic;
using Xunit;
using President.Models;
using President.Models.Defs;
using President.ViewModels;

namespace President.Tests
{
	// The city's shop, as ShopState joins it: the store item the build panel shows for a building (its
	// view model), bought and placed, starts the building through the executor (BuildingActionExtensions.Build
	// sends a coin price as StartBuildingAction); once its build time is up, the bar's complete button
	// finishes it (Building.Complete: FinishBuildingAction).
	public class ShopTests : IDisposable
	{
		static Dictionary<string, object> D(params object[] kv)
		{
			var d = new Dictionary<string, object>();
			for (int i = 0; i < kv.Length; i += 2) d[(string)kv[i]] = kv[i + 1];
			return d;
		}

		static void Load<T>(params Dictionary<string, object>[] records) where T : Def<T>
		{
			Def<T>.Load(ObjSerializer.Deserialize<List<T>>(new List<object>(records)));
		}

		public void Dispose()
		{
			ActionSender.Instance.DiscardAll();
			Load<StoreBuildingDef>();
			Load<StoreCategoryDef>();
			Load<StoreCategoryGroupDef>();
		}

		[Fact]
		public void StoreItemStartsTheBuildingForItsPriceAndItCompletesAfterItsBuildTime()
		{
			var session = ModelTests.Login();
			var user = session.self;
			// the shop (5 minutes to build) on sale for 200 coins, and a second row of land to put it on
			Load<StoreCategoryGroupDef>(D("id", 1, "title", "", "icon", "", "type", "NORMAL"));
			Load<StoreCategoryDef>(D("id", 1, "groupId", 1));
			Load<StoreBuildingDef>(D("id", 1, "buildingId", 3, "categoryId", 1, "levelId", 1, "vipLevelId", 1,
				"price", D("coin", 200, "gold", 0, "point", 0, "developPoint", 0)));
			Load<AreaFieldTypeDef>(D("id", 1, "areaId", 1, "tileData", new List<object> { new List<object> { 1, 1 }, new List<object> { 1, 1 } }));
			var store = Def<StoreBuildingDef>.Get(1);

			var item = StoreItemViewModel.Create(user, store, new Features());
			Assert.True(item.isBuyable);
			Assert.False(item.isGoldCost);
			var action = new StartBuildingAction(item.price, store, 0, 1, false, false);
			user.Execute(action);

			var building = action.model;
			Assert.Contains(building, user.buildings.userBuildings[user]);
			Assert.Equal(store.building, building.def);
			Assert.Equal(800, user.coin);
			ModelTests.Clock(4);
			Assert.False(building.isCompletable);
			ModelTests.Clock(5);
			Assert.True(building.isCompletable);
			user.Execute(new FinishBuildingAction(building));
			Assert.True(building.completed);
		}
	}
}
