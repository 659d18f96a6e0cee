/*
 * Joins the channel of an enemy town by posting the target user's ID; the reply is read as None.
 */
namespace President.Models.Apis
{
	/// <summary>
	/// 敵の街にジョインする
	/// </summary>
	[Networking.EntryPoint( "/attack/join", "攻撃先の街チャネルにつなぐ" )]
	public class JoinAttack : Networking.Api<None>
	{
		#region member
		/// <summary>
		/// 対象ユーザーのID
		/// </summary>
		[Networking.PostParam( "userId", "飛ぶ先のユーザーID" )]
		protected int m_userId;
		#endregion	// member

		#region constructor
		/// <summary>
		/// 攻撃に向かう処理
		/// </summary>
		public JoinAttack(int userId)
		{
			m_userId = userId;
		}
		#endregion	// constructor
	}
}
