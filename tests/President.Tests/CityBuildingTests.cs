using System;
using System.Collections.Generic;
using System.Linq;
using President.App.MainStates;
using UnityEngine;
using Xunit;

namespace President.Tests
{
	// The city's buildings, through the device's taps: a Small House bought in the shop and completed, powered
	// (a power station and a road beside it, which the store menu's other category sells), fills with coin and
	// its coin balloon collects it; the server keeps what each building action changes, so the next start
	// shows the same city.
	[Collection("Player")]
	public class CityBuildingTests
	{
		[Fact]
		public void CoinBalloonOfAPoweredHouseCollectsItsCoin()
		{
			using (var player = new InProcessPlayer())
			{
				var user = Start(player);
				var house = BuildHouse(player, user);
				Power(user, house);
				// ten minutes later, the house is full (its 20 coins)
				var full = DateTimeOffset.UtcNow.AddMinutes(-10).ToUnixTimeSeconds();
				house["collectedAt"] = full;
				player.Restart();
				Assert.True(player.RunUntil(() => player.state is InGameState, 90), "state: " + player.state);

				var balloon = "GridFacade/b_Small House_2/balloonRoot/CoinIcon";
				Tap(player, balloon);
				Assert.True(player.RunUntil(() => Coin() == 4900 + 20, 10), "coin " + Coin());
				Assert.True(player.RunUntil(() => player.serverLog.Any(l => l.Contains("Building_collect")), 10));
				// the server keeps the collect, and the emptied house shows no balloon
				lock (user.actions) Assert.NotEqual((object)full, house["collectedAt"]);
				Assert.True(player.RunUntil(() => GameObject.Find(balloon) == null, 5));
			}
		}

		static GameServer.User Start(InProcessPlayer player)
		{
			Assert.True(player.RunUntil(() => player.state is TitleState && !President.App.DefManager.isLoading));
			Tap(player, "PanelManager/TitlePanel/Title/StartButton");
			Tap(player, "PanelManager/TitlePanel/SkipButton");
			Tap(player, "PanelManager/SelectCompanyWindowPanel/BillButton");
			Tap(player, "PanelManager/SelectCompanyWindowPanel/OkButton");
			Assert.True(player.RunUntil(() => GameObject.Find("PanelManager/LoginBonusPanel/CloseButton")?.transform.localScale.x > 0, 90));
			Tap(player, "PanelManager/LoginBonusPanel/CloseButton");
			Assert.True(player.RunUntil(() => player.state is InGameState, 90), "state: " + player.state);
			return player.server.users.All().Single();
		}

		// The shop's Small House, put down where the plotter holds it, and completed once its build time is up.
		static Dictionary<string, object> BuildHouse(InProcessPlayer player, GameServer.User user)
		{
			Tap(player, "GameUI/ShopButton");
			Tap(player, "PanelManager/BuildPanel/BuildingContext/BuildingList/Content/BuildingTab/animation/BuildingTab(Clone)/SelectButton");
			Tap(player, "GameUI/ConstructButtons/Attept");
			Tap(player, "GridFacade/b_Small House_2/balloonRoot/BuildingBar(Clone)/CompleteIcon/CompleteButton", 30);
			Assert.True(player.RunUntil(() => player.serverLog.Any(l => l.Contains("Building_complete")), 10));
			lock (user.actions) return user.buildings.Single();
		}

		// A power station and the road that carries its power to the house, as the server keeps them.
		static void Power(GameServer.User user, Dictionary<string, object> house)
		{
			int x = Convert.ToInt32(house["x"]), y = Convert.ToInt32(house["y"]);
			var done = DateTimeOffset.UtcNow.AddHours(-1).ToUnixTimeSeconds();
			lock (user.actions)
			{
				user.buildings.Add(Building("road", user, 1, x + 1, y, done));
				user.buildings.Add(Building("power", user, 5, x + 2, y, done));
			}
		}

		static Dictionary<string, object> Building(string hash, GameServer.User user, int buildingId, int x, int y, long at)
		{
			return new Dictionary<string, object> { { "hash", hash }, { "userId", user.id }, { "buildingId", buildingId }, { "level", 1 },
				{ "x", x }, { "y", y }, { "rotation", false }, { "buildStartedAt", at }, { "completedAt", at }, { "collectedAt", at } };
		}

		// A touch once the object shows and its panel takes touches.
		static void Tap(InProcessPlayer player, string path, double seconds = 60)
		{
			Assert.True(player.RunUntil(() =>
			{
				var go = GameObject.Find(path);
				var panel = go != null ? go.GetComponentInParent<PanelBase>() : null;
				return go != null && !PanelBase.GlobalLock.isLocked && (panel == null || !panel.locker.isLocked);
			}, seconds), "no " + path + " in state " + player.state);
			UnityPlayer.Program.Tap(path);
		}

		static int Coin()
		{
			return int.Parse(GameObject.Find("GameUI/Status/Coin").GetComponent<tk2dTextMesh>().text);
		}
	}
}
