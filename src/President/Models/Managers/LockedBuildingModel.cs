/*
 * A building model that yields no coins and never reports itself collectable. GetUnlockedModel
 * turns it into an ordinary completed BuildingModel with the same position, hash, owner and
 * version, and with its timers reset to now.
 */
using President.Models.Defs;

namespace President.Models.Managers {
	public class LockedBuildingModel : BuildingModel {
		public LockedBuildingModel() {
		}
		public LockedBuildingModel(BuildingParameterDef paramDef, int x, int y, bool rotated, string hash, Users.Ref user, int version = 0) : 
			base(paramDef, x, y, rotated, hash, user, version) {
		}
		public override bool isCollectable {
			get {
				return false;
			}
		}

		public override BuildingModel.CollectStatus GetCollectStatus() {
			return BuildingModel.CollectStatus.NONE;
		}

		public override int GetCollectableCoins(UserModel puser, float? sourceRate = null) {
			return 0;
		}

		public BuildingModel GetUnlockedModel() {
			BuildingModel model = new BuildingModel(buildingParam, x, y, rotation, hash, user, version);
			model.completed = true;
			model.collectedAt = TimeProvider.time;
			model.activeSkillInvokeAt = TimeProvider.time;
			return model;
		}
	}
}
