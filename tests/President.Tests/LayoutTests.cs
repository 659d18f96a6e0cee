using System;
using System.Linq;
using President.App.MainStates;
using UnityEngine;
using Xunit;
using static President.Tests.InProcessPlayer;

namespace President.Tests
{
	// The layout edit, through the device's taps: the menu's layout button opens the slots, a slot edited takes a copy
	// of the city and is saved; once the house is stored, the slot applied takes it out of storage to its saved place
	// (the layout sent to the server, which keeps it). The empty slot reads EDIT_NO_DATA, the saved one not (also after a restart).
	[Collection("Player")]
	public class LayoutTests
	{
		const string House = "GridFacade/b_Small House_2";
		const string Slot = "PanelManager/EditPanel/List/Target/SaveData(Clone)/";
		const string Confirm = "PanelManager/GeneralConfirmPanel/Window/";

		[Fact]
		public void LayoutIsSavedAndApplied()
		{
			using (var player = new InProcessPlayer())
			{
				player.ToTheCity();
				var user = player.server.users.All().Single();
				CityBuildingTests.BuildHouse(player, user);
				var place = Place(user);

				// the slot edited: the city copied into it, saved
				player.Tap("GameUI/UITabButton/LayoutButton");
				Assert.True(player.RunUntil(() => Text(Slot + "NoData") == "EDIT_NO_DATA", 10));
				player.Tap(Slot + "EditButton");
				Assert.True(player.RunUntil(() => player.state is EditSaveDataState && Houses() == 0, 10), "state: " + player.state);
				player.Tap("GameUI/EditButton/CopyButton");
				player.Tap(Confirm + "OkButton");
				Assert.True(player.RunUntil(() => Houses() == 1, 10));
				player.Tap("GameUI/EditButton/SaveButton");
				Assert.True(player.RunUntil(() => Text("PanelManager/GeneralAlertPanel/Window/Message") == "EDIT_ALERT_SAVE", 10));
				player.Tap("PanelManager/GeneralAlertPanel/Window/OkButton");
				Assert.True(player.RunUntil(() => Text(Slot + "Name") != null && Text(Slot + "NoData") == null, 10));
				player.Tap("PanelManager/EditPanel/CloseButton");
				Assert.True(player.RunUntil(() => player.state is InGameState && Houses() == 1, 10), "state: " + player.state);

				// the house stored, then the slot applied: it comes out of storage to its place
				player.Tap(House);
				player.Tap("GameUI/InformationButtons/Storage");
				player.Tap(Confirm + "OkButton");
				Assert.True(player.RunUntil(() => player.serverLog.Any(l => l.Contains("StorageBuilding_add")) && Houses() == 0, 10));
				player.Tap("GameUI/UITabButton/LayoutButton");
				player.Tap(Slot + "LoadButton");
				player.Tap(Confirm + "OkButton");
				Assert.True(player.RunUntil(() => player.serverLog.Any(l => l.Contains("layout applied")), 10));
				player.Tap("PanelManager/EditPanel/CloseButton");
				Assert.True(player.RunUntil(() => player.state is InGameState && Houses() == 1, 10), "state: " + player.state);
				lock (user.actions)
				{
					Assert.Empty(user.storages);
					Assert.Equal(place, Place(user));
				}
				// the saved slot, after a restart, reads no EDIT_NO_DATA
				player.Restart();
				Assert.True(player.RunUntil(() => player.state is InGameState, 90), "state: " + player.state);
				player.Tap("GameUI/UITabButton/LayoutButton");
				Assert.True(player.RunUntil(() => Text(Slot + "Name") != null && Text(Slot + "NoData") == null, 10));
			}
		}

		static string Place(GameServer.User user)
		{
			lock (user.actions) return string.Join(";", user.buildings.Select(b => b["buildingId"] + "@" + b["x"] + "," + b["y"]));
		}

		static int Houses()
		{
			return President.Grid.GridFacade.Instance.currentUser.buildings.Count(x => x.def.id == 2);
		}
	}
}
