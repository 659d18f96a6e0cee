/*
 * Minimal login payload whose self is read from the payload and whose user is a copy stored by
 * SetLoginUser, so user reads null until that call.
 */
namespace President.Models
{
	public class OfficialCityLoginModel : LoginModel
	{
		protected UserModel m_user;

		[SerializableField ( "self", "街を所有しているユーザ" )]
		protected UserModel m_self;

		public override UserModel user { get { return m_user; } }

		public void SetLoginUser(UserModel user)
		{
			m_user = Duplicate( user );
		}

		public override UserModel self { get { return m_self; } }

		public override int compatibleVersion { get { return self.compatibleVersion; } }
	}
}
