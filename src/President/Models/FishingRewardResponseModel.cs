using System.Collections.Generic;

namespace President.Models
{
	/// <summary>釣りAPI　報酬取得モデル</summary>
	public class FishingRewardResponseModel
	{
		/// <summary>報酬リスト</summary>
		[SerializableField("rewards")]
		protected List<Reward> m_rewards = null;

		/// <summary>報酬リスト</summary>
		public List<Reward> rewards { get { return m_rewards; } }

		/// <summary>イベントターゲットリスト</summary>
		[SerializableField("events")]
		protected List<TargetData> m_events = null;

		/// <summary>イベントターゲットリスト</summary>
		public List<TargetData> events { get { return m_events; } }
	}
}
