/*
 * Requests for user settings. Three handle a parental password (set, reset and check), and all
 * three read a SuccessModel. Three post an enable flag for push, PvP push and in-app
 * notifications, and read Empty. The last two post no fields and set or reset the stopper. For the
 * password requests, the outcome is in SuccessModel.success, with reason beside it.
 */
using UnityEngine;
using President.Networking;

namespace President.Models.Apis.SetUp
{
	[EntryPoint("/user-settings/set-password")]
	public class SetParentalPassword : Api<SuccessModel>
	{
		[PostParam("password")]
		protected string m_password;
		
		[PostParam("confirmPassword")]
		protected string m_confirmPassword;
		
		public SetParentalPassword(string password, string confirmPassword)
		{
			m_password = password;
			m_confirmPassword = confirmPassword;
		}
	}
	
	/// <summary>
	/// Takes only the new password, with no confirmation field, unlike SetParentalPassword.
	/// </summary>
	[EntryPoint("/user-settings/reset-password")]
	public class ResetParentalPassword : Api<SuccessModel>
	{
		[PostParam("password")]
		protected string m_password;
		
		public ResetParentalPassword(string password)
		{
			m_password = password;
		}
	}

	/// <summary>
	/// Posts the entered password. The returned SuccessModel's success flag carries the result, and
	/// reason can describe a failure.
	/// </summary>
	[EntryPoint("/user-settings/check-password")]
	public class CheckParentalPassword : Api<SuccessModel>
	{
		[PostParam("password")]
		protected string m_password;
		
		public CheckParentalPassword(string password)
		{
			m_password = password;
		}
	}
	
	/// <summary>
	/// SetPush, SetPushPvp and SetInAppNotification share one shape, a single bool under enable,
	/// and differ only in path and class name.
	/// </summary>
	[EntryPoint("/user-settings/set-push")]
	public class SetPush : Api<Empty>
	{
        [PostParam("enable")]
        protected bool m_enable;

        public SetPush(bool enable)
        {
            m_enable = enable;
        }
	}

	[EntryPoint("/user-settings/set-push-pvp")]
	public class SetPushPvp : Api<Empty>
	{
		[PostParam("enable")]
		protected bool m_enable;

		public SetPushPvp(bool enable)
		{
			m_enable = enable;
		}
	}

    [EntryPoint("/user-settings/set-inapp-notification")]
    public class SetInAppNotification : Api<Empty>
    {
        [PostParam("enable")]
        protected bool m_enable;

        public SetInAppNotification(bool enable)
        {
            m_enable = enable;
        }
    }

	/// <summary>
	/// Declares no posted fields, so constructing it is the whole request. ResetStopper below has
	/// the same shape under the reset path.
	/// </summary>
	[EntryPoint("/user-settings/set-stopper")]
	public class SetStopper : Api<SuccessModel>
	{
	}
	
	[EntryPoint("/user-settings/reset-stopper")]
	public class ResetStopper : Api<SuccessModel>
	{
	}
}
