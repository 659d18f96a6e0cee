/*
 * Event panel that applies a coin-increase action to the taking user. The building argument is
 * ignored.
 */
using President.Models.Defs;

namespace President.Models
{
	[SubClass(EventPanelType.COIN_INCREASE)]
	public class CoinIncreaseEventPanel : EventPanel
	{
		public CoinIncreaseEventPanel(){}
		
		public CoinIncreaseEventPanel(int id,int value,float rate)
			:base(id,value,rate)
		{
			
		}
		
		protected override string description {
			get {
				// Puts the panel's value into the {0} slot: for example, a template "Get {0}" with
				// value 300 gives "Get 300".
				return string.Format(m_description.Value,value);
			}
		}
		
		public override string seName {
			get {
				return "022_tap_coin_get";
			}
		}
		
		public override PresidentAction Take(UserModel user, BuildingModel building)
		{
			return new EventPanelCoinIncreaseAction(this,user);
		}
	}
}
