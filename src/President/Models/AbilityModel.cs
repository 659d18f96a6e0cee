/*
 * Defines the timed abilities that can be attached to a building, all built on TimerModel with a
 * start time, a completion time and a hash. Each concrete ability is tagged with an AbilityTypes
 * value through SubClass, paired with the SuperClass attribute on the base that names a string
 * "type" field. Repairable abilities (fire and the two monster damage kinds) have no natural end,
 * while the attacker-related abilities mark breakdowns and track spawning or defense state. The
 * extension methods at the end inspect a building's ability list by runtime type to decide whether
 * it needs restoring or repair, what a repair costs and how fast coins are collected.
 */
using UnityEngine;
using System;
using System.Linq;
using President.Models.Defs;

namespace President.Models
{
    [SuperClass(typeof(AbilityTypes), "type", SuperClassAttribute.Type.STRING)]
	public class BuildingAbilityModel : TimerModel
    {
		public BuildingAbilityModel() {}
		public BuildingAbilityModel(DateTime start, DateTime complete, string hash) : base(start, complete, hash) {}

		/// <summary>
		/// アビリティ削除時に呼ばれる処理です。
		/// </summary>
		/// <param name="user">建物をもつユーザー</param>
		/// <param name="building">影響を受ける建物</param>
		public virtual void DeleteInvoke (UserModel user, BuildingModel building) {
		}
    }

	[SubClass(AbilityTypes.NONE)]
	public class NoneAbilityModel : BuildingAbilityModel
	{
	}

	/// <summary>
	/// Adds no members of its own; it only sits between BuildingAbilityModel and
	/// RepairableAbilityModel, so a type check against it also matches every repairable ability.
	/// </summary>
	public class NotAvailableBuildingAbilityModel : BuildingAbilityModel {
		public NotAvailableBuildingAbilityModel() {
		}
		public NotAvailableBuildingAbilityModel(DateTime start, DateTime complete, string hash) : base(start, complete, hash) {}
	}

	public class RepairableAbilityModel : NotAvailableBuildingAbilityModel {
		public RepairableAbilityModel() {}
		/// <summary>
		/// The completion time handed to the base is DateTimeUtil.Never, so a repairable ability
		/// does not expire by itself.
		/// </summary>
		public RepairableAbilityModel(DateTime start, string hash) : base(start, DateTimeUtil.Never, hash) {}

		/// <summary>
		/// Overrides the stored value so completedAt always reads as Never, even if the underlying
		/// field holds another time.
		/// </summary>
		public override DateTime completedAt {
			get {
				return DateTimeUtil.Never;
			}
		}
	}

	/// <summary>
	/// The coefficient held here is what CollectCoinSpeed returns for a building while this ability
	/// is in its list.
	/// </summary>
	[SubClass(AbilityTypes.HIGH_SPEED_COLLECT_COIN)]
	/// <summary>
	/// 一定時間、ゴールドの回収速度が加速するアビリティクラスです。
	/// </summary>
	public class HighSpeedCollectAbilityModel : BuildingAbilityModel {
		/// <summary>
		/// 速度の係数
		/// </summary>
		[SerializableField("coefficient", "係数")]protected XorFloat m_coefficient;

		public HighSpeedCollectAbilityModel() {
		}
		public HighSpeedCollectAbilityModel(DateTime start, DateTime complete, string hash, float coefficient) : base(start, complete, hash) {
			m_coefficient = coefficient;
		}

		/// <summary>
		/// 速度の係数
		/// </summary>
		public float coefficient {
			get {
				return m_coefficient;
			}
		}
		/// <summary>
		/// On deletion the coefficient is put back to 1, the same neutral speed CollectCoinSpeed
		/// returns when no such ability exists, so anything still holding this instance stops
		/// seeing a boost.
		/// </summary>
		public override void DeleteInvoke (UserModel user, BuildingModel building) {
			m_coefficient = 1;
		}
	}

	[SubClass(AbilityTypes.FIRE)]
	public class FireBuildingAbilityModel : RepairableAbilityModel {
		public FireBuildingAbilityModel() {}
		public FireBuildingAbilityModel(DateTime start, string hash) : base(start, hash) {}
	}

	[SubClass(AbilityTypes.MONSTER_BROKEN)]
	public class MonsterBrokenBuildingAbilityModel : RepairableAbilityModel {
		public MonsterBrokenBuildingAbilityModel() {}
		public MonsterBrokenBuildingAbilityModel(DateTime start, string hash) : base(start, hash) {}
	}

	[SubClass(AbilityTypes.MONSTER_HALF_BROKEN)]
	public class MonsterHalfBrokenBuildingAbilityModel : RepairableAbilityModel {
		public MonsterHalfBrokenBuildingAbilityModel() {}
		public MonsterHalfBrokenBuildingAbilityModel(DateTime start, string hash) : base(start, hash) {}
	}

	[SubClass(AbilityTypes.AUTO_COLLECT_OTHER)]
	public class AutoCollectOtherBuildingAbilityModel : BuildingAbilityModel {
		public AutoCollectOtherBuildingAbilityModel() {}
		public AutoCollectOtherBuildingAbilityModel(DateTime start, DateTime finish, string hash) : base(start, finish, hash) {}

		/// <summary>
		/// Moves an existing ability to a new time window in place by overwriting the TimerModel
		/// start and completion fields, instead of replacing the object in the building's list.
		/// </summary>
		public void UpdateStatus (DateTime start, DateTime finish) {
			m_startedAt   = start;
			m_completedAt = finish;
		}
	}
    
	/// <summary>
	/// Adds nothing itself; BrokenBuildingAbilityModel derives from it, and that subclass is what
	/// IsBreakdown and IsBrokenRestore look for.
	/// </summary>
	public class AttackerBuildingAbilityModel : BuildingAbilityModel {
		public AttackerBuildingAbilityModel() {}
		public AttackerBuildingAbilityModel(DateTime start, DateTime complete, string hash) : base(start, complete, hash) {}
	}
    
    [SubClass(AbilityTypes.BROKEN)]
	public class BrokenBuildingAbilityModel : AttackerBuildingAbilityModel {
		public BrokenBuildingAbilityModel() {}
		public BrokenBuildingAbilityModel(DateTime start, DateTime end, string hash) : base(start, end, hash) {}
	}
    
	[SubClass(AbilityTypes.GENERATE_ATTACKER)]
	public class GenerateAttackerAbilityModel : AttackerBuildingAbilityModel {
		public GenerateAttackerAbilityModel() {}
		public GenerateAttackerAbilityModel(DateTime start, DateTime finish, string hash) : base(start, finish, hash) {}

		/// <summary>
		/// 生成したアタッカーの数を取得または設定します。
		/// </summary>
		[TemporaryOptional][SerializableField("generateAttackerCount", "生成したアタッカー数")]
		private int m_generateAttackerCount;
		public int generateAttackerCount {
			get {
				return m_generateAttackerCount;
			}
			set {
				m_generateAttackerCount = value;
			}
		}

		/// <summary>
		/// 発生時刻を取得または設定します。
		/// </summary>
		[SerializableField("lastGenerateAt", "最後にアタッカーを生成した時刻")]
		[TemporaryOptional]
		private DateTime m_lastGenerateAt = DateTime.MinValue;
		/// <summary>
		/// Starts at DateTime.MinValue until a caller sets it, which compares earlier than any real
		/// generation time.
		/// </summary>
		public DateTime lastGenerateAt {
			get {
				return m_lastGenerateAt;
			}
			set {
				m_lastGenerateAt = value;
			}
		}
	}

	[SubClass(AbilityTypes.DEFENSE_BUILDING)]
	public class DefenseBuildingAbilityModel : AttackerBuildingAbilityModel {
		public DefenseBuildingAbilityModel() {}
		public DefenseBuildingAbilityModel(DateTime start, DateTime finish, string hash) : base(start, finish, hash) {}


		/// <summary>
		/// 生成したディフェンダーの数を取得または設定します。
		/// </summary>
		[SerializableField("createDefenderCount", "生成したディフェンダー数"), TemporaryOptional]
		private int m_createDefenderCount;
		public int createDefenderCount {
			get {
				return m_createDefenderCount;
			}
			set {
				m_createDefenderCount = value;
			}
		}


		/// <summary>
		/// アタックアクションを実行した時刻を取得または設定します。
		/// </summary>
		[SerializableField("lastDefenseActionAt", "最後に防衛アクションを実行した時刻"), TemporaryOptional]
		private DateTime m_lastDefenseActionAt = DateTime.MinValue;
		/// <summary>
		/// Also starts at DateTime.MinValue, so comparisons treat a building that has never acted
		/// as having acted long ago.
		/// </summary>
		public DateTime lastDefenseActionAt {
			get {
				return m_lastDefenseActionAt;
			}
			set {
				m_lastDefenseActionAt = value;
			}
		}

		/// <summary>
		/// 攻撃に対する通報を行ったかどうかを取得まはた設定します。
		/// </summary>
		[SerializableField("reported", "通報されたか"), TemporaryOptional]
		private bool m_reported;
		public bool reported {
			get {
				return m_reported;
			}
			set {
				m_reported = value;
			}
		}
	}

	public static class BuildingAbilityExtensions {
		/// <summary>
		/// Only the def's isSpecial flag decides this; the building's abilities are not consulted.
		/// </summary>
		public static bool PossibleBroken (this BuildingModel building) {
			return building.def.isSpecial;
		}

		/// <summary>
		/// ビルを再生する必要があるかを取得します。
		/// 被爆状態、修理可能状態の場合に再生する必要があると判首ます。
		/// </summary>
		/// <returns>修復する必要があるか</returns>
		public static bool IsBrokenRestore (this BuildingModel building, bool ignoreBreakdown = false) {
			// Returns true on the first ability that is repairable or, unless ignoreBreakdown is
			// set, a BrokenBuildingAbilityModel; a null list or no match gives false. Example: a
			// building holding only a broken ability yields true by default and false with
			// ignoreBreakdown true.
			if (building.abilities != null) {
				foreach (var ability in building.abilities) {
					if ((ability as RepairableAbilityModel) != null ||
					    ((ability as BrokenBuildingAbilityModel) != null && !ignoreBreakdown)) {
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// 建物がアタッカーに攻撃されて故障しているかを取得します。
		/// </summary>
		/// <returns>故障しているか</returns>
		/// <param name="building">Building.</param>
		public static bool IsBreakdown (this BuildingModel building) {
			// Looks only for BrokenBuildingAbilityModel; repairable abilities do not count here,
			// which is the difference from IsBrokenRestore.
			if (building.abilities != null) {
				foreach (var ability in building.abilities) {
					if ((ability as BrokenBuildingAbilityModel) != null) {
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// 建物が被爆状態をを取得します。
		/// </summary>
		/// <returns>被爆状態か</returns>
		/// <param name="building">建物</param>
		public static bool IsRepairable (this BuildingModel building) {
			// A null ability list counts as not repairable rather than throwing.
			return building.abilities != null && building.abilities.OfType<RepairableAbilityModel> ().Any ();
		}

		/// <summary>
		/// 修理価格を取得します。
		/// </summary>
		/// <returns>修理価格</returns>
		/// <param name="building">建物</param>
		public static PriceModel RepairPrice (this BuildingModel building) {
			// Non-repairable buildings get null rather than a zero price, so callers must check
			// for null.
			if (!building.IsRepairable ()) {
				return null;
			}

			int coin = building.buildingParam.repairCoin;

			// Only the first PriceModel argument is filled, from the building's repairCoin; the
			// other two are zero.
			return new PriceModel (coin, 0, 0);
		}

		/// <summary>
		/// 建物から回収できるゴールドの速度係数を取得します。
		/// </summary>
		/// <returns>速度</returns>
		public static float CollectCoinSpeed (this BuildingModel building) {
			if (building.abilities != null) {
				// If several high-speed abilities are present, only the first in list order
				// decides the speed.
				var highSpeedCollectAbility = building.abilities.OfType<HighSpeedCollectAbilityModel> ().FirstOrDefault ();
				if (highSpeedCollectAbility != null) {
					return highSpeedCollectAbility.coefficient;
				}
			}

			// 1.0 is the neutral multiplier used when the list is null or holds no high-speed
			// ability.
			return 1.0f;
		}
	}
}
