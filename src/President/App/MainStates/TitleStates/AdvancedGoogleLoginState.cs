/*
 * Google-account form of AdvancedLoginState. CreateRegistrationInfo supplies a
 * GoogleLoginAccountInfo, and the registrationInfo property casts the stored info back to that
 * type so OnOk can build a request with the device ID.
 */
using UnityEngine;
using President.Models;
using President.Models.Apis;
using President.ViewModels;
using President.Views;
using President.Networking;

namespace President.App.MainStates.TitleStates
{
	/// <summary>
	/// 引き継ぎGoogleアカウントでログインするために情報を入力してる状態。
	/// </summary>
	public class AdvancedGoogleLoginState : AdvancedLoginState
	{
		private GoogleLoginAccountInfo registrationInfo
		{
			// The as cast yields null if the stored info is of another type.
			get { return m_registrationInfo as GoogleLoginAccountInfo; }
		}

		public override bool isGoogleAccount
		{
			get { return true; }
		}

		protected override RegistrationInfo CreateRegistrationInfo()
		{
			return new GoogleLoginAccountInfo();
		}

		/// <summary>
		/// パスワードを忘れた場合
		/// </summary>
		private void OnForgotPassword()
		{
			Enter<ForgotPasswordState>();
		}

		/// <summary>
		/// OKボタンを押した場合
		/// </summary>
		protected override void OnOk()
		{
			// Valid input sends the request with the panel locked and a network wrapper, and the
			// reply goes to HandleLoginResponse; invalid input shows the info's error detail.
			if(m_registrationInfo.IsValid()) {
				var request = registrationInfo.CreateRequest(NetworkNative.getUniqueDeviceId());
				WithPanelLock(m_panel, WithNetwork(request.Request(HandleLoginResponse)));
			} else {
				gameUI.ShowAlertDialog(m_registrationInfo.GetErrorDetail(), () => {
				});
			}
		}
	}
}
