/*
 * Collects a building's coins. Preparation works out the collectable amount and adds it to
 * user.coin straight away. Execution applies the collection to the building only for a manageable
 * user, then always marks the owning user dirty.
 */
namespace President.Models {
    [MultiPlayAction(true), PresidentActionAttribute(ActionType.Building_collect, "コインを回収")]
    public class CollectAction : BuildingAction {
        [SerializableField("collectedCoin")]
        protected int m_collectedCoin;

        public CollectAction() {
        }

        public CollectAction(BuildingModel building) : base(building) {
        }

        protected override bool DontManipulateVersionInTeam() => 
            true;

        public override bool ExecuteImpl(UserModel user) {
            BuildingModel value = base.GetValue(user.buildings);
            if (base.IsManageable(user)) {
                value.Collect(this.m_collectedCoin);
            }
            base.self.SetDirty();
            return true;
        }

        public override bool IsCollectingAction() => 
            true;

        public override bool PrepareImpl(UserModel user) {
            BuildingModel value = base.GetValue(user.buildings);
            if (value != null) {
                // The amount is fixed here and serialized as collectedCoin, so execution hands
                // this stored number to Collect rather than recomputing it. A missing building
                // leaves the field as it was.
                this.m_collectedCoin = value.GetCollectableCoins(user, null);
                user.coin += this.m_collectedCoin;
            }
            return true;
        }
    }
}
