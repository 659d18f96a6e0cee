/*
 * Event panel that applies a coin-zero action to the taking user, overriding seName.
 */
using President.Models.Defs;

namespace President.Models
{
	[SubClass(EventPanelType.COIN_ZERO)]
	public class CoinZeroEventPanel : EventPanel
	{
		public CoinZeroEventPanel(){}
		
		public CoinZeroEventPanel(int id,int value,float rate)
			:base(id,value,rate)
		{
			
		}
		public override string seName {
			get {
				return "113_e_slot_noncoin";
			}
		}
		public override PresidentAction Take(UserModel user, BuildingModel building)
		{
			// The action targets only the user, and the building argument is not used.
			return new EventPanelCoinZeroAction(this,user);
		}
	}
}
