using System;
using System.Collections.Generic;
using System.Linq;
using President.App.MainStates;
using President.Models;
using President.Tutorial;
using UnityEngine;
using Xunit;
using static President.Tests.InProcessPlayer;

namespace President.Tests
{
	// A new user reaches level 2 from play: with 45 people in a powered city by a road (as the server keeps it), the
	// Small House bought in the shop and completed brings the 50 people of level 2, and the population calculator
	// levels the user up: the level-up panel shows the new level and closes back to the city; then the user's first
	// scene, pending since the user was made and triggered by level 2, runs its steps: the secretary's talk waits for
	// a touch, the next talk asks for the shop, the shop opened ends it, and its Scene_complete reaches the server,
	// which no longer sends the scene. The HUD's people and level follow the city, and the next login keeps level 2.
	[Collection("Player")]
	public class TutorialTests
	{
		const string Talk = "UICamera/m_overlayCamera/TutorialMessagePanel(Clone)/Anchor/SpeechBox/Text";
		const string People = "GameUI/PeopleBar/People";

		[Fact]
		public void LevelUpShowsItsPanelAndTheFirstSceneRunsStepByStep()
		{
			using (var player = new InProcessPlayer())
			{
				player.ToTheCity();
				var user = player.server.users.All().Single();
				Assert.Equal(new[] { 1, 2 }, user.scenes);
				// five houses and two apartments by a road, beside a power station: 45 people; the cell 20,20 left free
				var done = DateTimeOffset.UtcNow.AddHours(-1).ToUnixTimeSeconds();
				lock (user.actions)
				{
					for (int y = 20; y <= 25; y++)
					{
						if (y != 20) user.buildings.Add(Building("h" + y, user, 2, 20, y, done));
						user.buildings.Add(Building("r" + y, user, 1, 21, y, done));
					}
					user.buildings.Add(Building("a1", user, 3, 22, 20, done));
					user.buildings.Add(Building("p", user, 5, 22, 22, done));
					user.buildings.Add(Building("a2", user, 3, 22, 24, done));
				}
				player.Restart();
				Assert.True(player.RunUntil(() => player.state is InGameState && Session.current.user.population.currentPeople == 45, 90), "state: " + player.state);
				// the HUD counts up to the city's people as each building shows its people
				Assert.True(player.RunUntil(() => Text(People) == "45", 10), "HUD people " + Text(People));

				player.Tap("GameUI/ShopButton");
				player.Tap("PanelManager/BuildPanel/BuildingContext/BuildingList/Content/BuildingTab/animation/BuildingTab(Clone)/SelectButton");
				Assert.True(player.RunUntil(() => GameObject.Find("GameUI/ConstructButtons/Attept") != null && GameObject.Find("GridFacade/b_TEMPORARY_2") != null, 10));
				player.RunUntil(() => false, 1);
				UnityPlayer.Program.Hold("GridFacade/b_TEMPORARY_2", new Vector2(20, 20));
				player.RunUntil(() => false, 1);
				player.Tap("GameUI/ConstructButtons/Attept");
				// the sixth house's complete button, once its build time is up
				player.Tap("GridFacade/b_Small House_2#6/balloonRoot/BuildingBar(Clone)/CompleteIcon/CompleteButton", 30);
				Assert.True(player.RunUntil(() => player.state is LevelUpState, 10), "state: " + player.state);
				Assert.Equal("2", Text("PanelManager/PlayerLevelupPanel/Title/Level"));
				Assert.True(player.RunUntil(() => Text(People) == "50" && Text("GameUI/PeopleBar/Level") == "2", 10), "HUD people " + Text(People));
				Assert.True(player.RunUntil(() => player.serverLog.Any(l => l.Contains("Building_complete,User_levelup")), 10));
				player.Tap("PanelManager/PlayerLevelupPanel/UIRoot/CloseButton");

				// the scene: its talk waits for a touch; the shop button is locked meanwhile
				Assert.True(player.RunUntil(() => Text(Talk) == "Welcome to your city, Mayor! Tap to go on.", 10), "state: " + player.state);
				Assert.True(player.state is InGameState);
				UnityPlayer.Program.Press();
				Assert.True(player.RunUntil(() => Text(Talk) == "Open the shop to build your next house.", 10));
				player.Tap("GameUI/ShopButton");
				Assert.True(player.RunUntil(() => player.serverLog.Any(l => l.Contains("Scene_complete")), 20));
				Assert.Equal(new[] { 2 }, user.scenes);
				Assert.Null(GameObject.Find(Talk));

				// the level reached is kept: the next login brings level 2 and no second level-up
				player.Restart();
				Assert.True(player.RunUntil(() => player.state is InGameState && Text(People) == "50" && Text("GameUI/PeopleBar/Level") == "2", 90), "state: " + player.state);
				player.RunUntil(() => false, 2);
				Assert.True(player.state is InGameState, "state: " + player.state);
				Assert.Single(player.serverLog, l => l.Contains("User_levelup"));
			}
		}

		// The new user's first run: the create's answer names the first-run instructions, which StartingState runs beside
		// the login bonus; their talk shows and goes without a touch, and their hunt step asks the server for its hunt.
		[Fact]
		public void FirstRunInstructionsRunBesideTheLoginBonus()
		{
			using (var player = new InProcessPlayer())
			{
				Assert.True(player.RunUntil(() => player.state is TitleState && !President.App.DefManager.isLoading));
				player.Tap("PanelManager/TitlePanel/Title/StartButton");
				player.Tap("PanelManager/TitlePanel/SkipButton");
				player.Tap("PanelManager/SelectCompanyWindowPanel/BillButton");
				player.Tap("PanelManager/SelectCompanyWindowPanel/OkButton");
				Assert.True(player.RunUntil(() => GameObject.Find(Talk) != null, 90), "state: " + player.state);
				Assert.True(player.state is LoginBonusState);
				// the answer read as the client's HuntingModel (the server flags one it cannot read)
				Assert.True(player.RunUntil(() => player.serverLog.Any(l => l.EndsWith("/hunt/create -> 200 user 1 hunts 1")), 10));
				// and kept as the city's hunt (reserved while the city's socket is not up)
				Assert.True(player.RunUntil(() => Session.current.reservedHunt != null || Session.current.hunt != null, 10));
				Assert.True(player.RunUntil(() => GameObject.Find(Talk) == null && !TutorialController.Instance.processing, 10));
			}
		}

		// A new user's rival-city button runs the attack tutorial while the attack-unlock scene (2) is pending: its talk
		// waits for a touch, then a practice attack on a made-up city (no /attack/entry) whose agent, put beside its road,
		// breaks its house; the result sends Scene_complete and its OK goes home; the button's next tap attacks.
		[Fact]
		public void RivalCityButtonRunsThePracticeAttackOnceAndThenAttacks()
		{
			using (var player = new InProcessPlayer())
			{
				player.ToTheCity();
				var user = player.server.users.All().Single();
				Assert.Equal(new[] { 1, 2 }, user.scenes);
				// the talk answered while an action of the own city waits to be sent (the login's fire, cancelled once due)
				PracticeAttack(player, () =>
				{
					((TimeProvider)TimeProvider.defaultProvider).timeAdd += 31;
					Assert.True(player.RunUntil(() => President.ActionSender.Instance.isWorking, 10));
				});
				Assert.DoesNotContain(player.serverLog, l => l.Contains("/attack/entry"));
				Assert.Contains(player.serverLog, l => l.Contains("Scene_complete"));
				Assert.Equal(new[] { 1 }, user.scenes);
				player.Tap("GameUI/FriendButton");
				player.Tap("PanelManager/SelectDestinationPanel/EnemyCompanyButton");
				Assert.True(player.RunUntil(() => player.state is ConfirmGoToRivalCityState, 10), "state: " + player.state);
			}
		}

		// The attack tutorial as a new user meets it at the rival-city button, to its end back in the own city.
		internal static void PracticeAttack(InProcessPlayer player, Action duringTalk = null)
		{
			player.Tap("GameUI/FriendButton");
			player.Tap("PanelManager/SelectDestinationPanel/EnemyCompanyButton");
			Assert.True(player.RunUntil(() => Text(Talk) == "First a practice attack, Mayor: choose your agent and tap beside the rival's road. Tap to go on.", 10), "state: " + player.state);
			duringTalk?.Invoke();
			UnityPlayer.Program.Press();
			Assert.True(player.RunUntil(() => player.state is InGameState && Session.current.isPseudo, 90), "state: " + player.state);
			player.Tap("GameUI/AttackerSelector/List/Target/Attacker(Clone)");
			Assert.True(player.RunUntil(() => !President.Grid.GridInput.Instance.locker.isLocked, 30));
			player.Tap("GridFacade/b_Road_1");
			Assert.True(player.RunUntil(() => player.state is AttackResultState && GameObject.Find("PanelManager/AttackResultPanel") != null, 60), "state: " + player.state);
			player.Tap("PanelManager/AttackResultPanel/OkButton");
			Assert.True(player.RunUntil(() => player.state is InGameState && Session.current.isMyCity, 90), "state: " + player.state);
		}

		// The battle list's tutorial button, once its confirm is taken, runs the PvP tutorial: its talk waits for a touch,
		// and its last step logs back in to the own city.
		[Fact]
		public void BattleListTutorialButtonRunsThePvpTutorialAndGoesBackToTheCity()
		{
			using (var player = new InProcessPlayer())
			{
				player.ToTheCity();
				player.Tap("GameUI/PvPButton");
				player.Tap("PanelManager/BattlePanel/List/TutorialButton");
				player.Tap("PanelManager/GeneralConfirmPanel/Window/OkButton");
				Assert.True(player.RunUntil(() => Text(Talk) == "In a battle, rival mayors build side by side; the biggest city wins. Tap to go on.", 20), "state: " + player.state);
				Assert.True(player.state is MatchingState);
				UnityPlayer.Program.Press();
				Assert.True(player.RunUntil(() => GameObject.Find(Talk) == null && player.state is InGameState && !TutorialController.Instance.processing, 90), "state: " + player.state);
				Assert.Null(GameObject.Find("PanelManager/BattlePanel"));
			}
		}

		// A lock step on the HUD's shop button, an unlock step naming a panel that is not open, then an unlock step naming
		// the HUD: the last one turns the shop button's collider back on.
		[Fact]
		public void UnlockStepOfAPanelNotOpenKeepsTheLocksForALaterUnlock()
		{
			using (var player = new InProcessPlayer())
			{
				player.ToTheCity();
				var collider = GameObject.Find("GameUI/ShopButton").GetComponent<Collider>();
				var insts = Serializer.jsonSerializer.Deserialize<Instructions>("{ \"langPack\": \"en_US\", \"lockGameUI\": false, \"instructions\": ["
					+ "{ \"type\": \"LOCK_PANEL_UI_SINGLE\", \"panel\": \"GameUI\", \"target\": \"ShopButton\" },"
					+ "{ \"type\": \"UNLOCK_PANEL_UI\", \"panel\": \"BuildPanel\" },"
					+ "{ \"type\": \"UNLOCK_PANEL_UI\", \"panel\": \"GameUI\" } ] }", null);
				var done = false;
				TutorialController.Instance.ExecuteInstruction(insts, null, x => done = true);
				Assert.True(player.RunUntil(() => done, 10));
				Assert.True(collider.enabled);
			}
		}

		static Dictionary<string, object> Building(string hash, GameServer.User user, int buildingId, int x, int y, long at)
		{
			return new Dictionary<string, object> { { "hash", hash }, { "userId", user.id }, { "buildingId", buildingId }, { "level", 1 },
				{ "x", x }, { "y", y }, { "rotation", false }, { "buildStartedAt", at }, { "completedAt", at }, { "collectedAt", at } };
		}
	}
}
