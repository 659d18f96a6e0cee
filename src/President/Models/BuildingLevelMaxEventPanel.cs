
/*
 * Event panel that creates a level-max action on the target building, but only for buildings that
 * are completed and not promoting.
 */
namespace President.Models
{
	[SubClass(EventPanelType.BUILDING_LEVEL_MAX)]
	public class BuildingLevelMaxEventPanel : EventPanel
	{
		public BuildingLevelMaxEventPanel (){}

		public BuildingLevelMaxEventPanel (int id, int value, float rate)
			:base(id,value,rate)
		{
			
		}

		public override string seName {
			get {
				return "111_e_slot_lucky";
			}
		}

		public override PresidentAction Take (UserModel user, BuildingModel building)
		{
			return new EventPanelBuildingLevelMaxAction(this, building);
		}

		public override bool CanEffectTo (BuildingModel building)
		{
			// Narrows the base check, and both extra conditions must hold.
			return base.CanEffectTo(building) && building.completed && !building.isPromoting;
		}
	}
}
