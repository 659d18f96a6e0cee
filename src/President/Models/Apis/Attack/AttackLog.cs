/*
 * Requests the attack log. The login flag tells the endpoint whether to return the login log or
 * the revenge log, and the reply is read as a list of AttackLogModel.
 */
using System.Collections.Generic;

namespace President.Models.Apis.Attack
{
	/// <summary>
	/// 攻撃リスト取得
	/// </summary>
	[Networking.EntryPoint( "/attack/log" )]
	public class AttackLog : Networking.Api<List<AttackLogModel>>
	{
		#region member
		/// <summary>
		/// ログインログかリベンジログか識別する
		/// </summary>
		[Networking.PostParam( "login" )]
		protected bool m_login;
		#endregion	// member
		#region constructor

		/// <summary>
		/// The flag is posted under login and can be read back through the login property.
		/// </summary>
		public AttackLog(bool isLogin)
		{
			this.m_login = isLogin;
		}

		#endregion	// constructor
		#region properties
		public bool login
		{
			get { return m_login; }
		}
		#endregion	// properties
	}
}
