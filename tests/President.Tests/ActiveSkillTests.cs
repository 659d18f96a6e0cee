using System.Linq;
using President.App.MainStates;
using President.Grid;
using President.Models;
using President.Models.Defs;
using UnityEngine;
using Xunit;

namespace President.Tests
{
	// A building's active skill from the city: a tap on the fire station, while a house of the city burns, opens
	// the skill's window; its use sends the firefighters (the staff's cut-in plays), the fire is fought and the
	// city goes on. The warehouse's skill asks the server for a random item, which joins the user's items.
	[Collection("Player")]
	public class ActiveSkillTests
	{
		const string Station = "GridFacade/b_Fire Station_6";

		[Fact]
		public void FireStationsSkillFightsTheBurningHouse()
		{
			using (var player = new InProcessPlayer())
			{
				player.ToTheCity();
				// a house, the road beside it and a fire station, built through the model
				var user = Session.current.self;
				var clock = (TimeProvider)TimeProvider.defaultProvider;
				var built = new[] { Build(user, 1, 21, 20), Build(user, 1, 22, 20), Build(user, 1, 23, 20), Build(user, 2, 20, 20), Build(user, 6, 18, 21) };
				clock.timeAdd += 60;
				foreach (var b in built) user.Execute(new FinishBuildingAction(b));
				var house = built[3];
				var station = built[4];
				Assert.True(player.RunUntil(() => house.hasHappening, 30));

				// the station's skill: its window, then its use
				Assert.True(player.RunUntil(() => GameObject.Find("GridFacade/b_Small House_2/balloonRoot/Fire(Clone)") != null && station.CanInvokeActiveSkill(), 10));
				// the station in view, as the player scrolls to it
				GridCamera.Instance.MoveTo((Vector2)GridFacade.Instance.Retrieve(station).transform.position);
				player.RunUntil(() => false, 0.5);
				player.Tap(Station);
				Assert.True(player.RunUntil(() => GameObject.Find("GameUI/ActiveSkillWindow/Title").GetComponent<tk2dTextMesh>().text == "Fire Chief", 10),
					"selected: " + GridInput.Instance.lastSelectedBuilding?.name);
				var hp = house.happening.hp;
				player.Tap("GameUI/ActiveSkillWindow/UseButton");
				Assert.True(player.RunUntil(() => player.state is StaffInvokeEffectState, 10), "state: " + player.state);
				Assert.True(player.RunUntil(() => player.state is InGameState, 30), "state: " + player.state);
				Assert.True(player.RunUntil(() => player.serverLog.Any(l => l.Contains("BuildingSkill_happeningSupport")), 10));

				// the fire is fought: it takes the skill's 30 at once and no longer spreads; the skill cools down
				Assert.True(house.happening.supported);
				Assert.True(house.happening.hp <= hp - 30);
				Assert.False(station.CanInvokeActiveSkill());
				clock.timeAdd += house.happening.hp;
				Assert.True(player.RunUntil(() => !house.hasHappening, 30));
			}
		}

		[Fact]
		public void WarehousesSkillFindsARandomItem()
		{
			using (var player = new InProcessPlayer())
			{
				player.ToTheCity();
				var user = Session.current.self;
				var warehouse = Build(user, 9, 18, 21);
				((TimeProvider)TimeProvider.defaultProvider).timeAdd += 60;
				user.Execute(new FinishBuildingAction(warehouse));
				var flower = Def<ItemDef>.Get(1);
				var flowers = user.items.Get(flower).count;

				Assert.True(player.RunUntil(() => warehouse.CanInvokeActiveSkill(), 10));
				GridCamera.Instance.MoveTo((Vector2)GridFacade.Instance.Retrieve(warehouse).transform.position);
				player.RunUntil(() => false, 0.5);
				player.Tap("GridFacade/b_Warehouse_9");
				Assert.True(player.RunUntil(() => GameObject.Find("GameUI/ActiveSkillWindow/Description").GetComponent<tk2dTextMesh>().text == "Finds 1 item in the warehouse", 10));
				player.Tap("GameUI/ActiveSkillWindow/UseButton");
				Assert.True(player.RunUntil(() => player.serverLog.Any(l => l.Contains("/active-skill/get-random-item -> 200")), 10));
				Assert.True(player.RunUntil(() => player.state is StaffInvokeEffectState, 10), "state: " + player.state);
				Assert.True(player.RunUntil(() => player.state is InGameState, 30), "state: " + player.state);
				Assert.Equal(flowers + 1, user.items.Get(flower).count);
				Assert.False(warehouse.CanInvokeActiveSkill());
			}
		}

		static BuildingModel Build(UserModel user, int store, int x, int y)
		{
			var def = Def<StoreBuildingDef>.Get(store);
			var action = new StartBuildingAction(def.GetPrice(user), def, x, y, false, false);
			user.Execute(action);
			return action.model;
		}
	}
}
