/*
 * Stores the Google account picked from the inherited account list into the registration info,
 * cast as RegisterGoogleAccountInfo.
 */
using President.Models;
using Message;

namespace President.ViewModels
{
    public class AdvancedGoogleRegistrationViewModel : GoogleAccountsViewModel
    {
        public AdvancedGoogleRegistrationViewModel(RegistrationInfo info)
            : base(info)
        {
        }

        protected override void UpdateAccount(GoogleAccount account)
        {
            RegisterGoogleAccountInfo rago = m_info as RegisterGoogleAccountInfo;
            rago.account = account;
        }
    }
}
