
/*
 * Event panel that creates a level-one action on the target building, limited to buildings that
 * are completed and not promoting.
 */
namespace President.Models
{
	[SubClass(EventPanelType.BUILDING_LEVEL_ONE)]
	public class BuildingLevelOneEventPanel : EventPanel
	{
		public BuildingLevelOneEventPanel (){}

		public BuildingLevelOneEventPanel (int id, int value, float rate)
			:base(id,value,rate)
		{
			
		}

		public override string seName {
			get {
				return "112_e_slot_bad";
			}
		}

		public override PresidentAction Take (UserModel user, BuildingModel building)
		{
			return new EventPanelBuildingLevelOneAction (this, building);
		}

		public override bool CanEffectTo (BuildingModel building)
		{
			// Applies the same extra conditions as the level-max panel on top of the base check.
			return base.CanEffectTo(building) && building.completed && !building.isPromoting;
		}
	}
}
