using System;
using System.Collections.Generic;
using System.Linq;
using President.App.MainStates;
using President.Models;
using President.Models.Defs;
using UnityEngine;
using Xunit;
using static President.Tests.InProcessPlayer;

namespace President.Tests
{
	// From the city's HUD: the ranking (its tabs, its next page, last week's list, the reward banner), the week's
	// result at the login after the week ended, the picture book and a captured target's reward, the screenshot share.
	[Collection("Player")]
	public class RankingTests
	{
		// A rival of the other company with 50 points ranks first; each tab asks its own list; a scroll to the end
		// asks the next page, which is empty and ends the list, so a second scroll asks nothing.
		[Fact]
		public void RankingListsTheUsersByTheirPointsWithItsTabsPagesAndRewards()
		{
			using (var player = new InProcessPlayer())
			{
				var rival = player.server.users.Create("rival-device", 1, Template());
				rival.developmentPoint = 50;
				player.ToTheCity();
				player.server.users.All().Single(u => u != rival).follows.Add(rival.id);

				player.Tap("GameUI/RankingButton");
				Assert.True(player.RunUntil(() => player.state is PlayerRankingState && Rows("PlayerRankingPanel", "Name").Length == 2));
				Assert.Equal(new[] { "Rival1", "Mayor2" }, Rows("PlayerRankingPanel", "Name"));
				// the rival, followed by the user but not following back, is no follow exchange
				var rivalRow = GameObject.Find("PanelManager/PlayerRankingPanel/List/Target").GetComponentsInChildren<President.Binders.BindingContext>()
					.Select(c => c.viewModel).OfType<President.ViewModels.PlayerViewModel>().Single(p => p.name == "Rival1");
				Assert.True(rivalRow.model.user.follow);
				Assert.False(rivalRow.isFollowExchange);
				Assert.Equal(new[] { "1st", "2nd" }, Rows("PlayerRankingPanel", "Order"));
				Assert.Equal(new[] { "50", "0" }, Rows("PlayerRankingPanel", "Point"));

				ScrollToTheEnd(player, "PanelManager/PlayerRankingPanel/List");
				Assert.True(player.RunUntil(() => RankingLists(player).Length == 2));
				Assert.EndsWith("0 ranked", RankingLists(player)[1]);
				ScrollToTheEnd(player, "PanelManager/PlayerRankingPanel/List");
				player.RunUntil(() => false, 1);
				Assert.Equal(2, RankingLists(player).Length);

				player.Tap("PanelManager/PlayerRankingPanel/MyCompanyTab");
				Assert.True(player.RunUntil(() => Rows("PlayerRankingPanel", "Name").SequenceEqual(new[] { "Mayor2" })));
				player.Tap("PanelManager/PlayerRankingPanel/EnemyCompanyTab");
				Assert.True(player.RunUntil(() => Rows("PlayerRankingPanel", "Name").SequenceEqual(new[] { "Rival1" })));
				player.Tap("PanelManager/PlayerRankingPanel/AllTab");
				Assert.True(player.RunUntil(() => RankingLists(player).Length == 5 && Rows("PlayerRankingPanel", "Name").Length == 2));
				player.Tap("PanelManager/PlayerRankingPanel/ChangeRankingButton");
				Assert.True(player.RunUntil(() => RankingLists(player).Last().EndsWith("(last week)")));

				player.Tap("PanelManager/PlayerRankingPanel/BannerButton");
				Assert.True(player.RunUntil(() => GameObject.Find("PanelManager/RankingRewardPanel/Rewards/Target") != null
					&& Rows("RankingRewardPanel", "Coin", "Rewards").Length == 3));
				Assert.Equal(new[] { "", "1st", "2nd-10th" }, Rows("RankingRewardPanel", "Rank", "Rewards"));
				player.Tap("PanelManager/RankingRewardPanel/CloseButton");
				Assert.True(player.RunUntil(() => player.state is InGameState));
			}
		}

		// Once the week has ended, the next login's event opens the week's result (rank, points, each company's
		// points); its reward waits in the present box, and OK opens last week's list. The reward accepted raises the coin.
		[Fact]
		public void WeeksResultOpensAtTheLoginAfterTheWeekEnded()
		{
			using (var player = new InProcessPlayer())
			{
				player.ToTheCity();
				var me = player.server.users.All().Single();
				me.developmentPoint = 30;
				player.server.handlers.weekEndAt = DateTime.UtcNow.AddSeconds(-1);

				player.main.Reboot();
				Assert.True(player.RunUntil(() => player.state is PeriodicPlayerRankingState && Text("PanelManager/PeriodicPlayerRankingPanel/Individual/Rank") == "1st", 90), "state: " + player.state);
				Assert.Equal("30", Text("PanelManager/PeriodicPlayerRankingPanel/Individual/Dp"));
				Assert.Equal("30", Text("PanelManager/PeriodicPlayerRankingPanel/BillDp"));
				Assert.Equal("0", Text("PanelManager/PeriodicPlayerRankingPanel/ZachDp"));
				Assert.Contains(me.presents, p => (string)p["description"] == "Ranking, rank 1");

				player.Tap("PanelManager/PeriodicPlayerRankingPanel/OkButton");
				Assert.True(player.RunUntil(() => player.state is PlayerRankingState && Rows("PlayerRankingPanel", "Point").SequenceEqual(new[] { "30" })));
				Assert.EndsWith("(last week)", RankingLists(player).Last());
				player.Tap("PanelManager/PlayerRankingPanel/CloseButton");
				Assert.True(player.RunUntil(() => player.state is InGameState));
				// the reward's coin, accepted, is the user's on both sides, also at the next login
				var coin = Session.current.user.coin;
				player.Tap("GameUI/PresentButton");
				player.Tap("PanelManager/PresentPanel/AcceptAllButton");
				Assert.True(player.RunUntil(() => Session.current.user.coin == coin + 3000 && me.coin == coin + 3000));
				player.main.Reboot();
				Assert.True(player.RunUntil(() => player.state is InGameState && Session.current.user.coin == coin + 3000, 90), "state: " + player.state);
			}
		}

		// A house and a road beside it from the shop: citizens walk the road; a tap on one with a message pays its coin
		// (/mob/message-reward) and counts as a capture; the book shows the captured target, its item window takes the
		// reward the first goal released (to the present box) and then offers no Accept, and the pages turn.
		[Fact]
		public void PictureBookTakesACapturedTargetsRewardAndPages()
		{
			using (var player = new InProcessPlayer())
			{
				player.ToTheCity();
				CityBuildingTests.Place(player, 1, 1, new Vector2(23, 20));
				CityBuildingTests.Place(player, 2, 1, new Vector2(22, 20));
				player.Tap("GameUI/ConstructButtons/Cancel");
				// both completed: the road's complete button, within a touch's reach of a walker, would take its tap first
				CityBuildingTests.Complete(player, "GridFacade/b_Small House_2", "GridFacade/b_Road_1");

				President.Grid.Mob citizen = null;
				Assert.True(player.RunUntil(() => (citizen = MobController.Instance.mobs.FirstOrDefault(m => m.mobMessage != null
					&& (m.mobMessage.GetComponent<President.Binders.BindingContext>().viewModel as President.ViewModels.MobMessageViewModel)?.isPresent == true)) != null, 60));
				// where no other mob stands in the way, tapped in that frame (the mobs' order, and so its path, change as they come and go)
				var camera = President.Grid.GridCamera.Instance.camera;
				Assert.True(player.RunUntil(() => Physics.RaycastAll(camera.ScreenPointToRay(camera.WorldToScreenPoint(citizen.GetComponent<Collider>().bounds.center)), float.MaxValue, -1)
					.Count(h => h.collider.GetComponent<President.Grid.Mob>() != null) == 1, 30));
				var same = MobController.Instance.transform.Cast<Transform>().Where(t => t.gameObject.activeInHierarchy && t.name == citizen.name).ToList();
				var coin = Session.current.user.coin;
				UnityPlayer.Program.Tap("MobController/" + citizen.name + "#" + (same.IndexOf(citizen.transform) + 1));
				Assert.True(player.RunUntil(() => player.serverLog.Any(l => l.Contains("/mob/message-reward -> 200")) && Session.current.user.coin == coin + 10, 30));
				Assert.True(player.RunUntil(() => player.serverLog.Any(l => l.StartsWith("POST /ajax/single-plays/execute ") && l.Contains("Social_mobRewardNotify"))));

				player.Tap("GameUI/PictureButton");
				Assert.True(player.RunUntil(() => player.state is PictureBookState && Rows("PictureBookPanel", "Name").SequenceEqual(new[] { "Citizen" })));
				Assert.Equal("1", Text("PanelManager/PictureBookPanel/Captured"));
				Assert.Equal("0", Text("PanelManager/PictureBookPanel/Received"));

				player.Tap("PanelManager/PictureBookPanel/List/Target/Item(Clone)");
				Assert.True(player.RunUntil(() => Text("PanelManager/PictureBookItemWindowPanel/Progress") == "1/1"));
				player.Tap("PanelManager/PictureBookItemWindowPanel/AcceptButton");
				Assert.True(player.RunUntil(() => Text("PanelManager/PictureBookItemWindowPanel/Progress") == "1/5"));
				// the reward taken, no Accept is offered until the next goal
				Assert.Null(GameObject.Find("PanelManager/PictureBookItemWindowPanel/AcceptButton"));
				Assert.Equal("1", Text("PanelManager/PictureBookPanel/Received"));
				Assert.Contains(player.server.users.All().Single().presents, p => (string)p["description"] == "Picture book: Citizen");
				player.Tap("PanelManager/PictureBookItemWindowPanel/CloseButton");

				player.Tap("PanelManager/PictureBookPanel/NextButton");
				Assert.True(player.RunUntil(() => Rows("PictureBookPanel", "Name").SequenceEqual(new[] { "Citizen on holiday" })));
				player.Tap("PanelManager/PictureBookPanel/PreviousButton");
				Assert.True(player.RunUntil(() => Rows("PictureBookPanel", "Name").SequenceEqual(new[] { "Citizen" })));
				player.Tap("PanelManager/PictureBookPanel/CloseButton");
				Assert.True(player.RunUntil(() => player.state is InGameState));
			}
		}

		// The camera opens the share with the day's reward; Twitter's post stops at the check for the app, which
		// this device lacks. A post the phone made (SHARE_SEND) is reported at the next login: its reward goes to
		// the present box and the answer holds the next share's reward, which the camera opens again.
		[Fact]
		public void CameraOpensTheShareAndAPostedShareIsRewardedAtTheNextLogin()
		{
			using (var player = new InProcessPlayer())
			{
				player.ToTheCity();
				player.Tap("GameUI/CameraButton");
				Assert.True(player.RunUntil(() => player.state is ShareScreenShotState && Text("PanelManager/ShareScreenShotPanel/PresentCount") == "1"));
				Assert.Equal(DateTime.UtcNow.Date.ToString("yyyy-MM-dd"), PlayerPrefs.GetString(ShareScreenShotState.SHARE_ID_KEY));
				player.Tap("PanelManager/ShareScreenShotPanel/TwitterButton");
				Assert.True(player.RunUntil(() => GameObject.Find("PanelManager/GeneralAlertPanel/Window/OkButton") != null));

				PlayerPrefs.SetString(ShareScreenShotState.SHARE_SNS_SEND_KEY, "true");
				player.main.Reboot();
				Assert.True(player.RunUntil(() => player.state is InGameState && PlayerPrefs.GetString(ShareScreenShotState.SHARE_SNS_SEND_KEY) == "false", 90), "state: " + player.state);
				Assert.Contains(player.server.users.All().Single().presents, p => (string)p["description"] == "Screenshot share");
				Assert.False(Session.current.shareScreenShotModel.canReceive);

				player.Tap("GameUI/CameraButton");
				Assert.True(player.RunUntil(() => player.state is ShareScreenShotState && Text("PanelManager/ShareScreenShotPanel/PresentCount") == "1"));
			}
		}

		static string[] RankingLists(InProcessPlayer player)
		{
			return player.serverLog.Where(l => l.StartsWith("POST /ajax/ranking/list ")).ToArray();
		}

		// A drag on the list past its end, once its scroller has started.
		static void ScrollToTheEnd(InProcessPlayer player, string path)
		{
			player.RunUntil(() => false, 0.2);
			UnityPlayer.Program.Drag(path, 0.5f);
			player.RunUntil(() => false, 0.5);
		}

		internal static Dictionary<string, object> Template()
		{
			return new Dictionary<string, object> {
				{ "name", "Rival" }, { "coin", 5000 }, { "areaId", 1 },
				{ "area", new Dictionary<string, object> { { "fromX", 20 }, { "fromY", 20 }, { "toX", 30 }, { "toY", 30 } } },
				{ "setting", new Dictionary<string, object> { { "inviteCode", "" }, { "enablePush", false }, { "enablePushPvp", false }, { "enableStopper", false },
					{ "enableSecurity", false }, { "language", "en" }, { "isAdvancedUser", false }, { "accountType", 0 }, { "enableInAppNotification", false } } },
				{ "birth", new Dictionary<string, object> { { "isSetBirthday", false }, { "isSetConfirmMessage", false }, { "canPurchase", false },
					{ "canMessage", false }, { "isOnlyTemplate", true } } },
				{ "passport", new Dictionary<string, object> { { "isSetPassport", false }, { "passportId", 1 }, { "clothVariationNum", 0 }, { "skinVariationNum", 0 } } } };
		}

		// The texts of one field of a panel's list rows.
		internal static string[] Rows(string panel, string field, string list = "List")
		{
			var target = GameObject.Find("PanelManager/" + panel + "/" + list + "/Target");
			if (target == null) return new string[0];
			return Enumerable.Range(0, target.transform.childCount).Select(i => target.transform.GetChild(i))
				.Where(t => t.gameObject.activeInHierarchy)
				.Select(t => t.Find(field).GetComponent<tk2dTextMesh>().text).ToArray();
		}
	}
}
