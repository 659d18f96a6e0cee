using System.Collections.Generic;

namespace President.Models.Apis
{
	/// <summary>
	/// アクティブスキルから獲得したアイテム一覧
	/// </summary>
	public class GetRandomRewardResponse
	{
		#region member
		/// <summary>
		/// 報酬一覧
		/// </summary>
		[SerializableField("reward")]
		public List<Reward> reward;
		#endregion	// member
	}
}
