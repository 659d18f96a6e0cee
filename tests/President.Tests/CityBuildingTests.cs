using System;
using System.Collections.Generic;
using System.Linq;
using President.App.MainStates;
using UnityEngine;
using Xunit;

namespace President.Tests
{
	// The city's buildings, through the device's taps: a Small House bought in the shop and completed, powered
	// (a power station and a road beside it, which the store menu's other category sells), fills with coin and
	// its coin balloon collects it; the server keeps what each building action changes, so the next start
	// shows the same city.
	[Collection("Player")]
	public class CityBuildingTests
	{
		internal const string House = "GridFacade/b_Small House_2";
		// the house held while it moves
		const string Held = "GridFacade/b_TEMPORARY_2";
		const string People = "GameUI/PeopleBar/People";

		// The city built by the player's touches at cells it chose: a road, a power station held beside it and three houses
		// held onto the road's other sides, each landing on its cell. Completed and a minute on, each balloon takes its own
		// building's tap: the last house's complete button beside the station (not the station's item), the coin of the
		// house behind the first (not the first's coin), then the first house's coin reaches the HUD.
		[Fact]
		public void CoinBalloonOfAHousePlacedByTouchBesideAPoweredRoadCollectsItsCoin()
		{
			using (var player = new InProcessPlayer())
			{
				Start(player);
				// the first run's talk goes by itself
				Frames(player, 150);
				Place(player, 2, 1, new Vector2(21, 21));
				player.Tap("GameUI/ConstructButtons/Cancel");
				const string Power = "GridFacade/b_Power Station_5";
				Place(player, 2, 2, null, new Vector2(22, 21));
				Place(player, 1, 1, null, new Vector2(20, 21));
				Place(player, 1, 1, null, new Vector2(21, 20));
				Place(player, 1, 1, null, new Vector2(21, 22));
				Assert.Equal(new Vector2(22, 21), GameObject.Find(Power).GetComponent<President.Grid.Building>().pos);
				Vector2 first = new Vector2(20, 21), behind = new Vector2(21, 20), beside = new Vector2(21, 22);
				Complete(player, At(first));
				Complete(player, Power);
				Complete(player, At(behind));
				((TimeProvider)TimeProvider.defaultProvider).timeAdd += 60;
				Assert.True(player.RunUntil(() => GameObject.Find(Power + "/balloonRoot/ItemIcon") != null, 10));
				Complete(player, At(beside));

				// both coins up (a fire of the first login's happening burns a minute on a house meanwhile)
				Func<Vector2, bool> coined = cell => UnityPlayer.Program.Find(At(cell) + "/balloonRoot/CoinIcon") != null;
				Assert.True(player.RunUntil(() => coined(first) && coined(behind), 120));
				player.Tap(At(behind) + "/balloonRoot/CoinIcon", 10);
				Assert.True(player.RunUntil(() => player.serverLog.Any(l => l.Contains("Building_collect")), 10));
				Frames(player, 30);
				Assert.Single(player.serverLog, l => l.Contains("Building_collect"));
				var coin = Coin();
				player.Tap(At(first) + "/balloonRoot/CoinIcon", 10);
				Assert.True(player.RunUntil(() => Coin() > coin, 10), "coin " + Coin());
			}
		}

		// The path of the house standing at the cell now (Name#N, as the player finds it).
		static string At(Vector2 cell)
		{
			var houses = GameObject.Find("GridFacade").GetComponentsInChildren<President.Grid.Building>().Where(b => b.enabled && b.name == "b_Small House_2").ToList();
			Assert.Contains(houses, b => b.pos == cell);
			return House + "#" + (houses.FindIndex(b => b.pos == cell) + 1);
		}

		// Each building's complete button, tapped once its build time is up.
		internal static void Complete(InProcessPlayer player, params string[] buildings)
		{
			foreach (var built in buildings)
			{
				var completed = player.serverLog.Count(l => l.Contains("Building_complete"));
				player.Tap(built + "/balloonRoot/BuildingBar(Clone)/CompleteIcon/CompleteButton", 30);
				Assert.True(player.RunUntil(() => player.serverLog.Count(l => l.Contains("Building_complete")) > completed, 10), built);
			}
		}

		// A building of the store menu's item and tab, put down where the player touches the cell, or held and dragged
		// there from where the plotter first shows it.
		internal static void Place(InProcessPlayer player, int menu, int tab, Vector2? touch, Vector2? hold = null)
		{
			player.Tap("GameUI/ShopButton");
			player.Tap("PanelManager/BuildPanel/Menu/m_content/StoreMenuItem(Clone)#" + menu);
			Frames(player, 10);
			player.Tap("PanelManager/BuildPanel/BuildingContext/BuildingList/Content/BuildingTab#" + tab + "/animation/BuildingTab(Clone)/SelectButton");
			// the bought building comes in (BuildingBuyEffect, 1.2 s), then the plotter holds it
			Frames(player, 60);
			if (touch.HasValue) UnityPlayer.Program.Touch(touch.Value);
			else UnityPlayer.Program.Hold("GridFacade/" + GameObject.Find("GridFacade").GetComponentsInChildren<President.Grid.Building>().Single(b => b.name.StartsWith("b_TEMPORARY")).name, hold);
			player.RunUntil(() => Input.queuedTouchFrames == 0);
			Frames(player, 2);
			player.Tap("GameUI/ConstructButtons/Attept");
			Frames(player, 10);
		}

		// A power station generates an item (data/defs/building-generate-item.json): its balloon, full after a login,
		// collects it into the user's items and its points; the server keeps both, so the next start holds it too. Collected at once with
		// the coin of the two houses it powers, the three go out as one Combined action, whose collects the server keeps.
		[Fact]
		public void ItemBalloonOfAPowerStationCollectsItsItem()
		{
			using (var player = new InProcessPlayer())
			{
				var user = Start(player);
				var done = DateTimeOffset.UtcNow.AddHours(-1).ToUnixTimeSeconds();
				var houses = new[] { Building("house", user, 2, 20, 22, done), Building("house2", user, 2, 21, 23, done) };
				lock (user.actions) user.buildings.AddRange(houses);
				Power(user, houses[0]);
				player.Restart();
				Assert.True(player.RunUntil(() => player.state is InGameState, 90), "state: " + player.state);
				// the power station's item, the flower (the new user holds three)
				Func<int> items = () => President.Grid.GridFacade.Instance.currentUser.items.GetCount(President.Def<President.Models.Defs.ItemDef>.Get(1));
				Assert.Equal(3, items());

				player.Tap("GridFacade/b_Power Station_5/balloonRoot/ItemIcon");
				player.Tap(House + "#1/balloonRoot/CoinIcon");
				player.Tap(House + "#2/balloonRoot/CoinIcon");
				Assert.True(player.RunUntil(() => player.serverLog.Any(l => l.Contains("Combined")), 10));
				Assert.Equal(4, items());
				lock (user.actions) Assert.All(houses, h => Assert.NotEqual(done, h["collectedAt"]));
				// the item's development points (its maxDp), which the ranking counts
				Assert.Equal(5, user.developmentPoint);
				player.Restart();
				Assert.True(player.RunUntil(() => player.state is InGameState, 90), "state: " + player.state);
				Assert.Equal(4, items());
				Assert.False(GameObject.Find("GridFacade/b_Power Station_5").GetComponent<President.Grid.Building>().buildingModel.isCollectable);
			}
		}

		[Fact]
		public void SelectedHouseIsRefusedOnAnOccupiedCellMovesAndRotatesOntoAFreeOneAndTheNextStartShowsItThere()
		{
			using (var player = new InProcessPlayer())
			{
				var user = Start(player);
				var house = BuildHouse(player, user);
				Power(user, house);
				player.Restart();
				Assert.True(player.RunUntil(() => player.state is InGameState && InProcessPlayer.Text(People) == "5", 90), "state: " + player.state);

				// the house selected, its move button: the held house follows the finger onto the road's cell,
				// where it is refused and stays held; the move is cancelled
				Move(player);
				Hold(player, new Vector2(21, 20));
				player.Tap("GameUI/ConstructButtons/Attept");
				Frames(player, 30);
				Assert.NotNull(GameObject.Find("GameUI/ConstructButtons/Attept"));
				player.Tap("GameUI/ConstructButtons/Cancel");
				// again, onto a free cell, rotated: the server keeps where it stands
				Move(player);
				Hold(player, new Vector2(20, 23));
				player.Tap("GameUI/ConstructButtons/Rotation");
				player.Tap("GameUI/ConstructButtons/Attept");
				Assert.True(player.RunUntil(() => player.serverLog.Any(l => l.Contains("Building_update")), 10));
				Assert.Single(player.serverLog, l => l.Contains("Building_update"));
				var placed = GameObject.Find(House).GetComponent<President.Grid.Building>().buildingModel;
				Assert.Equal(new Vector2(20, 23), placed.pos);
				Assert.True(placed.rotation);
				lock (user.actions) Assert.Equal(new object[] { (int)placed.pos.x, (int)placed.pos.y, true }, new[] { house["x"], house["y"], house["rotation"] });
				var at = placed.pos;
				// away from the road its people leave: the HUD counts down, its -5 shown by UI/UI_NumberEffect
				Assert.True(player.RunUntil(() => InProcessPlayer.Text(People) == "0", 10), "HUD people " + InProcessPlayer.Text(People));

				player.Restart();
				Assert.True(player.RunUntil(() => player.state is InGameState && GameObject.Find(House) != null, 90), "state: " + player.state);
				var moved = GameObject.Find(House).GetComponent<President.Grid.Building>().buildingModel;
				Assert.Equal(at, moved.pos);
				Assert.True(moved.rotation);
				Assert.DoesNotContain(player.serverLog, l => l.Contains("/reports/crash"));
			}
		}

		internal static GameServer.User Start(InProcessPlayer player)
		{
			player.ToTheCity();
			return player.server.users.All().Single();
		}

		// The shop's Small House, put down where the plotter holds it, and completed once its build time is up.
		internal static Dictionary<string, object> BuildHouse(InProcessPlayer player, GameServer.User user)
		{
			player.Tap("GameUI/ShopButton");
			player.Tap("PanelManager/BuildPanel/BuildingContext/BuildingList/Content/BuildingTab/animation/BuildingTab(Clone)/SelectButton");
			player.Tap("GameUI/ConstructButtons/Attept");
			Complete(player, House);
			lock (user.actions) return user.buildings.Single();
		}

		// A power station and the road that carries its power to the house, as the server keeps them.
		internal static void Power(GameServer.User user, Dictionary<string, object> house)
		{
			int x = Convert.ToInt32(house["x"]), y = Convert.ToInt32(house["y"]);
			var done = DateTimeOffset.UtcNow.AddHours(-1).ToUnixTimeSeconds();
			lock (user.actions)
			{
				user.buildings.Add(Building("road", user, 1, x + 1, y, done));
				user.buildings.Add(Building("power", user, 5, x + 2, y, done));
			}
		}

		static Dictionary<string, object> Building(string hash, GameServer.User user, int buildingId, int x, int y, long at)
		{
			return new Dictionary<string, object> { { "hash", hash }, { "userId", user.id }, { "buildingId", buildingId }, { "level", 1 },
				{ "x", x }, { "y", y }, { "rotation", false }, { "buildStartedAt", at }, { "completedAt", at }, { "collectedAt", at } };
		}

		// The selected house's move button; the camera frames the construct buttons before the house is held.
		static void Move(InProcessPlayer player)
		{
			player.Tap(House);
			player.Tap("GameUI/InformationButtons/Move");
			Assert.True(player.RunUntil(() => GameObject.Find("GameUI/ConstructButtons/Attept") != null && GameObject.Find(Held) != null, 10));
			Frames(player, 30);
		}

		// The held house dragged to the cell, until the finger is lifted.
		static void Hold(InProcessPlayer player, Vector2 cell)
		{
			UnityPlayer.Program.Hold(Held, cell);
			player.RunUntil(() => Input.queuedTouchFrames == 0);
			Frames(player, 2);
		}

		static void Frames(InProcessPlayer player, int n)
		{
			player.RunUntil(() => n-- <= 0);
		}

		static int Coin()
		{
			return int.Parse(GameObject.Find("GameUI/Status/Coin").GetComponent<tk2dTextMesh>().text);
		}
	}
}
