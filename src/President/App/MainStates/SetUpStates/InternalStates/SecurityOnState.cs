/*
 * Sets a parental password. The new and confirm entries are stored as they are typed, then checked
 * in order: not empty, at least 4 characters, equal to each other. If they pass,
 * SetParentalPassword is sent with both while the panel is locked. Success shows a message and,
 * once it is dismissed, sets enableSecurity, marks the manager dirty and returns to OffState.
 */
using UnityEngine;
using Message;
using President;

namespace President.App.MainStates.SetUpStates.InternalStates
{
	public class SecurityOnState : Base
	{
		
		ViewModels.SecurityViewModel m_viewModel;
		PanelSecurityOn m_panel;

		/// <summary>
		/// Both stay null until their input events fire; a valid password with nothing typed in the
		/// confirm field fails the equality check.
		/// </summary>
		string m_password;
		string m_confirmPassword;
		
		protected override void EnterImpl()
		{
			// 暗証番号設定画面初期化
			m_viewModel = new ViewModels.SecurityViewModel();
			m_viewModel.OnRequestBack += OnClose;
			m_viewModel.OnRequestClose += OnClose;
			m_viewModel.OnInputPassword += OnNewPassword;
			m_viewModel.OnInputConfirmPassword += OnConfirmPassword;
			m_viewModel.OnOk += OnSecurityOnOK;
			
			m_panel = manager.panels.Show<PanelSecurityOn>("SecurityOnPanel", m_viewModel);
		}
		
		protected override void OnBack()
		{
			OnClose();
		}
		
		void OnClose()
		{
			Enter<OffState>();
		}
		
		void OnNewPassword(object input)
		{
			m_password = (string)input;
		}
		
		void OnConfirmPassword(object input)
		{
			m_confirmPassword = (string)input;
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
			
			if (m_password.Length < 4)
			{
				gameUI.ShowAlertDialog(
                    GameString.GetString(Common_msg.OPTION_SAFETY_PASSWORD_INVALID),
					() => {});
				return;
			}
			
			// This check runs after the length check, so a short password gets the length message
			// even when the two entries differ.
			if (m_password != m_confirmPassword)
			{
				gameUI.ShowAlertDialog(
                    GameString.GetString(Common_msg.REGISTER_ERROR_PASSWORD_NOT_MATCH),
					() => {});
				return;
			}
			manager.WithPanelLock(m_panel, 
			                      manager.WithNetwork(
				new Models.Apis.SetUp.SetParentalPassword(
					m_password, 
					m_confirmPassword)
				.Request(HandleSetPasswordResponse)));
		}
		
		void HandleSetPasswordResponse(Error error, Models.SuccessModel success)
		{
			if (!error.hasError)
			{
				if (success.success)
				{	
					gameUI.ShowAlertDialog(GameString.GetString(Common_msg.OPTION_SAFETY_ENABLED),
					                     () =>
					                     {
						manager.settings.enableSecurity = true;
						manager.SetDirty();
						OnClose();
					});
				}
				else if (success.reason == "ERR_PASSWORD_INVALID")
				{
					gameUI.ShowAlertDialog(GameString.GetString(Common_msg.REGISTER_ERROR_PASSWORD_NOT_MATCH),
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
		
		/// <summary>
		/// The panel is hidden on every exit, whether by close, back or success.
		/// </summary>
		protected override void LeaveImpl()
		{
			panels.Hide (m_panel);
		}
	}
}
