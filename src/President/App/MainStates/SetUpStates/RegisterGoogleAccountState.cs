/*
 * Reuses the email registration flow for a Google account. EnterImpl stores a
 * RegisterGoogleAccountInfo and shows the Google panel, while OnOk, Close and settings come from
 * the base class. CreateRequest sends the response to a handler that records the GOOGLE account
 * type and uses the account name as the email.
 */
using President.Models;
using President.Networking;
using President.ViewModels;
using UnityEngine;

namespace President.App.MainStates.SetUpStates
{
	public class RegisterGoogleAccountState : RegisterEmailAccountState
	{
		/// <summary>
		/// Casts the shared m_registrationInfo to the Google type that EnterImpl stores.
		/// </summary>
		RegisterGoogleAccountInfo registrationInfo
		{
			get
			{
				return m_registrationInfo as RegisterGoogleAccountInfo;
			}
		}
		
		protected override void EnterImpl()
		{
			m_registrationInfo = new RegisterGoogleAccountInfo();
			
			AdvancedGoogleRegistrationViewModel viewModel = new AdvancedGoogleRegistrationViewModel(m_registrationInfo);
			viewModel.OnRequestClose += Close;
			viewModel.OnRequestBack += Close;
			viewModel.OnOk += OnOk;
			// The view model is passed straight to Show, unlike the base class, which calls
			// SetViewModel on its panel.
			var panel = panels.Show<BasicPanel>("RegisterGoogleAccount", viewModel);
			m_panel = panel;
		}

		protected override YieldInstruction CreateRequest()
		{
			return registrationInfo.CreateRequest()
				.Request(HandleGoogleRegistrationRequest);
		}

		protected void HandleGoogleRegistrationRequest(Error error, None model)
		{
			if(!error.hasError)
			{
				settings.accountType = AccountType.GOOGLE;
				// The email recorded is the account's name, not a field typed into the form.
				settings.email = registrationInfo.account.name;

				gameUI.ShowAlertDialog(GameString.GetString(Message.Common_msg.REGISTER_ACCOUNT_SUCCEEDED), Close);
				return;
			}
			
			gameUI.ShowAlertDialog(error.message, () => {});
		}
	}
}
