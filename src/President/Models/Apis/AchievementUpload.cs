/*
 * Posts achievement IDs to the achievement update endpoint and reads back the completed
 * achievements, each paired with its reward.
 */
using System.Collections.Generic;

namespace President.Models.Apis
{
	[Networking.EntryPoint("/achievement/update")]
	/// <summary>
	/// 達成した実績の報酬獲得
	/// </summary>
	public class AchievementUpload : Networking.Api<AchievementRequestModel>
	{
		#region member
		/// <summary>
		/// 実績ID
		/// </summary>
		[Networking.PostParam("achievementIds")]
		protected List<int> m_achievementId;
		
		#endregion	// member
		
		#region constructor
		
		/// <summary>
		/// The post parameter is a list, so the single ID is wrapped in a new one-element list.
		/// </summary>
		public AchievementUpload(int achievementId)
		{
			m_achievementId = new List<int> ();
			m_achievementId.Add (achievementId);
		}
		
		#endregion	// constructor
	}
	public class AchievementRequestModel{
		
		#region member
		/// <summary>
		/// Filled from the completedAchievements key of the reply and exposed through achievements.
		/// </summary>
		[SerializableField("completedAchievements")]
		protected List<AchievementReawrd> m_achievements;
		#endregion	// member
		
		#region properties
		public List<AchievementReawrd> achievements{get{return m_achievements;}}

		/// <summary>
		/// One reply entry that pairs an achievement id with the Reward granted for it.
		/// </summary>
		public class AchievementReawrd{
			#region menber
			[SerializableField("id")]
			
			public int id;
			[SerializableField("reward")]
			public Reward reward;
			#endregion	// member
		}
		#endregion	// properties
	}
}
