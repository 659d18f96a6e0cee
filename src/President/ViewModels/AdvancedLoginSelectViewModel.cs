/*
 * Exposes login method choices to a view as events, and passes FacebookController's
 * facebookEnabled through as FBEnabled.
 */
using President.Models;
using Message;

namespace President.ViewModels
{
	public class AdvancedLoginSelectViewModel : BasicViewModel
	{
		public event Command OnPresident;
		public event Command OnGoogle;
		public event Command OnFacebook;
		public event Command OnForgotPassword;

		public AdvancedLoginSelectViewModel() : base()
		{
		}

		public bool FBEnabled
		{
			get{ return FacebookController.facebookEnabled; }
		}
	}
	
}
