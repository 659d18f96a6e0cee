/*
 * Event panel action that empties the target user's coin and consumes the panel, reporting the
 * lost amount as a negative change.
 */
using President.Grid;

namespace President.Models
{
	/// <summary>
	/// ラフィーコインがなくなるアクション
	/// </summary>
	[MultiPlayActionAttribute(false)]
	[PresidentActionAttribute(ActionType.EventPanel_coinZero)]
	public class EventPanelCoinZeroAction : SingleUserCoinEventPanelAction
	{
		public EventPanelCoinZeroAction() { }
		public EventPanelCoinZeroAction(EventPanel eventPanel, UserModel user) : base(eventPanel, user) { }

		public override bool ExecuteImpl(UserModel self)
		{
			if (eventPanel == null) { return true; }

			// Read before the coin is zeroed: a user holding 120 coins reports -120.
			var coinBefore = -userModel.coin;
			if (IsManageable(userModel)) { userModel.coin = 0; }
			currentSession.ConsumeEventPanel(new CoinEventPanelEventParam(eventPanel, userModel, coinBefore), !skipEffect);
			return true;
		}
	}
}
