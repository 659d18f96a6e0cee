/*
 * Lets the player change the account password: the chosen change-password info is checked locally,
 * then sent as a request with the panel locked, and success returns to AccountMenuState after an
 * alert.
 */
using President.Models;
using President.ViewModels;

namespace President.App.MainStates.SetUpStates
{
	public class ChangePasswordState : Base
	{
		AccountChangePasswordInfo m_registrationInfo;
		PanelBase m_panel;

		/// <summary>
		/// Must run before entry, since EnterImpl builds the view model from m_registrationInfo;
		/// AccountMenuState calls it from its Enter callback.
		/// </summary>
		public void Setup(bool isGoogle)
		{
			if (isGoogle)
			{
				m_registrationInfo = new GoogleAccountChangePasswordInfo();
			}
			else
			{
				m_registrationInfo = new AccountChangePasswordInfo();
			}
		}

		protected override void EnterImpl()
		{
			var viewModel = new ChangePasswordViewModel(m_registrationInfo);
			viewModel.OnRequestBack += Close;
			viewModel.OnRequestClose += Close;
			viewModel.OnOk += OnOk;

			m_panel = panels.Show<BasicPanel>("ChangePasswordPanel", viewModel);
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
				// Invalid input shows the error detail and leaves the panel open.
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
					GameString.GetString(Message.Common_msg.ACCOUNT_CHANGE_PASSWORD_SUCCEEDED), 
					Close);
			}
			else
			{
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
