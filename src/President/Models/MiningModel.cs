using UnityEngine;
using System;
using President.Models.Defs;

namespace President.Models {
	/// <summary>
	/// マイニング情報のモデル
	/// </summary>
	public class MiningModel {
		/// <summary>
		/// マイニングのID
		/// </summary>
		[SerializableField("id")]
		protected Def<MiningDef>.Ref m_miningId;

		/// <summary>
		/// 深度
		/// </summary>
		[SerializableField("depth")]
		protected XorInt m_depth;

		/// <summary>
		/// フィーバーモードが終了する日時
		/// </summary>
		[SerializableField("feverEndAt")]
		protected DateTime m_endFeverAt;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public MiningModel() {

		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="def"></param>
		public MiningModel(MiningDef def) {
			m_miningId = def.Reference;
			// A new mining always starts at depth 0.
			m_depth = (XorInt)0;
		}

		/// <summary>
		/// マイニングのデータ
		/// </summary>
		public MiningDef mining {
			get {
				return m_miningId.Value;
			}
		}

		/// <summary>
		/// 深度
		/// </summary>
		public int depth {
			get {
				return m_depth;
			}
		}

		/// <summary>
		/// フィーバーが終了する日時
		/// </summary>
		public DateTime endFeverAt {
			get {
				return m_endFeverAt;
			}
		}

		/// <summary>
		/// 最後にマイニングを行った日時
		/// </summary>
		public DateTime lastMiningAt {
			get;
			private set;
		}

		/// <summary>
		/// フィーバーを開始する
		/// </summary>
		/// <param name="end">終了の日時</param>
		public void SetFever(DateTime end) {
			this.m_endFeverAt = end;
		}

		/// <summary>
		/// フィーバー効果が切れているかどうか
		/// </summary>
		public bool isExpired {
			get {
				// The end time is inclusive: at exactly endFeverAt the fever counts as expired. An
				// unset end (MinValue) is always expired.
				return TimeProvider.time >= m_endFeverAt;
			}
		}

		/// <summary>
		/// マイニングを行った日時を記録する
		/// </summary>
		public void SetMiningTime() {
			lastMiningAt = TimeProvider.time;
		}

		/// <summary>
		/// モデルのレベルを上げる
		/// </summary>
		/// <param name="value">増減値</param>
		/// <returns>レベルが上がってたらtrue</returns>
		public bool TryMiningLevelUp(int value) {
			MiningLevelDef before = MiningLevelDef.GetByDepth(this.mining, this.depth);
			// Value may be negative, and depth is not clamped.
			m_depth = (XorInt)((int)m_depth + value);
			MiningLevelDef now = MiningLevelDef.GetByDepth(this.mining, this.depth);

			// True only when the new depth falls in a greater level. Staying within a level or
			// going shallower gives false.
			return before < now;
		}

		/// <summary>
		/// 現在のレベルを取得する
		/// </summary>
		/// <returns></returns>
		public MiningLevelDef GetCurrentLevel() {
			return this.mining.GetLevel(this.depth);
		}

		/// <summary>
		/// 次の深度データを取得する
		/// </summary>
		/// <returns></returns>
		public MiningLevelDef GetNextLevel() {
			return this.GetCurrentLevel().GetNextLevel();
		}

		/// <summary>
		/// このグラフ内で潜っている深度
		/// </summary>
		public int currentLevelDepth {
			get {
				return this.GetCurrentLevel().GetCurrentLevelValue( this.depth );
			}
		}

		/// <summary>
		/// 次の階層に入るまでの深さ
		/// </summary>
		public int nextLevelDepth {
			get {
				// At the last level there is no next level, so the remaining distance is 0.
				return this.GetNextLevel() == null ? 0 : this.GetCurrentLevel().GetNextDistanceValue();
			}
		}

		/// <summary>
		/// 現在の深度の合計
		/// </summary>
		public int nextLevelTotalDepth {
			get {
				// At the last level this falls back to the current level's depth.
				return this.GetNextLevel() == null ? this.GetCurrentLevel().depth : this.GetNextLevel().depth;
			}
		}
	} // MiningModel
} // President.Models
