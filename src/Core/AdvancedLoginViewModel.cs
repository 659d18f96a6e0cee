/*
 * Lets views choose a Google account and login options. GoogleAccountViewModel wraps one account
 * and shows its name as the email. AdvancedLoginViewModel overrides UpdateAccount from
 * GoogleAccountsViewModel so that the chosen account is written back into the registration info.
 */
using President.Models;
using Message;
using President.ViewModels;


namespace Core
{
    internal class GoogleAccountViewModel : ViewModel
    {
        public GoogleAccountViewModel(GoogleAccount account, ViewModel parent)
            : base(parent)
        {
            this.account = account;
        }

        public GoogleAccount account { get; private set; }

        public string email
        {
            get { return account.name; }
        }
    }
}

namespace President.ViewModels
{
    public class AdvancedLoginViewModel : GoogleAccountsViewModel
    {
        public Command OnForgotPassword;

        public AdvancedLoginViewModel(RegistrationInfo info, bool isGoogleAccount)
            : base(info)
        {
            this.isGoogleAccount = isGoogleAccount;
        }

        public bool isGoogleAccount { get; private set; }

        public bool isAndroid
        {
            get
            {
                return Native.isAndroid;
            }
        }

        protected override void UpdateAccount(GoogleAccount account)
        {
            // When the info is not a GoogleLoginAccountInfo, the as-cast yields null and the
            // chosen account is not stored.
            GoogleLoginAccountInfo gao = m_info as GoogleLoginAccountInfo;

            if (gao != null)
            {
                gao.account = account;
            }
        }
    }
}
