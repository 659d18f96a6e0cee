using UnityEngine;

using President.Grid;

namespace President.Models
{
	/// <summary>
	/// ラフィーコインが半分になるアクション
	/// </summary>
	[PresidentActionAttribute(ActionType.EventPanel_coinHalf)]
	[MultiPlayActionAttribute(false)]
	public class EventPanelCoinHalfAction : SingleUserCoinEventPanelAction
	{
		public EventPanelCoinHalfAction() { }
		public EventPanelCoinHalfAction(EventPanel eventPanel, UserModel user) : base(eventPanel, user) { }

		public override bool ExecuteImpl(UserModel self)
		{
			// A missing panel counts as handled, so replay never fails on it.
			if (eventPanel == null) { return true; }
			
			// Computed before halving: the amount removed. Mathf.RoundToInt rounds .5 to even, so
			// 5 coins become 2 and -3 is reported, while 7 become 4 and -3 is reported.
			var coinBefore = userModel.coin - Mathf.RoundToInt(userModel.coin / 2.0f);
			// The coin total only changes for the acting user, but the panel is still consumed.
			if (IsManageable(userModel))
			{
				userModel.coin = Mathf.RoundToInt(userModel.coin / 2.0f);
			}
			currentSession.ConsumeEventPanel(new CoinEventPanelEventParam(eventPanel, userModel, -coinBefore), !skipEffect);
			return true;
		}
	}
}
