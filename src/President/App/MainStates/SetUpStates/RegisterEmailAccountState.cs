/*
 * Registers an email account. It shows a form bound to a RegisterAccountInfo, validates the form
 * locally on OK, and sends the request from CreateRequest while the panel is locked. On success it
 * records account type PRESIDENT and the mail in settings, shows a success alert and returns to
 * AccountMenuState when that is dismissed. A subclass reuses OnOk and Close by overriding
 * EnterImpl and CreateRequest.
 */
using President.Models;
using President.Networking;
using President.ViewModels;
using UnityEngine;

namespace President.App.MainStates.SetUpStates
{
	public class RegisterEmailAccountState : Base
	{
		/// <summary>
		/// Shared with subclasses, each of which stores its own info type here in EnterImpl.
		/// </summary>
		protected RegistrationInfo m_registrationInfo;
		protected PanelBase m_panel;

		public SettingModel settings
		{
			get
			{
				PlayingLoginModel model = manager.currentLoginModel as PlayingLoginModel;
				return model != null ? model.setting : null;
			}
		}

		RegisterAccountInfo registrationInfo
		{
			get
			{
				return m_registrationInfo as RegisterAccountInfo;
			}
		}
		
		protected override void EnterImpl()
		{
			m_registrationInfo = new RegisterAccountInfo();

			AdvancedRegistrationViewModel viewModel = new AdvancedRegistrationViewModel(m_registrationInfo);
			viewModel.OnRequestClose += Close;
			viewModel.OnRequestBack += Close;
			viewModel.OnOk += OnOk;
			var panel = panels.Show<PanelRegisterEmailAccount>("RegisterEmailAccount");
			panel.SetViewModel(viewModel);
			m_panel = panel;
		}
		
		public override void OnBack()
		{
			Close();
		}

		protected void OnOk()
		{
			// Invalid input never reaches the network; GetErrorDetail supplies the alert text.
			if(m_registrationInfo.IsValid())
			{
				WithPanelLock(m_panel, 
					WithNetwork(CreateRequest()));
			}
			else
			{
				gameUI.ShowAlertDialog(m_registrationInfo.GetErrorDetail(), () => {});
			}
		}

		/// <summary>
		/// Virtual, so a subclass can supply its own request and response handler; the returned
		/// YieldInstruction is handed to WithNetwork.
		/// </summary>
		protected virtual YieldInstruction CreateRequest()
		{
			return registrationInfo.CreateRequest()
				.Request(HandleRegistrationRequest);
		}

		protected void HandleRegistrationRequest(Error error, None model)
		{
			if(!error.hasError)
			{
				// Settings change only on success, taking the email from the form's mail field.
				settings.accountType = AccountType.PRESIDENT;
				settings.email = m_registrationInfo.mail;

				gameUI.ShowAlertDialog(GameString.GetString(Message.Common_msg.REGISTER_ACCOUNT_SUCCEEDED), Close);
				return;
			}

			gameUI.ShowAlertDialog(error.message, () => {});
		}

		protected void Close()
		{
			Enter<AccountMenuState>();
		}
	}
}
