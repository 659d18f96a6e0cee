/*
 * Models an active happening. The concrete subclass is chosen by the serialized happeningType
 * string. The definition, rewards, attack value and start time are stored, while hp is computed on
 * demand: stored status hp minus damage that builds up with time. Mutable per-instance state lives
 * in a HappeningStatus. Update and Damage change that status, and the building subclass also emits
 * an event on damage. Range grows one step per Grow call, and GetGrowAt predicts when the next
 * step is due from the accumulated growth time and a duration scaled by the building's area.
 */
using System.Linq;
using System.Collections.Generic;
using System;
using UnityEngine;
using Rand = UnityEngine.Random;
using Core;
using President.Models.Skills;
using President.Models.Defs;

namespace President.Models {

[SuperClass(typeof(HappeningTargetType), "happeningType", SuperClassAttribute.Type.STRING)]
public abstract class HappeningModel : ILockable, IDeserializationHandler, IHasHash, IComparable<HappeningModel> {
	[SerializableField("happeningParamId", "ハプニング")]
	protected Def<HappeningParamDef>.Ref m_param;
	public HappeningParamDef param {
		get{ return m_param.Value; }
	}

	[SerializableField("userHappeningId", "ハプニング特定するID")]
	protected XorInt m_userHappeningId;
	/// <summary>
	/// The hash is just the user happening id as a string.
	/// </summary>
	public string hash { get { return m_userHappeningId.ToString (); } }
	public int userHappeningId { 
		get{ return (int)m_userHappeningId;}
	}

	public HappeningModel() {
	}

	public HappeningModel(HappeningParamDef paramRef, DateTime startedAt, int userHappeningId, List<Reward> rewards, FriendReward friendReward) {
		m_param = paramRef.Reference;
		m_userHappeningId = userHappeningId;
		m_startedAt = startedAt;
		m_rewards = rewards;
		m_friendrewards = friendReward;
	}

	/// <summary>
	/// Its visitorRewards are the tap-count thresholds that AddTapCountAndGetWewards pays out.
	/// </summary>
	public class FriendReward {
		[SerializableField("baseReward", "成功時の報酬")]
		[TemporaryOptional]
		protected Reward m_baseReward;
		public Reward baseReward {
			get{ return m_baseReward; }
		}

		[SerializableField("visitorRewards")]
		[TemporaryOptional]
		protected List<VisitorRewardModel> m_visitorRewards = new List<VisitorRewardModel>();
		public List<VisitorRewardModel> visitorRewards {
			get{ return m_visitorRewards; }
		}
	}

	public class VisitorRewardModel {
		[SerializableField("count")]
		protected XorInt m_count;
		public int count {
			get{ return (int)m_count; }
		}

		[SerializableField("reward")]
		protected Reward m_reward;
		public Reward reward {
			get{ return m_reward; }
		}
	}
		
	[SerializableField("randSeed", "ランダム用のシード")]
	protected XorInt m_randSeed;
	public int randSeed {
		get { return (int)m_randSeed; }
	}

	[TemporaryOptional]
	[SerializableField("rewards", "成功時の報酬(直接付与)")]
	protected List<Reward> m_rewards = new List<Reward>();
	public List<Reward> rewards { get { return m_rewards; } }

	[TemporaryOptional]
	[SerializableField("leavePenaltyDp", "放置によって失うDPの係数")]
	protected float m_leavePenaltyDp;
	public float leavePenaltyDp {
		get {return m_leavePenaltyDp;}
	}

	[SerializableField("failPenaltyDp", "失敗時に失うDP")]
	[TemporaryOptional]
	protected float m_failPenaltyDp;
	public float failPenaltyDp {
		get {return m_failPenaltyDp;}
	}

	[SerializableField("attackValue", "建物から受けている攻撃力")]
	protected XorInt m_attackValue;
	public int attackValue {
		get {return (int)m_attackValue;}
	}

	[SerializableField("startedAt", "ハプニング発生時間")]
	protected DateTime m_startedAt;
	public DateTime startedAt {
		get { return m_startedAt; }
	}

	public int GetLeavePenalty() {
		// The penalty is leavePenaltyDp per second since start, rounded. For example, 0.5 × 90 s
		// gives 45.
		return Mathf.RoundToInt (leavePenaltyDp * (float)(TimeProvider.time - startedAt).TotalSeconds);
	}

	public int GetFailPenalty() {
		// The leave penalty plus failPenaltyDp, truncated toward zero. For example, 45 + 2.7 gives
		// 47.
		return (int)((float)GetLeavePenalty () + failPenaltyDp);
	}

	public HappeningType type { get { return def.type; } }
	public HappeningDef def { get { return param.happeningDef; } }
	public abstract BuildingModel building { get ; }

	public Color color {
		get {
			if (def.type == HappeningType.FIRE) {
				// For fire, the colour fades toward black as elapsed time over the unscaled param
				// duration rises. The rate is not clamped, so it can pass 1. For example, white at
				// rate 0.5 becomes 0.5 grey, and halving makes it 0.25, with alpha forced to 1.
				float rate = (float)(GetTimeElapsed().TotalSeconds / param.duration.TotalSeconds);
				Color color = (def.color * (1f - rate)) + (Color.black * rate);
				color /= 2f;
				color.a = 1f;
				return color;
			} else {
				return def.color;
			}
		}
	}

	/// <summary>
	/// Can go below zero once the time-based damage exceeds the stored hp.
	/// </summary>
	public int hp { get { return (int)happeningStatus.hp - GetCurrentDamage ();}}

	public DateTime lastUpdatedAt {
		// Falls back to startedAt whenever DateTimeUtil.IsValid rejects the stored time.
		get { return DateTimeUtil.IsValid (happeningStatus.lastUpdatedAt) ? happeningStatus.lastUpdatedAt : startedAt; }
	}

	[SerializableField("friendReward", "成功時の報酬")]
	[TemporaryOptional]
	protected FriendReward m_friendrewards = new FriendReward();
	public FriendReward friendrewards {
		get{ return m_friendrewards; }
	}

	XorInt m_totalTapCount = 0;
	public int totalTapCount {
		get{ return (int)m_totalTapCount; }
	}
	/// <summary>
	/// Pays every visitor reward whose threshold lies in the range from the old total (exclusive)
	/// to old total plus count (inclusive). For example, a total of 3 and 4 taps against thresholds
	/// 5, 7 and 8 pays 5 and 7, and the total becomes 7. The running total has no serialized field,
	/// so it starts at zero for each instance.
	/// </summary>
	public List<Reward> AddTapCountAndGetWewards(int count) {
		var rewards = m_friendrewards.visitorRewards
			.Where (r => ((int)m_totalTapCount) < r.count && r.count <= ((int)m_totalTapCount) + count)
			.Select (r => r.reward)
			.ToList ();
		m_totalTapCount = (int)m_totalTapCount + count;
		return rewards;
	}

	public bool supported {
		// This depends only on a nonzero attackValue, unlike isSupported, which reads the status
		// flag.
		get { return attackValue != 0; }
	}

	public bool completed { get; set; }

	public bool isSupported {
		get { return happeningStatus.isSupported; }
	}

	public StaffDef supportStaff {
		get { return happeningStatus.supportStaff; }
	}

	/// <summary>
	/// BuildingHappeningModel overrides this with its serialized status field. NoneHappeningModel
	/// keeps the base auto-property.
	/// </summary>
	protected virtual HappeningStatus happeningStatus { get; set; }

	public Locker locker {
		get { return m_locker; }
	}
	Locker m_locker = new Locker();

	public float currentHpPercentage {
		// For example, hp 30 against a param hp of 120 gives 25.
		get { return (float)hp / (float)param.hp * 100f; }
	}

	public bool isCompletable {
		get { return hp <= 0 && !completed;}
	}

	System.TimeSpan duration { get {
			// The param duration is multiplied by the number of area cells the building covers, so
			// larger buildings grow more slowly.
			return param.duration.Mul ((double)BuildingGeometryExtensions.GetArea (building).Count);
		}}

	public float GetGrowingSpeed() {
		// Growth stops as soon as any attack value is applied.
		return supported ? 0f : 1f;
	}

	public TimeSpan GetTimeElapsed() {
		return TimeProvider.time - startedAt;
	}

	public TimeSpan GetTimeElapsedForGrowing() {
		// The stored growth time plus the time since the last update, weighted by the growing
		// speed (0 or 1).
		return happeningStatus.timeElapsedForGrowing + ((TimeProvider.time - lastUpdatedAt).Mul ((double)GetGrowingSpeed ()));
	}

	/** このハプニングを解決できるすべての施設
	 */
	public IEnumerable<BuildingDef> GetRescuers() {
		return Def<BuildingDef>.GetAll ()
			.Where (x => x.activeSkill is HappeningBuildingActiveSkill)
			.Where (x => (x.activeSkill as HappeningBuildingActiveSkill).skillParam.happeningTypes.Contains (type));
	}

	/// <summary>
	/// Resetting lastUpdatedAt restarts GetAttackCount from zero. Damage runs last, so in the
	/// building subclass the event fires after every status field is updated.
	/// </summary>
	public void Update(RescueHappeningAction.HappeningResuceSendData action, StaffDef staff) {
		happeningStatus.isSupported = true;
		happeningStatus.lastUpdatedAt = TimeProvider.time;
		happeningStatus.SetSupportStaff (staff);
		happeningStatus.timeElapsedForGrowing = action.timeElapsedForGrowing;
		m_attackValue = action.attackValue;
		happeningStatus.isSupported = true;
		Damage (action.reduceValue);
	}

	public int GetAttackCount() {
		// Whole seconds since the last update, divided by the length a ScalableTimeSpan reports
		// for one second, then truncated.
		return (int)((TimeProvider.time - lastUpdatedAt).TotalSeconds /
		(new ScalableTimeSpan (TimeSpan.FromSeconds (1.0)).TotalSeconds)
		);
	}

	public int GetCurrentDamage() {
		var healthReserveSpeedValue = Session.current.isRivalCity ? 0 : def.reserveSpeed.value; // ライバルの時は移動の影響を受けない
		// For example, attack 3 over 10 counts plus a reserve speed of 2 over 20 s since start
		// gives 30 + 40 = 70.
		return (int)
			(((int)m_attackValue) * GetAttackCount () +
			healthReserveSpeedValue * (TimeProvider.time - startedAt).TotalSeconds);
	}

	public void FriendSupport(int count) {
		Damage(ConstantsDef.Instance.friendSupportDamage * count);
	}

	public virtual void Damage(int damage) {
		happeningStatus.hp -= damage;
	}

	float GetGrowingRate() {
		TimeSpan elapsed = GetTimeElapsedForGrowing();
		// The elapsed growth time as a fraction of the scaled duration, clamped to 0..1.
		return Mathf.Clamp01((float)(elapsed.TotalSeconds / duration.TotalSeconds));
	}

	int m_rangeDiff;
	/// <summary>
	/// m_rangeDiff has no serialized field, and OnDeserialize resets it. A loaded happening
	/// therefore starts again at its minimum range.
	/// </summary>
	public void Grow() {
		m_rangeDiff++;
	}

	void IDeserializationHandler.OnDeserialize() {
		m_rangeDiff = 0;
	}

	/** 現在のハプニングの規模
	 */
	public int GetRange() {
		return def.GetMinRange() + m_rangeDiff;
	}

	public DateTime GetGrowAt() {
		// When max equals min range, this test is already true at 0, so the division below never
		// sees a zero divisor.
		if (
			m_rangeDiff == (def.GetMaxRange() - def.GetMinRange()) ||
			GetGrowingSpeed() == 0
		)
			return DateTimeUtil.Never;
		// The scaled duration is split evenly across the steps from min to max. For example, min
		// 1, max 4 and 90 minutes give 30-minute borders. At step 0 with 10 minutes already
		// accumulated, growth comes at lastUpdatedAt + 20 minutes.
		TimeSpan totalBorder = TimeSpan.FromTicks(duration.Ticks / (def.GetMaxRange() - def.GetMinRange()));
		TimeSpan nextBorder =  TimeSpan.FromTicks((m_rangeDiff + 1) * totalBorder.Ticks);
		return lastUpdatedAt + (nextBorder - happeningStatus.timeElapsedForGrowing);
	}

	public string GetBadStatusString() {
		return def.GetBadStatusString();
	}

	public override string ToString ()
	{
		return string.Format ("Happeing({0}, {1})", def, supported ? "supported" : "unsupported");
	}

	/// <summary>
	/// Orders by definition id, then by building hash. The hash comparison is skipped when either
	/// building is null.
	/// </summary>
	public int CompareTo(HappeningModel other) {
		var r = def.id.CompareTo(other.def.id);
		if (r != 0 || building == null || other.building == null) return r;
		return building.hash.CompareTo(other.building.hash);
	}
}

[SubClass(HappeningTargetType.NONE)]
public class NoneHappeningModel : HappeningModel {
	public override BuildingModel building { get { return null; } }
}

[SubClass(HappeningTargetType.BUILDING)]
public class BuildingHappeningModel : HappeningModel {
	[SerializableField("happeningStatus")]
	protected BuildingHappeningStatus m_happeningStatus;
	public class BuildingHappeningStatus : HappeningStatus {
		[SerializableField("buildingHash")]
		public string buildingHash;
	}

	protected override HappeningStatus happeningStatus { 
		get { return m_happeningStatus; } 
		// The as-cast stores null for any status that is not a BuildingHappeningStatus.
		set { m_happeningStatus = value as BuildingHappeningStatus; }
	}

	public string buildingHash { 
		get { return m_happeningStatus.buildingHash; } 
	}

	public override BuildingModel building {
		get {
			// Looks the building up in the current session by hash on every access.
			return Session.current.buildings.GetByHash((happeningStatus as BuildingHappeningStatus).buildingHash);
		}
	}

	public bool IsMatch(BuildingModel building) {
		return m_happeningStatus.buildingHash == building.hash;
	}

	public BuildingHappeningModel() {
	}

	/// <summary>
	/// Status hp starts at the param hp. A positive attack value marks the happening supported from
	/// startedAt, so attack counting begins at the start.
	/// </summary>
	public BuildingHappeningModel(HappeningParamDef paramRef, DateTime startedAt,
	                              int userHappeningId, string hash, int attackValue, List<Reward> rewards, FriendReward friendReward) :
		base(paramRef, startedAt, userHappeningId, rewards, friendReward) {
		m_happeningStatus = new BuildingHappeningStatus ();
		m_happeningStatus.hp = paramRef.hp;
		m_happeningStatus.buildingHash = hash;

		m_attackValue = attackValue;
		if ((int)m_attackValue > 0) {
			m_happeningStatus.isSupported = true;
			m_happeningStatus.lastUpdatedAt = startedAt;
		}
	}

	public override void Damage (int damage) {
		base.Damage (damage);
		// The event is emitted after hp is reduced, so listeners see the new value.
		building.Emit (BuildingModel.EventType.HAPPENING_DAMAGE, this);
	}
}

public abstract class HappeningStatus {
	/** そのハプニングの規模 / すなわちダメージです
	 */
	[SerializableField("hitPoint", "現在HP")]
	public XorInt hp;

	[OptionalAttribute]
	[SerializableField("timeElapsedForGrowing", "ハプニングを放置経過した時間間隔(領域拡大用)。スピードが更新される度に変更されます")]
	public TimeSpan timeElapsedForGrowing;

	[OptionalAttribute]
	[SerializableField("supportedAt", "最終更新時刻")]
	public DateTime lastUpdatedAt;

	[SerializableField("isSupported", "なんらかでハプニングに対応したかどうか")]
	[OptionalAttribute]
	public bool isSupported;

	[OptionalAttribute]
	[SerializableField("supportStaffId", "最初にサポートしたスペシャリスト")]
	protected Def<StaffDef>.Ref m_supportStaffId;
	public StaffDef supportStaff {
		get {
			// Returns null when there is no reference or its id is 0.
			return m_supportStaffId != null && m_supportStaffId.id != 0 ? m_supportStaffId.Value : null;
		}
	}

	public void SetSupportStaff(StaffDef staff) {
		m_supportStaffId = staff.Reference;
	}
}
} 
