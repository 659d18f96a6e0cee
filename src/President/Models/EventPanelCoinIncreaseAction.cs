/*
 * Event panel action that adds the panel's value to the target user's coin, then consumes the
 * panel and reports that same amount as the change.
 */
using President.Grid;

namespace President.Models
{
	/// <summary>
	/// ラフィーコインが増えるアクション
	/// </summary>
	[PresidentActionAttribute(ActionType.EventPanel_coinIncrease)]
	[MultiPlayActionAttribute(false)]
	public class EventPanelCoinIncreaseAction : SingleUserCoinEventPanelAction
	{
		public EventPanelCoinIncreaseAction() { }
		public EventPanelCoinIncreaseAction(EventPanel eventPanel, UserModel user) : base(eventPanel, user) { }
		
		public override bool ExecuteImpl(UserModel self)
		{
			if (eventPanel == null) { return true; }
			// The panel is consumed even when this action may not change the user's coin.
			if (IsManageable(userModel)) { userModel.coin += eventPanel.value; }
			currentSession.ConsumeEventPanel(new CoinEventPanelEventParam(eventPanel, userModel, eventPanel.value), !skipEffect);
			return true;
		}
	}
}
