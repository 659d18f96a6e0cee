/*
 * Lets the player change the account security question, using the same check, request and alert
 * flow as the password change and returning to AccountMenuState on success.
 */
using President.Models;
using President.ViewModels;

namespace President.App.MainStates.SetUpStates
{
	public class ChangeQuestionState : Base
	{
		AccountChangeQuestionInfo m_registrationInfo;
		PanelBase m_panel;

		protected override void EnterImpl()
		{
			// Created fresh on each entry, so earlier input is not carried over.
			m_registrationInfo = new AccountChangeQuestionInfo();
			var viewModel = new ChangeQuestionViewModel(m_registrationInfo);
			viewModel.OnRequestBack += Close;
			viewModel.OnRequestClose += Close;
			viewModel.OnOk += OnOk;

			m_panel = panels.Show<BasicPanel>("ChangeQuestionPanel", viewModel);
		}

		public override void OnBack()
		{
			Close();
		}

		void OnOk()
		{
			if (m_registrationInfo.IsValid())
			{
				WithPanelLock(m_panel,
					WithNetwork(
					m_registrationInfo.CreateRequest().Request(HandleResponse)));
			}
			else
			{
				gameUI.ShowAlertDialog(m_registrationInfo.GetErrorDetail(), () =>
				{
				});
			}
		}

		void HandleResponse(Error error, None none)
		{
			if (!error.hasError)
			{
				gameUI.ShowAlertDialog(
					GameString.GetString(Message.Common_msg.ACCOUNT_CHANGE_QUESTION_SUCCEEDED), 
					Close);
			}
			else
			{
				// On failure the message is shown and the panel stays open for another try.
				gameUI.ShowAlertDialog(error.message, () =>
				{
				});
			}
		}

		void Close()
		{
			Enter<AccountMenuState>();
		}
	}
}
