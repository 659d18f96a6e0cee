/*
 * Event panel action aimed at one user, who is stored as a user reference and looked up in the
 * current session each time userModel is read.
 */
namespace President.Models
{
	public class SingleUserCoinEventPanelAction : BasicEventPanelAction
	{
		public SingleUserCoinEventPanelAction() :base() { }
		
		protected SingleUserCoinEventPanelAction(EventPanel eventPanel, UserModel user) : base(eventPanel)
		{
			this.m_user = (Users.Ref)user;
		}

		[SerializableField("targetUserId")]
		protected Users.Ref m_user;
		public UserModel userModel { get { return this.m_user.GetValue(Session.current); } }
	}
}
