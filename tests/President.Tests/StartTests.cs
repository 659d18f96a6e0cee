using System.Linq;
using President.App.MainStates;
using UnityEngine;
using Xunit;

namespace President.Tests
{
	// The start as a new user makes it, through the device's taps: the title, the company, the city with its
	// HUD; then the app started again on the same device logs in as the same user and shows the same city.
	[Collection("Player")]
	public class StartTests
	{
		[Fact]
		public void NewInstallReachesTheCityAndTheNextStartLogsInAsTheSameUser()
		{
			using (var player = new InProcessPlayer())
			{
				// the title, once the master data that the boot began to load is in, as a user reaches it
				Assert.True(player.RunUntil(() => player.state is TitleState && !President.App.DefManager.isLoading));
				Tap(player, "PanelManager/TitlePanel/Title/StartButton");
				Tap(player, "PanelManager/TitlePanel/SkipButton");
				Tap(player, "PanelManager/SelectCompanyWindowPanel/BillButton");
				Tap(player, "PanelManager/SelectCompanyWindowPanel/OkButton");
				// the day's login bonus, closed once its close button has grown in
				Assert.True(player.RunUntil(() => GameObject.Find("PanelManager/LoginBonusPanel/CloseButton")?.transform.localScale.x > 0, 90));
				Tap(player, "PanelManager/LoginBonusPanel/CloseButton");
				Assert.True(player.RunUntil(() => player.state is InGameState, 90), "state: " + player.state);
				var user = player.server.users.All().Single();
				Assert.Single(player.serverLog, l => l.StartsWith("POST /ajax/users/create "));
				Assert.Equal(new[] { user.name, "5000", "1" }, Hud());

				player.Restart();
				Assert.True(player.RunUntil(() => player.state is InGameState, 90), "state: " + player.state);
				Assert.Single(player.serverLog, l => l.StartsWith("POST /ajax/users/login "));
				Assert.Single(player.server.users.All());
				Assert.Equal(new[] { user.name, "5000", "1" }, Hud());
			}
		}

		static void Tap(InProcessPlayer player, string path)
		{
			Assert.True(player.RunUntil(() => GameObject.Find(path) != null), "no " + path + " in state " + player.state);
			UnityPlayer.Program.Tap(path);
		}

		// The HUD's user name, coins and level.
		static string[] Hud()
		{
			return new[] { "GameUI/Status/Name", "GameUI/Status/Coin", "GameUI/PeopleBar/Level" }
				.Select(p => GameObject.Find(p).GetComponent<tk2dTextMesh>().text).ToArray();
		}
	}
}
