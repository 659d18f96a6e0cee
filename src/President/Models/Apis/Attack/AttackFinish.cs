/*
 * Reports the end of an attack: the attack ID, the destroyable and destroyed building counts, and
 * whether the head office fell are posted together, and the reply is read as AttackFinishModel.
 */
namespace President.Models.Apis.Attack
{
	/// <summary>
	/// 攻撃終了
	/// </summary>
	[Networking.EntryPoint( "/attack/result" )]
	public class AttackFinish : Networking.Api<AttackFinishModel>
	{
		#region member
		/// <summary>
		/// 攻撃先のID
		/// </summary>
		[Networking.PostParam( "userAttackId" )]
		private int m_userAttackId;
		/// <summary>
		/// 破壊可能な建物数最大値
		/// </summary>
		[Networking.PostParam( "maxBuildingNum" )]
		private int m_maxBuildingNum;
		/// <summary>
		/// 破壊した建物数
		/// </summary>
		[Networking.PostParam( "attackBuildingNum" )]
		private int m_attackBuildingNum;
		/// <summary>
		/// 本社を破壊した場合は 1 になる
		/// </summary>
		[Networking.PostParam( "headOffice" )]
		private int m_destroyedHeadOffice = 0;
		#endregion	// member

		#region constructor
		
		public AttackFinish(int userAttackId, int maxBuildingNum, int attackBuildingNum, bool destroyedHeadOffice)
		{
			m_userAttackId = userAttackId;
			m_maxBuildingNum = maxBuildingNum;
			m_attackBuildingNum = attackBuildingNum;
			// headOffice is posted as an integer: true becomes 1 and false becomes 0.
			m_destroyedHeadOffice = destroyedHeadOffice ? 1 : 0;
		}

		#endregion	// constructor
	}
}
