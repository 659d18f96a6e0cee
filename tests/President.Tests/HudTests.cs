/*
 * Drives a fresh player from the title through company choice and the login bonus into the city,
 * then checks which HUD elements are open, taps home for its confirm, and searches everything
 * written to the console during the run. The console is redirected for the whole test and restored
 * afterwards; Tap waits for each element before touching it.
 */
using System;
using System.IO;
using System.Linq;
using President.App.MainStates;
using UnityEngine;
using Xunit;

namespace President.Tests
{
	// The city's HUD as its states code it: each element the normal state names is closed there while the own
	// buttons show; the start runs without an exception or a missing element (the in-app notifications wait for
	// the HUD, which comes after the login); a confirm shows its message's name.
	[Collection("Player")]
	public class HudTests
	{
		[Fact]
		public void TheStartReachesTheCityWithTheNormalHudAndAConfirmShowsItsMessage()
		{
			// Console output is captured so the whole start's log can be searched at the end; the
			// finally block restores the old writer even when an assert fails.
			var console = Console.Out;
			var output = new StringWriter();
			Console.SetOut(output);
			try
			{
				using (var player = new InProcessPlayer())
				{
					Assert.True(player.RunUntil(() => player.state is TitleState && !President.App.DefManager.isLoading));
					Tap(player, "PanelManager/TitlePanel/Title/StartButton");
					Tap(player, "PanelManager/TitlePanel/SkipButton");
					Tap(player, "PanelManager/SelectCompanyWindowPanel/BillButton");
					Tap(player, "PanelManager/SelectCompanyWindowPanel/OkButton");
					const string close = "PanelManager/LoginBonusPanel/CloseButton";
					// The close button scales in from zero; while it is not found, the null
					// comparison is false, so the wait goes on.
					Assert.True(player.RunUntil(() => GameObject.Find(close)?.transform.localScale.x > 0, 90), "state: " + player.state);
					UnityPlayer.Program.Tap(close);
					Assert.True(player.RunUntil(() => player.state is InGameState, 90), "state: " + player.state);

					var hidden = new[] { "ResultBackButton", "Storage", "BuyoutWindow", "BuyoutViewButton", "ActiveSkillWindow", "ModeMove", "ModeEdit", "EditButton", "AttackerSelector" };
					var shown = new[] { "ShopButton", "MissionButton", "PresentButton", "FriendButton", "HomeButton", "Status/Coin", "PeopleBar" };
					// On failure the message names every listed element that is open, whether it
					// should be or not.
					Assert.True(player.RunUntil(() => hidden.All(p => !Opened(p)) && shown.All(Opened), 5),
						"open: " + string.Join(", ", hidden.Concat(shown).Where(Opened)));

					Tap(player, "GameUI/HomeButton");
					Assert.True(player.RunUntil(() => player.state is ConfirmReturnToSingleState && GameObject.Find("PanelManager/GeneralConfirmPanel") != null));
					Assert.Equal("RETURN_HOMETOWN_QUESTION", GameObject.Find("PanelManager/GeneralConfirmPanel/Window/Message").GetComponent<TextMesh>().text);

					// Checked only once the run is done: any line starting with "Exception:" or
					// mentioning the panel tag or "out of bounds" fails the test.
					Assert.DoesNotContain(output.ToString().Split('\n'), l => l.StartsWith("Exception:") || l.Contains("[ui.panel]") || l.Contains("out of bounds"));
				}
			}
			finally
			{
				Console.SetOut(console);
			}
		}

		static bool Opened(string path)
		{
			// A missing element throws here rather than counting as closed.
			return GameObject.Find("GameUI/" + path).GetComponent<UIObject>().isOpened;
		}

		static void Tap(InProcessPlayer player, string path)
		{
			// The tap goes out only once the path exists and no panel holds the global lock; the
			// message names the path and the state reached.
			Assert.True(player.RunUntil(() => GameObject.Find(path) != null && !PanelBase.GlobalLock.isLocked), "no " + path + " in state " + player.state);
			UnityPlayer.Program.Tap(path);
		}
	}
}
