/*
 * Releases a blank building slot on the server. ExecuteImpl finds the BlankBuildingModel with the
 * serialized id among the user's buildings and turns it into a user-owned building through
 * BelongsToUser with this action's hash. It hands both to the building collection, then marks self
 * dirty.
 */
using System.Linq;

namespace President.Models
{
	/// <summary>建物の解放</summary>
	[MultiPlayAction(false)]
	[PresidentAction(ActionType.BuildingObject_releaseBuilding)]
	public class ReleaseBuildingAction : ModelGeneratingAction<BuildingModel>
	{
		/// <summary>建物ID</summary>
		[SerializableField("areaBuildingObjectId")]
		private int id;

		public ReleaseBuildingAction()
		{
		}

		public ReleaseBuildingAction(int releaseid)
		{
			id = releaseid;
		}

		/// <summary>サーバーで実行</summary>
		public override bool ExecuteImpl(UserModel user)
		{
			var release = user.buildings.Where(x => x is BlankBuildingModel).Select(x => x as BlankBuildingModel).Where(x => x.id == id).FirstOrDefault();
			var building = release.BelongsToUser(hash, user);
			user.buildings.BelongUserBuilding(release, building);
			self.SetDirty();
			return true;
		}
	}

}
