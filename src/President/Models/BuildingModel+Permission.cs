/*
 * Decides whether a given user may upgrade, store or move this building. Storing and moving both
 * refuse in these cases: a happening effect, a broken state reported by IsBrokenRestore, or a
 * building targeted by or running a buyout. They then ask the user's building collection whether
 * removal succeeds, and finally require the definition's flag and the same owner. Storing also
 * needs a completed building that takes no part in a promotion.
 */
using President.Models.Defs;
using President.Models.Skills;

namespace President.Models
{
	public partial class BuildingModel
	{
		public bool IsUpgradeable (UserModel user) {
			return user.IsSameUser(this.user) && BuildingPromotionDefExtensions.IsUpgradeable(this);
		}

		public virtual bool IsStorable (UserModel user) {
			if(!completed) { return false; }
			if(hasHappeningEffect) { return false; }
			if(this.IsBrokenRestore(false)) { return false; }
			if(toBePromotedOrRemoved) { return false; }
			if(Session.current.buyouts.IsTargeting(this) || Session.current.buyouts.IsBuyouting(this)) { return false; }
			CheckPlacableResult result = user.buildings.IsRemovable(this);
			if(!result.succeeded) return false;
			return def.isStorable && user.IsSameUser(this.user);
		}

		public virtual bool IsMoveable (UserModel user) {
			if(hasHappeningEffect) { return false; }
			if(this.IsBrokenRestore(false)) { return false; }
			if(Session.current.buyouts.IsTargeting(this) || Session.current.buyouts.IsBuyouting(this)) { return false; }
			CheckPlacableResult result = user.buildings.IsRemovable(this);
			if(!result.succeeded) return false;
			return def.isMoveable && user.IsSameUser(this.user);
		}
	}
}
