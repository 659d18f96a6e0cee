/*
 * Turns off the parental password. The password typed in the view model is kept, checked locally
 * for being non-empty and at least 4 characters, then sent as ResetParentalPassword while the
 * panel is locked. After success is confirmed and the dialog is dismissed, enableSecurity is
 * cleared, the manager is marked dirty and the state returns to OffState. Leaving hides the panel.
 */
using UnityEngine;
using Message;
using President;

namespace President.App.MainStates.SetUpStates.InternalStates
{
	public class SecurityOffState : Base
	{		
		ViewModels.SecurityViewModel m_viewModel;
		PanelSecurityOff m_panel;

		/// <summary>
		/// Last value pushed by OnInputPassword; it stays null until the user types.
		/// </summary>
		string m_password;
		
		protected override void EnterImpl()
		{
			// 暗証番号停止画面初期化
			m_viewModel = new ViewModels.SecurityViewModel();
			m_viewModel.OnRequestBack += OnClose;
			m_viewModel.OnRequestClose += OnClose;
			m_viewModel.OnInputPassword += OnInputPassword;
			m_viewModel.OnOk += OnSecurityOnOK;
			
			m_panel = panels.Show<PanelSecurityOff>("SecurityOffPanel", m_viewModel);
		}
		
		protected override void OnBack()
		{
			OnClose();
		}
		
		void OnClose()
		{
			Enter<OffState>();
		}

		void OnInputPassword(object input)
		{
			m_password = (string)input;
		}

		void OnSecurityOnOK()
		{
			if (string.IsNullOrEmpty(m_password))
			{
				gameUI.ShowAlertDialog(
					GameString.GetString(Common_msg.REGISTER_ERROR_EMPTY_PASSWORD), 
					() => {});
				return;
			}
			
			// Needs at least 4 characters: "abc" is rejected here, while "abcd" goes to the
			// server.
			if (m_password.Length < 4)
			{
				gameUI.ShowAlertDialog(
					GameString.GetString(Common_msg.OPTION_SAFETY_PASSWORD_INVALID),
					() => {});
				return;
			}
			
			manager.WithPanelLock(m_panel, 
			                      manager.WithNetwork(
				new Models.Apis.SetUp.ResetParentalPassword(
					m_password)
				.Request(HandleResetPasswordResponse)));
		}
		
		/// <summary>
		/// A transport or server error shows error.message. Otherwise success.success decides the
		/// outcome: the reason ERR_PASSWORD_NOT_SAME gets a localized message, and any other reason
		/// is shown as the server sent it.
		/// </summary>
		void HandleResetPasswordResponse(Error error, Models.SuccessModel success)
		{
			if (!error.hasError)
			{
				if (success.success)
				{	
					gameUI.ShowAlertDialog(GameString.GetString(Common_msg.OPTION_SAFETY_DISABLED),
						() =>
						{
							// The setting changes only after the success dialog is dismissed, and
							// then the state closes.
							manager.settings.enableSecurity = false;
							manager.SetDirty();
							OnClose();
						});
				}
				else if (success.reason == "ERR_PASSWORD_NOT_SAME")
				{
					gameUI.ShowAlertDialog(GameString.GetString(Common_msg.ERR_GOLD_SAFETY_LOCK_PASSWORD_IS_NOT_VALID),
					                     () => {});
				}
				else
				{
					// エラーコードに対応したメッセージを返している.
					gameUI.ShowAlertDialog(success.reason, () => {});
				}
			}
			else
			{
				gameUI.ShowAlertDialog(error.message, () => {});
			}
		}
		
		protected override void LeaveImpl()
		{
			panels.Hide (m_panel);
		}
	}
}
