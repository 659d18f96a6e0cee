using System.Linq;
using President.App.MainStates;
using President.Models;
using President.Models.Defs;
using UnityEngine;
using Xunit;

namespace President.Tests
{
	// A new user reaches level 2 (the level-up action, as the city's population calculator runs it at 50 people): the
	// level-up panel shows the new level and closes back to the city; then the user's first scene, pending since the
	// user was made and triggered by level 2, runs its steps: the secretary's talk waits for a touch, the next talk asks
	// for the shop, the shop opened ends it, and its Scene_complete reaches the server, which no longer sends the scene.
	[Collection("Player")]
	public class TutorialTests
	{
		const string Talk = "UICamera/m_overlayCamera/TutorialMessagePanel(Clone)/Anchor/SpeechBox/Text";

		[Fact]
		public void LevelUpShowsItsPanelAndTheFirstSceneRunsStepByStep()
		{
			using (var player = new InProcessPlayer())
			{
				Assert.True(player.RunUntil(() => player.state is TitleState && !President.App.DefManager.isLoading));
				Tap(player, "PanelManager/TitlePanel/Title/StartButton");
				Tap(player, "PanelManager/TitlePanel/SkipButton");
				Tap(player, "PanelManager/SelectCompanyWindowPanel/BillButton");
				Tap(player, "PanelManager/SelectCompanyWindowPanel/OkButton");
				Assert.True(player.RunUntil(() => GameObject.Find("PanelManager/LoginBonusPanel/CloseButton")?.transform.localScale.x > 0, 90));
				Tap(player, "PanelManager/LoginBonusPanel/CloseButton");
				Assert.True(player.RunUntil(() => player.state is InGameState, 90), "state: " + player.state);
				var user = player.server.users.All().Single();
				Assert.Equal(new[] { 1 }, user.scenes);

				UserActionExecutions.Execute(Session.current.user, new LevelUpAction(Def<LevelDef>.Get(2)));
				Assert.True(player.RunUntil(() => player.state is LevelUpState, 10), "state: " + player.state);
				Assert.Equal("2", Text("PanelManager/PlayerLevelupPanel/Title/Level"));
				Tap(player, "PanelManager/PlayerLevelupPanel/UIRoot/CloseButton");

				// the scene: its talk waits for a touch; the shop button is locked meanwhile
				Assert.True(player.RunUntil(() => Text(Talk) == "Welcome to your city, Mayor! Tap to go on.", 10), "state: " + player.state);
				Assert.True(player.state is InGameState);
				UnityPlayer.Program.Press();
				Assert.True(player.RunUntil(() => Text(Talk) == "Open the shop to build your next house.", 10));
				Tap(player, "GameUI/ShopButton");
				Assert.True(player.RunUntil(() => player.serverLog.Any(l => l.Contains("Scene_complete")), 20));
				Assert.Empty(user.scenes);
				Assert.Null(GameObject.Find(Talk));
			}
		}

		static string Text(string path)
		{
			var go = GameObject.Find(path);
			if (go == null) return null;
			var tk = go.GetComponent<tk2dTextMesh>();
			return tk != null ? tk.text : go.GetComponent<TextMesh>().text;
		}

		static void Tap(InProcessPlayer player, string path)
		{
			Assert.True(player.RunUntil(() => GameObject.Find(path) != null), "no " + path + " in state " + player.state);
			UnityPlayer.Program.Tap(path);
		}
	}
}
