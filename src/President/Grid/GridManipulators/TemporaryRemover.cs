/*
 * Puts a building into temporary storage when it is tapped, or held until the hold value reaches
 * 1. Its view is deleted, its model moves from the user's buildings into temporary storage, and
 * the storage UI action starts.
 */
using UnityEngine;

namespace President.Grid.GridManipulators
{
	/// <summary>
	/// 一時保管庫に家具を収納する。
	/// </summary>
	public class TemporaryRemover : GridViewer
	{
		protected override void OnHoldBuilding(Building arg1, float arg2)
		{
			if (arg2 >= 1.0f)
			{
				Remove(arg1);
			}
		}

		protected override void OnSelectBuilding(Building obj)
		{
			Remove(obj);
		}

		void Remove(Building b)
		{
			if (b != null)
			{
				if (b.buildingModel != null)
				{
					// Buildings whose definition is not storable are ignored, as are null
					// buildings and buildings without a model.
					if (b.buildingModel.def.isStorable)
					{
						var building = b.buildingModel;
						building.Delete();
						currentUser.buildings.Remove(building);
						currentUser.temporaryBuildings.Restore(building);

						GameUI.Instance.SingleStorageButton.Reset();
						GameUI.Instance.StartStorageAction(b);
					}
				}
			}
		}
	}
}
