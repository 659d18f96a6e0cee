using System.Linq;
using President.App.MainStates;
using President.Grid;
using President.Models;
using President.Models.Defs;
using UnityEngine;
using Xunit;

namespace President.Tests
{
	// The city's happenings and mobs from the start: the server reserves a fire at the login; once it is due it
	// breaks out on the house beside the road (TroubleEffectController shows its effect), burns down its hit
	// points and is put out, its reward going to the user.
	[Collection("Player")]
	public class HappeningTests
	{
		const string House = "GridFacade/b_Small House_2";

		[Fact]
		public void ReservedFireBreaksOutOnTheHouseByTheRoadAndIsPutOutForItsReward()
		{
			using (var player = new InProcessPlayer())
			{
				player.ToTheCity();

				// a road and a house beside it, placed by the player's touches and completed
				var user = Session.current.self;
				var clock = (TimeProvider)TimeProvider.defaultProvider;
				var reserved = Session.current.reservedHappenings.Single();
				// the first run's talk goes by itself
				player.RunUntil(() => false, 1);
				CityBuildingTests.Place(player, 2, 1, new Vector2(21, 21));
				player.Tap("GameUI/ConstructButtons/Cancel");
				CityBuildingTests.Place(player, 1, 1, new Vector2(20, 21));
				CityBuildingTests.Complete(player, House, "GridFacade/b_Road_1");
				var house = user.buildings.Single(b => b.def.id == 2);
				Assert.True(house.isConnectedToRoad);
				var coin = user.coin;

				// due, the fire breaks out on the house and shows its effect there
				Assert.True(player.RunUntil(() => house.hasHappening, 30));
				Assert.Equal(HappeningType.FIRE, house.happening.type);
				Assert.Equal(reserved.userHappeningId, house.happening.userHappeningId);
				Assert.True(player.RunUntil(() => GameObject.Find(House + "/balloonRoot/Fire(Clone)") != null, 10));

				// its hit points burn down at its resolve speed; then it is put out for its reward
				clock.timeAdd += house.happening.param.hp / house.happening.def.reserveSpeed;
				Assert.True(player.RunUntil(() => !house.hasHappening, 30));
				Assert.Null(GameObject.Find(House + "/balloonRoot/Fire(Clone)"));
				Assert.Equal(coin + 100, user.coin);
				Assert.True(player.RunUntil(() => player.serverLog.Any(l => l.Contains("Happening_complete")), 30));
			}
		}

		// Penny comes with the cleared mission once a house stands; a tap on her balloon opens her message, whose tap
		// closes it and leads to the mission's acceptance (the mission panel on that mission), whose close leads back.
		[Fact]
		public void PennysBalloonLeadsToTheMissionsAcceptance()
		{
			using (var player = new InProcessPlayer())
			{
				player.ToTheCity();
				CityBuildingTests.Place(player, 1, 1, new Vector2(20, 21));
				CityBuildingTests.Complete(player, House);

				Mob penny = null;
				Assert.True(player.RunUntil(() => (penny = MobController.Instance.mobs.FirstOrDefault(m => m.mission != null && m.mobMessage != null)) != null, 60));
				var same = MobController.Instance.transform.Cast<Transform>().Where(t => t.gameObject.activeInHierarchy && t.name == penny.name).ToList();
				UnityPlayer.Program.Tap("MobController/" + penny.name + "#" + (same.IndexOf(penny.transform) + 1));
				Assert.True(player.RunUntil(() => player.state is MissionMobMessageState && penny.mission.showDetail, 10), "state: " + player.state);
				player.Tap("GameUI/MessageBox");
				Assert.True(player.RunUntil(() => player.state is MissionAcceptState && GameObject.Find("PanelManager/MissionPanel/Detail/Name") != null, 10), "state: " + player.state);
				// its close flies the panel into the HUD's mission button and leads back to the city
				player.Tap("PanelManager/MissionPanel/CloseButton");
				Assert.True(player.RunUntil(() => player.state is InGameState && GameObject.Find("PanelManager/MissionPanel") == null, 10), "state: " + player.state);
			}
		}

		// Each login reserves the next kind of the master data's happenings: a fire, a crime, then a monster. The monster
		// comes in from the city's right, walks its row to the left and leaves: the server keeps it as failed once it
		// has walked to the target its creation named, and the next login reserves a fire again.
		[Fact]
		public void EachLoginReservesTheNextKindAndTheMonsterWalksThroughTheCityToItsEnd()
		{
			using (var player = new InProcessPlayer())
			{
				player.ToTheCity();
				// a house at the area's edge, cell 20,22, in the row the monster will walk
				player.Tap("GameUI/ShopButton");
				player.Tap("PanelManager/BuildPanel/BuildingContext/BuildingList/Content/BuildingTab/animation/BuildingTab(Clone)/SelectButton");
				UnityPlayer.Program.Touch(new Vector2(20, 22));
				player.Tap("GameUI/ConstructButtons/Attept");
				Assert.True(player.RunUntil(() => player.serverLog.Any(l => l.Contains("Building_create")), 10));
				var kinds = new[] { HappeningType.FIRE, HappeningType.CRIME };
				for (int i = 0; i < kinds.Length; i++)
				{
					Assert.Equal(kinds[i], Session.current.reservedHappenings.Single().happening.happeningDef.type);
					// nothing in the city for it to strike: the client cancels it
					Later(31);
					Assert.True(player.RunUntil(() => player.serverLog.Count(l => l.Contains("Happening_cancel")) == i + 1, 30));
					player.Restart();
					Assert.True(player.RunUntil(() => player.state is InGameState, 90), "state: " + player.state);
				}
				var reserved = Session.current.reservedHappenings.Single();
				Assert.Equal(HappeningType.MONSTER, reserved.happening.happeningDef.type);

				Later(31);
				Assert.True(player.RunUntil(() => GameObject.Find("GridFacade/m_3_MONSTER") != null, 30));
				var monster = Session.current.happenings.moveHappenings[reserved.userHappeningId];
				var animator = GameObject.Find("GridFacade/m_3_MONSTER").GetComponent<Animator>();
				var area = Session.current.user.area.GenerateBuildableArea();
				Assert.InRange(monster.pos.x, area.maxX + 19, area.maxX + 20);

				// it walks a cell at a time, to the left
				Assert.True(player.RunUntil(() => (int)monster.pos.x < area.maxX + 18, 10));
				Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName("walk_slow"));
				Assert.True(player.RunUntil(() => player.serverLog.Any(l => l.Contains("Happening_movableMoved")), 30));

				// through the city, where it breaks the house it passes, to the target on its left: the server keeps it as
				// failed, and the next login brings a fire
				var house = Session.current.buildings.Single();
				Assert.Equal((20, 22, 22), ((int)house.x, (int)house.y, (int)monster.pos.y));
				Later((area.maxX + 20 - (area.x - 10)) * monster.param.moveCost.TotalSeconds);
				Assert.True(player.RunUntil(() => monster.pos.x <= area.x - 10 && house.IsBrokenRestore(), 30));
				var user = player.server.users.All().Single();
				Assert.True(player.RunUntil(() => player.serverLog.Any(l => l.Contains("Happening_movableMoveDestroyed")), 30));
				Assert.True(player.RunUntil(() => { lock (user.actions) return user.finishedHappenings.Any(h => h.ContainsKey("failedAt") && (int)h["happeningParamId"] == 3); }, 30));
				player.Restart();
				Assert.True(player.RunUntil(() => player.state is InGameState, 90), "state: " + player.state);
				Assert.Equal(HappeningType.FIRE, Session.current.reservedHappenings.Single().happening.happeningDef.type);
			}
		}

		// The device's clock moves on (each start of the app has its own time provider).
		static void Later(double seconds)
		{
			((TimeProvider)TimeProvider.defaultProvider).timeAdd += seconds;
		}
	}
}
