using System.Linq;
using President.App.MainStates;
using President.Grid;
using UnityEngine;
using Xunit;

namespace President.Tests
{
	// A building in the city is selected by a touch on it: the grid camera's ray (through the layers the grid
	// uses) hits the collider its base gives it, GridViewer takes the selection and the HUD shows the building's
	// action buttons.
	[Collection("Player")]
	public class SelectionTests
	{
		const string House = "GridFacade/b_Small House_2";

		[Fact]
		public void TouchOnABuiltHouseSelectsItAndShowsItsButtons()
		{
			using (var player = new InProcessPlayer())
			{
				player.ToTheCity();

				// a Small House from the shop, placed and finished once its build time is up
				player.Tap("GameUI/ShopButton");
				player.Tap("PanelManager/BuildPanel/BuildingContext/BuildingList/Content/BuildingTab/animation/BuildingTab(Clone)/SelectButton");
				player.Tap("GameUI/ConstructButtons/Attept");
				player.Tap(House + "/balloonRoot/BuildingBar(Clone)/CompleteIcon/CompleteButton");
				Assert.True(player.RunUntil(() => GameObject.Find(House + "/Collider") != null && GridFacade.Instance.buildings.Single().buildingModel.completed));

				// the device's tap on the house: a finger down and up where the grid camera shows it
				player.Tap(House);
				Assert.True(player.RunUntil(() => GridInput.Instance.selectedBuilding != null, 10));
				Assert.Equal(House, Path(GridInput.Instance.selectedBuilding.transform));
				// its own finished house: level it up (payable), move it, store it
				var buttons = new[] { "LevelUp2", "Move", "Storage" };
				Assert.True(player.RunUntil(() => Shown().SequenceEqual(buttons), 10), string.Join(", ", Shown()));
			}
		}

		static string[] Shown()
		{
			var root = GameObject.Find("GameUI/InformationButtons");
			return root == null ? new string[0] : Enumerable.Range(0, root.transform.childCount).Select(i => root.transform.GetChild(i).gameObject).Where(go => go.activeSelf).Select(go => go.name).ToArray();
		}

		static string Path(Transform t) => t.parent == null ? t.name : Path(t.parent) + "/" + t.name;
	}
}
