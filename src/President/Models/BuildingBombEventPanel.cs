/*
 * Event panel that, when taken, gathers the building abilities caught in a bomb around the target
 * building and wraps them in one bomb action. Subclasses change the reach through expandSize.
 */
using System.Collections.Generic;
using System.Linq;

namespace President.Models
{
	[SubClass(EventPanelType.BUILDING_BOMB)]
	public class BuildingBombEventPanel : EventPanel
	{
		public BuildingBombEventPanel(){}
		
		public BuildingBombEventPanel(int id,int value,float rate)
			:base(id,value,rate)
		{
			
		}
		
		public override string seName {
			get {
				return "016_e_goldmine_clear";
			}
		}
		
		/// <summary>
		/// Passed to the involved-abilities query as its size argument. It is virtual so that the
		/// single variant can return 0.
		/// </summary>
		public virtual int expandSize {
			get {
				return 1;
			}
		}
		
		public override PresidentAction Take (UserModel user, BuildingModel building)
		{
			return TakeAction(user, building);
		}
		
		protected PresidentAction TakeAction(UserModel user, BuildingModel building)
		{
			List<SetBuildingAbility> abilities = EventPanelBombActionExtensions.GetBombInvolvedBuildingAbilities(Session.current.buildings,building,Session.current,expandSize).ToList();
			
			// Returns null when no ability is involved, so callers of Take must handle a null
			// action.
			if(abilities.Count == 0)
				return null;
			
			return new EventPanelBombAction(this, building, abilities );
		}
	}
}
