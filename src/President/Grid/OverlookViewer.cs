/*
 * Runs overlook mode with the panel passed in. Initialize stores the panel and callback, routes
 * back presses and normal-mode requests toward Finish, locks the UI and enables the controller.
 * Finish disables the controller, unsubscribes, runs the callback and hides the panel. LeaveImpl
 * unlocks the UI.
 */
using UnityEngine;

namespace President.Grid
{
    public class OverlookViewer : GridManipulator
    {
        protected override void SetupInputMode()
        {
            SingletonBehaviour<LayerManager>.Instance.NormalMode();
            gridInput.SetMode(false, false, true, true, false);
        }

        public void Initialize(PanelOverlook panel, System.Action callback)
        {
            m_callback = callback;
            m_panel = panel;
            m_panel.viewModel.OnBack += OnBack;
            overlook.OnRequestNormalMode += Finish;

            GameUI.Instance.Lock();

            SingletonBehaviour<OverlookController>.Instance.Enable();
        }

        /// <summary>
        /// Uses m_panel and m_callback without checks, so Initialize must run first.
        /// </summary>
        public void Finish() {
            SingletonBehaviour<OverlookController>.Instance.Disable();

			overlook.OnRequestNormalMode -= Finish;
            this.m_callback.Invoke();
            m_panel.viewModel.OnBack -= OnBack;
            this.m_panel.Hide();

        }

		void OnBack ()
        {
            // Asks the controller to end overlook rather than calling Finish directly.
            SingletonBehaviour<OverlookController>.Instance.FinishOverlook();
        }

        protected override void LeaveImpl()
        {
            // Pairs with the Lock in Initialize.
            GameUI.Instance.Unlock();

            base.LeaveImpl();
        }

        private PanelOverlook m_panel;
        private System.Action m_callback;
    }
}
