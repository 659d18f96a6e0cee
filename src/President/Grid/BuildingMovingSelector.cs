/*
 * Lets the player pick a building to move. Initialize refreshes the user's temporary resource
 * state, subscribes OnSelect and clears any move target. A tap on a movable building goes to
 * facade.StartMove, and LeaveImpl removes the subscription and the input filter added in
 * SetupInputMode.
 */
namespace President.Grid
{
	using UnityEngine;
	using Core;
	using President.Models;

	public class BuildingMovingSelector
		: GridManipulator
	{
		public BuildingMovingSelector()
		{ }

		public void Initialize()
		{
			UpdateResources();
			gridInput.OnSelectBuilding += OnSelect;
			gridInput.moveTarget		= null;
		}

		void UpdateResources()
		{
			UserModel user = SingletonBehaviour<GridFacade>.Instance.currentUser;
			user.buildings.UpdateResourcesTemporary(user);
		}

		protected override void SetupInputMode()
		{
			SingletonBehaviour<LayerManager>.Instance.PlottingMode();
			gridInput.SetMode(false, true, true, true, true);
			FilterExtensions.SetFilter(SingletonBehaviour<GUIEventQueue>.Instance, movingPermissionLevel, "default");
		}
		
		protected void OnSelect(Building building)
		{
			// Empty taps and buildings that cannot move are ignored.
			if(building == null || !building.isMoveable) {
				return;
			}

			// 移動
			facade.StartMove(building, false);
		}

		System.Action<Vector2, bool, bool> CreateHandler(Building building, GridFacade facade)
		{
			return (pos, rotate, cancel)=> {
				GameUI.Instance.BuildingModify(null);
			};
		}

		protected override void LeaveImpl()
		{
			gridInput.OnSelectBuilding -= OnSelect;
			FilterExtensions.RemoveFilter(SingletonBehaviour<GUIEventQueue>.Instance, movingPermissionLevel, "default");
			base.LeaveImpl();
		}
		
		protected void InjectHandler(Button button, string handler)
		{
			// The button calls the named method on this object's gameObject.
			button.Receiver = gameObject;
			button.Method   = handler;
		}
	}
}
