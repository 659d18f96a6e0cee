/*
 * Ends a building ability tied to attackers and applies its aftermath. Execution finishes the
 * ability through the building collection. Ending a defense ability breaks the building down, and
 * ending a broken-building ability recovers it. Preparation locks the ability.
 */
namespace President.Models {

    [MultiPlayAction(false), PresidentActionAttribute(ActionType.Attacker_buildingAbilityComplete, "アタッカーに関連するアビリティの効果時間終了"), DontBuffer]
    public class FinishAttackAbilityAction : SingleTargetAction<BuildingAbilityModel> {
        [SerializableField("building")]
        protected CollectionManager<BuildingModel>.Ref m_building;

        public FinishAttackAbilityAction() {
        }

        public FinishAttackAbilityAction(BuildingAbilityModel ability, BuildingModel building) : base(ability) {
            this.m_building = new CollectionManager<BuildingModel>.Ref(building);
        }

        public override bool ExecuteImpl(UserModel context) {
            BuildingModel building = this.m_building.GetValue(context.buildings);
            if (building != null) {
                BuildingAbilityModel value = base.GetValue(building.abilities);
                if (value != null) {
                    context.buildings.FinishAbility(building, value);
                    // Both type checks run on the ability just finished and are independent ifs,
                    // so an ability matching both types would trigger both calls.
                    if (value is DefenseBuildingAbilityModel) {
                        context.BreakdownBuilding(building);
                    }
                    if (value is BrokenBuildingAbilityModel) {
                        context.RecoveryBuilding(building);
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// In the player's own city outside multiplayer the version is left untouched, and SyncImpl
        /// below reports success without the base sync under the same condition. Both read
        /// Session.current rather than currentSession.
        /// </summary>
        protected override bool DontManipulateVersion() => 
            (Session.current.isMyCity && !Session.current.isMulti);

        public override bool PrepareImpl(UserModel context) {
            BuildingModel building = this.m_building.GetValue(context.buildings);
            BuildingAbilityModel value = base.GetValue(building.abilities);
            this.Lock(value);
            return base.PrepareImpl(context);
        }

        public override void SyncImpl(UserModel user) {
            if (Session.current.isMyCity && !Session.current.isMulti) {
                base.SuccessSync();
            } else {
                base.SyncImpl(user);
            }
        }
    }
}
