/*
 * Event-panel action that takes the panel's value from a user's coins. Coins change and the gold
 * display flashes magenta only when IsManageable holds for the user. The panel is consumed with
 * the negated value in either case.
 */
using UnityEngine;

namespace President.Models
{
    [PresidentAction(ActionType.EventPanel_coinDecrease)]
    [MultiPlayAction(false)]
    public class EventPanelCoinDecreaseAction : SingleUserCoinEventPanelAction
    {
        public EventPanelCoinDecreaseAction()
        {
        }

        public EventPanelCoinDecreaseAction(EventPanel eventPanel, UserModel user)
            : base(eventPanel, user)
        {
        }

        public override bool ExecuteImpl(UserModel self)
        {
            if (eventPanel == null)
            {
                return true;
            }

            if (IsManageable(this.userModel))
            {
                userModel.coin -= eventPanel.value;
                GameUI.Instance.FlashGoldInfo(Color.magenta);
            }
            currentSession.ConsumeEventPanel(new CoinEventPanelEventParam(eventPanel, userModel, -eventPanel.value), !skipEffect);
            
            return true;
        }
    }
}
