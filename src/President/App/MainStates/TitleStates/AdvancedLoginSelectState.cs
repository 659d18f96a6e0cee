/*
 * Lets the player choose a President, Google or Facebook account for logging in. Facebook's login
 * event is subscribed on entry and removed on leave. The Facebook path locks the panel, asks for
 * confirmation, marks a pending request, then either continues at once if already logged in or
 * starts a login and waits for the event. A successful server reply stores the auth info, updates
 * preferences, fades out and enters PseudoOpeningState; a failure logs out of Facebook and unlocks
 * the panel.
 */
using UnityEngine;
using Core;
using President.ViewModels;
using President.Models.Apis;
using President.Models.Apis.SetUp;
using President.Models;
using President.Networking;

namespace President.App.MainStates.TitleStates
{
	/// <summary>
	/// 引き継ぎアカウントでログインするためのログイン方法選択するために状態
	/// </summary>
	public class AdvancedLoginSelectState : Base
	{
		private PanelBase m_panel;

		/// <summary>
		/// Set only after the player confirms, so OnFacebookComplete ignores login events this
		/// state did not ask for.
		/// </summary>
		private bool m_requestingFbLogin;

		protected override void EnterImpl()
		{
			FacebookController.Instance.OnFacebookLogin += OnFacebookComplete;
			AdvancedLoginSelectViewModel viewModel = new AdvancedLoginSelectViewModel();
			viewModel.OnRequestBack += Close;
			viewModel.OnRequestClose += Close;
			viewModel.OnPresident += OnPresident;
			viewModel.OnGoogle += OnGoogle;
			viewModel.OnFacebook += OnFacebook;
			viewModel.OnForgotPassword += OnForgotPassword;
			m_panel = panels.Show<PanelAdvancedLogin>("AdvancedLoginSelectPanel", viewModel);
		}

		protected override void LeaveImpl()
		{
			// Unsubscribes so the event no longer reaches this state once it has been left.
			FacebookController.Instance.OnFacebookLogin -= OnFacebookComplete;
			base.LeaveImpl();
		}

		/// <summary>
		/// プレジデントアカウントを選択された
		/// </summary>
		private void OnPresident()
		{
			Enter<AdvancedLoginState>();
		}

		/// <summary>
		/// Googleアカウントを選択された
		/// </summary>
		private void OnGoogle()
		{
			Enter<AdvancedGoogleLoginState>();
		}

		/// <summary>
		/// FBアカウントを選択された
		/// </summary>
		private void OnFacebook()
		{
			// The lock stays held until the confirm is cancelled, the login ends without success,
			// or an error alert is dismissed; on success it is kept and the panels are hidden.
			LockExtensions.Lock(m_panel);
			gameUI.ShowConfirmPanel(GameString.GetString(Message.Common_msg.ACCOUNT_LOGIN_TYPE_FACEBOOK_QUESTION), () => {

			  	// 二重通信防止のために、認証通信を必ず行う。
				m_requestingFbLogin = true;

				if(FacebookController.Instance.isLoggedIn) {
					OnFacebookComplete(null);
				} else {
					FacebookController.Instance.Login();
				}
			}, () => {
				LockExtensions.Unlock(m_panel);
			});
		}

		/// <summary>
		/// FBログインが完了された
		/// </summary>
		private void OnFacebookComplete(string error)
		{
			if(!m_requestingFbLogin) {
				return;
			}

			// Cleared before the request, so a repeated login event does not send a second
			// request.
			m_requestingFbLogin = false;

			if(FacebookController.Instance.isLoggedIn) {
				WithNetwork(new AdvancedLoginFacebook(FacebookController.Instance.userId, NetworkNative.getUniqueDeviceId()).Request(HandleFBLoginResponse));
			} else if(!string.IsNullOrEmpty(error)) {
				gameUI.ShowAlertDialog(error, () => {
					LockExtensions.Unlock(m_panel);
				});
			} else {
				LockExtensions.Unlock(m_panel);
			}
		}

		/// <summary>
		/// FBログインレスポンス
		/// </summary>
		private void HandleFBLoginResponse(Error error, AdvancedLoginResponse response, WWW www)
		{
			if(error.hasError == false) {
				// The token from a response header and the response key are stored together as the
				// auth info.
				global::Singleton<HttpManager>.Instance.StoreAuthInfo(www.responseHeaders["X-BRAROVIK-BCITY-TOKEN"], response.key);
				var playerPrefs = manager.manager.playerPrefsModel;
				SingletonBehaviour<ApiRequester>.Instance.cityRegion = playerPrefs.region;
				gameUI.ShowAlertDialog(GameString.GetString(Message.Common_msg.ACCOUNT_LOGIN_SUCCEEDED), () => {
					panels.Hide();
					playerPrefs.agreement = true;
					// Makes StartingState download the city building bundles on the next map load.
					playerPrefs.preloadCityBundles = true;
					playerPrefs.Save();
					UnityUtils.InvokeAfterCoroutine(this, SingletonBehaviour<Fade>.Instance.Out(), () => {
						StateMachineExtensions.State<Main>(manager.manager).Enter<PseudoOpeningState>();
					});
				});
			} else {
				// Logging out of Facebook after a failure means the next attempt runs a fresh
				// login.
				if(FacebookController.Instance.isLoggedIn) {
					FacebookController.Instance.Logout();
				}
				gameUI.ShowAlertDialog(error.message, () => {
					LockExtensions.Unlock(m_panel);
				});
			}
		}

		/// <summary>
		/// パスワードを忘れた場合
		/// </summary>
		private void OnForgotPassword()
		{
			Enter<ForgotPasswordState>();
		}

		/// <summary>
		/// 閉じる
		/// </summary>
		private void Close()
		{
			Enter<TitleMainState>();
		}
	}
}
