/*
 * Shows the user comment panel and returns to MyProfileState when the view model asks to close or
 * go back, or when the panel hides.
 */
using UnityEngine;
using Message;
using President;
using President.ViewModels;

namespace President.App.MainStates.SetUpStates
{
	public class InputUserCommentState : Base
	{
		InputUserCommentViewModel m_viewModel;
		PanelSetUserComment m_panel;

		protected override void EnterImpl()
		{
			m_viewModel = new InputUserCommentViewModel();
			m_viewModel.OnRequestClose += OnClose;
			m_viewModel.OnRequestBack += OnClose;

			m_panel = panels.Show<PanelSetUserComment>("InputUserCommentPanel", m_viewModel);
			m_panel.OnHide += OnClose;
		}

		public override void OnBack()
		{
			OnClose();
		}

		void OnClose()
		{
			if (m_panel != null)
			{
				// Unsubscribes first, so a later hide of this panel does not enter MyProfileState
				// a second time.
				m_panel.OnHide -= OnClose;
			}
			Enter<MyProfileState>();
		}
	}
}
