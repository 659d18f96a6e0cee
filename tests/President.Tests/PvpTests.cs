using System.Collections.Generic;
using System.Linq;
using President.App.MainStates;
using President.Models;
using UnityEngine;
using Xunit;

namespace President.Tests
{
	// PvP on a rival city as the HUD offers it, once the attack tutorial is done: the friend button, the rival company, the confirmation; the attack
	// entry picks the other user, the attack's socket is bound and joined, the rival's city is shown in the attack
	// state; going home after the preparation ends in the result, whose OK goes back to the own city. The player's own
	// monster walks as it sets out: none of its moves goes into the attack's record.
	[Collection("Player")]
	public class PvpTests
	{
		[Fact]
		public void AttackReachesTheRivalsCityAndEndsInTheResult()
		{
			using (var player = new InProcessPlayer())
			{
				// the rival: a second user on the server, with its own city (its area, no buildings)
				var template = new Dictionary<string, object> {
					{ "name", "Rival" }, { "coin", 5000 }, { "areaId", 1 },
					{ "area", new Dictionary<string, object> { { "fromX", 20 }, { "fromY", 20 }, { "toX", 30 }, { "toY", 30 } } },
					{ "setting", new Dictionary<string, object> { { "inviteCode", "" }, { "enablePush", false }, { "enablePushPvp", false }, { "enableStopper", false },
						{ "enableSecurity", false }, { "language", "en" }, { "isAdvancedUser", false }, { "accountType", 0 }, { "enableInAppNotification", false } } },
					{ "birth", new Dictionary<string, object> { { "isSetBirthday", false }, { "isSetConfirmMessage", false }, { "canPurchase", false },
						{ "canMessage", false }, { "isOnlyTemplate", true } } },
					{ "passport", new Dictionary<string, object> { { "isSetPassport", false }, { "passportId", 1 }, { "clothVariationNum", 0 }, { "skinVariationNum", 0 } } } };
				var rival = player.server.users.Create("rival-device", 1, template);
				// two power stations, each with a flower to loot
				var built = System.DateTimeOffset.UtcNow.AddHours(-1).ToUnixTimeSeconds();
				foreach (var (hash, x) in new[] { ("power1", 22), ("power2", 26) })
					lock (rival.actions) rival.buildings.Add(new Dictionary<string, object> { { "hash", hash }, { "userId", rival.id }, { "buildingId", 5 }, { "level", 1 },
						{ "x", x }, { "y", 22 }, { "rotation", false }, { "buildStartedAt", built }, { "completedAt", built }, { "collectedAt", built } });
				player.ToTheCity();
				MultiplayTests.MonsterWalks(player);
				TutorialTests.PracticeAttack(player);

				player.Tap("GameUI/FriendButton");
				player.Tap("PanelManager/SelectDestinationPanel/EnemyCompanyButton");
				Assert.True(player.RunUntil(() => player.state is ConfirmGoToRivalCityState));
				player.Tap("PanelManager/ConfirmGoToRivalCityPanel/OkButton");
				// the own city's monster walks on while the rival's city loads: none of its moves goes into the attack
				Assert.True(player.RunUntil(() => player.state is ShowLoginState, 90), "state: " + player.state);
				((TimeProvider)TimeProvider.defaultProvider).timeAdd += 10;
				Assert.True(player.RunUntil(() => player.state is InGameState && Session.current.isRivalCity, 90), "state: " + player.state + string.Join("\n", player.serverLog.Where(l => l.Contains("attack"))));
				Assert.Equal(rival.id, Session.current.self.id);
				// the loot's item frame counts the flowers of both stations
				Assert.Equal(2, GameUI.Instance.itemFrameModel.itemCount1);
				foreach (var route in new[] { "/attack/entry", "/attack/bind", "/attack/join", "/attack/show" })
					Assert.Contains(player.serverLog, l => l.StartsWith("POST /ajax" + route + " -> 200"));

				Assert.True(player.RunUntil(() => Session.current.isPrepareAttackFinished, 90));
				player.Tap("GameUI/HomeButton");
				player.Tap("PanelManager/GeneralConfirmPanel/Window/OkButton");
				Assert.True(player.RunUntil(() => player.state is AttackResultState && GameObject.Find("PanelManager/AttackResultPanel") != null, 60), "state: " + player.state);
				Assert.Contains(player.serverLog, l => l.StartsWith("POST /ajax/attack/result -> 200"));
				Assert.DoesNotContain(player.serverLog, l => l.StartsWith("POST /ajax/attack-plays/execute") && l.Contains("Happening_"));

				player.Tap("PanelManager/AttackResultPanel/OkButton");
				Assert.True(player.RunUntil(() => player.state is InGameState && Session.current.isMyCity, 90), "state: " + player.state);
			}
		}
	}
}
