using System;
using System.Collections.Generic;
using System.Linq;
using President.App.MainStates;
using UnityEngine;
using Xunit;
using static President.Tests.InProcessPlayer;

namespace President.Tests
{
	// The building storage, through the device's taps: a completed Small House stored from its selection (its
	// confirm), taken out of the HUD's storage panel and put down again; with the storage full, a second building
	// is refused with the confirm and, the storage at its limit, the alert.
	[Collection("Player")]
	public class StorageTests
	{
		const string House = "GridFacade/b_Small House_2";
		const string Confirm = "PanelManager/GeneralConfirmPanel/Window/";

		[Fact]
		public void HouseIsStoredTakenOutAndAFullStorageRefusesTheNext()
		{
			using (var player = new InProcessPlayer())
			{
				var user = CityBuildingTests.Start(player);
				CityBuildingTests.BuildHouse(player, user);
				// a storage of one building, full (a power station) and at its limit
				lock (user.actions)
				{
					user.capacity["building"] = 1;
					user.capacity["buildingMax"] = 1;
					user.storages.Add(new Dictionary<string, object> { { "buildingId", 5 }, { "level", 1 }, { "count", 1 } });
				}
				player.Restart();
				Assert.True(player.RunUntil(() => player.state is InGameState, 90), "state: " + player.state);

				// full: the confirm offers to expand, and at the limit the alert says so
				player.Tap(House);
				player.Tap("GameUI/InformationButtons/Storage");
				Assert.True(player.RunUntil(() => Text(Confirm + "Message") == "STORAGE_ALERT_LIMIT", 10));
				player.Tap(Confirm + "OkButton");
				Assert.True(player.RunUntil(() => Text("PanelManager/GeneralAlertPanel/Window/Message") == "CONFIRM_EXPAND_LIMIT", 10));
				player.Tap("PanelManager/GeneralAlertPanel/Window/OkButton");

				// the storage panel: the power station taken out and put down; then the house goes in and comes out
				TakeOut(player, "1/1", 5, new Vector2(23, 20));
				Assert.True(player.RunUntil(() => player.serverLog.Count(l => l.Contains("StorageBuilding_remove")) == 1, 10));
				player.Tap(House);
				player.Tap("GameUI/InformationButtons/Storage");
				player.Tap(Confirm + "OkButton");
				Assert.True(player.RunUntil(() => player.serverLog.Any(l => l.Contains("StorageBuilding_add")), 10));
				Assert.Equal(0, Houses());
				TakeOut(player, "1/1", 2, null);
				Assert.True(player.RunUntil(() => player.serverLog.Count(l => l.Contains("StorageBuilding_remove")) == 2, 10));
				Assert.True(player.RunUntil(() => player.state is InGameState && Houses() == 1, 10));
				lock (user.actions) Assert.Empty(user.storages);
			}
		}

		// The storage panel's range store takes the house under the range (held from the camera's centre onto the house's
		// cell, where it lands) into the storage.
		[Fact]
		public void HouseIsStoredByRange()
		{
			using (var player = new InProcessPlayer())
			{
				player.ToTheCity();
				var user = player.server.users.All().Single();
				var house = CityBuildingTests.BuildHouse(player, user);
				var cell = new Vector2(Convert.ToInt32(house["x"]), Convert.ToInt32(house["y"]));
				player.Tap("GameUI/ItemButton");
				player.Tap("PanelManager/StoragePanel/RectStoreButton");
				Assert.True(player.RunUntil(() => player.state is RectStoreSelectState, 10), "state: " + player.state);
				player.RunUntil(() => false, 0.5);
				UnityPlayer.Program.Hold("GridFacade/FieldRegion(Clone)/Range", cell);
				player.RunUntil(() => Input.queuedTouchFrames == 0);
				Assert.Equal(cell, GameObject.Find("GridFacade/FieldRegion(Clone)").GetComponent<President.Grid.FieldRange>().pos);
				player.Tap("GameUI/ConstructButtons/Attept");
				Assert.True(player.RunUntil(() => player.serverLog.Any(l => l.Contains("StorageBuilding_add")) && Houses() == 0, 10));
				player.Tap("PanelManager/RectStoreSelectPanel/CloseButton");
				Assert.True(player.RunUntil(() => player.state is InGameState, 10), "state: " + player.state);
				lock (user.actions) Assert.Single(user.storages);
			}
		}

		// This version's delete: a stored building is converted (its confirm) into what its level's convertItems pay, the house's 50 coins.
		[Fact]
		public void StoredHouseIsConvertedIntoItsCoin()
		{
			using (var player = new InProcessPlayer())
			{
				var user = CityBuildingTests.Start(player);
				CityBuildingTests.BuildHouse(player, user);
				player.Tap(House);
				player.Tap("GameUI/InformationButtons/Storage");
				player.Tap(Confirm + "OkButton");
				Assert.True(player.RunUntil(() => player.serverLog.Any(l => l.Contains("StorageBuilding_add")), 10));
				var coin = President.Grid.GridFacade.Instance.currentUser.coin;

				player.Tap("GameUI/ItemButton");
				player.Tap("PanelManager/StoragePanel/List/Target/Row(Clone)/Contents/Target/Content(Clone)/SelectButton");
				player.Tap("PanelManager/StoragePanel/ConvertButton");
				Assert.True(player.RunUntil(() => Text("PanelManager/BuildingConvertPanel/Items/Target/Item(Clone)/Count") == "50", 10));
				player.Tap("PanelManager/BuildingConvertPanel/ConvertButton");
				Assert.True(player.RunUntil(() => Text(Confirm + "Message") == "CONFIRM_CONVERT_BUILDING", 10));
				player.Tap(Confirm + "OkButton");
				Assert.True(player.RunUntil(() => player.serverLog.Any(l => l.Contains("StorageBuilding_convert")), 10));
				Assert.Equal(coin + 50, President.Grid.GridFacade.Instance.currentUser.coin);
				Assert.True(player.RunUntil(() => Text("PanelManager/StoragePanel/Capacity")?.StartsWith("0/") == true, 10));
				lock (user.actions) Assert.Empty(user.storages);

				// the next start: the coin as it was left, the storage empty
				player.Restart();
				Assert.True(player.RunUntil(() => player.state is InGameState, 90), "state: " + player.state);
				Assert.Equal(coin + 50, President.Grid.GridFacade.Instance.currentUser.coin);
				Assert.Equal(0, President.Grid.GridFacade.Instance.currentUser.storageBuildings.GetCount());
			}
		}

		// The HUD's storage button, the only building stored selected, taken out, moved by a touch on the field (the area's edge line at cell 23,20) or where it shows, and put down.
		internal static void TakeOut(InProcessPlayer player, string capacity, int id, Vector2? field)
		{
			player.Tap("GameUI/ItemButton");
			Assert.True(player.RunUntil(() => Text("PanelManager/StoragePanel/Capacity") == capacity, 10));
			player.Tap("PanelManager/StoragePanel/List/Target/Row(Clone)/Contents/Target/Content(Clone)/SelectButton");
			player.Tap("PanelManager/StoragePanel/TakeButton");
			Assert.True(player.RunUntil(() => player.state is InGameState && GameObject.Find("GridFacade/b_TEMPORARY_" + id) != null, 10));
			if (field != null) { player.RunUntil(() => false, 0.5); UnityPlayer.Program.Touch(field.Value); }
			player.RunUntil(() => false, 1);
			player.Tap("GameUI/ConstructButtons/Attept");
		}

		static int Houses()
		{
			return President.Grid.GridFacade.Instance.currentUser.buildings.Count(x => x.def.id == 2);
		}
	}
}
