using System.Linq;
using President.App.MainStates;
using UnityEngine;
using Xunit;
using static President.Tests.InProcessPlayer;

namespace President.Tests
{
	// From the city, as the player reaches them through the HUD and the start: the mission list, whose reward
	// button finishes a met mission; the day's login bonus, opened on the day's first login and closed by a tap;
	// the present box, whose accept takes the bonus out and gives its gold.
	[Collection("Player")]
	public class MissionTests
	{
		// A new user holds 5,000 coins: the master's first mission (hold 1,000, for 500 more) is met, the second
		// (hold 20,000) is not; MissionState finishes the met one from the list's reward button.
		[Fact]
		public void MissionListsRewardButtonFinishesTheMetMissionAndGivesItsReward()
		{
			using (var player = new InProcessPlayer())
			{
				ToTheCity(player);
				player.Tap("GameUI/MissionButton");
				Assert.True(player.RunUntil(() => player.state is MissionState));
				player.Tap("PanelManager/MissionPanel/List/Target/Mission(Clone)");
				Assert.True(player.RunUntil(() => Text("PanelManager/MissionPanel/Detail/Name") == "First Savings"));

				player.Tap("PanelManager/MissionPanel/Detail/ReceiveButton");
				Assert.True(player.RunUntil(() => Text("GameUI/Status/Coin") == "5500"));
				Assert.True(player.RunUntil(() => player.serverLog.Any(l => l.StartsWith("POST /ajax/single-plays/execute ") && l.Contains("Mission_complete"))));
				Assert.Equal(new[] { "A Fortune" }, Rows("MissionPanel", "Name"));

				// the mission not met shows no reward button
				player.Tap("PanelManager/MissionPanel/List/Target/Mission(Clone)");
				Assert.True(player.RunUntil(() => Text("PanelManager/MissionPanel/Detail/Name") == "A Fortune"));
				Assert.Null(GameObject.Find("PanelManager/MissionPanel/Detail/ReceiveButton"));
			}
		}

		// The server answers the first day of the round on the day's first login (today's present opened, the
		// next closed); the panel's close leads into the city; logging in again that day brings no bonus.
		[Fact]
		public void LoginBonusShowsOnTheDaysFirstLoginAndClosesOnATap()
		{
			using (var player = new InProcessPlayer())
			{
				ToTheCompany(player);
				Assert.True(player.RunUntil(() => player.state is LoginBonusState, 90), "state: " + player.state);
				Assert.True(player.RunUntil(() => GameObject.Find("PanelManager/LoginBonusPanel/Image/Objects/Present00/Opened") != null));
				Assert.NotNull(GameObject.Find("PanelManager/LoginBonusPanel/Image/Objects/Present01/Closed"));
				CloseLoginBonus(player);
				Assert.True(player.RunUntil(() => player.state is InGameState));
				Assert.Single(player.server.users.All().Single().presents);

				var firstLogin = player.main.currentLoginModel;
				player.main.Reboot();
				Assert.True(player.RunUntil(() => player.state is InGameState && player.main.currentLoginModel != firstLogin, 90), "state: " + player.state);
				Assert.Equal(2, player.serverLog.Count(l => l.StartsWith("POST /ajax/users/login-bonus ")));
				Assert.Single(player.serverLog, l => l.Contains("bonus: day 1 of round 1"));
			}
		}

		// The login bonus (a gold) waits in the box; accepting it takes it out and the reply's gold reaches the HUD;
		// its confirm's OK closes the emptied box.
		[Fact]
		public void PresentAcceptedFromTheBoxGivesItsGold()
		{
			using (var player = new InProcessPlayer())
			{
				ToTheCity(player);
				Assert.Equal("0", Text("GameUI/Status/Gold"));
				player.Tap("GameUI/PresentButton");
				Assert.True(player.RunUntil(() => player.state is PresentState));
				Assert.True(player.RunUntil(() => Rows("PresentPanel", "Description").Length == 1));
				Assert.Equal("Login bonus, day 1", Rows("PresentPanel", "Description").Single());

				player.Tap("PanelManager/PresentPanel/List/Target/Present(Clone)/AcceptButton");
				Assert.True(player.RunUntil(() => Text("GameUI/Status/Gold") == "1"));
				Assert.Empty(Rows("PresentPanel", "Description"));
				Assert.Empty(player.server.users.All().Single().presents);
				Assert.True(player.RunUntil(() => Text("PanelManager/PresentConfirmPanel/Message") == "PRESENT_ACCEPT_ITEM_CONFIRM"));
				player.Tap("PanelManager/PresentConfirmPanel/CenterOkButton");
				Assert.True(player.RunUntil(() => player.state is InGameState));
			}
		}

		static void ToTheCompany(InProcessPlayer player)
		{
			Assert.True(player.RunUntil(() => player.state is TitleState && !President.App.DefManager.isLoading));
			player.Tap("PanelManager/TitlePanel/Title/StartButton");
			player.Tap("PanelManager/TitlePanel/SkipButton");
			player.Tap("PanelManager/SelectCompanyWindowPanel/BillButton");
			player.Tap("PanelManager/SelectCompanyWindowPanel/OkButton");
		}

		static void ToTheCity(InProcessPlayer player)
		{
			ToTheCompany(player);
			CloseLoginBonus(player);
			Assert.True(player.RunUntil(() => player.state is InGameState, 90), "state: " + player.state);
		}

		// The close button grows in (from nothing) once today's present has opened; a touch reaches it from then.
		static void CloseLoginBonus(InProcessPlayer player)
		{
			const string close = "PanelManager/LoginBonusPanel/CloseButton";
			Assert.True(player.RunUntil(() => GameObject.Find(close) != null && GameObject.Find(close).transform.localScale.x > 0, 90), "state: " + player.state);
			UnityPlayer.Program.Tap(close);
		}

		// The texts of one field of a panel's list rows.
		static string[] Rows(string panel, string field)
		{
			var target = GameObject.Find("PanelManager/" + panel + "/List/Target");
			return Enumerable.Range(0, target.transform.childCount).Select(i => target.transform.GetChild(i))
				.Where(t => t.gameObject.activeInHierarchy)
				.Select(t => t.Find(field).GetComponent<tk2dTextMesh>().text).ToArray();
		}
	}
}
