using System.Collections.Generic;
using System.Linq;
using President.App.MainStates;
using President.Models;
using President.Grid;
using UnityEngine;
using Xunit;
using static President.Tests.InProcessPlayer;

namespace President.Tests
{
	// A city building's own actions, from the selected building's buttons: its level-up (refused without the
	// coin), finishing a build at once with gold, the item it produces, its promotion and the storage's expansion.
	[Collection("Player")]
	public class BuildingActionTests
	{
		const string House = "GridFacade/b_Small House_2";

		[Fact]
		public void SelectedHouseLevelsUpOnceItHasTheCoinAndShowsItsNewLevelAfterItsTime()
		{
			using (var player = new InProcessPlayer())
			{
				var user = CityBuildingTests.Start(player);
				var house = CityBuildingTests.BuildHouse(player, user);
				var model = GridFacade.Instance.buildings.Single().buildingModel;

				// 150 coin, the level-up costs 200: its button opens the panel all the same, which stays and sends nothing
				GridFacade.Instance.currentUser.coin = 150;
				OpenLevelUp(player, "LevelUp");
				Assert.Equal("200", Text("PanelManager/BuildingLevelUpPanel/NeedCoin"));
				Assert.Equal("2", Text("PanelManager/BuildingLevelUpPanel/AfterLevel"));
				player.Tap("PanelManager/BuildingLevelUpPanel/UpgradeButton");
				Frames(player, 30);
				Assert.IsType<BuildingLevelUpState>(player.state);
				Assert.DoesNotContain(player.serverLog, l => l.Contains("Building_createLevelUp"));
				player.Tap("PanelManager/BuildingLevelUpPanel/CloseButton");
				Assert.True(player.RunUntil(() => player.state is InGameState, 10), "state: " + player.state);

				GridFacade.Instance.currentUser.coin = 4900;
				OpenLevelUp(player, "LevelUp2");
				player.Tap("PanelManager/BuildingLevelUpPanel/UpgradeButton");
				Assert.True(player.RunUntil(() => player.state is InGameState && player.serverLog.Any(l => l.Contains("Building_createLevelUp")), 10));
				Assert.Equal(4700, GridFacade.Instance.currentUser.coin);
				// after its level-up time (20 s) its complete button
				player.Tap(House + "/balloonRoot/PromotionCompleteButton(Clone)", 40);
				Assert.True(player.RunUntil(() => model.level == 2 && player.serverLog.Any(l => l.Contains("Building_completeLevelUp")), 10), "level " + model.level);
				lock (user.actions) Assert.Equal(2, GameServer.Users.Int(house, "level", 0));
			}
		}

		[Fact]
		public void BuildFinishedAtOnceWithGoldTakesTheGold()
		{
			using (var player = new InProcessPlayer())
			{
				var user = CityBuildingTests.Start(player);
				// the login bonus's gold
				player.Tap("GameUI/PresentButton");
				player.Tap("PanelManager/PresentPanel/List/Target/Present(Clone)/AcceptButton");
				Assert.True(player.RunUntil(() => GridFacade.Instance.currentUser.gold == 1));
				player.Tap("PanelManager/PresentPanel/CloseButton");

				// a Small House placed, its build (10 s) finished at once from its complete button
				player.Tap("GameUI/ShopButton");
				player.Tap("PanelManager/BuildPanel/BuildingContext/BuildingList/Content/BuildingTab/animation/BuildingTab(Clone)/SelectButton");
				player.Tap("GameUI/ConstructButtons/Attept");
				Assert.True(player.RunUntil(() => GameObject.Find(House + "/Collider") != null, 5));
				player.Tap(House);
				player.Tap("GameUI/InformationButtons/Complete", 5);
				player.Tap("PanelManager/ConfirmBoostBuildingPanel/Window/OkButton", 5);
				Assert.True(player.RunUntil(() => player.serverLog.Any(l => l.Contains("Building_completeWithGold")), 10));
				Assert.True(GridFacade.Instance.buildings.Single().buildingModel.completed);
				Assert.True(player.RunUntil(() => user.gold == 0 && GridFacade.Instance.currentUser.gold == 0, 5), "gold " + user.gold + ", " + GridFacade.Instance.currentUser.gold);
			}
		}

		[Fact]
		public void BuildWithoutGoldShowsTheInsufficientPanelAndATicketFinishesIt()
		{
			using (var player = new InProcessPlayer())
			{
				player.ToTheCity();
				var user = player.server.users.All().Single();
				var ticket = Def<President.Models.Defs.ItemDef>.Get(3001);
				player.Tap("GameUI/ShopButton");
				player.Tap("PanelManager/BuildPanel/BuildingContext/BuildingList/Content/BuildingTab/animation/BuildingTab(Clone)/SelectButton");
				player.Tap("GameUI/ConstructButtons/Attept");
				Assert.True(player.RunUntil(() => GameObject.Find(House + "/Collider") != null, 5));
				var model = GridFacade.Instance.buildings.Single().buildingModel;

				// no gold: the gold's OK shows the insufficient panel, whose No closes it and sends nothing
				player.Tap(House);
				player.Tap("GameUI/InformationButtons/Complete", 5);
				player.Tap("PanelManager/ConfirmBoostBuildingPanel/Window/OkButton", 5);
				player.Tap("PanelManager/InsufficientPanel/NoButton", 5);
				Assert.True(player.RunUntil(() => GameObject.Find("PanelManager/InsufficientPanel") == null, 5));
				Assert.DoesNotContain(player.serverLog, l => l.Contains("Building_completeWithGold"));

				// one of the new user's two tickets (15 min) finishes the build (10 s) at once
				player.Tap(House);
				player.Tap("GameUI/InformationButtons/Complete", 5);
				player.Tap("PanelManager/ConfirmBoostBuildingPanel/Window/TicketButton", 5);
				player.Tap("PanelManager/UseTicketPanel/Tickets/Target/Ticket(Clone)", 5);
				player.Tap("PanelManager/UseTicketPanel/OkButton", 5);
				Assert.True(player.RunUntil(() => player.serverLog.Any(l => l.Contains("Building_fasterCompleteWithTicket")), 10));
				Assert.True(model.completed);
				Assert.Equal(1, Session.current.user.items.GetCount(ticket));
				lock (user.actions) Assert.Contains(user.items.OfType<Dictionary<string, object>>(), i => GameServer.Users.Int(i, "itemId", 0) == 3001 && GameServer.Users.Int(i, "count", 0) == 1);
				// the ticket's action completed it (no Building_complete follows): the next start shows it finished
				player.Restart();
				Assert.True(player.RunUntil(() => player.state is InGameState && GameObject.Find(House + "/Collider") != null, 90), "state: " + player.state);
				Assert.True(GridFacade.Instance.buildings.Single().buildingModel.completed);
			}
		}

		[Fact]
		public void WorkshopProducesAFlowerThatIsCollectedIntoTheItems()
		{
			const string workshop = "GridFacade/b_Workshop_10";
			using (var player = new InProcessPlayer())
			{
				var rival = player.server.users.Create("rival-device", 1, RankingTests.Template());
				player.ToTheCity();
				var user = player.server.users.All().Single(u => u != rival);
				var flower = Def<President.Models.Defs.ItemDef>.Get(1);
				Assert.Equal(3, Session.current.user.items.GetCount(flower));

				// the store's Workshop (the fourth building) built and completed
				player.Tap("GameUI/ShopButton");
				player.Tap("PanelManager/BuildPanel/BuildingContext/BuildingList/Content/BuildingTab#4/animation/BuildingTab(Clone)/SelectButton");
				player.Tap("GameUI/ConstructButtons/Attept");
				player.Tap(workshop + "/balloonRoot/BuildingBar(Clone)/CompleteIcon/CompleteButton", 30);
				// its info balloon opens the items it makes; the flower's tab starts it (its 10 coin)
				player.Tap(workshop + "/balloonRoot/InfoIcon(Clone)", 10);
				Assert.True(player.RunUntil(() => GameObject.Find("PanelManager/ProducePanel/ProductList/Target/ProductTab(Clone)/Name") != null, 10));
				Assert.Equal("Flower", Text("PanelManager/ProducePanel/ProductList/Target/ProductTab(Clone)/Name"));
				var coin = GridFacade.Instance.currentUser.coin;
				player.Tap("PanelManager/ProducePanel/ProductList/Target/ProductTab(Clone)");
				Assert.True(player.RunUntil(() => player.serverLog.Any(l => l.Contains("Product_create")), 10));
				Assert.Equal(coin - 10, GridFacade.Instance.currentUser.coin);

				// after its time (30 s) the item's balloon collects it into the user's items, on the server too
				player.Tap(workshop + "/balloonRoot/ItemIcon", 60);
				Assert.True(player.RunUntil(() => player.serverLog.Any(l => l.Contains("Product_collect")) && Session.current.user.items.GetCount(flower) == 4, 10));
				lock (user.actions) Assert.Contains(user.items.OfType<Dictionary<string, object>>(), i => GameServer.Users.Int(i, "itemId", 0) == 1 && GameServer.Users.Int(i, "count", 0) == 4);
				// the workshop may make the next one
				Assert.True(player.RunUntil(() => GameObject.Find(workshop + "/balloonRoot/InfoIcon(Clone)") != null, 10));
				// the product's development points (its dp) rank the player above the rival, who made none
				player.Tap("GameUI/RankingButton");
				Assert.True(player.RunUntil(() => player.state is PlayerRankingState && RankingTests.Rows("PlayerRankingPanel", "Name").Length == 2));
				Assert.Equal(new[] { "Mayor2", "Rival1" }, RankingTests.Rows("PlayerRankingPanel", "Name"));
				Assert.Equal(new[] { "10", "0" }, RankingTests.Rows("PlayerRankingPanel", "Point"));
			}
		}

		[Fact]
		public void WorkshopIsPromotedToACornerShopAfterItsTime()
		{
			const string workshop = "GridFacade/b_Workshop_10";
			using (var player = new InProcessPlayer())
			{
				player.ToTheCity();
				var user = player.server.users.All().Single();
				player.Tap("GameUI/ShopButton");
				player.Tap("PanelManager/BuildPanel/BuildingContext/BuildingList/Content/BuildingTab#4/animation/BuildingTab(Clone)/SelectButton");
				player.Tap("GameUI/ConstructButtons/Attept");
				player.Tap(workshop + "/balloonRoot/BuildingBar(Clone)/CompleteIcon/CompleteButton", 30);
				var model = GridFacade.Instance.buildings.Single().buildingModel;

				// a touch on it opens its products while it makes none: a flower started first
				player.Tap(workshop + "/balloonRoot/InfoIcon(Clone)", 10);
				player.Tap("PanelManager/ProducePanel/ProductList/Target/ProductTab(Clone)", 10);
				Assert.True(player.RunUntil(() => GameObject.Find("PanelManager/ProducePanel") == null, 10));

				// its promotion (200 coin, 10 s) from its upgrade button
				player.Tap(workshop);
				player.Tap("GameUI/InformationButtons/Upgrade2", 10);
				Assert.True(player.RunUntil(() => player.state is BuildingUpgradeState, 10), "state: " + player.state);
				Assert.Equal("Corner Shop", Text("PanelManager/RankUpPanel/AfterName"));
				var coin = GridFacade.Instance.currentUser.coin;
				player.Tap("PanelManager/RankUpPanel/UpgradeButton");
				Assert.True(player.RunUntil(() => player.state is InGameState && player.serverLog.Any(l => l.Contains("Building_createPromote")), 10));
				Assert.Equal(coin - 200, GridFacade.Instance.currentUser.coin);
				player.Tap(workshop + "/balloonRoot/PromotionCompleteButton(Clone)", 40);
				Assert.True(player.RunUntil(() => model.def.id == 4 && player.serverLog.Any(l => l.Contains("Building_completePromote")), 10), "building " + model.def.id);
				lock (user.actions) Assert.Equal(4, GameServer.Users.Int(user.buildings.Single(), "buildingId", 0));
			}
		}

		[Fact]
		public void ItemButtonsStorageIsExpandedForItsGold()
		{
			using (var player = new InProcessPlayer())
			{
				player.ToTheCity();
				var user = player.server.users.All().Single();
				// 10 gold, the building storage's cost
				lock (user.actions) user.gold = 10;
				Session.current.user.SetGold(10);
				player.Tap("GameUI/ItemButton");
				player.Tap("PanelManager/StoragePanel/ExpandButton");
				player.Tap("PanelManager/ConfirmExpandStoragePanel/OkButton");
				Assert.True(player.RunUntil(() => player.serverLog.Any(l => l.Contains("add-building-storage-capacity")) && Session.current.user.storageBuildings.capacity == 25, 10));
				Assert.True(player.RunUntil(() => Session.current.user.gold == 0, 5));
				lock (user.actions) Assert.Equal(25, GameServer.Users.Int(user.capacity, "building", 0));
				Assert.Equal(0, user.gold);
			}
		}

		// The selected house's level-up button: LevelUp without the coin, LevelUp2 with it.
		static void OpenLevelUp(InProcessPlayer player, string button)
		{
			player.Tap(House);
			player.Tap("GameUI/InformationButtons/" + button, 10);
			Assert.True(player.RunUntil(() => player.state is BuildingLevelUpState, 10), "state: " + player.state);
		}

		static void Frames(InProcessPlayer player, int n)
		{
			player.RunUntil(() => n-- <= 0);
		}
	}
}
