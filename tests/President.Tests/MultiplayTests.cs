using System.Linq;
using President.App.MainStates;
using President.Models;
using UnityEngine;
using Xunit;

namespace President.Tests
{
	// The matched multiplay from the HUD: two players (B in a player process, A in-process) each tap the battle
	// control and play the tournament of the list, B taking the recommended deck for the empty one, A with the deck
	// it saved (its city's Small House and power station); the server matches them into one multiplay area and both enter its city,
	// where A builds a road (its completion sent once) and puts the deck's power station and house (its city's, of 5 people)
	// down from the match's storage: the powered house counts its people, shown in the HUD's rank list (a row per player);
	// at the match's end (the tournament's time cut to 90 s) A, with more people, sees the podium, its reward, its rating and
	// the ranking, whose OK goes back to the own city, with its own coin and house, none of the match's (nor its rank
	// tabs) and the winner's battle points. A comes
	// with its own city's monster walking (its third login): the monster stays in the own city, none of its moves
	// goes out once the match's login begins; the match holds none of a city's buildings or happenings.
	[Collection("Player")]
	public class MultiplayTests
	{
		internal const string Enter = "tap GameUI/PvPButton\nwait 200\ntap PanelManager/BattlePanel/List/List/Target/Battle(Clone)/PlayButton\nwait 100\n"
			+ "tap PanelManager/DeckSelectPanel/CloseButton\nwait 100\ntap PanelManager/GeneralAlertPanel/Window/OkButton";

		// The stand-in server's tournaments, whose time a test cuts.
		internal static System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, object>> Tournaments(InProcessPlayer player)
		{
			return (System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, object>>)typeof(GameServer.Handlers)
				.GetField("m_tournaments", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(player.server.handlers);
		}

		// The player's third login brings the own city's monster (a fire, then a crime, each cancelled with nothing to strike).
		internal static void MonsterWalks(InProcessPlayer player)
		{
			for (int login = 1; login <= 3; login++)
			{
				if (login > 1)
				{
					player.Restart();
					Assert.True(player.RunUntil(() => player.state is InGameState, 90), "state: " + player.state);
				}
				player.RunUntil(() => false, 1);
				((TimeProvider)TimeProvider.defaultProvider).timeAdd += 31;
				if (login < 3) Assert.True(player.RunUntil(() => player.serverLog.Count(l => l.Contains("Happening_cancel")) >= login, 30));
			}
			Assert.True(player.RunUntil(() => GameObject.Find("GridFacade/m_3_MONSTER") != null, 30));
		}

		[Fact]
		public void TwoPlayersAreMatchedFromTheHudPlayTheMatchToItsResultAndGoBackToTheCity()
		{
			using (var player = new InProcessPlayer())
			using (var other = new SocialTests.PlayerProcess(player.server.port))
			{
				var tournaments = Tournaments(player);
				tournaments[0]["time"] = 90;
				other.ToTheCity(player);

				player.ToTheCity();
				MonsterWalks(player);
				other.Send(("wait 300\n" + Enter).Split('\n'));
				// A's city counts its powered house's 5 people (its area's lastPeople), its deck the house and the power station
				CityBuildingTests.Power(player.server.users.ById(Session.current.user.id), CityBuildingTests.BuildHouse(player, player.server.users.ById(Session.current.user.id)));
				player.Restart();
				Assert.True(player.RunUntil(() => player.state is InGameState && InProcessPlayer.Text("GameUI/PeopleBar/People") == "5", 90), "state: " + player.state);
				((TimeProvider)TimeProvider.defaultProvider).timeAdd += 31;
				player.Tap("GridFacade/b_Small House_2/balloonRoot/CoinIcon", 30);
				// the collect itself reaches the server before the coin is read (any action's status carries the people,
				// and the match's login drops what is still queued)
				Assert.True(player.RunUntil(() => player.server.users.ById(Session.current.user.id).people == 5
					&& player.serverLog.Any(l => l.Contains("Building_collect")), 30), "the city's people and its collect kept");
				var coin = Session.current.user.coin;
				player.Tap("GameUI/PvPButton");
				player.Tap("PanelManager/BattlePanel/List/DeckEditButton");
				player.Tap("PanelManager/DeckPanel/RecommendButton", 30);
				player.Tap("PanelManager/DeckPanel/AcceptButton");
				Assert.True(player.RunUntil(() => player.state is MatchingState && GameObject.Find("PanelManager/DeckPanel") == null, 30), "state: " + player.state);
				player.Tap("PanelManager/BattlePanel/List/List/Target/Battle(Clone)/PlayButton");
				player.Tap("PanelManager/DeckSelectPanel/CloseButton", 30);
				// the city's monster stops walking once the match's login begins: none of its moves goes out from then on
				Assert.True(player.RunUntil(() => player.state is MultiLoginState, 180), "state: " + player.state + "\n" + other.Tail());
				var moves = player.serverLog.Count(l => l.Contains("Happening_movableMoved"));
				((TimeProvider)TimeProvider.defaultProvider).timeAdd += 10;
				Assert.True(player.RunUntil(() => player.state is InGameState && Session.current.isMulti, 180), "state: " + player.state + "\n" + other.Tail());
				// the setup's first session, thrown away, leaves none of its visitors: the match's own (the player's and the other's) alone
				var visitors = ((System.Collections.Generic.List<GameObject>)typeof(GameObject).GetField("s_all", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null))
					.Select(g => g.GetComponent<President.Grid.Visitor>()).Where(v => v != null).ToList();
				Assert.True(visitors.ToHashSet().SetEquals(Session.current.otherVisitors.Append(Session.current.selfVisitor)), visitors.Count + " visitors");
				// the match holds none of A's city's buildings (its house waits in the match's storage)
				Assert.DoesNotContain(Session.current.buildings, b => b.def.name == "Small House");
				Assert.Contains(player.serverLog, l => l.StartsWith("POST /ajax/user-matchings/entry -> 200") && l.Contains("2 waiting, multiplay area"));
				Assert.True(player.RunUntil(() => player.serverLog.Count(l => l.StartsWith("POST /ajax/user-multi-areas/show -> 200")) == 2, 90), other.Tail());

				// The start effect shows the head offices and leaves the match's grid open to touches.
				Assert.True(player.RunUntil(() => !President.Grid.GridInput.Instance.locker.isLocked, 20), "the match's grid stays locked");
				// the match's chat set: its two templates' buttons alone
				Assert.True(player.RunUntil(() => InProcessPlayer.Text("GameUI/FriendMessageLog/Templates/1") == "Thank you!" && GameObject.Find("GameUI/FriendMessageLog/Templates/2") == null, 10));
				// A road built and completed in the match (where the match's camera shows it; the completion goes out once),
				// the deck's power station and house from the match's storage on its sides: the powered house counts its
				// people, and the HUD's rank list shows them (the match's area starts with none of the city's people).
				CityBuildingTests.Place(player, 2, 1, new Vector2(25, 22));
				player.Tap("GameUI/ConstructButtons/Cancel");
				CityBuildingTests.Complete(player, "GridFacade/b_Road_1");
				StorageTests.TakeOut(player, "2/20", 5, new Vector2(26, 22));
				StorageTests.TakeOut(player, "1/20", 2, new Vector2(24, 22));
				Assert.True(player.RunUntil(() => Session.current.user.population.currentPeople == 5, 10), "people: " + Session.current.user.population.currentPeople);
				Assert.True(player.RunUntil(() => InProcessPlayer.Text("GameUI/MultiUI/PvPRankList/PlayerTab(Clone)/People") == "5", 10));
				// one row per player, each with its people
				Assert.Equal(new[] { "PlayerTab(Clone) 5", "OtherTab(Clone) 0" }, GameObject.Find("GameUI/MultiUI/PvPRankList").transform.Cast<Transform>()
					.Select(t => t.name + " " + InProcessPlayer.Text("GameUI/MultiUI/PvPRankList/" + t.name + "/People")));
				Assert.True(player.RunUntil(() => player.state is ResultState, 120), "state: " + player.state);
				Assert.Equal(moves, player.serverLog.Count(l => l.Contains("Happening_movableMoved")));
				// no city happening was reserved for the match (B's would have come due in it)
				Assert.DoesNotContain(player.serverLog, l => l.StartsWith("POST /ajax/multi-plays/execute") && l.Contains("Happening_"));
				Assert.Equal(1, player.serverLog.Count(l => l.StartsWith("POST /ajax/multi-plays/execute -> 200 user " + Session.current.user.id + " ") && l.Contains("Building_complete")));
				player.Tap("PanelManager/PvPResultPodiumPanel/OkButton");
				// The reward, then the rating: the winner (A, with more people) gains 20 points.
				var reward = "POST /ajax/user-multi-areas/reward -> 200 user " + Session.current.user.id + " ";
				Assert.EndsWith("rank 1 of 2", player.serverLog.Single(l => l.StartsWith(reward)));
				Assert.True(player.RunUntil(() => InProcessPlayer.Text("PanelManager/PvPResultPodiumPanel/Rate/NowBP") == "20", 30),
					"rate: " + InProcessPlayer.Text("PanelManager/PvPResultPodiumPanel/Rate/NowBP"));
				Assert.Equal("+20", InProcessPlayer.Text("PanelManager/PvPResultPodiumPanel/Rate/GetBP"));
				Assert.Equal("Newcomer", InProcessPlayer.Text("PanelManager/PvPResultPodiumPanel/Rate/Title"));
				// A touch on the screen goes on to the ranking.
				Assert.True(player.RunUntil(() => { UnityPlayer.Program.Press(); player.RunUntil(() => false, 0.5); return GameObject.Find("PanelManager/PvPResultRankingPanel") != null; }, 60), "state: " + player.state);
				// The ranking's rows: both players, the player's own name in yellow at its rank.
				var rows = GameObject.Find("PanelManager/PvPResultRankingPanel/Table").GetComponent<Table>().List;
				Assert.Equal(2, rows.Count);
				var mine = rows.Select(r => r.transform.Find("Name").GetComponent<TextMesh>()).Single(t => t.color == Color.yellow);
				Assert.Equal(rows[0].transform.Find("Name").GetComponent<TextMesh>(), mine);
				Assert.Equal(Session.current.user.name, mine.text);
				player.Tap("PanelManager/PvPResultRankingPanel/OkButton");
				Assert.True(player.RunUntil(() => player.state is InGameState && !Session.current.isMulti, 120), "state: " + player.state);
				Assert.Contains(player.serverLog, l => l.StartsWith("POST /ajax/user-multi-areas/reward -> 200") && l.Contains("of 2"));
				Assert.Equal(20, Session.current.user.rating.point);
				// The own city keeps its own coin and buildings (its house, none of the match's); the rank's battle points
				// (the tournament's rewards) are the user's.
				Assert.Equal(coin, Session.current.user.coin);
				Assert.Equal(3, Session.current.buildings.Count());
				Assert.Equal(150, Session.current.user.battlePoint);
				// the own city's HUD shows none of the match's rank tabs
				Assert.Null(GameObject.Find("GameUI/MultiUI/PvPRankList/PlayerTab(Clone)"));
			}
		}

		// The deck's edit from the battle list: the deck panel (/user-matchings/stock-capacity), its recommended deck
		// (the Small House built and completed) shown, taken and accepted, and back at the battle list; then a row's
		// reward info and its forward to the deck check, whose close enters the tournament with that deck.
		[Fact]
		public void TheBattleListEditsTheDeckAndShowsATournamentsRewardInfo()
		{
			using (var player = new InProcessPlayer())
			{
				player.ToTheCity();
				player.Tap("GameUI/ShopButton");
				player.Tap("PanelManager/BuildPanel/BuildingContext/BuildingList/Content/BuildingTab/animation/BuildingTab(Clone)/SelectButton");
				player.Tap("GameUI/ConstructButtons/Attept");
				player.Tap("GridFacade/b_Small House_2/balloonRoot/BuildingBar(Clone)/CompleteIcon/CompleteButton", 30);
				Assert.True(player.RunUntil(() => player.serverLog.Any(l => l.Contains("Building_complete")), 10));
				player.Tap("GameUI/PvPButton");
				player.Tap("PanelManager/BattlePanel/List/DeckEditButton");
				Assert.True(player.RunUntil(() => player.state is DeckState, 30), "state: " + player.state);
				player.Tap("PanelManager/DeckPanel/RecommendButton");
				const string deck = "PanelManager/DeckPanel/Decks/Target/Deck(Clone)#1/";
				Assert.True(player.RunUntil(() => InProcessPlayer.Text(deck + "Buildings/Target/Building(Clone)/Name") == "Small House", 10));
				Assert.Equal("10", InProcessPlayer.Text(deck + "Cost"));
				player.Tap("PanelManager/DeckPanel/AcceptButton");
				Assert.True(player.RunUntil(() => player.state is MatchingState && GameObject.Find("PanelManager/DeckPanel") == null, 30), "state: " + player.state);
				Assert.Contains(player.serverLog, l => l.StartsWith("POST /ajax/user-matchings/stock-capacity -> 200"));

				// The row's info: the tournament's reward window, whose forward plays it as the row's Play does.
				player.Tap("PanelManager/BattlePanel/List/List/Target/Battle(Clone)/InfoButton");
				Assert.True(player.RunUntil(() => GameObject.Find("PanelManager/BattleRewardInfoWIndowPanel/Name") != null
					&& GameObject.Find("PanelManager/BattleRewardInfoWIndowPanel/Name").GetComponent<tk2dTextMesh>().text == "1 on 1", 30));
				player.Tap("PanelManager/BattleRewardInfoWIndowPanel/ForwardButton");
				player.Tap("PanelManager/DeckSelectPanel/CloseButton", 30);
				Assert.True(player.RunUntil(() => player.serverLog.Any(l => l.StartsWith("POST /ajax/user-matchings/entry -> 200")), 30), "state: " + player.state);
				Assert.Contains(player.serverLog, l => l.StartsWith("POST /ajax/user-matchings/setup -> 200") && l.EndsWith("deck of 1"));
			}
		}
	}
}
