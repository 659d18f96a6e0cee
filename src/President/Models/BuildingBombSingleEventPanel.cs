/*
 * Bomb panel variant that reuses the base action logic but reports expandSize 0 instead of 1.
 */
namespace President.Models
{
	[SubClass(EventPanelType.BUILDING_BOMB_SINGLE)]
	public class BuildingBombSingleEventPanel : BuildingBombEventPanel
	{
		public BuildingBombSingleEventPanel(){}
		
		public BuildingBombSingleEventPanel(int id,int value,float rate)
			:base(id,value,rate)
		{
		}
		
		public override int expandSize {
			get {
				return 0;
			}
		}
		
		public override PresidentAction Take (UserModel user, BuildingModel building)
		{
			// TakeAction reads the virtual expandSize, so this call already uses 0.
			return TakeAction(user, building);
		}
	}
}
