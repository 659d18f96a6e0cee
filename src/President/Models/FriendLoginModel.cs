/*
 * Login payload that keeps two users apart: self is read from the payload, while user is a copy of
 * a given UserModel stored by SetLoginUser. It adds visitors and two optional flags, and takes
 * scenes from the application's current login user model rather than from this payload.
 */
using System.Collections.Generic;
using President.Models.Defs;

namespace President.Models
{
	public class FriendLoginModel : LoginModel
	{
		/// <summary>
		/// Not serialized, so user reads null until SetLoginUser has been called.
		/// </summary>
		protected UserModel m_user;

		[SerializableField ( "self", "街を所有しているユーザ" )]
		protected UserModel m_self;

		[SerializableField ( "visitors" )]
		protected List< VisitorModel > m_visitors;

		[Optional]
		[SerializableField ( "isFollowed", "自分からみて訪問先のユーザーをフォローしてるかどうか" )]
		/// <summary>
		/// 自分からみて訪問先のユーザーをフォローしてるかどうか( true : フォローしてる false : してない )
		/// </summary>
		public bool m_isFollowed;

		
		[Optional]
		[SerializableField ( "isBuildingBoost", "時短可能" )]
		protected bool m_isBuildingBoost = false;

		public override UserModel user { get { return m_user; } }

		public void SetLoginUser(UserModel user)
		{
			m_user = Duplicate( user );
		}

		public override UserModel self { get { return m_self; } }

		public List< VisitorModel > visitors { get { return m_visitors; } }

		public bool isFollowed { get { return m_isFollowed; } }

		public bool isBuildingBoost { get { return m_isBuildingBoost; } }

		public override List< Def< SceneDef >.Ref > scenes { get { return App.Main.Instance.loginUserModel.scenes; } }
		public override int compatibleVersion { get { return self.compatibleVersion; } }
	}
}
