/*
 * Base for manipulators that run in normal mode and can switch to overlook. Initialize subscribes
 * to overlook requests and LeaveImpl unsubscribes. On a request, input widens, building selection
 * or object processing returns to normal, and the overlook panel is shown. Choosing the panel
 * passes it to facade.StartOverlook with the subclass's OverlookCallback.
 */
using UnityEngine;

using President.ViewModels;

namespace President.Grid
{
	/// <summary>
	/// 通常モードで遊べるものはこのクラスを継承。
	/// </summary>
    public abstract class OverlookToggleable : GridManipulator
    {
        protected override void SetupInputMode()
        {
            SingletonBehaviour<LayerManager>.Instance.NormalMode();
            gridInput.SetMode(false, false, true, true, false);
        }

		public virtual  void Initialize()
        {
            // These subscriptions are removed only in LeaveImpl, so each Initialize needs a
            // matching leave.
            overlook.OnRequestOverlookMode += OnRequestOverlook;
            overlook.OnRequestNormalMode += OnRequestNormalMode;
        }
        
		protected override void LeaveImpl()
        {
            overlook.OnRequestOverlookMode -= OnRequestOverlook;
            overlook.OnRequestNormalMode -= OnRequestNormalMode;
        }

        void OnRequestOverlook()
        {
            gridInput.SetMode(true, true, true, true, false);

            // Removed both in GoToOverlook and in OnRequestNormalMode. Removing a handler that is
            // not subscribed does nothing, so either path may run first.
            gridInput.OnSelectBuilding += OnSelectBuilding;
            gridInput.OnProcessObject += OnRequestNormalMode;

            m_overlookPanel = GameUI.Instance.ShowOverlook();
            m_overlookPanel.viewModel.OnSelect += GoToOverlook;
        }

        private void GoToOverlook()
        {
            gridInput.OnSelectBuilding -= OnSelectBuilding;
            gridInput.OnProcessObject -= OnRequestNormalMode;

            m_overlookPanel.viewModel.OnSelect -= GoToOverlook;

            // The panel stays shown here; OverlookViewer.Finish hides it.
            facade.StartOverlook(m_overlookPanel, OverlookCallback);
        }

        protected abstract void OverlookCallback();

        void OnRequestNormalMode()
        {
            gridInput.OnSelectBuilding -= OnSelectBuilding;
            gridInput.OnProcessObject -= OnRequestNormalMode;
            gridInput.SetMode(false, false, true, true, false);

            // Null until the first overlook request shows a panel.
            if (m_overlookPanel != null)
            {
                m_overlookPanel.Hide();
            }
        }

        void OnSelectBuilding(Building building)
        {
            // A null selection leaves overlook mode as it is.
            if (building != null)
            {
                OnRequestNormalMode();
            }
        }

        PanelOverlook m_overlookPanel;

    }
}
