using System.Linq;
using President.App.MainStates;
using President.Models;
using UnityEngine;
using Xunit;

namespace President.Tests
{
	// The team tournament from the HUD: four players (three in player processes, one in-process) tap the battle
	// control and play the 2 on 2 of the list. The in-process player creates a room, whose number its friend types
	// in to join it; the two others take the tournament. The deck is the recommended one (the empty deck's alert).
	// The server matches the room's team, entered once its friend joined, against the other two in one multiplay area,
	// all enter its city as a team match, where the player taps each head office in turn; the room's two buy out the
	// rivals' head offices (the in-process player the fourth, its friend the third), which finishes the match early:
	// the teams' result shows the room's buyout and win, whose OK goes back to the own city, no panel of the match left.
	[Collection("Player")]
	public class TeamMultiplayTests
	{
		const string Play = "tap GameUI/PvPButton\nwait 200\ntap PanelManager/BattlePanel/List/List/Target/Battle(Clone)#2/PlayButton\nwait 100\n";
		const string Deck = "tap PanelManager/DeckSelectPanel/CloseButton\nwait 100\ntap PanelManager/GeneralAlertPanel/Window/OkButton";
		static readonly string[] Digits = { "Zero", "One", "Two", "Three", "Four", "Five", "Six", "Seven", "Eight", "Nine" };

		[Fact]
		public void FourPlayersAreMatchedIntoTeamsFromTheHudPlayTheMatchAndSeeTheTeamResult()
		{
			using (var player = new InProcessPlayer())
			{
				var others = Enumerable.Range(0, 3).Select(_ => new SocialTests.PlayerProcess(player.server.port)).ToList();
				try
				{
					var tournaments = MultiplayTests.Tournaments(player);
					tournaments[1]["time"] = 240;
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
						Assert.True(player.RunUntil(() => other.Saw("state: President.App.MainStates.InGameState"), 120), other.Tail());
					foreach (var other in others.Skip(1))
						other.Send(("wait 300\n" + Play + "tap PanelManager/BattlePanel/Select/TournamentButton\nwait 100\n" + Deck).Split('\n'));

					player.ToTheCity();
					// the two of the tournament wait before the room is made
					Assert.True(player.RunUntil(() => player.serverLog.Count(l => l.StartsWith("POST /ajax/user-matchings/entry -> 200")) == 2, 120));
					foreach (var path in (Play + "tap PanelManager/BattlePanel/Select/Private/CreateButton\n" + Deck).Split('\n').Where(c => c.StartsWith("tap ")).Select(c => c.Substring(4)))
						player.Tap(path);
					// The room shows its number.
					Assert.True(player.RunUntil(() => System.Text.RegularExpressions.Regex.IsMatch(InProcessPlayer.Text("PanelManager/BattlePanel/RoomFor2on2/Display/Number") ?? "", "^[0-9]{5}$"), 60), "state: " + player.state);
					var number = InProcessPlayer.Text("PanelManager/BattlePanel/RoomFor2on2/Display/Number");
					Assert.Contains(player.serverLog, l => l.StartsWith("POST /ajax/user-matchings/create-team -> 200") && l.EndsWith("room " + number));
					others[0].Send(("wait 100\n" + Play + "tap PanelManager/BattlePanel/Select/Private/JoinButton\nwait 100\n" + Deck + "\nwait 100").Split('\n'));
					others[0].Send(number.Select(d => "tap PanelManager/BattlePanel/Input/Buttons/" + Digits[d - '0'] + "Button").Concat(new[] { "tap PanelManager/BattlePanel/Input/Buttons/ForwardButton" }).ToArray());

					Assert.True(player.RunUntil(() => player.state is InGameState && Session.current.isMulti, 240), "state: " + player.state + "\n" + others[0].Tail());
					Assert.Contains(player.serverLog, l => l.StartsWith("POST /ajax/user-matchings/input-team -> 200") && l.Contains("2 in"));
					// The room's team entered the matching (/entry-team) once its friend had joined, beside the two of the tournament (/entry).
					Assert.Contains(player.serverLog, l => l.StartsWith("POST /ajax/user-matchings/entry-team -> 200 user " + Session.current.user.id + " "));
					Assert.Contains(player.serverLog, l => l.StartsWith("POST /ajax/user-matchings/entry") && l.Contains("4 waiting, multiplay area"));
					var log = player.serverLog.ToList();
					Assert.True(log.FindIndex(l => l.StartsWith("POST /ajax/user-matchings/input-team -> 200")) < log.FindIndex(l => l.StartsWith("POST /ajax/user-matchings/entry-team -> 200")));
					Assert.True(Session.current.isTeamMulti);
					// The room's two are one team; the two who took the tournament the other.
					Assert.Equal(2, Session.current.teams.Count());
					Assert.Contains(Session.current.teams.Get(Session.current.user).users, u => u.id != Session.current.user.id
						&& player.serverLog.Any(l => l.StartsWith("POST /ajax/user-matchings/input-team -> 200 user " + u.id + " ")));
					Assert.Equal(2, Session.current.teams.Get(Session.current.user).users.Count);
					// The HUD's progress shows the two teams so far; its close goes back to the match.
					player.Tap("GameUI/TeamProgressButton");
					Assert.True(player.RunUntil(() => GameObject.Find("PanelManager/PvPProgressTeamMultiPanel/Teams/Target") != null
						&& GameObject.Find("PanelManager/PvPProgressTeamMultiPanel/Teams/Target").transform.childCount == 2, 30), "state: " + player.state);
					Assert.Contains(player.serverLog, l => l.StartsWith("POST /ajax/user-multi-areas/progress-team -> 200"));
					Assert.DoesNotContain("時間", InProcessPlayer.Text("PanelManager/PvPProgressTeamMultiPanel/LastProgressAt"));
					player.Tap("PanelManager/PvPProgressTeamMultiPanel/CloseButton");
					Assert.True(player.RunUntil(() => player.state is InGameState && GameObject.Find("PanelManager/PvPProgressTeamMultiPanel") == null, 30), "state: " + player.state);

					const string Office = "GridFacade/b_Head Office_11#";
					Assert.True(player.RunUntil(() => !Grid.GridInput.Instance.locker.isLocked, 60), "the match's grid stays locked");
					// Each of the four head offices takes a tap, one after another (the camera pans to each within the match's bounds).
					foreach (var n in new[] { 1, 2, 3, 4, 2, 1, 4, 3 })
					{
						player.Tap(Office + n);
						Assert.True(player.RunUntil(() => Grid.GridInput.Instance.selectedBuilding?.gameObject == UnityPlayer.Program.Find(Office + n), 10), "not selected: " + Office + n);
					}
					others[0].Send("wait 150", "tap " + Office + "3", "wait 30", "tap GameUI/InformationButtons/Buyout", "wait 30", "tap " + Office + "3", "wait 30", "tap GameUI/BuyoutWindow/YesButton");
					player.Tap(Office + "4");
					player.Tap("GameUI/InformationButtons/Buyout", 10);
					Assert.True(player.RunUntil(() => Grid.GridFacade.Instance.GetComponent<Grid.BuyoutViewer>() != null, 10));
					player.Tap(Office + "4");
					Assert.True(player.RunUntil(() => GameObject.Find("GameUI/BuyoutWindow").GetComponent<Binders.BindingContext>().viewModel is ViewModels.BuyoutWindowViewModel, 10));
					player.Tap("GameUI/BuyoutWindow/YesButton");
					Assert.True(player.RunUntil(() => player.serverLog.Any(l => l.StartsWith("POST /ajax/multi-plays/execute -> 200 user " + Session.current.user.id + " ") && l.Contains("Buyout_create")), 20));

					Assert.True(player.RunUntil(() => player.state is TeamFinishEffectState, 180), "state: " + player.state + "\n" + string.Join("\n", player.serverLog.Where(l => l.Contains("multi-plays/execute"))) + "\n" + others[0].Tail());
					Assert.True(player.RunUntil(() => GameObject.Find("PanelManager/PvPResultTeamMultiPanel/OkButton") != null, 60), "state: " + player.state);
					Assert.Contains(player.serverLog, l => l.StartsWith("POST /ajax/user-multi-areas/reward-team -> 200 user " + Session.current.user.id + " ")
						&& l.EndsWith("every head office bought by team 1, team rank 1 of 2"));
					// A touch on the screen goes on from the teams' points to the reward, the rating and the OK.
					Assert.True(player.RunUntil(() => { UnityPlayer.Program.Press(); player.RunUntil(() => false, 0.5); return GameObject.Find("PanelManager/PvPResultTeamMultiPanel/OkButton").transform.localScale.x > 0.9f; }, 60), "state: " + player.state);
					// The room's buyout and, as the winning team's player, its rating's 20 points.
					Assert.Equal("PVP_TEAM_RESULT_BUYOUT", InProcessPlayer.Text("PanelManager/PvPResultTeamMultiPanel/Window/Result/Left/Buyout/Score"));
					Assert.Equal("20", InProcessPlayer.Text("PanelManager/PvPResultTeamMultiPanel/Window/Rate/NowBP"));
					Assert.Equal("+20", InProcessPlayer.Text("PanelManager/PvPResultTeamMultiPanel/Window/Rate/GetBP"));
					player.Tap("PanelManager/PvPResultTeamMultiPanel/OkButton");
					player.Tap("GameUI/ResultBackButton");
					Assert.True(player.RunUntil(() => player.state is InGameState && !Session.current.isMulti, 120), "state: " + player.state);
					Assert.Equal(20, Session.current.user.rating.point);
					// the buyout's result panel closed with the match
					Assert.Null(GameObject.Find("PanelManager/BuyoutResultPanel"));
				}
				finally
				{
					foreach (var other in others) other.Dispose();
				}
			}
		}
	}
}
