/*
 * Logs in with an existing account. Entering builds the registration info and shows
 * AdvancedLoginPanel. OnOk validates the info and sends a login request keyed by the device id. A
 * successful response stores the auth token and key, sets the API region, saves player prefs and
 * moves the main state machine to PseudoOpeningState. Subclasses change the account type through
 * CreateRegistrationInfo and isGoogleAccount.
 */
using UnityEngine;
using President.ViewModels;
using President.Models;

namespace President.App.MainStates.TitleStates {
  public class AdvancedLoginState : Base {

    protected RegistrationInfo m_registrationInfo;
    protected PanelBase m_panel;
    /// <summary>
    /// Views the shared info as LoginAccountInfo so OnOk can build the login request from it.
    /// </summary>
    LoginAccountInfo registrationInfo { get { return m_registrationInfo as LoginAccountInfo; } }
    public virtual bool isGoogleAccount { get { return false; } }

    protected override void EnterImpl() {
      m_registrationInfo = CreateRegistrationInfo();

      var viewModel = new AdvancedLoginViewModel(m_registrationInfo, isGoogleAccount);
      viewModel.OnRequestBack += Close;
      viewModel.OnRequestClose += Close;
      viewModel.OnOk += OnOk;
      viewModel.OnForgotPassword += OnForgotPassword;

      m_panel = panels.Show<PanelAdvancedLogin>("AdvancedLoginPanel", viewModel);
    }

    protected virtual RegistrationInfo CreateRegistrationInfo() {
      return new LoginAccountInfo();
    }

    void OnForgotPassword() {
      Enter<ForgotPasswordState>();
    }

    /// <summary>
    /// While the request runs, the panel is locked and the network wrapper is active. Invalid input
    /// shows the info's error detail and sends nothing.
    /// </summary>
    protected virtual void OnOk() {
      if (m_registrationInfo.IsValid()) {
        WithPanelLock(m_panel, WithNetwork(
          registrationInfo.CreateRequest(NetworkNative.getUniqueDeviceId()).Request(HandleLoginResponse)));
      }
      else {
        gameUI.ShowAlertDialog(m_registrationInfo.GetErrorDetail(), () => { });
      }
    }

    /// <summary>
    /// On success, the token from the X-BRAROVIK-BCITY-TOKEN response header and the response key
    /// are stored before any further call. The prefs flags are saved inside the dialog callback,
    /// before the fade-out and the state change.
    /// </summary>
    protected void HandleLoginResponse(Error error, AdvancedLoginResponse response, WWW www) {
      if (!error.hasError) {
        //認証
        Singleton<HttpManager>.Instance.StoreAuthInfo(www.responseHeaders["X-BRAROVIK-BCITY-TOKEN"], response.key);
        var playerPrefs = manager.manager.playerPrefsModel;
        SingletonBehaviour<Networking.ApiRequester>.Instance.cityRegion = playerPrefs.region;

        gameUI.ShowAlertDialog(GameString.GetString(Message.Common_msg.ACCOUNT_LOGIN_SUCCEEDED), delegate() {
          panels.Hide();

          playerPrefs.agreement = true;
          playerPrefs.preloadCityBundles = true;
          playerPrefs.Save();

          UnityUtils.InvokeAfterCoroutine(this, SingletonBehaviour<Fade>.Instance.Out(), delegate() {
            // Opening に遷移する
            Core.StateMachineExtensions.State<Main>(manager.manager).Enter<PseudoOpeningState>();
          });
        });
      }
      else {
        gameUI.ShowAlertDialog(error.message, () => { });
      }
    }

    void Close() {
      Enter<AdvancedLoginSelectState>();
    }

  }

}
