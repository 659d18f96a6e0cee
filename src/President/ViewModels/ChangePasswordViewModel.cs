/*
 * Adds a current-password field to the registration form. The constructor accepts only an
 * AccountChangePasswordInfo, so the as-cast in the handler finds that type.
 */
using President.Models;
using Message;

namespace President.ViewModels
{
	public class ChangePasswordViewModel : AdvancedRegistrationViewModel
	{
		public CommandWithArg OnInputCurrentPassword;

		public ChangePasswordViewModel(AccountChangePasswordInfo info) : base(info)
		{
			OnInputCurrentPassword += _OnInputCurrentPassword;
		}


		private void _OnInputCurrentPassword(object _input)
		{
			(m_info as AccountChangePasswordInfo).currentPassword = (string)_input;
		}
	}

}
