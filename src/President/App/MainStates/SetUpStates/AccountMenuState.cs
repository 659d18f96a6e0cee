/*
 * Runs the account menu, routing each button to a sub-state and handling Facebook registration in
 * place. The Facebook flow locks the panel, asks for confirmation, logs in if needed, then sends a
 * register request. The panel is unlocked on cancel or failure, and success returns to SetUpState.
 * The login event subscription lasts only from EnterImpl to LeaveImpl.
 */
using President.Models;
using President.Models.Apis;
using President.Models.Apis.SetUp;
using President.ViewModels;

namespace President.App.MainStates.SetUpStates
{
	public class AccountMenuState : Base
	{
		PanelAccountMenu m_panel;
		/// <summary>
		/// Set only when this menu starts a Facebook login, so OnFacebookLoginComplete ignores
		/// login events raised elsewhere.
		/// </summary>
		bool m_requestingFbLogin;

		/// <summary>
		/// Null when the current login model is not a PlayingLoginModel.
		/// </summary>
		public SettingModel settings
		{
			get
			{
				var userModel = manager.currentLoginModel as PlayingLoginModel;
				return userModel != null ? userModel.setting : null;
			}
		}

		protected override void EnterImpl()
		{
			FacebookController.Instance.OnFacebookLogin += OnFacebookLoginComplete;

			var viewModel = new AccountMenuViewModel(manager.loginUserModel, settings);
			viewModel.OnRequestClose += OnClose;
			viewModel.OnRequestBack += OnClose;
			viewModel.OnChangeName += OnChangeName;
			viewModel.OnRegister += OnRegister;
			viewModel.OnRegisterGoogle += OnRegisterGoogle;
			viewModel.OnRegisterFacebook += OnRegisterFacebook;
			viewModel.OnChangePassword += OnChangePassword;
			viewModel.OnChangeQuestion += OnChangeQuestion;
			m_panel = panels.Show<PanelAccountMenu>("AccountMenuPanel", viewModel);
		}

		protected override void LeaveImpl()
		{
			FacebookController.Instance.OnFacebookLogin -= OnFacebookLoginComplete;
		}

		public override void OnBack()
		{
			OnClose();
		}

		void OnChangeName()
		{
			Enter<InputNameState>();
		}

		void OnRegister()
		{
			Enter<RegisterEmailAccountState>();
		}

		void OnRegisterGoogle()
		{
			Enter<RegisterGoogleAccountState>();
		}

		void OnRegisterFacebook()
		{
			Core.LockExtensions.Lock(m_panel);
			gameUI.ShowConfirmPanel(
					GameString.GetString(Message.Common_msg.ACCOUNT_REGISTER_FACEBOOK_QUESTION),
					() =>
					{
						m_requestingFbLogin = true;
						if (FacebookController.Instance.isLoggedIn)
						{
							// Already logged in: the completion handler is called directly with no
							// error instead of waiting for the event.
							OnFacebookLoginComplete(null);
						}
						else
						{
							FacebookController.Instance.Login();
						}
					},
					() =>
					{
						Core.LockExtensions.Unlock(m_panel);
					}
				);
		}

		void OnFacebookLoginComplete(string error)
		{
			if (!m_requestingFbLogin) return;
			// Cleared on first use so one request is handled once.
			m_requestingFbLogin = false;

			if (FacebookController.Instance.isLoggedIn)
			{
				WithNetwork(
					new RegisterFacebookAccount(FacebookController.Instance.userId).Request(HandleFBRegisterResponse)
				);
				
				// The mission condition is checked in the same call that issues the register
				// request, not in HandleFBRegisterResponse.
				if(Session.current.missions != null) 
				{
					Session.current.missions.CheckCondition<ConnectFacebookCondition>(null, 1);
				}
			}
			else if(!string.IsNullOrEmpty(error))
			{
				gameUI.ShowAlertDialog(error, () =>
				{
					Core.LockExtensions.Unlock(m_panel);
				});
			}
			else
			{
				Core.LockExtensions.Unlock(m_panel);
			}
		}

		void HandleFBRegisterResponse(Error error, None model)
		{
			if (!error.hasError)
			{
				settings.accountType = AccountType.FACEBOOK;
				gameUI.ShowAlertDialog(
					GameString.GetString(Message.Common_msg.REGISTER_ACCOUNT_SUCCEEDED),
					OnClose);
			}
			else
			{
				gameUI.ShowAlertDialog(
					error.message,
					() =>
					{
						Core.LockExtensions.Unlock(m_panel);
					});
			}
		}

		void OnChangePassword()
		{
			Enter<ChangePasswordState>(state =>
			{
				// The password state is told whether the account type is GOOGLE so it picks the
				// matching change-password info.
				state.Setup(settings.accountType == AccountType.GOOGLE);
			});
		}

		void OnChangeQuestion()
		{
			Enter<ChangeQuestionState>();
		}

		void OnClose()
		{
			Enter<SetUpState>();
		}
	}
}
