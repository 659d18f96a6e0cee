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

		// Each login reserves the next kind of the master data's happenings: a fire, a crime, then a monster. The fire
		// finds no finished building and is cancelled; the crime breaks out on the shop beside the road, comes back
		// with the next login (the server sends the happenings under way) and its hit points run down. The monster comes in from the city's right and walks its row to the left, passes the road,
		// stops at the shop and breaks it, and once it has walked to the target its creation named it fails and leaves
		// the city, no move going out after that; the next login reserves a fire again.
		[Fact]
		public void EachLoginReservesTheNextKindAndTheMonsterWalksThroughTheCityToItsEnd()
		{
			using (var player = new InProcessPlayer())
			{
				player.ToTheCity();
				// a Corner Shop (the shop's third tab) at the area's edge, cell 20,22, in the row the monster will walk,
				// and a road beside it
				const string Shop = "GridFacade/b_Corner Shop_4";
				player.RunUntil(() => false, 1);
				CityBuildingTests.Place(player, 1, 3, new Vector2(20, 22));
				CityBuildingTests.Place(player, 2, 1, new Vector2(21, 22));
				player.Tap("GameUI/ConstructButtons/Cancel");
				Assert.Equal(HappeningType.FIRE, Session.current.reservedHappenings.Single().happening.happeningDef.type);
				// nothing finished for it to strike: the client cancels it
				Later(31);
				Assert.True(player.RunUntil(() => player.serverLog.Any(l => l.Contains("Happening_cancel")), 30));
				CityBuildingTests.Complete(player, Shop, "GridFacade/b_Road_1");
				player.Restart();
				Assert.True(player.RunUntil(() => player.state is InGameState, 90), "state: " + player.state);

				// the crime breaks out on the shop, is there again after a restart, and ends as a fire does
				Assert.Equal(HappeningType.CRIME, Session.current.reservedHappenings.Single().happening.happeningDef.type);
				Later(31);
				Assert.True(player.RunUntil(() => GameObject.Find(Shop + "/balloonRoot/Crime(Clone)") != null, 30));
				Assert.True(player.RunUntil(() => player.serverLog.Any(l => l.Contains("Happening_create")), 30));
				player.Restart();
				Assert.True(player.RunUntil(() => player.state is InGameState, 90), "state: " + player.state);
				Assert.True(player.RunUntil(() => GameObject.Find(Shop + "/balloonRoot/Crime(Clone)") != null, 30));
				// (the new start's clock has not gone on by the 31 s of the last one)
				Later(31 + 60);
				Assert.True(player.RunUntil(() => player.serverLog.Any(l => l.Contains("Happening_complete")), 30));
				player.Restart();
				Assert.True(player.RunUntil(() => player.state is InGameState, 90), "state: " + player.state);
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

				// through the road, which it breaks as it passes, to the shop, which it stops at and breaks
				var shop = Session.current.buildings.Single(b => b.def.id == 4);
				Assert.Equal(22, (int)monster.pos.y);
				Later((area.maxX + 20 - 20) * monster.param.moveCost.TotalSeconds);
				Assert.True(player.RunUntil(() => monster.isAttack && monster.building == shop, 30));
				Assert.True(player.RunUntil(() => player.serverLog.Any(l => l.Contains("Happening_movableMoveDestroyed")), 30));
				Later(monster.param.duration.TotalSeconds);
				Assert.True(player.RunUntil(() => !monster.isAttack && shop.IsBrokenRestore(), 30));
				Assert.True(player.RunUntil(() => player.serverLog.Any(l => l.Contains("Happening_movableDestroyEnd")), 30));
				// a layout slot takes the broken shop and road into its pool: the city copied into it, its DeleteAll takes
				// the shop out again, and the slot left, the city is back
				const string Confirm = "PanelManager/GeneralConfirmPanel/Window/OkButton";
				player.Tap("GameUI/UITabButton/LayoutButton");
				player.Tap("PanelManager/EditPanel/List/Target/SaveData(Clone)/EditButton");
				Assert.True(player.RunUntil(() => player.state is EditSaveDataState, 10), "state: " + player.state);
				player.Tap("GameUI/EditButton/CopyButton");
				player.Tap(Confirm);
				Assert.True(player.RunUntil(() => Session.current.buildings.Count(b => b.def.id == 4) == 1, 10));
				player.Tap("GameUI/EditButton/DeleteAllButton");
				player.Tap(Confirm);
				Assert.True(player.RunUntil(() => Session.current.buildings.Count(b => b.def.id == 4) == 0, 10));
				player.Tap("GameUI/EditButton/CancelButton");
				player.Tap(Confirm);
				player.Tap("PanelManager/EditPanel/CloseButton");
				Assert.True(player.RunUntil(() => player.state is InGameState && Session.current.buildings.Contains(shop), 10), "state: " + player.state);
				Assert.DoesNotContain(player.serverLog, l => l.Contains("/reports/crash"));

				// on to the target on its left, where it fails and leaves the city (Happening_movableFailed): no move
				// goes out after it, the server keeps it as failed, and the next login brings a fire
				Later((20 - (area.x - 10)) * monster.param.moveCost.TotalSeconds);
				Assert.True(player.RunUntil(() => GameObject.Find("GridFacade/m_3_MONSTER") == null && Session.current.happenings.moveHappenings.Count == 0, 30));
				var user = player.server.users.All().Single();
				Assert.True(player.RunUntil(() => { lock (user.actions) return user.finishedHappenings.Any(h => h.ContainsKey("failedAt") && (int)h["happeningParamId"] == 3); }, 30));
				Later(10 * monster.param.moveCost.TotalSeconds);
				player.RunUntil(() => false, 2);
				var log = string.Join("\n", player.serverLog);
				Assert.DoesNotContain("Happening_movableMoved", log.Substring(log.IndexOf("Happening_movableFailed")));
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
