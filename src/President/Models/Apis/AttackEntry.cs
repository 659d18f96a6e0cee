/*
 * Starts an attack by posting how many times the enemy town search has been retried; the reply
 * describes the target as a UserRelationshipModel.
 */
namespace President.Models.Apis
{
	/// <summary>
	/// 攻撃準備
	/// </summary>
	[Networking.EntryPoint( "/attack/entry" )]
	public class AttackEntry : Networking.Api<UserRelationshipModel>
	{
		#region member
		/// <summary>
		/// リトライ回数
		/// </summary>
		[Networking.PostParam( "retryCount", "敵の街探索をリトライした回数" )]
		protected int m_retryCount;
		#endregion	// member

		#region constructor
		/// <summary>
		/// 攻撃に向かう処理
		/// </summary>
		public AttackEntry(int retryCount)
		{
			m_retryCount = retryCount;
		}
		#endregion	// constructor
	}
}
