using System.Collections.Generic;
using System.Linq;
using President.App.MainStates;
using President.Grid;
using President.Models;
using President.Models.Defs;
using UnityEngine;
using Xunit;

namespace President.Tests
{
	// Shipping and the market from the city: a tap on the depot (its SHIPPING skill) opens its orders; the order's
	// flower shipped, the server takes it and pays the order's coins. A tap on the market (its MARKET skill) lists
	// the user's items; one sold brings its sale coin.
	[Collection("Player")]
	public class ShippingTests
	{
		[Fact]
		public void DepotShipsTheOrdersFlowerForItsCoins()
		{
			using (var player = new InProcessPlayer())
			{
				InTheCityWith(player, 4, "GridFacade/b_Depot_7");
				// the depot's truck and its orders come with the next start
				player.Restart();
				Assert.True(player.RunUntil(() => player.state is InGameState, 90), "state: " + player.state);
				var depot = Session.current.self.buildings.First(b => b.def.id == 7);
				var serverUser = player.server.users.All().Single();
				int coin;
				lock (serverUser.actions) coin = serverUser.coin;
				var hud = Session.current.self.coin;

				// the depot tapped, not the truck parked on it
				player.RunUntil(() => false, 0.5);
				player.Tap("GridFacade/b_Depot_7");
				Assert.True(player.RunUntil(() => player.state is ShippingState, 10), "state: " + player.state);
				const string Order = "PanelManager/ShippingPanel/List/Target/Shipping(Clone)/";
				Assert.True(player.RunUntil(() => GameObject.Find(Order + "Title")?.GetComponent<tk2dTextMesh>().text == "A bunch of flowers, please", 10));
				player.Tap(Order + "ShipButton");
				Assert.True(player.RunUntil(() => player.serverLog.Any(l => l.Contains("/user-building-shipping-containers/complete -> 200")), 10));
				Assert.True(player.RunUntil(() => player.state is InGameState, 10), "state: " + player.state);
				lock (serverUser.actions)
				{
					Assert.Equal(coin + 100, serverUser.coin);
					Assert.Equal(2, Flowers(serverUser));
				}
				// the client as well: the flower taken, the coins on the HUD
				Assert.True(player.RunUntil(() => InProcessPlayer.Text("GameUI/Status/Coin") == (hud + 100).ToString(), 10), InProcessPlayer.Text("GameUI/Status/Coin"));
				Assert.Equal(2, Session.current.self.items.GetCount(Def<ItemDef>.Get(1)));
				// the next order waits: its row offers the boost, not the ship
				Assert.True(player.RunUntil(() => depot.shippings.Any() && depot.shippings.All(s => s.startedAt > TimeProvider.time), 10));
				Touch(player, depot);
				Assert.True(player.RunUntil(() => player.state is ShippingState && GameObject.Find(Order + "BoostButton") != null, 10), "state: " + player.state);
				Assert.Null(GameObject.Find(Order + "ShipButton"));
			}
		}

		// An order whose flower the user lacks offers it for gold (ConfirmUsedGoldForItemPanel); without gold its OK
		// shows the insufficient panel and nothing is shipped.
		[Fact]
		public void DepotOffersTheMissingFlowerForGoldAndRefusesWithoutGold()
		{
			using (var player = new InProcessPlayer())
			{
				var depot = InTheCityWith(player, 4, "GridFacade/b_Depot_7");
				var serverUser = player.server.users.All().Single();
				lock (serverUser.actions) serverUser.items.RemoveAll(x => GameServer.Users.Int((Dictionary<string, object>)x, "itemId", 0) == 1);
				player.Restart();
				Assert.True(player.RunUntil(() => player.state is InGameState, 90), "state: " + player.state);
				depot = Session.current.self.buildings.First(b => b.def.id == 7);

				Touch(player, depot);
				player.Tap("PanelManager/ShippingPanel/List/Target/Shipping(Clone)/ShipButton");
				Assert.True(player.RunUntil(() => GameObject.Find("PanelManager/ConfirmUsedGoldForItemPanel/Window/OkButton") != null, 10));
				Assert.Equal("Flower", InProcessPlayer.Text("PanelManager/ConfirmUsedGoldForItemPanel/Window/Items/Target/Item(Clone)/Name"));
				player.Tap("PanelManager/ConfirmUsedGoldForItemPanel/Window/OkButton");
				Assert.True(player.RunUntil(() => GameObject.Find("PanelManager/InsufficientPanel") != null, 10));
				Assert.DoesNotContain(player.serverLog, l => l.Contains("/user-building-shipping-containers/complete"));
			}
		}

		[Fact]
		public void MarketSellsAFlowerForItsSaleCoinAndAFailedSaleGivesItBack()
		{
			using (var player = new InProcessPlayer())
			{
				var market = InTheCityWith(player, 5, "GridFacade/b_Market_8");
				var user = Session.current.self;
				var coin = user.coin;
				var flowers = user.items.Get(Def<ItemDef>.Get(1)).count;

				Touch(player, market);
				Assert.True(player.RunUntil(() => player.state is MarketSellState, 10), "state: " + player.state);
				const string Row = "PanelManager/MarketPanel/List/Target/Item(Clone)/";
				Assert.True(player.RunUntil(() => GameObject.Find(Row + "Name")?.GetComponent<tk2dTextMesh>().text == "Flower", 10));
				Assert.Equal("10", GameObject.Find(Row + "Price").GetComponent<tk2dTextMesh>().text);
				player.Tap(Row + "SellButton");
				Assert.True(player.RunUntil(() => user.coin == coin + 10, 10));
				Assert.True(player.RunUntil(() => GameObject.Find(Row + "Num")?.GetComponent<tk2dTextMesh>().text == (flowers - 1).ToString(), 10));
				Assert.True(player.RunUntil(() => player.serverLog.Any(l => l.Contains("User_sellItem")), 10));
				var serverUser = player.server.users.All().Single();
				lock (serverUser.actions) Assert.Equal(flowers - 1, Flowers(serverUser));
				player.Tap("PanelManager/MarketPanel/CloseButton");
				Assert.True(player.RunUntil(() => player.state is InGameState, 10), "state: " + player.state);

				// a sale the server never takes (it is down) fails: the flower comes back and its sale coin goes again
				Touch(player, market);
				Assert.True(player.RunUntil(() => GameObject.Find(Row + "SellButton") != null, 10));
				player.server.Stop();
				player.Tap(Row + "SellButton");
				Assert.True(player.RunUntil(() => user.items.Get(Def<ItemDef>.Get(1)).count == flowers - 2, 10));
				Assert.True(player.RunUntil(() => user.items.Get(Def<ItemDef>.Get(1)).count == flowers - 1, 60));
				Assert.Equal(coin + 10, user.coin);
			}
		}

		// The city with the building of the shop's second menu item (its tab N: the Depot 4, the Market 5) bought, placed
		// by a touch on the field (cell 23,20) and completed once its time is up (a new user holds three flowers).
		static BuildingModel InTheCityWith(InProcessPlayer player, int tab, string path)
		{
			player.ToTheCity();
			CityBuildingTests.Place(player, 2, tab, new Vector2(23, 20));
			((TimeProvider)TimeProvider.defaultProvider).timeAdd += 60;
			CityBuildingTests.Complete(player, path);
			return Session.current.self.buildings.Single(b => b.def.id == tab + 3);
		}

		// The building in view, as the player scrolls to it, and touched.
		// A finger on the building's own cell (its truck stands at the footprint's centre).
		static void Touch(InProcessPlayer player, BuildingModel building)
		{
			Assert.True(player.RunUntil(() => GridFacade.Instance.Retrieve(building) != null, 10));
			player.RunUntil(() => false, 0.5);
			UnityPlayer.Program.Touch(building.pos);
		}

		static int Flowers(GameServer.User serverUser)
		{
			return serverUser.items.OfType<Dictionary<string, object>>().Where(x => GameServer.Users.Int(x, "itemId", 0) == 1).Select(x => GameServer.Users.Int(x, "count", 0)).FirstOrDefault();
		}
	}
}
