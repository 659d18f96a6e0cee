using President.App.MainStates;
using President.Views;
using UnityEngine;
using Xunit;

namespace President.Tests
{
	// A building's info window from the shop: the building tab's info button (its item's OnInfo) shows the info
	// window panel bound to the building's InfoWindowViewModel (its footprint's grid sign), closed by its own Hide.
	[Collection("Player")]
	public class InfoWindowTests
	{
		const string Tab = "PanelManager/BuildPanel/BuildingContext/BuildingList/Content/BuildingTab/animation/BuildingTab(Clone)";

		[Fact]
		public void ShopTabInfoButtonShowsTheBuildingsInfoWindow()
		{
			using (var player = new InProcessPlayer())
			{
				player.ToTheCity();

				player.Tap("GameUI/ShopButton");
				player.Tap(Tab + "/InfoButton");
				Assert.True(player.RunUntil(() => PanelManager.Instance.HasPanel("InfoWindowPanel"), 10));
				Assert.Equal("CB_UI_Sign_Grid01_A_001", GameObject.Find("PanelManager/InfoWindowPanel/Grid").GetComponent<tk2dTextMesh>().text);
				player.Tap("PanelManager/InfoWindowPanel/CloseButton");
				Assert.True(player.RunUntil(() => !PanelManager.Instance.HasPanel("InfoWindowPanel"), 10));
			}
		}
	}
}
