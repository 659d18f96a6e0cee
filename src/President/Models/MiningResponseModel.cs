/*
 * Response to a mining action: rewards, event targets, optional owner rewards, translated names of
 * the digging and reward sounds, the depth reached and whether the critical effect applied. Sound
 * names are stored as TranslateModel and depth as XorInt, converted to string and int when read.
 */
using System.Collections.Generic;

namespace President.Models
{
	public class MiningResponseModel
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

		/// <summary>
		/// Optional and initialized to null, so ownerRewards can be null when the other lists are
		/// present.
		/// </summary>
		[Optional]
		[SerializableField("ownerRewards")]
		protected List<Reward> m_ownerRewards = null;

		/// <summary>オーナー報酬リスト</summary>
		public List<Reward> ownerRewards { get { return m_ownerRewards; } }

		[SerializableField("digSoundName")]
		protected TranslateModel m_digSoundName = null;

		/// <summary>掘っている音声データ名</summary>
		public string digSoundName { get { return m_digSoundName; } }

		[SerializableField("rewardSoundName")]
		protected TranslateModel m_rewardSoundName = null;

		/// <summary>報酬獲得の音声データ名</summary>
		public string rewardSoundName { get { return m_rewardSoundName; } }

		[SerializableField("depth")]
		protected XorInt m_depth = null;

		/// <summary>深さ</summary>
		public int depth { get { return m_depth; } }

		[SerializableField("critical")]
		[TemporaryOptional]
		protected bool m_critical;

		/// <summary>クリティカル効果</summary>
		public bool critical { get { return m_critical; } }
	}
}
