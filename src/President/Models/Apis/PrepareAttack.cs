/*
 * Binds an attack on the user whose ID is posted and reads the reply as MsgAttackSettingModel.
 */
namespace President.Models.Apis
{
	/// <summary>
	/// 攻撃準備
	/// </summary>
	[Networking.EntryPoint( "/attack/bind" )]
	public class PrepareAttack : Networking.Api<MsgAttackSettingModel>
	{
		#region member
		[Networking.PostParam( "userId" )]
		protected int m_userId;
		#endregion	// member

		#region constructor
		/// <summary>
		/// 攻撃に向かう処理
		/// </summary>
		public PrepareAttack()
		{
		}

		/// <summary>
		/// 攻撃に向かう処理
		/// </summary>
		public PrepareAttack(int userId)
		{
			// With the parameterless constructor, userId stays 0.
			m_userId = userId;
		}
		#endregion	// constructor
	}
}
