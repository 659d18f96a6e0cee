/*
 * Ends a building ability. The action keeps a serialized reference to the building and targets the
 * ability inside that building's abilities. Preparation locks the ability, and execution asks the
 * building collection to finish it.
 */
namespace President.Models {
    [DontBuffer, MultiPlayAction(false), PresidentActionAttribute(ActionType.Ability_buildingComplete)]
    public class FinishAbilityAction : SingleTargetAction<BuildingAbilityModel> {
        [SerializableField("building")]
        protected CollectionManager<BuildingModel>.Ref m_building;

        public FinishAbilityAction() {
        }

        public FinishAbilityAction(BuildingAbilityModel ability, BuildingModel building) : base(ability) {
            this.m_building = new CollectionManager<BuildingModel>.Ref(building);
        }

        public override bool ExecuteImpl(UserModel context) {
            BuildingModel building = this.m_building.GetValue(context.buildings);
            // A building or ability that is gone by execution time is skipped, and the action
            // still reports success.
            if (building != null) {
                BuildingAbilityModel value = base.GetValue(building.abilities);
                if (value != null) {
                    context.buildings.FinishAbility(building, value);
                }
            }
            return true;
        }

        public override bool PrepareImpl(UserModel context) {
            BuildingModel building = this.m_building.GetValue(context.buildings);
            // Preparation has no null check, so the referenced building must exist at this point.
            BuildingAbilityModel value = base.GetValue(building.abilities);
            this.Lock(value);
            return base.PrepareImpl(context);
        }
    }
}
