/*
 * Handles a forgotten password by mail. Once the entered account details are valid, it opens the
 * device's mail client with a mailto URL that pre-fills the support address, subject and a body
 * built from localized labels, the user's answers and device details.
 */
using UnityEngine;
using President.ViewModels;
using President.Models;

namespace President.App.MainStates.TitleStates {
  public class ForgotPasswordState : Base {

    ForgotAccountInfo m_registrationInfo;

    protected override void EnterImpl() {
      m_registrationInfo = new ForgotAccountInfo();

      var viewModel = new ForgotPasswordViewModel(m_registrationInfo);
      viewModel.OnRequestClose += Close;
      viewModel.OnRequestBack += Close;
      viewModel.OnOk += OnOk;

      panels.Show<PanelForgotPassword>("ForgotPasswordPanel", viewModel);
    }

    void OnOk() {
      if (m_registrationInfo.IsValid()) {
        LaunchMailer();
      }
      else {
        gameUI.ShowAlertDialog(m_registrationInfo.GetErrorDetail(), () => { });
      }
    }

    void LaunchMailer() {
      // When accountType is 1, the body gets the TYPE_EMAIL line plus the secret question and
      // answer sections. Any other type gets the TYPE_GOOGLE line and no secret sections.
      var isGmail = m_registrationInfo.accountType == 1;

      var to = GameString.GetString(Message.Common_msg.ACCOUNT_FORGOT_MAIL_ADDRESS);
      var subject = GameString.GetString(Message.Common_msg.ACCOUNT_FORGOT_MAIL_SUBJECT);
      var body = GameString.GetString(Message.Common_msg.ACCOUNT_FORGOT_MAIL_BODY_1) + "\n";
      if (isGmail) {
        body += GameString.GetString(Message.Common_msg.ACCOUNT_FORGOT_MAIL_TYPE_EMAIL) + "\n\n";
      }
      else {
        body += GameString.GetString(Message.Common_msg.ACCOUNT_FORGOT_MAIL_TYPE_GOOGLE) + "\n\n";
      }
      body += GameString.GetString(Message.Common_msg.ACCOUNT_FORGOT_MAIL_BODY_2) + "\n";
      body += m_registrationInfo.userName + "\n\n";
      body += GameString.GetString(Message.Common_msg.ACCOUNT_FORGOT_MAIL_BODY_3) + "\n";
      body += m_registrationInfo.rank + "\n\n";
      body += GameString.GetString(Message.Common_msg.ACCOUNT_FORGOT_MAIL_BODY_4) + "\n";
      body += m_registrationInfo.mail + "\n\n";
      if (isGmail) {
        body += GameString.GetString(Message.Common_msg.ACCOUNT_FORGOT_MAIL_BODY_5) + "\n";
        body += m_registrationInfo.secretQuestion + "\n\n";
        body += GameString.GetString(Message.Common_msg.ACCOUNT_FORGOT_MAIL_BODY_6) + "\n";
        body += m_registrationInfo.secretAnswer + "\n\n";
      }
      // The footer string is formatted with two arguments: the default user agent and the native
      // version name.
      body += "\n" + string.Format(GameString.GetString(Message.Common_msg.ACCOUNT_FORGOT_MAIL_FOOTER), Native.Instance.getDefaultUserAgent(), Native.Instance.getNativeVersionName());
      // The subject and body are escaped with EscapeDataString, so newlines, spaces and "&" cannot
      // break the query. The recipient is added as is.
      var mailer_url = "mailto:" + to + "?subject=" + System.Uri.EscapeDataString(subject) + "&body=" + System.Uri.EscapeDataString(body);

      Application.OpenURL(mailer_url);
    }

    void Close() {
      Enter<AdvancedLoginSelectState>();
    }

  }

}
