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
	// the skill's window; its use sends the firefighters (the staff's cut-in plays), the fire is fought and put out,
	// its reward shown. The warehouse's skill asks the server for a random item, which joins the user's items.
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
				// a road, a house beside it and a fire station, placed by the player's touches and completed
				var user = Session.current.self;
				var clock = (TimeProvider)TimeProvider.defaultProvider;
				player.RunUntil(() => false, 1);
				CityBuildingTests.Place(player, 2, 1, new Vector2(21, 21));
				player.Tap("GameUI/ConstructButtons/Cancel");
				CityBuildingTests.Place(player, 1, 1, new Vector2(20, 21));
				CityBuildingTests.Place(player, 2, 3, new Vector2(23, 22));
				CityBuildingTests.Complete(player, "GridFacade/b_Small House_2", "GridFacade/b_Road_1");
				clock.timeAdd += 60;
				CityBuildingTests.Complete(player, Station);
				var house = user.buildings.Single(b => b.def.id == 2);
				var station = user.buildings.Single(b => b.def.id == 6);
				Assert.True(player.RunUntil(() => house.hasHappening, 30));

				// the station's skill: its window, then its use
				Assert.True(player.RunUntil(() => GameObject.Find("GridFacade/b_Small House_2/balloonRoot/Fire(Clone)") != null && station.CanInvokeActiveSkill(), 10));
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
				// put out: the rescuers' reward on the HappeningCompletePanel, whose close leads back to the city
				var coin = user.coin;
				clock.timeAdd += house.happening.hp;
				const string row = "PanelManager/HappeningCompletePanel/Rewards/Reward(Clone)/Count";
				Assert.True(player.RunUntil(() => player.state is HappeningCompleteState && GameObject.Find(row) != null, 30), "state: " + player.state);
				Assert.False(house.hasHappening);
				Assert.Equal("x100", GameObject.Find(row).GetComponent<TextMesh>().text);
				Assert.Equal(coin + 100, user.coin);
				player.Tap("PanelManager/HappeningCompletePanel/CloseButton");
				Assert.True(player.RunUntil(() => player.state is InGameState && GameObject.Find("PanelManager/HappeningCompletePanel") == null, 10), "state: " + player.state);
			}
		}

		[Fact]
		public void WarehousesSkillFindsARandomItem()
		{
			using (var player = new InProcessPlayer())
			{
				player.ToTheCity();
				var user = Session.current.self;
				player.RunUntil(() => false, 1);
				CityBuildingTests.Place(player, 2, 6, new Vector2(21, 21));
				((TimeProvider)TimeProvider.defaultProvider).timeAdd += 60;
				CityBuildingTests.Complete(player, "GridFacade/b_Warehouse_9");
				var warehouse = user.buildings.Single(b => b.def.id == 9);
				var flower = Def<ItemDef>.Get(1);
				var flowers = user.items.Get(flower).count;

				Assert.True(player.RunUntil(() => warehouse.CanInvokeActiveSkill(), 10));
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
	}
}
