using System.Collections.Generic;
using System.Linq;
using President.App.MainStates;
using President.Models;
using UnityEngine;
using Xunit;

namespace President.Tests
{
	// The buyout in a match: the player enters the tournament from the HUD and is matched with a rival waiting on the
	// server; in the match each holds a head office, which the start effect shows before the grid opens; the rival's
	// head office, in the player's part of the area, is bought out from its buyout button, the buyout view and window.
	[Collection("Player")]
	public class BuyoutTests
	{
		[Fact]
		public void AHeadOfficeStartsTheBuyoutOfTheRivalsHeadOfficeInAMatch()
		{
			using (var player = new InProcessPlayer())
			{
				var template = new Dictionary<string, object> {
					{ "name", "Rival" }, { "coin", 5000 }, { "areaId", 1 },
					{ "area", new Dictionary<string, object> { { "fromX", 20 }, { "fromY", 20 }, { "toX", 30 }, { "toY", 30 } } },
					{ "setting", new Dictionary<string, object> { { "inviteCode", "" }, { "enablePush", false }, { "enablePushPvp", false }, { "enableStopper", false },
						{ "enableSecurity", false }, { "language", "en" }, { "isAdvancedUser", false }, { "accountType", 0 }, { "enableInAppNotification", false } } },
					{ "birth", new Dictionary<string, object> { { "isSetBirthday", false }, { "isSetConfirmMessage", false }, { "canPurchase", false },
						{ "canMessage", false }, { "isOnlyTemplate", true } } },
					{ "passport", new Dictionary<string, object> { { "isSetPassport", false }, { "passportId", 1 }, { "clothVariationNum", 0 }, { "skinVariationNum", 0 } } } };
				var rival = player.server.users.Create("rival-device", 1, template);
				// the rival waits in the tournament's matching
				var flags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;
				var tournaments = (List<Dictionary<string, object>>)typeof(GameServer.Handlers).GetField("m_tournaments", flags).GetValue(player.server.handlers);
				var matching = (Dictionary<int, List<GameServer.User>>)typeof(GameServer.Handlers).GetField("m_matching", flags).GetValue(player.server.handlers);
				matching[System.Convert.ToInt32(tournaments[0]["id"])] = new List<GameServer.User> { rival };

				player.ToTheCity();
				player.Tap("GameUI/PvPButton");
				player.Tap("PanelManager/BattlePanel/List/List/Target/Battle(Clone)/PlayButton");
				player.Tap("PanelManager/DeckSelectPanel/CloseButton");
				player.Tap("PanelManager/GeneralAlertPanel/Window/OkButton");
				Assert.True(player.RunUntil(() => player.state is InGameState && Session.current.isMulti, 180), "state: " + player.state);

				var heads = Grid.GridFacade.Instance.buildings.Where(b => b.model.def.type.isHead).ToList();
				Assert.True(player.RunUntil(() => (heads = Grid.GridFacade.Instance.buildings.Where(b => b.model.def.type.isHead).ToList()).Count == 2, 30));
				Assert.Contains(heads, b => b.SearchOwnerUserModel() == Session.current.user);
				Assert.Contains(heads, b => b.SearchOwnerUserModel() != null && b.SearchOwnerUserModel().id == rival.id);
				// the start effect shows the head offices, then opens the grid
				Assert.True(player.RunUntil(() => !Grid.GridInput.Instance.locker.isLocked, 60), "the match's grid stays locked");

				// the rival's head office: its buyout button opens the buyout view, a touch on it the buyout window
				var target = heads.Single(b => b.SearchOwnerUserModel().id == rival.id);
				const string Head = "GridFacade/b_Head Office_11";
				player.Tap(Head);
				Assert.True(player.RunUntil(() => Grid.GridInput.Instance.selectedBuilding == target, 10), "selected: " + Grid.GridInput.Instance.selectedBuilding);
				player.Tap("GameUI/InformationButtons/Buyout");
				Assert.True(player.RunUntil(() => Grid.GridFacade.Instance.GetComponent<Grid.BuyoutViewer>() != null, 10));
				player.Tap(Head);
				Assert.True(player.RunUntil(() => GameObject.Find("GameUI/BuyoutWindow").GetComponent<Binders.BindingContext>().viewModel is ViewModels.BuyoutWindowViewModel, 10));
				player.Tap("GameUI/BuyoutWindow/YesButton");
				Assert.True(player.RunUntil(() => target.buildingModel.IsTargeting(), 10));
				Assert.True(player.RunUntil(() => player.serverLog.Any(l => l.StartsWith("POST /ajax/multi-plays/execute -> 200") && l.Contains("Buyout_create")), 20));
			}
		}
	}
}
