/*
 * Asks for confirmation before deleting the cache. Confirming clears it and reloads the main
 * scene, while cancel or back returns to OffState. Leaving the state hides the confirm panel.
 */
using UnityEngine;
using President.Models;
using President.ViewModels;

namespace President.App.MainStates.SetUpStates.InternalStates
{
    public class ClearCasheState : Base
    {
        Panel m_panel;

        protected override void EnterImpl()
        {
            m_panel = gameUI.ShowConfirmPanel(
                GameString.GetString(Message.Common_msg.OPTION_CLEAR_CACHE_CONFIRM), 
                () => {
                    CacheUtil.DeleteCache();
					Application.LoadLevel("main");
				},
                () => {Enter<OffState>();}
            );
        }

        protected override void LeaveImpl ()
        {
            m_panel.Hide();
        }

        protected override void OnBack()
        {
            Enter<OffState>();
        }
    }
}
