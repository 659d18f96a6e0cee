using System.Collections.Generic;
using System.Linq;
using President.Models;

namespace President.ViewModels
{
	/// <summary>
	/// The Google accounts of the device to pick one from; the picked account goes into the
	/// registration info by UpdateAccount.
	/// </summary>
	public abstract class GoogleAccountsViewModel : BasicViewModel
	{
		public Command OnOk;
		protected RegistrationInfo m_info;
		private List<GoogleAccountViewModel> m_accounts;

		protected GoogleAccountsViewModel(RegistrationInfo info)
		{
			m_info = info;
		}

		public IEnumerable<ViewModel> accounts
		{
			get
			{
				return m_accounts ?? (m_accounts = (Native.Instance.getGoogleAccounts() ?? new GoogleAccount[0])
					.Select(x => new GoogleAccountViewModel(x, this)).ToList());
			}
		}

		/// <summary>
		/// Picks the account of an account view model.
		/// </summary>
		public void OnSelectAccount(object arg)
		{
			var selected = arg as GoogleAccountViewModel;
			if (selected != null)
			{
				UpdateAccount(selected.account);
				SetDirty();
			}
		}

		/// <summary>
		/// The typed fields go into the registration info as typed.
		/// </summary>
		public void OnInputEmail(object mail)
		{
			m_info.mail = (string)mail;
		}

		public void OnInputPassword(object password)
		{
			m_info.password = (string)password;
		}

		public void OnInputPasswordConfirm(object password)
		{
			m_info.passwordConfirm = (string)password;
		}

		protected abstract void UpdateAccount(GoogleAccount account);
	}
}
