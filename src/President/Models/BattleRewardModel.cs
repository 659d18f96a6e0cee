/*
 * Describes a ranking reward with rank, order, the Reward itself and an optional rate and extra
 * amount from personal results; CreateDummy builds a coin reward for the PvP tutorial.
 */
using UnityEngine;
using President.Models.Defs;

namespace President.Models {
	/// <summary>
	/// ランキング報酬のモデルです。
	/// </summary>
	public class BattleRewardModel : ModelBase {
		public static BattleRewardModel CreateDummy() {
			var battleRewardModel = new BattleRewardModel ();
			var tutorialReward = new CoinReward ();
			tutorialReward.value = ConstantsDef.Instance.finishPvPTutorialRewardCoin;
			// The reward is written to the private field directly, since the reward property has
			// no setter.
			battleRewardModel.m_reward = tutorialReward;
			// 160%ぶんだけ獲得できます
			battleRewardModel.rate = 160;
			// extraValue is the reward scaled by rate percent in integer arithmetic; a 500 coin
			// reward with rate 160 gives 500 * 160 / 100 = 800, and the division drops any
			// remainder.
			battleRewardModel.extraValue = ( int )tutorialReward.value * ( int )battleRewardModel.rate / 100;
			return battleRewardModel;
		}

		/// <summary>
		/// 順位です。
		/// </summary>
		[SerializableField("rank")]
		private int m_rank;
		/// <summary>
		/// 順位です。
		/// </summary>
		[SerializableField("order")]
		private int m_order;

		/// <summary>
		/// 報酬です。
		/// </summary>
		[SerializableField("reward")]
		Reward m_reward;

		// 7%ボーナスやら30%ぶんもらえたりするための数字情報
		[SerializableField("extraValue", "個人成績反映後の値")]
		[Optional]public XorInt extraValue;
		[SerializableField("rate", "個人成績による追加報酬割合")]
		[Optional]public XorInt rate;

		/// <summary>
		/// コンストラクタです。
		/// </summary>
		public BattleRewardModel() {
		}

		/// <summary>
		/// 順位を取得します。
		/// </summary>
		public int rank {
			get { return m_rank; }
		}

		/// <summary>
		/// 順位を取得します。
		/// </summary>
		public int order {
			get { return m_order; }
		}

		/// <summary>
		/// 報酬を取得します。
		/// </summary>
		public Reward reward {
			get { return m_reward; }
		}
	}
}
