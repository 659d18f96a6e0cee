using System.Collections.Generic;
using System.Linq;
using GameServer;
using President.App.MainStates;
using President.Models;
using UnityEngine;
using Xunit;

namespace President.Tests
{
	// The attacked user's side of an attack: the login after it shows the attack log (the attacker's row), whose
	// replay of an attack that put no attacker ends in the own city, and whose revenge attacks the attacker's city back; the attacker's login during that attack reaches the player, whose
	// attack ends in its result.
	[Collection("Player")]
	public class AttackLogTests
	{
		const string Row = "PanelManager/AttackLogPanel/List/Target/Log(Clone)/";

		[Fact]
		public void LoginAfterAnAttackShowsTheLogAndItsRevengeAttacksBackUntilTheOwnersLogin()
		{
			using (var player = new InProcessPlayer())
			{
				var rival = player.server.users.Create("rival-device", 1, RankingTests.Template());
				player.ToTheCity();
				var me = player.server.users.All().Single(u => u != rival);

				// the rival attacks the player's city, as its client asks the server, putting no attacker
				System.Action attacked = () =>
				{
					var city = (Dictionary<string, object>)Ask(player, rival, "/attack/show", "userId", me.id).response;
					Ask(player, rival, "/attack/result", "userAttackId", city["userAttackId"], "attackBuildingNum", 0);
					player.main.Reboot();
					Assert.True(player.RunUntil(() => player.state is AttackLogState && GameObject.Find(Row + "Name") != null, 90), "state: " + player.state);
				};
				attacked();
				Assert.Equal(rival.name, GameObject.Find(Row + "Name").GetComponent<tk2dTextMesh>().text);
				// the replay of an attack with no actions ends in the own city
				player.Tap(Row + "ReplayButton");
				Assert.True(player.RunUntil(() => player.state is InGameState && Session.current.isMyCity, 90), "state: " + player.state);

				attacked();

				player.Tap(Row + "RevengeButton");
				Assert.True(player.RunUntil(() => player.state is InGameState && Session.current.isRivalCity, 90), "state: " + player.state);
				Assert.Equal(rival.id, Session.current.self.id);
				Assert.Contains(player.serverLog, l => l.StartsWith("POST /ajax/attack/entry -> 200") && l.EndsWith("rival " + rival.id));

				// the rival's login during the revenge reaches the player: the owner's return, then the attack's result
				Ask(player, rival, "/users/login");
				Assert.True(player.RunUntil(() => player.state is AtackOwnerLoginState && GameObject.Find("PanelManager/AttackOwnerLoginPanel/Message") != null, 30), "state: " + player.state);
				Assert.True(player.RunUntil(() => player.state is AttackResultState && GameObject.Find("PanelManager/AttackResultPanel") != null, 60), "state: " + player.state);
				player.Tap("PanelManager/AttackResultPanel/OkButton");
				Assert.True(player.RunUntil(() => player.state is InGameState && Session.current.isMyCity, 90), "state: " + player.state);
			}
		}

		// The player attacks the rival's city from the HUD (after the attack tutorial): the attacker chosen in the selector and a tap on the city
		// beside its road place an attacker (Attacker_put, kept by the server), an attacker dragged from the selector
		// and held on the road another; once they broke the rival's houses the attack ends in its result (both
		// destroyed: 3 stars, the damage shown, the coin collected), each attacker item used once, as the next login holds. The rival's
		// login (this device signed in as the rival) shows the attack log (the coin taken), whose replay places both attackers again
		// and returns to the rival's city.
		[Fact]
		public void AttackersPlacedByTouchAreReplayedFromTheAttackedUsersLog()
		{
			using (var player = new InProcessPlayer())
			{
				var rival = player.server.users.Create("rival-device", 1, RankingTests.Template());
				var done = System.DateTimeOffset.UtcNow.AddHours(-1).ToUnixTimeSeconds();
				lock (rival.actions)
					foreach (var b in new[] { ("road", 1, 24), ("house", 2, 25), ("house2", 2, 23) })
						rival.buildings.Add(new Dictionary<string, object> { { "hash", b.Item1 }, { "userId", rival.id }, { "buildingId", b.Item2 }, { "level", 1 },
							{ "x", b.Item3 }, { "y", 25 }, { "rotation", false }, { "buildStartedAt", done }, { "completedAt", done }, { "collectedAt", done } });
				player.ToTheCity();
				string taken = null;
				TutorialTests.PracticeAttack(player);

				player.Tap("GameUI/FriendButton");
				player.Tap("PanelManager/SelectDestinationPanel/EnemyCompanyButton");
				Assert.DoesNotContain("Exception", InProcessPlayer.Printed(() =>
				{
					player.Tap("PanelManager/ConfirmGoToRivalCityPanel/OkButton");
					Assert.True(player.RunUntil(() => player.state is InGameState && Session.current.isRivalCity, 90), "state: " + player.state);
					player.Tap("GameUI/AttackerSelector/List/Target/Attacker(Clone)");
					Assert.True(player.RunUntil(() => !President.Grid.GridInput.Instance.locker.isLocked, 30), "the rival city's grid stays locked");
					player.Tap("GridFacade/b_Road_1");
					Assert.True(player.RunUntil(() => player.serverLog.Any(l => l.StartsWith("POST /ajax/attack-plays/execute -> 200") && l.Contains("Attacker_put")), 30),
						string.Join("\n", player.serverLog.Where(l => l.Contains("attack"))));
					// an attacker dragged up from the selector (its knob on) is held by the finger on the grid and placed where it is lifted
					player.Tap("GameUI/AttackerSelector/List/Target/Attacker(Clone)/Knob");
					UnityPlayer.Program.Hold("GameUI/AttackerSelector/List/Target/Attacker(Clone)", new Vector2(24, 24));
					Assert.True(player.RunUntil(() => player.serverLog.Count(l => l.StartsWith("POST /ajax/attack-plays/execute -> 200") && l.Contains("Attacker_put")) == 2, 30));
					// each attacker's model loaded with the animator it plays
					Assert.All(Object.FindObjectsOfType<President.Grid.Attacker>(), a => Assert.NotNull(a.animator));
					// the attackers break the houses, the rival's buildings, and the attack ends in its result by itself
					Assert.True(player.RunUntil(() => player.state is AttackResultState && GameObject.Find("PanelManager/AttackResultPanel") != null, 60), "state: " + player.state);
					// both houses reported destroyed, with the stars and the coin the attackers collected
					Assert.Contains(player.serverLog, l => l.StartsWith("POST /ajax/attack/result -> 200") && l.Contains("100/100, 3 star(s)"));
					Assert.Equal("100", InProcessPlayer.Text("PanelManager/AttackResultPanel/Damage"));
					Assert.NotEqual("0", taken = InProcessPlayer.Text("PanelManager/AttackResultPanel/Coin"));
					player.Tap("PanelManager/AttackResultPanel/OkButton");
					Assert.True(player.RunUntil(() => player.state is InGameState && Session.current.isMyCity, 90), "state: " + player.state);
					Assert.Equal(3, Session.current.user.items.GetAttackerCount());
				}));
				// the own city holds only its own buildings, none of the rival's left on the grid
				Assert.All(President.Grid.GridFacade.Instance.buildings, b => Assert.Equal(Session.current.self.id, b.buildingModel.user.id));

				var prefs = Models.PlayerPrefsModel.Load();
				prefs.token = rival.token;
				prefs.Save();
				player.Restart();
				const string close = "PanelManager/LoginBonusPanel/CloseButton";
				Assert.True(player.RunUntil(() => GameObject.Find(close) != null && GameObject.Find(close).transform.localScale.x > 0, 90), "state: " + player.state);
				UnityPlayer.Program.Tap(close);
				Assert.True(player.RunUntil(() => player.state is AttackLogState && GameObject.Find(Row + "ReplayButton") != null, 90), "state: " + player.state);
				Assert.Equal("-" + taken, InProcessPlayer.Text("PanelManager/AttackLogPanel/Coin"));
				player.Tap(Row + "ReplayButton");
				Assert.True(player.RunUntil(() => player.state is ReplayState, 60), "state: " + player.state);
				var placed = 0;
				Session.current.attackers.OnEvent += e => placed++;
				Assert.True(player.RunUntil(() => player.state is InGameState && Session.current.isMyCity, 90), "state: " + player.state);
				Assert.Equal(2, placed);
				Assert.Equal(rival.id, Session.current.self.id);
				// the city after the replay: one building on the grid for each of its own, none left from the replay
				Assert.Equal(Session.current.buildings.Count(), President.Grid.GridFacade.Instance.buildings.Count);
			}
		}

		static ApiResult Ask(InProcessPlayer player, User user, string path, params object[] fields)
		{
			var map = new Dictionary<string, object>();
			for (var i = 0; i < fields.Length; i += 2) map[(string)fields[i]] = fields[i + 1];
			return player.server.handlers.Handle(new ApiRequest(player.server, path, null, map, user));
		}
	}
}
