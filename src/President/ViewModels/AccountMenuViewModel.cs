using Message;
using President.Models;

namespace President.ViewModels
{
	public class AccountMenuViewModel : BasicViewModel
	{
		private UserModel m_user;
		private SettingModel m_setting;

		public event Command OnChangeName;
		public event Command OnRegister;
		public event Command OnRegisterGoogle;
		public event Command OnRegisterFacebook;
		public event Command OnChangePassword;
		public event Command OnChangeQuestion;
		public event Command OnAdvancedLogin;

		public AccountMenuViewModel(UserModel userModel, SettingModel settingModel)
		{
			m_user = userModel;
			m_setting = settingModel;
		}

		public bool FBEnabled
		{
			get { return !Session.current.disableFb.login; }
		}

		public int userId
		{
			get { return m_user.id; }
		}

		public bool isRegistered
		{
			get { return m_setting.accountType != AccountType.GUEST; }
		}

		public bool isGoogle
		{
			get { return m_setting.accountType == AccountType.GOOGLE; }
		}

		public bool isFacebook
		{
			get { return m_setting.accountType == AccountType.FACEBOOK; }
		}

		public bool isGoogleOrFacebook
		{
			get { return m_setting.accountType == AccountType.FACEBOOK || m_setting.accountType == AccountType.GOOGLE; }
		}

		public bool isAndroid
		{

			get
			{
#if UNITY_IPHONE &&! UNITY_EDITOR
				return false;
#else
				return true;
#endif
			}
		}

		public string title
		{

			get
			{
				if (m_setting.accountType == AccountType.GUEST) {
					return GameString.GetString(Common_msg.ACCOUNT_MENU_TITLE);
				} else {
					return GameString.GetString(Common_msg.ACCOUNT_MENU_TITLE_REGISTERED);
				}
			}
		}

		public string registeredEmail
		{
			get
			{
				return m_setting.email ?? string.Empty;
			}
		}

		public string registeredMessage
		{
			get
			{
				string message = string.Empty;
				switch (m_setting.accountType) {
				case AccountType.GOOGLE:
					message = GameString.GetString(Common_msg.ACCOUNT_MENU_REGISTERED_GOOGLE);
					break;
				case AccountType.FACEBOOK:
					message = GameString.GetString(Common_msg.ACCOUNT_MENU_REGISTERED_FACEBOOK);
					break;
				default:
					message = GameString.GetString(Common_msg.ACCOUNT_MENU_REGISTERED);
					break;
				}

				return message;
			}
		}
	}
}
