/*
 * Event panel that applies a coin-decrease action to the taking user. The building argument is
 * ignored.
 */
using President.Models.Defs;

namespace President.Models
{
	[SubClass(EventPanelType.COIN_DECREASE)]
	public class CoinDecreaseEventPanel : EventPanel
	{
		public CoinDecreaseEventPanel(){}
		
		public CoinDecreaseEventPanel(int id,int value,float rate)
			:base(id,value,rate)
		{
			
		}

		protected override string description {
			get {
				// Puts the panel's value into the description's {0} slot: for example, a template
				// "Lose {0}" with value 500 gives "Lose 500".
				return string.Format(m_description.Value,value);
			}
		}
		
		public override string seName {
			get {
				return "124_e_slot_downcoin";
			}
		}
		
		public override PresidentAction Take(UserModel user, BuildingModel building)
		{
			return new EventPanelCoinDecreaseAction(this,user);
		}
	}
}
