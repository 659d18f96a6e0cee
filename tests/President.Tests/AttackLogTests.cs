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
	// revenge attacks the attacker's city back; the attacker's login during that attack reaches the player, whose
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

				// the rival attacks the player's city, as its client asks the server
				var city = (Dictionary<string, object>)Ask(player, rival, "/attack/show", "userId", me.id).response;
				Ask(player, rival, "/attack/result", "userAttackId", city["userAttackId"], "attackBuildingNum", 0);

				player.main.Reboot();
				Assert.True(player.RunUntil(() => player.state is AttackLogState && GameObject.Find(Row + "Name") != null, 90), "state: " + player.state);
				Assert.Equal(rival.name, GameObject.Find(Row + "Name").GetComponent<tk2dTextMesh>().text);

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

		static ApiResult Ask(InProcessPlayer player, User user, string path, params object[] fields)
		{
			var map = new Dictionary<string, object>();
			for (var i = 0; i < fields.Length; i += 2) map[(string)fields[i]] = fields[i + 1];
			return player.server.handlers.Handle(new ApiRequest(player.server, path, null, map, user));
		}
	}
}
