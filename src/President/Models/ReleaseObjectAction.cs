/*
 * Removes a building object by spending the first item its definition needs. The building is
 * always deleted. The item payment, removal from the user's buildings and the mission update
 * happen only when IsManageable holds, and self is marked dirty either way.
 */
using System.Collections.Generic;
using System.Linq;

namespace President.Models
{
	/// <summary>建物の解放</summary>
	[PresidentAction(ActionType.BuildingObject_releaseObject)]
	public class ReleaseObjectAction : BasicAction<BuildingModel>
	{
		/// <summary>建物ID</summary>
		[SerializableField("areaBuildingObjectId")]
		protected int id;

		public ReleaseObjectAction()
		{
		}

		public ReleaseObjectAction(BuildingModel building) : base(building)
		{
			id = ((BlankBuildingModel)building).id;
		}

		/// <summary>サーバーで実行</summary>
		public override bool ExecuteImpl(UserModel user)
		{
			var building = GetValue(user.buildings);

			var item = building.def.needItems.FirstOrDefault();

			building.Delete();

			if (IsManageable(user))
			{
				user.items.Sub(item.item, (uint)item.count);
				building.PurgeInsufficients();
				user.buildings.Remove(building);
				user.missions.RemoveObstacle(building.def);
			}
			self.SetDirty();
			return true;
		}
	}

}
