/*
 * Reuses the agreement panel in rename mode to change the player name; closing, backing out or the
 * panel hiding itself all return to MyProfileState.
 */
using President.ViewModels;

namespace President.App.MainStates.SetUpStates
{
    public class InputNameState : Base
    {
        InputNameViewModel m_viewModel;
        PanelAgreement m_panel;

        protected override void EnterImpl()
        {
            m_viewModel = new InputNameViewModel();
            m_viewModel.OnRequestClose += OnClose;
            m_viewModel.OnRequestBack += OnClose;

            m_panel = panels.Show<PanelAgreement>("InputPlayerName", m_viewModel);
            m_panel.OnHide += OnClose;
            m_panel.InitializeAsRename();
        }

        public override void OnBack()
        {
            OnClose();
        }

        void OnClose()
        {
            Enter<MyProfileState>();
        }
    }

    /// <summary>
    /// Adds no members to BasicViewModel.
    /// </summary>
    public class InputNameViewModel : BasicViewModel
    {
    }
}
