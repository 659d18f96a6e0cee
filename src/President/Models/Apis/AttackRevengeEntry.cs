/*
 * Uses the same attack entry endpoint as AttackEntry, but it posts a specific targetUserId in
 * place of a retry count. The reply is read as UserRelationshipModel.
 */
namespace President.Models.Apis
{
	/// <summary>
	/// 攻撃準備
	/// </summary>
	[Networking.EntryPoint( "/attack/entry" )]
	public class AttackRevengeEntry : Networking.Api<UserRelationshipModel>
	{
		#region member
		/// <summary>
		/// 対象のユーザーID
		/// </summary>
		[Networking.PostParam( "targetUserId", "飛ぶ先のユーザーID" )]
		protected int m_userId;
		#endregion	// member

		#region constructor
		/// <summary>
		/// 攻撃に向かう処理
		/// </summary>
		public AttackRevengeEntry(int userId)
		{
			m_userId = userId;
		}
		#endregion	// constructor
	}
}
