/*
 * Turns item overflow events into a storage-full prompt, with one branch for item storage and one
 * for attacker storage. In a multi session only an alert is shown. Otherwise a confirm panel
 * offers the matching storage-expansion screen.
 */
using UnityEngine;

namespace President.Grid
{
    using President.Models;
    using static President.Models.Items;
    using EventType = President.Models.Items.EventType;

    public class ItemOverflowController : ItemEventHandler
    {
        public override void HandleEvent(Event evt)
        {
            // 용량 초과 메시지 처리
            if (evt.type == EventType.OVER_FLOW)
            {
                // In a multi session the player only gets an alert whose callback does nothing,
                // with no way to expand storage from here.
                if (GridFacade.Instance.session.isMulti)
                {
                    string msg = GameString.GetString(Message.Common_msg.STORAGE_ALERT_LIMIT_ERROR);
                    GameUI.Instance.ShowAlertDialog(msg, delegate ()
                    {
                        return;
                    });
                }
                else
                {
                    // Accepting opens the item storage expansion; declining does nothing.
                    string msg = GameString.GetString(Message.Common_msg.STORAGE_ALERT_LIMIT);
                    GameUI.Instance.ShowConfirmPanel(msg, delegate ()
                    {
                        GameUI.Instance.ShowExpandItemStorage();
                    }, delegate ()
                    {
                        return;
                    });
                }
            }
            // This is a separate if and not an else-if; event types other than the two overflow
            // kinds pass through with no effect.
            if (evt.type == EventType.OVER_FLOW_ATTACKER)
            {
                if (GridFacade.Instance.session.isMulti)
                {
                    string msg = GameString.GetString(Message.Common_msg.STORAGE_ALERT_LIMIT_ERROR);
                    GameUI.Instance.ShowAlertDialog(msg, delegate ()
                    {
                        return;
                    });
                }
                else
                {
                    // This uses the same message as the item branch, and only the expansion screen
                    // opened on accept differs.
                    string msg = GameString.GetString(Message.Common_msg.STORAGE_ALERT_LIMIT);
                    GameUI.Instance.ShowConfirmPanel(msg, delegate ()
                    {
                        GameUI.Instance.ShowExpandAttackerStorage();
                    }, delegate ()
                    {
                        return;
                    });
                }
            }
            
        }
    }

}
