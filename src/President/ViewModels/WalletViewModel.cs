/*
 * Exposes a user's coin, gold and battle point totals, read from the user model on every access.
 */
using President.Models;

namespace President.ViewModels
{
	public class WalletViewModel : BasicViewModel
	{
		private UserModel m_user;

		/// <summary>
		/// Creates a wallet with no parent.
		/// </summary>
		public WalletViewModel(UserModel user)
			: this(user, null)
		{
		}

		public WalletViewModel(UserModel user, ViewModel parent)
			: base(parent)
		{
			m_user = user;
		}

	    public int coin {  get { return m_user.coin; } }
	    public int gold {  get { return m_user.gold; } }
        public int battlePoint { get { return m_user.battlePoint; } }
	}
}
