/*
 * Shows a yes/no panel asking whether to return to the hometown, with grid input locked from entry
 * until leaving. Yes goes to the attack result state when in a rival city whose attack preparation
 * is finished, and otherwise to single play through GoToSingle. No, or back when ViewPanelsHide
 * reports false, enters the in-game state.
 */
using President.Grid;
using President.Models;
using President.Networking;
using UnityEngine;

namespace President.App.MainStates
{
    public class ConfirmReturnToSingleState : PlayingState
    {
        protected override void EnterImpl()
        {
			Core.LockExtensions.Lock(GridInput.Instance);
            m_basePanel = gameUI.ShowConfirmPanel(
                GameString.GetString(Message.Common_msg.RETURN_HOMETOWN_QUESTION),
                () =>
                {
                    if (Session.current.isRivalCity && Session.current.isPrepareAttackFinished)
                        Enter<AttackResultState>();
                    else
                        GoToSingle();
                },
                () => Enter<InGameState>()
            );

			panels.Manage(m_basePanel);
        }

		protected override void LeaveImpl()
		{
			Core.LockExtensions.Unlock(GridInput.Instance);
		}
        public override void OnBack()
        {
            if (!ViewPanelsHide())
                Enter<InGameState>();
        }
    }
}
