using System;
using System.Linq;
using President.App.MainStates;
using President.Models;
using UnityEngine;
using Xunit;
using static President.Tests.InProcessPlayer;

namespace President.Tests
{
	// The user's areas, through the device's taps: the land bought in the shop extends the area in the direction chosen,
	// a neighbouring area's locked arrow releases it for its points, its open arrow moves the city there (a new login
	// in that area), and a move to an area not released is refused with the server's reason.
	[Collection("Player")]
	public class AreaTests
	{
		const string Arrow = "GameUI/AreaDirectionArrows/Arrow(Clone)#1/";

		[Fact]
		public void AreaIsExtendedReleasedAndMovedTo()
		{
			using (var player = new InProcessPlayer())
			{
				player.ToTheCity();
				var user = player.server.users.All().Single();
				lock (user.actions) user.point = 1000;
				player.Restart();
				Assert.True(player.RunUntil(() => player.state is InGameState, 90), "state: " + player.state);

				// the land: the shop's fourth menu, its one tab, the first direction offered
				var before = Session.current.user.area.range;
				player.Tap("GameUI/ShopButton");
				player.Tap("PanelManager/BuildPanel/Menu/m_content/StoreMenuItem(Clone)#4");
				const string tab = "PanelManager/BuildPanel/BuildingContext/BuildingList/Content/BuildingTab/animation/BuildingTab(Clone)/";
				Assert.True(player.RunUntil(() => Text(tab + "Name") == "Land", 10));
				player.Tap(tab + "SelectButton");
				player.Tap("PanelManager/ExtendDirectionSelectPanel/Buttons/DirectionButton(Clone)#1");
				Assert.True(player.RunUntil(() => player.serverLog.Any(l => l.Contains("Area_extend")), 10));
				Assert.True(player.RunUntil(() => player.state is InGameState, 30), "state: " + player.state);
				var range = Session.current.user.area.range;
				Assert.Equal(before.width * before.height + 11, range.width * range.height);
				lock (user.actions) Assert.Equal((range.ToMinMax()[0], range.ToMinMax()[1], range.ToMinMax()[2], range.ToMinMax()[3], 890), (user.fromX, user.fromY, user.toX, user.toY, user.point));

				// the area above (Old Town, 300 points) released from its locked arrow, then moved to
				player.Tap(Arrow + "LockedButton");
				player.Tap("PanelManager/ConfirmAreaReleasePanel/Window/OkButton");
				Assert.True(player.RunUntil(() => player.serverLog.Any(l => l.Contains("Area_release")), 10));
				player.Tap(Arrow + "ArrowButton");
				Assert.True(player.RunUntil(() => player.serverLog.Any(l => l.Contains("/users/move-area")) && player.state is InGameState && Session.current.user.area.def.id == 3, 90), "state: " + player.state);
				lock (user.actions) Assert.Equal((3, 590, 2), (user.areaId, user.point, user.otherAreas.Count + 1));

				// an area not released: refused, said, and the city stays
				President.App.Main.Instance.ChangeAreaStart(5);
				Assert.True(player.RunUntil(() => Text("PanelManager/GeneralAlertPanel/Window/Message") == "ERR_AREA_NOT_RELEASED", 10));
				player.Tap("PanelManager/GeneralAlertPanel/Window/OkButton");
				Assert.True(player.RunUntil(() => player.state is InGameState && Session.current.user.area.def.id == 3, 10), "state: " + player.state);
			}
		}
	}
}
