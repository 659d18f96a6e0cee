using System.Linq;
using President.App;
using President.App.MainStates;
using President.App.MainStates.SetUpStates;
using President.Models;
using UnityEngine;
using Xunit;
using static President.Tests.InProcessPlayer;

namespace President.Tests
{
	// Settings from the city, as the player reaches them: the HUD's setup entry opens SetUpState, its
	// push button PushSettingsState, whose single-play toggle sends SetPush with the opposite of the
	// login's setting and, once the server took it, turns the setting and the panel over; the server
	// keeps it, so the next login (a reboot) brings it back in the login's setting.
	[Collection("Player")]
	public class SettingsTests
	{
		[Fact]
		public void PushSettingChangedInTheCityIsSentAndHoldsAfterLoggingInAgain()
		{
			using (var player = new InProcessPlayer())
			{
				Assert.True(player.RunUntil(() => player.state is TitleState));
				Tap(player, "PanelManager/TitlePanel/Title/StartButton");
				Tap(player, "PanelManager/TitlePanel/SkipButton");
				// the company is picked once the masters have come
				Assert.True(player.RunUntil(() => player.state is SelectCompanyState && !DefManager.isLoading));
				Tap(player, "PanelManager/SelectCompanyWindowPanel/BillButton");
				Tap(player, "PanelManager/SelectCompanyWindowPanel/OkButton");
				// the day's login bonus, closed once its close button has grown in
				Assert.True(player.RunUntil(() => GameObject.Find("PanelManager/LoginBonusPanel/CloseButton")?.transform.localScale.x > 0, 90));
				Tap(player, "PanelManager/LoginBonusPanel/CloseButton");
				Assert.True(player.RunUntil(() => player.state is InGameState), "state " + player.state);
				Assert.False(Setting(player).enablePush);

				Tap(player, "GameUI/UITabButton/SetUpButton");
				Assert.True(player.RunUntil(() => player.state is SetUpState));
				Tap(player, "PanelManager/SetUpPanel/PushButton");
				Assert.True(player.RunUntil(() => player.state is PushSettingsState));
				Assert.Equal("False", Text("PanelManager/PushSettingsPanel/SingleButton/Value"));

				Tap(player, "PanelManager/PushSettingsPanel/SingleButton");
				Assert.True(player.RunUntil(() => Setting(player).enablePush));
				Assert.Contains("POST /ajax/user-settings/set-push -> 200 user 1 enablePush True", player.serverLog);
				Assert.True(player.RunUntil(() => Text("PanelManager/PushSettingsPanel/SingleButton/Value") == "True"));

				var firstLogin = player.main.currentLoginModel;
				player.main.Reboot();
				Assert.True(player.RunUntil(() => player.state is InGameState && player.main.currentLoginModel != firstLogin));
				Assert.Equal(2, player.serverLog.Count(l => l.StartsWith("POST /ajax/users/") && !l.Contains("login-bonus")));
				Assert.True(Setting(player).enablePush);
			}
		}

		static SettingModel Setting(InProcessPlayer player)
		{
			return ((PlayingLoginModel)player.main.currentLoginModel).setting;
		}


		// A touch on the control at that path once it shows, as the player stand-in gives it: clicked with
		// its panel as sender.
		static void Tap(InProcessPlayer player, string path)
		{
			GameObject go = null;
			Assert.True(player.RunUntil(() => (go = GameObject.Find(path)) != null), "no " + path);
			var panel = go.GetComponentInParent<PanelBase>();
			go.GetComponent<ButtonBase>().OnClick(panel != null ? panel.gameObject : go);
		}
	}
}
