using System.Linq;
using President.App.MainStates;
using President.Models;
using UnityEngine;
using Xunit;

namespace President.Tests
{
	// The team tournament from the HUD: four players (three in player processes, one in-process) tap the battle
	// control, play the 2 on 2 of the list, take the tournament (not a room) and the recommended deck for the empty
	// one; the server matches them into two teams of one multiplay area and all enter its city as a team match; at
	// the match's end (the tournament's time cut to 45 s) the in-process player sees the teams' result, whose OK
	// goes back to the own city.
	[Collection("Player")]
	public class TeamMultiplayTests
	{
		const string Enter = "tap GameUI/PvPButton\nwait 200\ntap PanelManager/BattlePanel/List/List/Target/Battle(Clone)#2/PlayButton\nwait 100\n"
			+ "tap PanelManager/BattlePanel/Select/TournamentButton\nwait 100\n"
			+ "tap PanelManager/DeckSelectPanel/CloseButton\nwait 100\ntap PanelManager/GeneralAlertPanel/Window/OkButton";

		[Fact]
		public void FourPlayersAreMatchedIntoTeamsFromTheHudPlayTheMatchAndSeeTheTeamResult()
		{
			using (var player = new InProcessPlayer())
			{
				var others = Enumerable.Range(0, 3).Select(_ => new SocialTests.PlayerProcess(player.server.port)).ToList();
				try
				{
					var tournaments = (System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, object>>)typeof(GameServer.Handlers)
						.GetField("m_tournaments", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(player.server.handlers);
					tournaments[1]["time"] = 45;
					foreach (var other in others)
					{
						Assert.True(player.RunUntil(() => other.Saw("state: President.App.MainStates.TitleState"), 120), other.Tail());
						other.Send("wait 200", "tap PanelManager/TitlePanel/Title/StartButton", "wait 100", "tap PanelManager/TitlePanel/SkipButton", "wait 200",
							"tap PanelManager/SelectCompanyWindowPanel/BillButton", "wait 50", "tap PanelManager/SelectCompanyWindowPanel/OkButton");
					}
					foreach (var other in others)
					{
						Assert.True(player.RunUntil(() => other.Saw("state: President.App.MainStates.LoginBonusState"), 180), other.Tail());
						other.Send("wait 300", "tap PanelManager/LoginBonusPanel/CloseButton");
					}
					foreach (var other in others)
					{
						Assert.True(player.RunUntil(() => other.Saw("state: President.App.MainStates.InGameState"), 120), other.Tail());
						other.Send(("wait 300\n" + Enter).Split('\n'));
					}

					player.ToTheCity();
					foreach (var path in Enter.Split('\n').Where(c => c.StartsWith("tap ")).Select(c => c.Substring(4)))
						player.Tap(path);
					Assert.True(player.RunUntil(() => player.state is InGameState && Session.current.isMulti, 240), "state: " + player.state + "\n" + others[0].Tail());
					Assert.Contains(player.serverLog, l => l.StartsWith("POST /ajax/user-matchings/entry -> 200") && l.Contains("4 waiting, multiplay area"));
					Assert.True(Session.current.isTeamMulti);
					Assert.Equal(2, Session.current.teams.Count());
					Assert.Equal(2, Session.current.teams.Get(Session.current.user).users.Count);

					Assert.True(player.RunUntil(() => GameObject.Find("PanelManager/PvPResultTeamMultiPanel/OkButton") != null, 180), "state: " + player.state);
					Assert.Contains(player.serverLog, l => l.StartsWith("POST /ajax/user-multi-areas/reward-team -> 200"));
					// A touch on the screen goes on from the teams' points to the reward and the OK.
					Assert.True(player.RunUntil(() => { UnityPlayer.Program.Press(); player.RunUntil(() => false, 0.5); return GameObject.Find("PanelManager/PvPResultTeamMultiPanel/OkButton").transform.localScale.x > 0.9f; }, 60), "state: " + player.state);
					player.Tap("PanelManager/PvPResultTeamMultiPanel/OkButton");
					player.Tap("GameUI/ResultBackButton");
					Assert.True(player.RunUntil(() => player.state is InGameState && !Session.current.isMulti, 120), "state: " + player.state);
				}
				finally
				{
					foreach (var other in others) other.Dispose();
				}
			}
		}
	}
}
