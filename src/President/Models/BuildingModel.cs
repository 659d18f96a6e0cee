/*
 * Core state of a city building: its parameter, position, rotation, owner, timestamps and
 * abilities. It is read from a dictionary and refreshed from its definition when the session is
 * created. Most changes go through Emit, which the static eventLock silences, a set modification
 * captures, and OnEvent otherwise raises. Coin output follows time: increaseCoin and increaseTime
 * combine the parameter with supporter and area passive skills, and collectedAt, shifted by any
 * supply-shortage offset, starts each cycle. The two-way supporter sets drive people, water,
 * electricity and coin bonuses. Buyout pricing combines building value, rate tables and supporter
 * skills.
 */
using System;
using UnityEngine;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using PassiveSkill = President.Models.Defs.BuildingPassiveSkill;
using President.Models.Defs;
using President.Models.Skills;
using President.SpritePacker;
using President.Models.Skills.Passive;
using Core;
using GenerateAttackerActiveSkill = President.Models.Skills.GenerateAttackerActiveSkill;

namespace President.Models {

	/**
	 * 建物モデル
	 */
	[SubClass(BuildingType.USER), StaticSerializable]
	public partial class BuildingModel : BaseBuildingModel, IStaticSerializable,
		IBuildingModel, IHasBuildingDef, IHasBuildingParameter, IHasShape, IOwnedByUser, ISessionCreationHandler {

		const int COLLECTABLE_RATE = 50;

		/// <summary>
		/// 都市拡張時に付与するボーナスアイテム数
		/// </summary>
		public const int BONUS_ITEM_COUNT = 1;

		/// <summary>
		/// The values are not consecutive. GetCollectionStatusForProductItem uses its own 0, 2, 3,
		/// 4 scale instead of these.
		/// </summary>
		public enum CollectStatus : int {
			NONE = 0, //!< リソース貯まっていない
			OVER_50 = 3, //!< 50％貯まっている
			OVER_75 = 4, //!< 75％貯まっている
			COMPLETE = 6, //!< 完全に貯まっている
		}

		/// <summary>
		/// 発生アイベント
		/// </summary>
		public enum EventType {
			/// <summary>
			/// Emit defaults to NONE, which setters and state changes use as a generic "changed"
			/// signal.
			/// </summary>
			NONE = 0,
			/// <summary>
			/// 建設完了リソースが貯まった
			/// </summary>
			COMPLETED,
			// 建設速度変更
			SET_SPEED,
			/// <summary>
			/// リソースの収穫
			/// </summary>
			COLLECTED,
			COLLECTEDITEM,
			/// <summary>
			/// ランクアップ時
			/// </summary>
			RANKUP,
			/// <summary>
			/// 災害発生時
			/// </summary>
			HAPPENING_START,
			/// <summary>
			/// 救助開始時
			/// </summary>
			HAPPENING_RESCUE,
			/// <summary>
			/// 救助停止時
			/// </summary>
			HAPPENING_UNRESCUE,
			/// <summary>
			/// 災害が解決した時
			/// </summary>
			HAPPENING_COMPLETE,
			/// <summary>
			/// 災害に負けた時
			/// </summary>
			HAPPENING_FAIL,
			/// <summary>
			/// 災害進行度が変化した
			/// </summary>
			HAPPENING_DAMAGE,
			/// <summary>
			/// 表示中のみの状態が変化した
			/// </summary>
			VISIBILITY_CHANGED,
			/// <summary>
			/// 表示するspriteが変更した
			/// </summary>
			SPRITE_CHANGED,
			/// <summary>
			///  跡地ブロック建築(デジタル化)開始
			/// </summary>
			BUYOUT,
			/// <summary>
			///  跡地ブロック建築(デジタル化)完了
			/// </summary>
			BUYOUTCOMPLETED,
			/// <summary>
			/// 跡地ブロック建築(デジタル化)キャンセル
			/// </summary>
			BUYOUT_CANCEL,
			/// <summary>
			/// 跡地ブロック建築(デジタル化)失敗
			/// </summary>
			BUYOUT_OPPOSED,
			/// <summary>
			/// 改装可能になった
			/// </summary>
			CANCEL_PROMOTABLE,
			/// <summary>
			/// 改装開始
			/// </summary>
			PROMOTION_START,
			/// <summary>
			/// 改装を完了できる
			/// </summary>
			PROMOTION_COMPLETABLE,
			/// <summary>
			/// 改装完了
			/// </summary>
			PROMOTION_COMPLETE,
			BOOST_COIN,
			BOOST_PRODUCT,
			BOOST_COLLECTITEM,
			
			// 建設完了できる
			COMPLETABLE,
			// ユーザの領域が到着した時に送信。
			COME_USER_AREA,
			/// <summary>
			/// 生産開始
			/// </summary>
			START_PRODUCE,
			/// <summary>
			/// 生産物が回収出来る
			/// </summary>
			COLLECTABLE_ITEM,

			/// <summary>
			/// アクティブスキルのクールタイムに入った
			/// </summary>
			COOLTIME,
			
			/// <summary>
			/// アクティブスキルクールタイムブースト実行時
			/// </summary>
			BOOST_BUYOUT_COOLTIME,
			BROKEN,
			RECOVERY,
			DELETE,
			LEFT,
			/// <summary>
			/// 回収時間を現在にリセット
			/// </summary>
			RESET_COLLECT_COIN,
			/// <summary>
			/// アクティブスキル発動準備
			/// </summary>
			PREPARE_ACTIVE_SKILL,
			HIGH_SPEED_COLLECT,
			/// <summary>
			/// 施設の持ち主が変更された
			/// </summary>
			CHANGE_OWNER,
			/// <summary>
			/// 撤去解除された(保持を解除)
			/// </summary>
			RESTORE,
			/// <summary>
			/// ハンティング対象をセットした
			/// </summary>
			HUNTING_SET,
			/// <summary>
			/// ハンティングが逃げられた
			/// </summary>
			HUNTING_AWAY,
			/// <summary>
			/// ハンティングをキャッチした
			/// </summary>
			HUNTING_CATCH,
			/// <summary>
			/// ハンティング施設をタップした
			/// </summary>
			HUNTING_TAP,
			/// <summary>
			/// ランダム報酬をGETした（丼）
			/// </summary>
			GET_RANDOM_REWARD,
			/// <summary>
			/// 支援したよ
			/// </summary>
			HELP_SEND,
			/// <summary>
			/// 支援されたよ
			/// </summary>
			HELP_RECV,
			/// <summary>
			/// 建築時間変更
			/// </summary>
			BOOST_BUILDING_TIME,
			MINING,

			MINING_PUBLISH,

			MINING_FEVER,

			MINING_LEVELUP,

			/// <summary>
			/// 釣り開始
			/// </summary>
			FISHING_START,

			/// <summary>
			/// 釣りブースト
			/// </summary>
			FISHING_BOOST,

			/// <summary>
			/// 釣り回収
			/// </summary>
			FISHING_COLLECT,

			/// <summary>
			/// ショットが回収できる
			/// </summary>
			SHOT_COLLECT,

			/// <summary>
			/// 建物能力開始
			/// </summary>
			BUILDING_ABILITY,

			/// <summary>
			/// 攻撃ダメージ
			/// </summary>
			ATTACKER_DAMAGE,

			/// <summary>
			/// 攻撃報告
			/// </summary>
			ATTACKER_REPORT,

			/// <summary>
			/// 攻撃破り
			/// </summary>
			ATTACKER_BREAK,

			/// <summary>
			/// 防衛
			/// </summary>
			ATTACKER_DEFENSE,

			/// <summary>
			/// 採掘
			/// </summary>
			ATTACKER_MINE,
		}
			
		public enum Status {
			/// <summary>
			/// 完成
			/// </summary>
			COMPLETE = 1,

			/// <summary>
			/// 未完成
			/// </summary>
			UNFINISHED
		}

		/// <summary>
		/// Init must run in every constructor because it creates the visibility lock and supply
		/// triggers that visible and the supply setters depend on.
		/// </summary>
		public BuildingModel() {
			Init();
		}

		/// <summary>
		/// Copies only the parameter, position and rotation from source. A null source leaves those
		/// fields at their defaults.
		/// </summary>
		public BuildingModel(IBuildingModel source) {
			Init();
			if(source != null) {
				buildingParam = source.buildingParam;
				// The casts truncate fractional positions toward zero; for example 3.7 becomes 3.
				x = (int)source.pos.x;
				y = (int)source.pos.y;
				rotation = source.rotation;
			}
		}

		public BuildingModel(Def<BuildingDef>.Ref def, int level, int x, int y) : this(def, level, x, y, false) {
		}
		
		/// <summary>
		/// Chains to the main constructor with no hash and owner Users.Ref(0), the same reference
		/// Left uses when it clears an owner.
		/// </summary>
		public BuildingModel(Def<BuildingDef>.Ref def, int level, int x, int y, bool rotated) : 
			this(
				BuildingParameterExtensions.GetParam(def.Value, level),
				x,
				y,
				rotated,
				null,
				new Users.Ref(0))
		{
		}

		public BuildingModel(BuildingParameterDef paramDef, int x, int y, bool rotated, string hash, Users.Ref user, int version = 0) : base(hash) {

			// Init runs before any other assignment, so the triggers and lock exist before the
			// setters below run.
			Init();
			
			ownerReference = user;

			this.buildingParam = paramDef;
			this.x = x;
			this.y = y;
			this.rotation = rotated;

			// hp starts at the parameter's full value. Construction starts now, and
			// completed=false stores DateTime.MinValue as the completion time.
			hp = buildingParam.hp;
			buildStartedAt = TimeProvider.time;
			completed = false;
			m_version = version;
		}

		/// <summary>
		/// Shared by all buildings: while it is locked, every Emit call returns at once.
		/// PrepareActiveSkill is the exception because it raises OnEvent directly.
		/// </summary>
		private static Locker s_eventLock = new Locker();

		public static Locker eventLock {
			get {
				return s_eventLock;
			}
		}

		/// <summary>
		/// Shared by all buildings; while it is locked, UpdateInsufficient records no supply
		/// shortages.
		/// </summary>
		private static Locker s_insufficientLock = new Locker();

		public static Locker insufficientLock {
			get {
				return s_insufficientLock;
			}
		}

		/// <summary>
		/// When set, Emit hands every event to it instead of raising OnEvent.
		/// </summary>
		public Buildings.BuildingModification modification {
			get;
			set;
		}
		
		/// <summary>
		/// Calls to this method are compiled in only when DUMP_EVENTS is defined.
		/// </summary>
		[System.Diagnostics.Conditional("DUMP_EVENTS")]
		void DumpEvent(BuildingModel.EventType type, object obj) {
			
		}
		
		/// <summary>
///   イベント発火させます
///   BuildingModel.EventTypeを調べて仕分けしてください。
/// </summary>
public void Emit(EventType type = EventType.NONE, object obj = null)
{
	// Order matters. The global lock silences everything. Next a modification captures the event.
	// An unset default TimeProvider then drops it. Only after that is OnEvent raised.
	if (s_eventLock.isLocked)
		return;

	if (modification != null) {
		modification.Emit(type, obj);
		return;
	}
	
	// for unit test
	if (TimeProvider.defaultProvider == null)
		return;

	OnEvent(new Event(this, type, obj));
}

		/// <summary>
		/// Starts with an empty delegate, so raising it never needs a null check.
		/// </summary>
		public event Action<BuildingModel.Event> OnEvent = delegate { };
		
		#region IHasBuildingParameter Implements
		BuildingParameterDef IHasBuildingParameter.buildingParam {
			get { return buildingParam; }
		}
		#endregion
		#region ISessionCreationHandler implements
		/// <summary>
		/// Reapplies the road, bridge and waterway flags and, in rival cities, full hp from the
		/// current parameter.
		/// </summary>
		void ISessionCreationHandler.OnSessionCreate() {
			SetDef(buildingParam);
		}
		#endregion
		#region IStaticSerializable Implements
		/// <summary>
		/// Reads the dictionary the serializer produced. Optional keys go through TryGetValue and
		/// keep their defaults when absent. buildingId, level, x, y and rotation are read with the
		/// indexer, so they must be present. Fields are set directly, so setter side effects such
		/// as PositionChanged or SetDef do not run; OnSessionCreate applies SetDef later.
		/// </summary>
		void IStaticSerializable.Deserialize(SerializationContext ctx, object o) {
			var dic = o as Dictionary<string, object>;

			object v = null;

			if (dic.TryGetValue("hp", out v))
				m_hp = Convert.ToInt32(v);

			if(dic.TryGetValue("promotion", out v))
				m_promotion = (BuildingPromotionModel)ObjSerializer.DeserializeObject(ctx, typeof(BuildingPromotionModel), v);
			
			v = dic["buildingId"];
			// m_buildingParam is left unset, so buildingParam later resolves it lazily from these
			// def and level values.
			m_def = new Def<BuildingDef>.Ref(new XorInt(Convert.ToInt32(v), ctx));

			v = dic["level"];
			m_level = new XorInt(Convert.ToInt32(v), ctx);

			if (dic.TryGetValue("userId", out v))
				ownerReference = (Users.Ref)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(Users.Ref), v);

			v = dic["x"];
			m_x = new XorInt(Convert.ToInt32(v), ctx);

			v = dic["y"];
			m_y = new XorInt(Convert.ToInt32(v), ctx);

			v = dic["rotation"];
			m_rotation = Convert.ToBoolean(v);

			if (dic.TryGetValue("productItem", out v))
				m_productItem = (ProductItemModel)ObjSerializer.DeserializeImpl(ctx, typeof(ProductItemModel), v);

			if (dic.TryGetValue("buildStartedAt", out v))
				m_buildStartedAt = (DateTime)ObjSerializer.DeserializeDateTime(ctx, typeof(DateTime), v);

			if (dic.TryGetValue("completedAt", out v))
				m_completedAt = (DateTime)ObjSerializer.DeserializeDateTime(ctx, typeof(DateTime), v);

			if (dic.TryGetValue("collectedAt", out v))
				m_collectedAt = (DateTime)ObjSerializer.DeserializeDateTime(ctx, typeof(DateTime), v);

			if (dic.TryGetValue("activeSkillInvokeAt", out v))
				m_activeSkillInvokeAt = (DateTime)ObjSerializer.DeserializeDateTime(ctx, typeof(DateTime), v);

			if (dic.TryGetValue("abilities", out v))
				m_abilities = (BuildingAbilities)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(BuildingAbilities), v);

			if (dic.TryGetValue("hash", out v)) {
				// The hash may arrive as a plain string or as a value that still needs
				// deserializing.
				m_hash = v is string ? v as string : (string)ObjSerializer.DeserializeImpl(ctx, typeof(string), v);
			}

			if (dic.TryGetValue("version", out v))
				this.m_version = new XorInt(Convert.ToInt32(v), ctx);
		}
		#endregion

		#region Active Skill

		public bool IsDisplayingActiveSkillBalloon { get; set; }

		/// <summary>
		/// 発動クールタイム開始からの時間
		/// </summary>
		public TimeSpan activeSkillSpanTime {
			get {
				// Zero without an active skill. activeSkillInvokeAt reads as NotStarted when no
				// valid time is stored.
				return HasActiveSkill() ? TimeProvider.time - activeSkillInvokeAt : TimeSpan.Zero;
			}
		}

		/// <summary>
		/// バーン残り時間
		/// </summary>
		public TimeSpan activeSkillRemainings {
			get {
				// Cool time minus the time since invocation; negative once the cool time has
				// passed. Example: a 60 s cool time invoked 45 s ago leaves 15 s.
				return HasActiveSkill() ? def.activeSkill.coolTime - activeSkillSpanTime : TimeSpan.Zero;
			}
		}

		/// <summary>
		/// クールタイム消費
		/// </summary>
		public void BoostActiveSkill() {
			// Throws InvalidOperationException when the definition has no active skill; the same
			// check guards FasterActiveSkill.
			if (!HasActiveSkill())
				throw new InvalidOperationException();

			m_activeSkillInvokeAt = DateTimeUtil.Default;
			Emit(EventType.PREPARE_ACTIVE_SKILL);
		}

		/// <summary>
		/// クールタイム高速化
		/// </summary>
		public void FasterActiveSkill(DateTime fastedStartedAt) {
			if (!HasActiveSkill())
				throw new InvalidOperationException();

			m_activeSkillInvokeAt = fastedStartedAt;

			// The grid view is looked up only to play the gold effect. A building with no view
			// still gets its new time and event.
			var building = SingletonBehaviour<Grid.GridFacade>.Instance.Retrieve(this);

			if (building != null)
				SingletonBehaviour<Grid.GridFacade>.Instance.PlayGoldUseEffect(building);

			Emit(EventType.PREPARE_ACTIVE_SKILL);
		}

		/// <summary>
		/// 使用可能なアクティブスキルがアンロック出来る状況になっていた場合はTrue
		/// </summary>
		/// <returns></returns>
		public bool UnlockActiveSkill() {
			
			if (!HasActiveSkill())
				return false;

			// Needs both a ReleaseActiveSkillPassiveSkill in the definition and one among the
			// skills currently in effect.
			var exist = (from s in def.passiveSkills.OfType<ReleaseActiveSkillPassiveSkill>() select s).Any();
			if (!exist)
				return false;

			if (availablePassiveSkills != null) {
				return
					(from s in availablePassiveSkills.OfType<ReleaseActiveSkillPassiveSkill>() select s).Any();
			}

			return false;
		}

		/// <summary>
		/// アクティブスキルの設定があれば True
		/// </summary>
		public bool HasActiveSkill() {
			return def.activeSkill != null;
		}

		/// <summary>
		/// クールタイム割合取得
		/// </summary>
		public float GetCoolTimeRate() {
			var spanTime = activeSkillSpanTime;
			// Percentage of the cool time already passed; 45 s of a 60 s cool time gives 75, and
			// 100 or more means ready.
			return (float)(spanTime.TotalSeconds / def.activeSkill.coolTime.TotalSeconds) * 100f;
		}

		public DateTime GetActiveSkillAvailableTime() {
			return activeSkillInvokeAt + def.activeSkill.coolTime;
		}

		/// <summary>
		/// クールタイム割合チェック
		/// </summary>
		public bool IsCoolTimeDone(float rate) {
			if (GetCoolTimeRate() >= 100f)
				return true;

			return false;
		}

		/// <summary>
		/// Another user's building qualifies only if it is in the same team and its definition is
		/// shared. Every building must then be available, have its skill unlocked, be invocable for
		/// its owner and have finished its cool time; with no active skill the result is false.
		/// </summary>
		public bool CanInvokeActiveSkill() {
			var isShared = def.shared;
			var isSameUser = user.IsSameUser(Session.current.user);
			var isSameUserGropu = user.IsSameUserOrTeam(Session.current.user);

			if (!isSameUser) {
				if (!isSameUserGropu || !isShared)
					return false;
			}
			
			if (!this.available)
				return false;

			if (HasActiveSkill()) {
				if (!UnlockActiveSkill())
					return false;
				if (!def.activeSkill.IsInvocable(user.GetValue(Session.current), this))
					return false;
				if (IsCoolTimeDone(GetCoolTimeRate()))
					return true;
			}

			return false;
		}

		/// <summary>
		/// アクティブスキルのクールタイム開始時間を設定する。
		/// データロード時などに使用する。
		/// </summary>
		public void SetActiveSkillCoolTimeStart(DateTime time)
		{
			// Emits NONE, the generic change event, so views refresh the cool time display.
			this.activeSkillInvokeAt = time;
			Emit(EventType.NONE);
		}

		[Obsolete]
		public void InvokeActiveSkill() {
			throw new InvalidOperationException("アクティブスキル　旧遷移");
		}

		/// <summary>
		/// アクティブスキル発動準備OK
		/// </summary>
		public void PrepareActiveSkill() {
			// Raises OnEvent directly, which bypasses eventLock, any modification and the
			// TimeProvider check in Emit.
			OnEvent(new Event(this, EventType.PREPARE_ACTIVE_SKILL));
		}
		#endregion
		
		[SerializableField("hp", "アタッカーの攻撃に対するHP"), Optional]
		int m_hp;
		public int hp {
			get { return m_hp; }
			set { m_hp = value; }
		}

		/// <summary>
		/// アタッカーによる 耐久力 ダメージを設定する
		/// </summary>
		public void AddDamage(int damage) {
			// hp never drops below 0; hp 30 with 50 damage gives 0.
			m_hp = Math.Max(m_hp - damage, 0);
		}

		/// <summary>
		/// 防衛状態のモデル
		/// </summary>
		public DefenseBuildingAbilityModel defenseBuildingAbility {
			get {
				return this.abilities.OfType<DefenseBuildingAbilityModel>().FirstOrDefault();
			}
		}

		/// <summary>
		/// 災害生成モデル
		/// </summary>
		public GenerateAttackerAbilityModel generateAttackerAbility {
			get {
				return this.abilities.OfType<GenerateAttackerAbilityModel>().FirstOrDefault();
			}
		}

		public GenerateAttackerActiveSkill.BuildingsSkillParam generateActiveSkillParam {
			get {
				var skill = this.def.activeSkill as GenerateAttackerActiveSkill;
				return skill == null ? null : skill.skillParam;
			}
		}

		/// <summary>
		/// 防衛部隊生成開始可能
		/// </summary>
		public bool canStartCreateDefender {
			// True when no defense ability exists yet, or while fewer defenders were created than
			// the parameter's count. canCreateNextDefender differs only in requiring the ability
			// to exist.
			get {
				if (!this.available)
					return false;

				if (this.defenseParam == null)
					return false;

				if (this.defenseBuildingAbility == null)
					return true;

				return this.defenseBuildingAbility.createDefenderCount < this.defenseParam.count;
			}
		}

		/// <summary>
		/// 次の防衛部隊生成可能
		/// </summary>
		public bool canCreateNextDefender {
			get {
				if (!this.available)
					return false;

				if(this.defenseParam == null)
					return false;

				return
					defenseBuildingAbility != null && 
					defenseBuildingAbility.createDefenderCount < defenseParam.count;
			}
		}

		/// <summary>
		/// 防衛生成情報
		/// </summary>
		public AttackDefenseBuildingPassiveSkill.AttackDefenseBuildingSkillParam defenseParam {
			// When several defense skills apply, the last non-null parameter wins; mineSkillParam
			// and GetDefenseSkillParam pick theirs the same way.
			get {
				return
					(from x in this.availablePassiveSkills.OfType<AttackDefenseBuildingPassiveSkill>() 
					 select x.GetCustomSkillParam<AttackDefenseBuildingPassiveSkill.AttackDefenseBuildingSkillParam>())
					.NotNull().LastOrDefault();
			}
		}

		/// <summary>
		/// 採掘対象情報
		/// </summary>
		public AttackMineDefenseBuildingPassiveSkill.AttackMineDefenseBuildingPassiveSkillParam mineSkillParam {
			get {
				return
					(from x in this.availablePassiveSkills.OfType<AttackMineDefenseBuildingPassiveSkill>() 
					 select x.GetCustomSkillParam<AttackMineDefenseBuildingPassiveSkill.AttackMineDefenseBuildingPassiveSkillParam>()).NotNull().LastOrDefault();
			}
		}
		
		/// <summary>
		/// 次に防衛部隊を生成可能となる時間
		/// </summary>
		public DateTime nextCreatableDefenderAt {
			get {
				// With no defense ability, defenders can be created at once; otherwise the last
				// defense action plus the parameter's interval.
				if (defenseBuildingAbility == null)
					return TimeProvider.time;
				return defenseBuildingAbility.lastDefenseActionAt + defenseParam.interval;
			}
		}

		/// <summary>
		/// 防衛開始
		/// </summary>
		public void StartDefense() {
			//防衛建築物侵入のエフェクトを流す契機
			Emit(EventType.ATTACKER_DEFENSE, this);
		}

		/// <summary>
		/// 防衛部隊設定取得
		/// </summary>
		public AttackDefenseBuildingPassiveSkill.AttackDefenseBuildingSkillParam GetDefenseSkillParam() {
			return
				(from x in this.availablePassiveSkills.OfType<AttackDefenseBuildingPassiveSkill>()
				 select x.GetCustomSkillParam<AttackDefenseBuildingPassiveSkill.AttackDefenseBuildingSkillParam>())
				.NotNull().LastOrDefault();
		}

		/// <summary>
		/// 指定した種類に対して自身が防衛可能か否か
		/// </summary>
		public bool CanDefense(IEnumerable<string> defenseTypes) {
			// True when any defense skill's attacker defense type is in the given list.
			return
				(from x in this.availablePassiveSkills.OfType<AttackDefenseBuildingPassiveSkill>()
					where defenseTypes.Contains(x.GetCustomSkillParam<AttackDefenseBuildingPassiveSkill.AttackDefenseBuildingSkillParam>().attacker.defenseType)
					select x
				).Any();
		}

		/// <summary>
		/// 指定した種類に自身が防衛可能か否か
		/// </summary>
		/// <param name="defenseType"></param>
		/// <returns></returns>
		public bool CanDefense(string defenseType) {
			// Plain loop version of the single-type check that returns at the first matching
			// defense skill.
			var passiveSkillsCount = this.availablePassiveSkills.Count;
			for (int i = 0; i < passiveSkillsCount; i++) {
				var p = this.availablePassiveSkills[i] as AttackDefenseBuildingPassiveSkill;
				if (p != null){
					if (defenseType == p.GetCustomSkillParam<AttackDefenseBuildingPassiveSkill.AttackDefenseBuildingSkillParam>().attacker.defenseType) {
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// 指定したアタッカーの種類に対して防衛可能な建築物一覧
		/// </summary>
		public IEnumerable<BuildingModel> GetDefensibleBuildings(AttackerDef attacker) {

			// Available team-owned supporters that can defend against the attacker's defense type.
			return BuildingPathing.OwnedByTeam(supporters, user).Available().Where(x => x.CanDefense(attacker.defenseType));
		}

		/// <summary>
		/// 採掘可能な建築物か否か
		/// </summary>
		public bool IsMineBuilding() {
			return this.availablePassiveSkills.OfType<AttackMineDefenseBuildingPassiveSkill>().Any();
		}

		/// <summary>
		/// 指定したアタッカーに対して報告可能な防衛施設が存在するか否か
		/// </summary>
		/// <returns></returns>
		public bool CanReportToDefenseBuilding(AttackerDef attacker) {
			return
				this.availablePassiveSkills.OfType<AttackReportDefenseBuildingPassiveSkill>().Where(x => 
					x.GetCustomSkillParam<AttackReportDefenseBuildingPassiveSkill.AttackReportDefenseBuildingSkillParam>().defenseTypes.Contains(attacker.defenseType)
				).Any();
		}

		/// <summary>
		/// 連絡対象レベルの低い防衛建築物を取得
		/// </summary>
		/// <returns></returns>
		public BuildingModel GetReportDefenseBuilding() {
			// Takes the defense types of the last report skill and returns the owner's first
			// defense building that can defend against any of them.
			var defenseTypes = this.availablePassiveSkills.OfType<AttackReportDefenseBuildingPassiveSkill>().Select(x => x.GetCustomSkillParam<AttackReportDefenseBuildingPassiveSkill.AttackReportDefenseBuildingSkillParam>().defenseTypes).LastOrDefault();
			return
				user.GetValue(Session.current).buildings.defenseBuildings[user].Where(x => x.CanDefense(defenseTypes))
					.FirstOrDefault();
		}
		/// <summary>
		/// 施設の攻撃者の生成が可能か否か
		/// </summary>
		public bool CanProductAttacker() {
			return this.GetProductItems().Any(i => i.item.isAttacker);
		}

		/// <summary>
		/// 生成可能な先頭の攻撃者を取得する
		/// </summary>
		public STuple<AttackerDef, int> GetProductAttacker() {
			// Casts the first product item's item to SpecialistItemDef and returns its attacker
			// with the item's level.
			var item = this.GetProductItems().FirstOrDefault();
			return STuple.Create((item.item as SpecialistItemDef).attacker, item.level);
		}

		/// <summary>
		/// 次に攻撃者の生成が可能な時間
		/// </summary>
		public DateTime nextProductAttackerAt {
			get {
				// Never when there is no generate ability or the count has reached the skill's
				// limit; otherwise the last generation plus the skill's time.
				if (this.generateAttackerAbility == null ||
					this.generateAttackerAbility.generateAttackerCount >= this.generateActiveSkillParam.count)
					return DateTimeUtil.Never;

				return this.generateAttackerAbility.lastGenerateAt + this.generateActiveSkillParam.time;
			}
		}

		/// <summary>
		/// 故障
		/// </summary>
		public void Breakdown(DateTime startTime, string hash) {
			// Recovery time depends on the session. Rival cities never recover. Multiplayer waits
			// hp × buildingRecoverySpeed seconds; for example hp 20 at speed 3 gives 60 s.
			// Otherwise a random delay between 10 s and buildingRecoverySpeedAtLogin is used.
			var completeTime = Session.current.isRivalCity ? 
				DateTime.MaxValue :
				Session.current.isMulti ?
					startTime + TimeSpan.FromSeconds(this.buildingParam.hp * ConstantsDef.Instance.buildingRecoverySpeed) :
					startTime + TimeSpan.FromSeconds(UnityEngine.Random.Range(
						10f,
						ConstantsDef.Instance.buildingRecoverySpeedAtLogin)
					);

			var model = new BrokenBuildingAbilityModel(startTime, completeTime, hash);
			this.abilities.Add(model);

			this.Emit(EventType.BROKEN, model);
		}

		/// <summary>
		/// 復活
		/// </summary>
		public void Recovery() {
			// Restores hp to the parameter's full value; the broken ability model itself is not
			// removed here.
			this.m_hp = this.buildingParam.hp;
			this.Emit(EventType.RECOVERY);
		}

		/// <summary>
		/// アタッカーが攻撃可能なビルの種類を取得
		/// </summary>
		public AttackerAttackableTypes GetAttackableType() {
			// The checks run in order, so a building matching several rules gets the first one: an
			// item-generating building with typeId 3 is INDUSTRIAL, not INFRASTRUCTURE. Unmatched
			// buildings are DUMMY.
			if (def.typeId == 1) {
				return AttackerAttackableTypes.COMMERCIAL;
			}
			if (def.typeId == 4) {
				return AttackerAttackableTypes.RESIDENTIAL;
			}
			if (isGenerateItem) {
				return AttackerAttackableTypes.INDUSTRIAL;
			}
			if(def.typeId == 3 || def.typeId == 19) {
				return AttackerAttackableTypes.INFRASTRUCTURE;
			}
			if (def.IsHead()) {
				return AttackerAttackableTypes.HEAD_OFFICE;
			}
			return AttackerAttackableTypes.DUMMY;
		}

		/// <summary>
		///   実価値を算出する
		/// </summary>
		/// <returns>The building value.</returns>
		public float CalcBuildingValue()
		{
			// 0.5 is kept for coin, item and product suppliers and for buildings that match no
			// category.
			float retValue = 0.5f;
			if (this.IsPeopleSupplier()) {
				// For a people supplier in a promotion, the value is the base building's people
				// rate multiplied by each material's rate; 0.8 × 0.5 × 0.5 gives 0.2.
				if (this.toBePromotedOrRemoved) {
					var v = (!toBePromotedAsMaterial ? this : basePromotionModel).peopleRate;
					foreach (var i in promotion.GetMaterials(parent))
						v *= i.peopleRate;
					return v;
				}
				else
					return this.peopleRate;
			}
			if (this.IsCoinSupplier() || this.IsItemSupplier() || this.IsProductSupplier()) {
				retValue = 0.5f;
			}
		 	else if (this.IsElectricitySupplier()) {
				// Electricity and water suppliers are worth more the less of their output is used:
				// a rate of 0.25 gives 0.75.
				retValue = 1.0f - electricityRate;
			}
			else if (this.IsWaterSupplier()) {
				retValue = 1.0f - waterRate;
			}
			else if (this.IsParkOrPublic()) {
				// Parks and public buildings count the cells of distinct non-road buildings in the
				// effect area that hold people and have enough resources. Each building adds its
				// whole width × height once, even if only part of it lies in range.
				var eff = new List<BuildingModel>();
				var cnt = 0;
				var eArea = BuildingGeometryExtensions.GetEffectArea(this);
				foreach (var pos in eArea) {
					var b = parent.collisionMap.Get(pos);
					if (b == null)
						continue;
					if (b.IsRoad())
						continue;
					if (b.GetPeopleCapacity() == 0)
						continue;
					if (!b.hasEnoughResource)
						continue;
					if (eff.IndexOf(b) >= 0)
						continue;
					cnt += Mathf.RoundToInt(b.shape.x) * Mathf.RoundToInt(b.shape.y);
					eff.Add(b);
				}

				// The cell count is divided by the effect area minus this building's own cells,
				// times two thirds for parks or one half otherwise. Example: 49 effect cells, 9
				// own cells, a park: 40 × 0.6666667 ≈ 26.7, so 8 counted cells give about 0.3.
				float denominator = (eArea.Count - BuildingGeometryExtensions.GetArea(this).Count) * (this.def.type.isPark ? 0.6666667f : 0.5f);
				retValue = (float)cnt / denominator;
			}

			return retValue;
		}

		/// <summary>
		///   non sale building Price.
		/// </summary>
		/// <returns>The buyout price.</returns>
		public PriceModel CalcBaseBuyoutPrice()
		{
			// The value curve gives the rate. Missing required water or electricity replaces it
			// with the shortage rate; otherwise hp of 0 or less replaces it with the broken rate.
			var value = CalcBuildingValue();
			var rate = GetBuyoutRates().GetPriceRateWithBuildingValue(value);
			if ((this.RequireWater() && !waterSupplied)
				|| (this.RequireElectricity() && !powerSupplied)) {
				rate = ConstantsDef.Instance.buyoutInsufficientCoinRate;
			}
			else if (this.hp <= 0)
			{
				rate = ConstantsDef.Instance.buyoutBrokenCoinRate;
			}

			// Inside a ChangeBuyoutRate ability area the rate doubles, and supporter price skills
			// then add their percent total divided by 100.
			rate *= (Session.current.abilities.IsEffectAreaAbilities<ChangeBuyoutRateAbilityModel>(this)) ? 2 : 1;
			rate += GetEffectBuyoutPriceRate() * 0.01f;

			// At least 1 coin. Example: buyoutCoin 200 and rate 0.5, doubled to 1.0 and raised by
			// 10%, gives 1.1 and 220 coins.
			int coin = Mathf.Max(Round.ToInt(GetBuyoutCoin() * rate), 1);
			return new PriceModel(coin, 0, 0);
		}

		/// <summary>
		///    success rate based Buyout Price.
		///    ( success % according to cost percentile difference )
		/// </summary>
		/// <returns>The buyout price.</returns>
		/// <param name="successRate">Success rate.</param>
		public PriceModel CalcBuyoutPrice(float successRate)
		{
			var retValue = CalcBaseBuyoutPrice();

			// Scales the base price by the success-rate curve and never goes below 1 coin.
			int coin = Round.ToInt((int)retValue.coin * GetBuyoutRates().GetPriceRateWithSuccessRate(successRate));
			coin = Mathf.Max(1, coin);

			return new PriceModel(coin, 0, 0);
		}

		/// <summary>
		///   Rates the of buy-out.
		///   actual Buyout value Price ( cost % double case )
		/// </summary>
		/// <returns>The buy-out.</returns>
		/// <param name="coin">Success rate.</param>
		public float CalcBuyoutRate(int coin)
		{
			// Inverts the pricing. The ratio of coin to the base price gives a success percent on
			// the curve, which is rounded. If that percent would cost more than coin, it drops by
			// one and is clamped to the allowed range. The result is a fraction.
			var retValue = Mathf.RoundToInt(GetBuyoutRates().GetSuccessRateWithPriceRate((coin) / (float)(int)CalcBaseBuyoutPrice().coin) * 100f);
			var price = CalcBuyoutPrice(retValue / 100f);
			if ((int)price.coin > coin) {
				--retValue;
				retValue = ClampSuccessRate(retValue);
			}
			return retValue / 100f;
		}

		/// <summary>
		/// The probability of success of the clamp.
		/// </summary>
		/// <returns>The success rate.</returns>
		/// <param name="successPercent">Success percent.</param>
		public int ClampSuccessRate(int successPercent) {
			// min starts at 1 and max at 0 so the first table entry replaces both; each entry's
			// time field is read as a success fraction. Supporter success skills shift both bounds
			// in percent before clamping. Example: entries 0.2 to 0.8 with +10 give 30 to 90.
			float min = 1, max = 0;
			foreach (var p in GetBuyoutRates().successRate) {
				if (p.time < min)
					min = p.time;
				if (p.time > max)
					max = p.time;
			}
			min += (GetEffectSuccessRate() * 0.01f);
			max += (GetEffectSuccessRate() * 0.01f);

			// If even min exceeds 1, both become 1; if max falls below 0.01, both become 0.01.
			// Otherwise each bound is kept within 0.01 to 1.
			if (min > 1.0f) {
				min = max = 1.0f;
			}
			else if (max > 1.0f) {
				max = 1.0f;
			}

			if (max < 0.01f) {
				min = max = 0.01f;
			}
			else if(min < 0.01f) {
				min = 0.01f;
			}

			return Mathf.Clamp(successPercent, Mathf.RoundToInt(min * 100), Mathf.RoundToInt(max * 100));
		}

		/// <summary>
		///   value Rateof the success rate.
		/// </summary>
		/// <returns>The success rate rate.</returns>
		/// <param name="successPercent">Success percent.</param>
		public float SuccessRateRate(int successPercent)
		{
			// Uses the same bounds as ClampSuccessRate but maps a percent to its 0..1 position
			// between them; bounds 30 to 90 and a percent of 60 give 0.5. Bounds out of range
			// return 100 or 1 early.
			float min = 1f, max = 0f;
			foreach (var p in GetBuyoutRates().successRate) {
				if (p.time < min)
					min = p.time;
				if (p.time > max)
					max = p.time;
			}

			min += GetEffectSuccessRate() * 0.01f;
			max += GetEffectSuccessRate() * 0.01f;
			if (min > 1.0f)
				return 100.0f;
			if (max > 1.0f)
				max = 1.0f;
			if (max < 0.01f)
				return 1.0f;
			if(min < 0.01f)
				min = 0.01f;
			return (successPercent - min*100) / ((max - min)*100);
		}

		/// <summary>
		/// Maps a 0..1 position back to a percent between the bounds; 0.5 with bounds 30 to 90
		/// gives 60.
		/// </summary>
		public int SuccessRate(float rate)
		{
			//converts the successrate to percent.
			float min = 1, max = 0;
			foreach (var p in GetBuyoutRates().successRate) {
				if (p.time < min)
					min = p.time;
				if (p.time > max)
					max = p.time;
			}
			min += (GetEffectSuccessRate() * 0.01f);
			max += (GetEffectSuccessRate() * 0.01f);

			if(min > 1.0f) {
				min = 1.0f;
			}
			else if(max > 1.0f) {
				max = 1.0f;
			}

			if (max < 0.01f) {
				min = max = 0.01f;
			}
			else if (min < 0.01f) {
				min = 0.01f;
			}
			

			return Mathf.RoundToInt(rate * 100 * (max - min) + (min * 100));
		}

		public TimeSpan GetBuyoutTime(UserModel buyoutUser)
		{
			// GetChangeBuyoutTimeSKillRate returns 1, so this equals the parameterless
			// GetBuyoutTime.
			return TimeSpanExtensions.Mul(this.GetBuyoutTime(), GetChangeBuyoutTimeSKillRate(buyoutUser));
		}

		/// <summary>
		///   other building 's effect in ascending order.
		/// </summary>
		/// <returns>The effect success rate.</returns>
		public int GetEffectSuccessRate()
		{
			// Sums the success bonuses of BuyoutSuccessRate skills on available supporters, in
			// percent points; GetEffectBuyoutPriceRate sums price bonuses the same way.
			return supporters.Available().Where(x => x.availablePassiveSkills != null).SelectMany(x =>
				x.availablePassiveSkills.OfType<BuyoutSuccessRatePassiveSkill>()).Select(x => x.GetSuccessRate()).Sum();
		}

		/// <summary>
		///   other building s effect on percentile difference.
		/// </summary>
		/// <returns>The effect buyout price rate.</returns>
		public int GetEffectBuyoutPriceRate() {
			return supporters.Available().Where(x => x.availablePassiveSkills != null).SelectMany(x =>
				x.availablePassiveSkills.OfType<BuyoutPriceRatePassiveSkill>()).Select(x => x.GetChangeRate()).Sum();
		}

		/// <summary>
		///   change Buyout Time Skill Rate.
		/// </summary>
		/// <returns>The change buyout time SK ill rate.</returns>
		/// <param name="buyoutUser">Buyout user.</param>
		public float GetChangeBuyoutTimeSKillRate(UserModel buyoutUser)
		{
			int result = 1;
			int abilityResult = 1;
			return result * abilityResult;
		}

		/// <summary>
		///   change Buyout Success Skill Rate.
		/// </summary>
		/// <returns>The change buyout success SK ill rate.</returns>
		/// <param name="buyoutUser">Buyout user.</param>
		public float GetChangeBuyoutSuccessSKillRate(UserModel buyoutUser)
		{
			int result = 1;
			int abilityResult = 1;
			return result * abilityResult;
		}

		public bool IsBuyouting() {
			return Session.current.buyouts.IsBuyouting(this);
		}

		public bool IsTargeting() {
			return Session.current.buyouts.IsTargeting(this);
		}

		/// <summary>
		/// Gets the buy-out ratio
		/// </summary>
		/// <returns>The buy-out ratio.</returns>
		public BuyoutRateDef GetBuyoutRates()
		{
			// While this building holds a promotion, its buyout rates, coin and price come from
			// the building it will become.
			if (toBePromoted) {
				return promotion.GetNextBuilding(buildingParam).buyoutRates;
			}
			return buildingParam.buyoutRates;
		}

		public int GetBuyoutCoin()
		{
			if (toBePromoted) {
				return promotion.GetNextBuilding(buildingParam).buyoutCoin;
			}
			return buildingParam.buyoutCoin;
		}

		public PriceModel GetBuyoutPrice()
		{
			if (toBePromoted) {
				return promotion.GetNextBuilding(buildingParam).buyoutPrice;
			}
			return buildingParam.buyoutPrice;
		}

		public void BoostCoin(System.DateTime changedAt)
		{
			// Moving collectedAt to changedAt restarts the coin cycle from that time, and non-coin
			// buildings throw. The Boost variants also play the gold effect on the grid view; the
			// Faster variants only emit.
			if (!this.CanProduceCoin()) throw new InvalidOperationException();
			
			collectedAt = changedAt;

			var building = SingletonBehaviour<Grid.GridFacade>.Instance.Retrieve(this);

			if (building != null)
				SingletonBehaviour<Grid.GridFacade>.Instance.PlayGoldUseEffect(building);
			
			Emit(EventType.BOOST_COIN);
		}

		public void FasterCoin (System.DateTime changedAt) {
			if (!this.CanProduceCoin()) throw new InvalidOperationException();
			
			collectedAt = changedAt;

			Emit(EventType.BOOST_COIN);
		}

		// 生産速度リセット
		public void ResetCoin(System.DateTime changedAt)
		{
			if (!this.CanProduceCoin()) throw new InvalidOperationException();
			
			collectedAt = changedAt;
			Emit(EventType.RESET_COLLECT_COIN);
		}

		/// <summary>
		/// Aligns both the coin timer and the product start time with the given time.
		/// </summary>
		public void BoostProduct (UserModel puser, System.DateTime time) {
			collectedAt = time;

			productItem.SetStartedAt(time);

			var building = SingletonBehaviour<Grid.GridFacade>.Instance.Retrieve(this);

			if (building != null)
				SingletonBehaviour<Grid.GridFacade>.Instance.PlayGoldUseEffect(building);

			Emit(EventType.BOOST_PRODUCT);
		}

		public void FasterProduct (UserModel puser, System.DateTime time) {
			collectedAt = time;

			productItem.SetStartedAt(time);
			Emit(EventType.BOOST_PRODUCT);
		}

		public void BoostItem (UserModel puser, System.DateTime time) {
			collectedAt = time;

			var building = SingletonBehaviour<Grid.GridFacade>.Instance.Retrieve(this);

			if (building != null)
				SingletonBehaviour<Grid.GridFacade>.Instance.PlayGoldUseEffect(building);

			Emit(EventType.BOOST_COLLECTITEM);
		}

		public void FasterItem(System.DateTime time) {
			collectedAt = time;
			Emit(EventType.BOOST_COLLECTITEM);
		}

		// 生成アイテムの回収
		public void CollectItem(UserModel puser, BuildingModel buildingModel, int count, System.DateTime pcollectedAt)
		{
			// The generated item comes from the passed buildingModel's definition, while the timer
			// and mission count use this building.
			collectedAt = pcollectedAt;
			BuildingGenerateItemDef def = buildingModel.GetGenerateItem();
			puser.items.TryAdd( def.item, (uint) count);
			puser.missions.CheckCondition<CompleteAutogeneratedProduct>(this, 1);
			var param = new RewardEventArgs {
				itemId = def.item.Reference.id
			};
			Emit(EventType.COLLECTEDITEM, param);
		}

		// 回収できるアイテムを返す
		public List<ItemModel> GetCollectableItems() {
			// Item-generating buildings report one ItemModel with the count from
			// GetConclusiveItemCount; other buildings report their finished products.
			var genDef = this.GetGenerateItem();
			if (genDef != null) {
				var timeAndCount = this.GetConclusiveItemCount();
				return new List<ItemModel>() {
					new ItemModel(genDef.item, timeAndCount.second)
				};
			}
			return GetCollectableProduct();
		}

		// 生産物を返す
		public List<ItemModel> GetCollectableProduct() {
			List<ItemModel> items = new List<ItemModel>();

			if(productItem == null) {
				return items;
			}

			// Products finish in queue order, so the scan stops at the first unfinished item and
			// returns nothing after it.
			for(var i = 0; i < productItem.GetItemNum(); i++) {
				if (!productItem.isCompletedItem(this, i)) {
					return items;
				}

				List<ItemModel> result = productItem.GetResult(i).OfType<ItemModel>().ToList();
				items.AddRange(result);
			}

			return items;
		}

		// 生産物の数を返す
		public int GetCollectableProductCount() {
			if(productItem == null) {
				throw new InvalidOperationException();
			}
			int count = 0;
			// Unlike GetCollectableProduct, this counts every finished slot without stopping at an
			// unfinished one; a missing queue throws instead of giving an empty result.
			for(int i = 0; i < productItem.GetItemNum(); i ++) {
				if(!productItem.isCompletedItem(this, i)) {
					continue;
				}
				count++;
			}
			return count;
		}

		// 生産物回収
		public void CollectProduct(UserModel userModel, BuildingModel buildingModel, int collectCount)
		{
			if(productItem == null) {
				throw new InvalidOperationException();
			}

			var results = new List<UpgradeItemModel>();
			// The first pass grants the results of the first collectCount slots and copies
			// development points from matching product definitions. Slots with no result are
			// skipped.
			for(int i = 0; i < collectCount; i ++) {
				var res = productItem.GetResult(i);

				if(res == null) {
					continue;
				}

				foreach(var item in res) {
					var pid = buildingModel.GetProductItems().FirstOrDefault(p => p.item == item.item ); //開発度算出のために取得しておく
					if(pid != null) {
						item.developmentPoint = pid.developmentPoint;
					}
					userModel.items.TryAdd(item.item, (uint)item.count);
					userModel.missions.CheckCondition<CompleteProductCondition>(this, 1);
					results.Add(item);
				}
			}

			// The second pass removes collectCount items from the head and calls AddStartedAt with
			// each one's time first. Both passes assume the collected items sit at the front of
			// the queue.
			for(int i = 0; i < collectCount; i ++) {
				var item = productItem.GetItem(0);
				productItem.AddStartedAt(item.time);
				productItem.RemoveFirstItem();
			}

			// リストの要素がなくなったときはcollectedAt(コインのタイマー)を初期化する
			if(productItem.GetItemNum() == 0) {
				this.collectedAt = TimeProvider.time;
			}
			GameUI.Instance.viewModel.SetDirty();

			if(results.Count > 0) {
				this.Emit(BuildingModel.EventType.COLLECTEDITEM, results);
			}
		}

		// 生産開始
		public void StartProduct(UserModel puser, Def<BuildingProductItemDef>.Ref modelRef)
		{
			if( productItem == null ){
				productItem = new ProductItemModel();
			}

			// Adding the first item to an empty queue removes this building from the user's
			// shortage list.
			if (productItem.GetItemNum() == 0)
				if (puser.buildings != null && puser.buildings.insufficients != null)
					puser.buildings.insufficients.Remove(this);

			productItem.AddReservingItem(modelRef);

			if(puser.missions != null)
				puser.missions.CheckCondition<CreateProductCondition>(this, 1);
			Emit(EventType.START_PRODUCE);
		}

		public void UpdateProduct(List<ProductUpgradeItemModel> prods)
		{
			if( productItem != null ){
				productItem.SetProducts(prods);
			}
		}

		public void ProduceComplete(ItemModel item){
		}

		/// <summary>
		/// 回収可能なコインを取得する.
		/// </summary>
		/// <returns>回収可能なコイン</returns>
		/// <param name="puser">該当するユーザ.</param>
		public virtual int GetCollectableCoins(UserModel puser, float? sourceRate = null)
		{
			var span = TimeProvider.time - collectedAt;
			// sourceRate overrides the elapsed fraction. Otherwise the rate is elapsed time over
			// increaseTime, clamped to 0..1: 30 of 60 minutes with increaseCoin 100 gives 50.
			var rate = sourceRate ?? Mathf.Clamp01((float)(span.TotalSeconds / increaseTime.TotalSeconds));
			return Round.ToInt(increaseCoin * rate);
		}

		public int GetOfflineCollectableCoin(TimeSpan totalTime) {
			// Not clamped: 150 minutes at 100 coins per 60 minutes gives 250.
			return Round.ToInt(increaseCoin * (float)(totalTime.TotalSeconds / increaseTime.TotalSeconds));
		}

		public TimeSpan GetIncreaseTime()
		{
			if (!this.CanProduceCoin())
				return TimeSpan.Zero;

			// The fill time is the parameter's base coin amount divided by the per-minute rate. A
			// running high-speed collect ability multiplies that rate when its coefficient exceeds
			// float epsilon. Example: 120 coins at 4 per minute takes 30 minutes, and a
			// coefficient of 2 makes it 15.
			double incPerMin = this.GetIncreaseCoinPerMin();

			if(IsDuringHighSpeedCollect()) {
				var ability = abilities.OfType<HighSpeedCollectAbilityModel>().FirstOrDefault();
				if(ability != null && ability.coefficient > 1.192093e-07f) {
					incPerMin = incPerMin * ability.coefficient;
				}
			}

			double adjustIncreaseTimeMin = BuildingParameterExtensions.GetParam(def, level).GetIncreaseCoin() / incPerMin;
			return TimeSpan.FromMinutes(adjustIncreaseTimeMin);
		}

		public void Collect(int collectCoin)
		{
			// Logs when the building is not collectable but still resets the timer and emits.
			if (!isCollectable)
				logger.Error("not collectable usrId:{0}, name:{1}, coin:{2}, time{3}", user, name, GetIncreaseCoin(), GetIncreaseTime());

			collectedAt = TimeProvider.time;

			var param = new RewardEventArgs() {
				coin = collectCoin,
			};
			Emit(EventType.COLLECTED, param);
		}

		public void OfflineCollect(int collectCoin, System.DateTime setTime)
		{
			collectedAt = setTime;

			var param = new RewardEventArgs() {
				coin = collectCoin,
			};
			Emit(EventType.COLLECTED, param);
		}

		public static CollectStatus CalculateCollectStatus(float rate)
		{
			// Thresholds are percentages: 100 and above is COMPLETE, 75 OVER_75, 50 OVER_50, and
			// anything lower NONE.
			if (rate >= 100)
				return CollectStatus.COMPLETE;
			else if (rate >= 75)
				return CollectStatus.OVER_75;
			else if (rate >= 50)
				return CollectStatus.OVER_50;
			else
				return CollectStatus.NONE;
		}

		/// <summary>
		/// 貯蓄状態を取得する
		/// </summary>
		/// <returns>貯蓄状態</returns>
		public virtual CollectStatus GetCollectStatus()
		{
			return CalculateCollectStatus(CollectSavingRate());
		}

		// 生産アイテムを貯めた状態を取得
		public int GetCollectionStatusForProductItem () {
			// 貯めきれているかを判定
			if(!this.HasGenerateItem()) {
				return 0;
			}
			var savingRate = this.CollectSavingRate();
			int saving = 0;
			// Asset scale of 4, 3 and 2 for 100, 75 and 50 percent, otherwise 0; baseAsset and
			// materialAsset pass it to the definition.
			if(savingRate >= 100) {
				saving = 4;
			} else if(savingRate >= 75) {
				saving = 3;
			} else if(savingRate >= 50) {
				saving = 2;
			}
			return saving;
		}

		/// <summary>
		/// 貯蓄率を計算する(0.00～100.00)
		/// </summary>
		/// <returns>貯蓄率(0.00～100.00)</returns>
		public float CollectSavingRate()
		{
			// Zero for unfinished buildings and for those taking part in a promotion. Generators
			// measure against the item's time and others against increaseTime, with no cap: 90
			// minutes of a 60-minute cycle gives 150.
			if (!completed) {
				return 0f;
			}

			if (this.toBePromotedOrRemoved)
				return 0f;

			var span = TimeProvider.time - collectedAt;
			float rate;

			if (this.HasGenerateItem()) {
				rate = (float)(span.TotalSeconds / this.GetGenerateItem().time.TotalSeconds * 100);
			}
			else {
				rate = (float)(span.TotalSeconds / increaseTime.TotalSeconds * 100);
			}

			return rate;
		}

		// 生産物を求める
		public bool isProducer {
			get {
				return this.HasProductItem();
			}
		}

		public bool isGenerateItem {
			get {
				return this.HasGenerateItem();
			}
		}

		/// <summary>
		/// コインを回収可能か否か
		/// </summary>
		public virtual bool isCollectable {
			get {
				// Product-queue buildings always report true. Generators need finished items, and
				// coin buildings need completion and coin output.
				if (this.HasGenerateItem()) {
					return completed && this.GetNumOfCollectableGenerateItem() > 0;
				}
				else if(this.HasProductItem()) {
					return true;
				}
				else {
					return completed && this.CanProduceCoin();
				}
			}
		}

		// 生産物が回収可能か
		public bool isCollectableProductItem {
			get {
				if(ProductItemsExtension.HasProductItem(this) == false) {
					return false;
				}
				// The head item is ready once elapsed time since its start, scaled by
				// speedForProduce, exceeds its time. At speed 2, 20 real minutes against a
				// 30-minute item give 40 > 30, so it is ready.
				DateTime startedAt = productItem.GetStartedAt(this);
				double totalTime = productItem.GetItem(0).time.TotalSeconds;
				double passedTime = TimeSpanExtensions.Mul(TimeProvider.time - startedAt, speedForProduce).TotalSeconds;

				return totalTime < passedTime;
			}
		}

		/// <summary>
		/// ブースト（即時化）可能か否か
		/// </summary>
		public bool isBoostable {
			// Checks the sources in order and returns true at the first one with time left: head
			// product, generated item, construction, coin cycle, then active skill cool time.
			get {
				// 生産物の回収待ち?
				if(this.HasProductItem() && productItem != null && productItem.GetItemNum() > 0) {
					//生産物を求める・生産中
					TimeSpan start = TimeSpanExtensions.Mul(TimeProvider.time - productItem.GetStartedAt(this), speedForProduce);

					if(productItem.GetItem(0).time - start > TimeSpan.Zero)
						return true;
				}

				// 生産
				if (this.isGenerateItem) {
					TimeSpan start = this.timeElapsedForProduce;
					if((this.GetGenerateItem().time - start) > TimeSpan.Zero) {
						return true;
					}
				}

				//建設
				if(!completed) {
					TimeSpan start = TimeProvider.time - buildStartedAt;

					if(buildingTimeRemainings > TimeSpan.Zero)
						return true;
				}

				//回収
				if (this.CanProduceCoin()) {
					TimeSpan start = (TimeProvider.time - collectedAt);
					if (increaseTime - start > TimeSpan.Zero)
						return true;
				}

				//アクティブスキルのバーン.
				if (HasActiveSkill()) {
					TimeSpan span = this.activeSkillSpanTime;
					if (def.activeSkill.coolTime - span > TimeSpan.Zero)
						return true;
				}

				return false;
			}
		}

		/// <summary>
		/// ブースト（即時化）出来るアイテムか否か
		/// </summary>
		public bool isBoostItem {
			get {
				if(this.HasProductItem()) { return true; }
				if(this.HasGenerateItem()) { return true; }
				if(this.increaseCoin > 0) { return true; }
				if(this.def.type.isBranch) { return true; }
				return false;
			}
		}

		public TimeSpan timeElapsedForProduce {
			get {
				// Real time since collection, scaled by speedForProduce.
				return TimeSpanExtensions.Mul(TimeProvider.time - collectedAt, speedForProduce);
			}
		}

		public BoostAllCoinAction GetAllBoostAction(UserModel puser)
		{
			// Gathers the user's or team's available coin buildings that hold coin. Gold is priced
			// on the sum of their full cycle times, and coins are counted at a full rate of 1
			// each.
			var models = this.parent.coinBuildings.GetAll()
				.Where(x => puser.IsSameUserOrTeam(x.user))
				.Where(model => model.available && model.HasCoin())
				.ToList();

			XorInt totalGold = PriceModel.TimeBoostGold(TimeSpan.FromTicks(models.Select(model => model.increaseTime.Ticks).Sum())).gold;
			var totalCoin = models.Select(model => model.GetCollectableCoins(puser, 1f)).Sum();

			return new BoostAllCoinAction(models, totalCoin, totalGold);
		}
		
		/// <summary>
		/// 収穫速度増加スキル適用中か否か
		/// </summary>
		/// <returns>効果適用中ならTrue</returns>
		public bool IsDuringHighSpeedCollect() {
			var ability = abilities.OfType<HighSpeedCollectAbilityModel>().FirstOrDefault();
			if (ability == null) {
				return false;
			}
			return true;
		}

		/// <summary>
		/// 収穫速度上昇スキルを発動する
		/// </summary>
		/// <param name="start">開始時間</param>
		/// <param name="complete">終了時間</param>
		/// <param name="phash">生成ビルの実body</param>
		/// <param name="coefficient">係数</param>
		public void HighSpeedCollect(DateTime start, DateTime complete, string phash, float coefficient) {
			// GetIncreaseTime picks this ability up through IsDuringHighSpeedCollect and uses its
			// coefficient.
			var model = new HighSpeedCollectAbilityModel(start, complete, phash, coefficient);
			abilities.Add(model);
		}
		
		// 種を蒔く必要がある建物か
		public bool isPlant {
			get {
				return this.availablePassiveSkills != null ? this.availablePassiveSkills.Any(skill => skill.descDef.identifier == PassiveSkillType.PLANT_ITEM || skill.descDef.identifier == PassiveSkillType.CREATE_SABOTEUR) : false;
			}
		}

		// 種を蒔く用地として使われている建物が最終的に生産する経済効果か
		public bool isPlantSite {
			get {
				if(isPlant) { return false; }
				// Looks at the last building in the promotion chain: a site is a non-planting
				// building whose final form produces items. isGenerateSite does the same for
				// generated items.
				var promotionLastDef = BuildingPromotionDef.GetLastPromoteBuilding(def);
				return promotionLastDef.lastParam.GetProductItemNum() > 0;
			}
		}

		// 発掘必要な建物か
		public bool isGenerateSite {
			get {
				if(isGenerateItem) { return false; }
				var promotionLastDef = BuildingPromotionDef.GetLastPromoteBuilding(def);
				return promotionLastDef.lastParam.GetGenerateItems().Any();
			}
		}

		/// <summary>
		/// 回収可能時間
		/// </summary>
		public DateTime collectableTime
		{
			get {

				// 発掘し終わるまでの時間+1/2
				if(this.isGenerateItem) {
					// Online, generated items and coins count as collectable halfway through their
					// cycle; offline they need the full time. Example: a 60-minute cycle collected
					// at 10:00 becomes collectable at 10:30 online.
					TimeSpan time = this.GetGenerateItem().time;

					// ダウンロード終了後
					if(Session.current.isOffline == false) {
						time = TimeSpanExtensions.Div(time, 2d);
					}
					return this.collectedAt + time;
				}else if(this.HasProductItem()) {
					// 生産物をストックしていて、一番最後までストックが終わるまでの時間
					DateTime startedAt = productItem.GetStartedAt(this);
					// Product buildings use the head item's full time from its start, with no
					// halving.
					ScalableTimeSpan itemTimeSpan = productItem.GetItem(0).time;

					return startedAt + (TimeSpan)itemTimeSpan;
				}
				else if(this.IsCoinSupplier()) {
					// 回収可能時間を取得
					TimeSpan time = this.GetIncreaseTime();

					// ダウンロード終了後
					if(Session.current.isOffline == false) {
						time = TimeSpanExtensions.Div(time, 2d);
					}
					return collectedAt + time;
				}

				// #14187 回収不可能なら回収不可であることがわかるように「終端」的な時間に設定する
				return DateTime.MaxValue;
			}
		}

		/// <summary>
		/// 支援している建物モデルのリスト
		/// </summary>
		/// <value>The supporters.</value>
		public IEnumerable<BuildingModel> supporters {
			get {
				return m_supporters;
			}
		}

		/// <summary>
		/// 支援された建物モデルのリスト
		/// </summary>
		/// <value>The supportings.</value>
		public IEnumerable<BuildingModel> supportings {
			get {
				return m_supportings;
			}
		}
		/// <summary>
		/// The two sets mirror each other: SupportedBy and UnsupportedBy update both sides, so A in
		/// B's supporters means B in A's supportings.
		/// </summary>
		private HashSet<BuildingModel> m_supporters = new HashSet<BuildingModel>();
		private HashSet<BuildingModel> m_supportings = new HashSet<BuildingModel>();

		public Vector2 effectRange {
			get {
				Vector2 range = this.GetEffectRange();
				int plus = 0;
				// Flat and percent skill changes combine as flat + truncated(range × percent /
				// 100): a 4×4 range with +1 and +50% gives 7×7.
				float persent = 100f;
				if(availablePassiveSkills != null){
					foreach (PassiveSkill def in availablePassiveSkills) {
						switch (def.descDef.identifier) {
						case PassiveSkillType.IMPACTAREA_SPACE_UP:
							plus += (int)def.skillParam.value;
							break;
						case PassiveSkillType.IMPACTAREA_SPACE_DOWN:
							plus -= (int)def.skillParam.value;
							break;
						case PassiveSkillType.IMPACTAREA_SPACE_PERSENT_UP:
							persent += def.skillParam.value;
							break;
						case PassiveSkillType.IMPACTAREA_SPACE_PERSENT_DOWN:
							persent -= def.skillParam.value;
							break;
						default:break;
						}
					}
				}
				float new_x = plus + (int)(range.x * persent / 100f);
				float new_y = plus + (int)(range.y * persent / 100f);
				return new Vector2(new_x, new_y);
			}
		}

		/// <summary>
		/// 人を取得する
		/// </summary>
		/// <returns>人</returns>
		public int GetCurrentPeople()
		{
			// Cached until the CachedValue is invalidated. Unavailable, non-receiving or unplaced
			// buildings cache 0. Otherwise the supporters' supply is summed and clamped to
			// capacity, so 130 against a capacity of 100 gives 100.
			if (m_currentPeople.hasValidValue) {
				return m_currentPeople.GetValue();
			}

			if (!available) {
				return m_currentPeople.SetValue(0);
			}
			
			if (!this.ReceivePeople())
				return m_currentPeople.SetValue(0);

			if (parent == null)
				return m_currentPeople.SetValue(0);

			// update
			var retValue = Mathf.Clamp(this.CalculatePeople(), 0, GetCurrentPeopleCapacity());
			return m_currentPeople.SetValue(retValue);
		}
		
		private CachedValue<int> m_currentPeople = new CachedValue<int>();

		/// <summary>
		/// 人を最大を得る
		/// </summary>
		/// <returns>人</returns>
		public int GetPeopleSupply()
		{
			if (m_peopleSupply.hasValidValue) {
				return m_peopleSupply.GetValue();
			}

			if (!available) {
				return m_peopleSupply.SetValue(0);
			}

			// Starts at +0 and 100%. Self-targeted SendPeople skills adjust both, then, when the
			// version check passes, skills of other supporters that affect this building. Example:
			// 40 people at 125% plus 5 gives 55.
			int plus = 0; float persent = 100f;
			if(availablePassiveSkills != null){
				foreach (var def in availablePassiveSkills){
					if (def is SendPeoplePassiveSkill) {
						if(!def.IsSelf())
							continue;
						def.ManipulatePeopleSupply(ref plus, ref persent);
					}
				}
			}

			// バージョンチェック
			if(VersionContext.IsCompatibleWith(107)) {
				foreach (var model in supporters) {
					if (model.availablePassiveSkills != null) {
						// Skips this building so its own skills, already applied above, are not
						// counted twice.
						if(this.Equals(model)) continue;
						foreach (var def in model.availablePassiveSkills) {
							if (def is SendPeoplePassiveSkill) {
								if(!def.IsEffected(model, this)) continue;
								def.ManipulatePeopleSupply (ref plus, ref persent);
							}
						}
					}
				}
			}

			int retValue = plus + (int)(this.GetPeople() * persent / 100f);

			// update
			return m_peopleSupply.SetValue(retValue);
		}

		private CachedValue<int> m_peopleSupply = new CachedValue<int>();


		/// <summary>
		/// コイン徴収によるパーセンテージ％実数値の取得
		/// </summary>
		public int increaseCoinPersent{ get{ return this.GetIncreaseCoinRate(); } }

		/// <summary>
		/// コイン徴収割合％差分数値の取得
		/// </summary>
		/// <returns>割合 + 100　で一つの数値</returns>
		private int GetIncreaseCoinRate(){

			if(!available) {
				return 0;
			}

			if(!this.IsCoinSupplier()) {
				return 0;
			}

			int rateSum = 0;

			foreach(var model in supporters) {
				int rate, value;
				model.GetIncreaseCoinEffectedValue(this, out rate, out value);
				rateSum += rate;
			}

			rateSum += GetAreaIncreaseCoinRate(this);

			// Rate bonuses are summed, 100 plus the sum is clamped to 0..increaseCoinMaxPer, and
			// 100 is taken off again, so the result lies between -100 and that maximum minus 100.
			return Mathf.Clamp(100 + rateSum, 0, ConstantsDef.Instance.increaseCoinMaxPer) - 100;
		}

		/// <summary>
		/// コイン徴収数値実数値の取得
		/// </summary>
		public double GetIncreaseCoin() {

			if(!available) {
				return 0;
			}

			if(!buildingParam.IsCoinSupplier()) {
				return 0;
			}

			int rateSum = 0, valueSum = 0;

			foreach(var model in supporters) {
				int rate, value;
				model.GetIncreaseCoinEffectedValue(this, out rate, out value);
				rateSum += rate;
				valueSum += value;
			}

			rateSum += GetAreaIncreaseCoinRate(this);
			valueSum += GetAreaIncreaseCoinValue(this);
			
			// Result is base × (100 + rate sum) / 100 + flat sum, capped at base ×
			// increaseCoinMaxPer / 100 and at least 1. Example: base 100 with +20% and +5 gives
			// 125 under a cap of 200.
			return Math.Max(1d, 
				Math.Min((buildingParam.GetIncreaseCoin() * ConstantsDef.Instance.increaseCoinMaxPer / 100d), 
					buildingParam.GetIncreaseCoin() * (100 + rateSum) / 100d + valueSum));
		}


		/// <summary>
		/// 生成アイテムの数を取得する
		/// </summary>
		public int GetGenerateItemCount()
		{
			if (!available) {
				return 0;
			}
			if(!this.HasGenerateItem()) {
				return 0;
			}

			var def = this.GetGenerateItem();
			// Never below 1 for an available generator; count 3 with a change of -5 gives 1.
			return Mathf.Max(1, def.count + this.GetAmountOfChangeItem(def.count));
		}

		/// <summary>
		/// 指定した対象に対して効果を持つ特性を取得する
		/// </summary>
		/// <returns>The effect passive skill.</returns>
		/// <param name="target">Target.</param>
		/// <typeparam name="T">The 1st type parameter.</typeparam>
		public IEnumerable<T> GetEffectPassiveSkill<T>(BuildingModel target) where T : PassiveSkill {
			return from passive in availablePassiveSkills
				   where passive is T 
				   where passive.IsEffected(this, target)
				   select (T)passive;
		}

		public IEnumerable<PassiveSkill> GetEffectPassiveSkill(BuildingModel target) {
			// No skill has an effect when this building is unavailable, unplaced or has no skill
			// list.
			if(!hasAvailablePassiveSkills) { return Enumerable.Empty<PassiveSkill>(); }
			return
				from s in availablePassiveSkills
				where s.IsEffected(this, target)
				select s;
		}

		/// <summary>
		/// コイン増効果をチェックする。
		/// </summary>
		/// <returns>The increase coin effected value.</returns>
		/// <param name="target">Target.</param>
		/// <param name="changeRate">Rate.</param>
		/// <param name="changeValue">Value.</param>
		public void GetIncreaseCoinEffectedValue(BuildingModel target, out int changeRate, out int changeValue) {
			// Flat changes go to changeValue and percent changes to changeRate. Both start at 0
			// and stay 0 when this building has no usable skills.
			changeRate = changeValue = 0;

			if(!hasAvailablePassiveSkills) { return; }

			foreach(var skill in GetEffectPassiveSkill(target)) {
				switch(skill.descDef.identifier){
				case PassiveSkillType.COLLECT_COIN_CAPACITY_UP:
					changeValue = changeValue + (int)skill.skillParam.value;
					break;
				case PassiveSkillType.COLLECT_COIN_CAPACITY_DOWN:
					changeValue = changeValue - (int)skill.skillParam.value;
					break;
				case PassiveSkillType.COLLECT_COIN_CAPACITY_PERSENT_UP:
					changeRate = changeRate + (int)skill.skillParam.value;
					break;
				case PassiveSkillType.COLLECT_COIN_CAPACITY_PERSENT_DOWN:
					changeRate = changeRate - (int)skill.skillParam.value;
					break;
				default:break;
				}
			}
		}

		/// <summary>
		/// 範囲内のコイン増加％効果を取得する
		/// </summary>
		/// <returns>コイン増加％</returns>
		/// <param name="target">Target.</param>
		public int GetAreaIncreaseCoinRate(BuildingModel target){
			// Sums coin-rate bonuses from available area-coin skills that reach the target, and
			// gives 0 when this building has no parent.
			int rate = 0;
			if(parent == null){ return 0; }
			IEnumerable<AreaCoinEffectivePassiveSkill> skills = 
			from b in Session.current.buildings.areaCoinEffectivePassiveSkills.GetAll().Available()
				from p in b.availablePassiveSkills.OfType<AreaCoinEffectivePassiveSkill>()
					where p.IsEffect(target)
						select p;
			foreach(var skill in skills){
				rate += skill.GetCoinRate();
			}

			return rate;
		}

		/// <summary>
		/// 範囲内のコイン増加値増加効果を取得する
		/// </summary>
		/// <returns>コイン増加値増加</returns>
		/// <param name="target">Target.</param>
		public int GetAreaIncreaseCoinValue(BuildingModel target){
			int value = 0;
			if(parent == null){ return 0; }
			IEnumerable<AreaCoinEffectivePassiveSkill> skills = 
			from b in parent.areaCoinEffectivePassiveSkills.GetAll().Available()
				from p in b.availablePassiveSkills.OfType<AreaCoinEffectivePassiveSkill>()
					where p.IsEffect(target)
						select p;
			foreach(var skill in skills){
				value += skill.GetCoinValue();
			}

			return value;
		}

		/// <summary>
		/// 回収( アイテム作成 )効果をチェックする。
		/// </summary>
		/// <returns>The increase coin effected value.</returns>
		/// <param name="target">Target.</param>
		/// <param name="changeRate">Rate.</param>
		/// <param name="changeValue">Value.</param>
		public void GetIncreaseItemEffectedValue(BuildingModel target, out int changeRate, out int changeValue) {
			// Same pattern as the coin version, but for item-count skills: flat changes go to
			// changeValue and percent changes to changeRate.
			changeRate = changeValue = 0;

			if(!hasAvailablePassiveSkills) { return; }
			foreach(var skill in GetEffectPassiveSkill(target)) {
				switch(skill.descDef.identifier){
				case PassiveSkillType.COLLECT_ITEM_COUNT_UP:
					changeValue = changeValue + (int)skill.skillParam.value;
					break;
				case PassiveSkillType.COLLECT_ITEM_COUNT_DOWN:
					changeValue = changeValue - (int)skill.skillParam.value;
					break;
				case PassiveSkillType.COLLECT_ITEM_PERSENT_UP:
					changeRate = changeRate + (int)skill.skillParam.value;
					break;
				case PassiveSkillType.COLLECT_ITEM_PERSENT_DOWN:
					changeRate = changeRate - (int)skill.skillParam.value;
					break;
				default:break;
				}
			}
		}

		/// <summary>
		/// 特定特性を持っているか
		/// </summary>
		/// <value><c>true</c> if availables have skill; otherwise, <c>false</c>.</value>
		private bool hasAvailablePassiveSkills {
			// Needs the building to be available, placed in a collection and holding a skill list.
			get { return available && parent != null && availablePassiveSkills != null; }
		}

		/// <summary>
		/// 最大の人を取得する
		/// </summary>
		/// <returns>人</returns>
		public int GetCurrentPeopleCapacity()
		{
			return this.GetPeopleCapacity();
		}

		#region Last values
		/// <summary>
		/// Snapshot of computed values that Store fills; every call overwrites the previous one.
		/// </summary>
		public class StoredData {
			public int currentPeople { get; set; }
			public int peopleSupply { get; set; }

			public int water { get; set; }
			public double waterPersent { get; set; }
			public int electricity { get; set; }
			public double electricityPercent { get; set; }
			public double increaseCoin { get; set; }
			public double increaseCoinPersent { get; set; }
			public RectArea area { get; set; }
			/// <summary>
			/// 生成アイテム(緑マス： 生産、オイル、天然ガス等)が何個生成できるかのこと
			/// </summary>
			public int totalItem { get; set; }
		}

		/// <summary>
		/// for ui.
		/// </summary>
		/// <value>The last.</value>
		private StoredData m_last = new StoredData();
		public StoredData last { 
			get { return m_last; }
		}

		/// <summary>
		/// 現在の値を保存する。
		/// </summary>
		public void Store()
		{
			last.currentPeople = GetCurrentPeople();
			last.peopleSupply = GetPeopleSupply();
			last.water = water;
			last.electricity = electricity;
			last.increaseCoin = increaseCoin;
			last.increaseCoinPersent = increaseCoinPersent;
			last.waterPersent = waterPersent;
			last.electricityPercent = electricityPersent;
			last.area = BuildingGeometryExtensions.GetArea(this);
			last.totalItem = GetGenerateItemCount();
		}
		    
		#endregion

		/// <summary>
		/// 街の割合を取得する(0-1)
		/// </summary>
		public float peopleRate {
			get {
				// 0 for buildings that do not receive people, otherwise current people over
				// capacity.
				return !this.ReceivePeople() ? 0f : (float)GetCurrentPeople() / (float)GetCurrentPeopleCapacity();
			}
		}

		/// <summary>
		/// 支援者にこの建物が含まれていることを登録する
		/// 指定者への被支援にこの建物が含まれていることを登録する
		/// </summary>
		/// <param name="supporter">Supporter.</param>
		public void SupportedBy(BuildingModel supporter) {
			this.m_supporters.Add(supporter);
			supporter.m_supportings.Add(this);
		}

		/// <summary>
		/// 支援者にこの建物が含まれていないことを登録する
		/// 指定者への被支援にこの建物が含まれていないことを登録する
		/// </summary>
		/// <param name="supporter">Supporter.</param>
		public void UnsupportedBy(BuildingModel supporter) {
			this.m_supporters.Remove(supporter);
			supporter.m_supportings.Remove(this);
		}


		public void ClearSupporters() {
			// Iterates a copy because UnsupportedBy removes from the set being walked; each
			// supporter also loses this building from its supportings.
			foreach (var supporter in this.m_supporters.ToList())
				this.UnsupportedBy(supporter);
			this.m_supporters.Clear();
		}

        private int CalculatePeople() {
			int sum = 0;
			foreach (var model in m_supporters)
				sum += model.GetPeopleSupply();
			return sum;
		}

		// electricity/water.
		public int water {
			get {
				// Zero when base water is 0 or less. Otherwise base plus skill effects, plus base
				// × (riverMultiplier - 1) next to a waterway end point, and at least 1. Example:
				// base 10, +2 from skills, multiplier 1.5: 12 + 5 = 17.
				int plus = this.GetWater();
				if (plus <= 0)
					return 0;
				plus += GetEffectWaterPassiveSkill();
				return Mathf.Max(1, Round.ToInt(plus + this.GetWater() * ((this.isConnectedToWaterEnhancer) ? ConstantsDef.Instance.riverMultiplier - 1f: 0f)));
			}
		}

		public double waterPersent
		{
			get
			{
				int water = this.GetWater();
				// Effective water as a percent of the base: 17 of 10 gives 170, and a base of 0
				// gives 0. electricityPersent works the same way.
				if (water == 0)
					return 0;
				return (double)this.water / (double)water * 100;
			}
		}

		public double electricityPersent
		{
			get
			{
				int power = this.GetElectricity();
				if (power == 0)
					return 0;
				return (double)this.electricity / (double)power * 100;
			}
		}
		
		// power.
		public bool hasPower {
			get {
				if (this.GetElectricity() <= 0)
					return false;
				if (!available)
					return false;
				return true;
			}
		}
		
		// water
		public bool hasWater {
			get {
				if (this.GetWater() <= 0)
					return false;
				if (!available)
					return false;
				return true;
			}
		}

		public float waterRate {
			get { return m_waterRate; }
			set {
				// Emits only when the value actually changes; electricityRate follows the same
				// rule.
				if(m_waterRate != value) {
					Emit();
				}
				m_waterRate = value;
			}
		}

		public int electricity {
			get {
				int plus = this.GetElectricity();
				if (plus <= 0)
					return 0;
				// Base plus skill effects, and at least 1 for any building that produces power.
				return Mathf.Max(1, this.GetElectricity() + GetEffectElectricPassiveSkill ());
			}
		}

		public float electricityRate {
			get { return m_electricityRate; }
			set {
				if(m_electricityRate != value) {
					Emit();
				}
				m_electricityRate = value;
			}
		}
		private float m_waterRate;
		private float m_electricityRate;

		public bool isConnectedToWaterEnhancer {
			get {
				if(parent == null) { return false; }
				return GetNeighboringPositions().Any(x => parent.IsWaterwayEndPoint(x, true, true));
			}
		}

		public int usedElectricity {
			get {
				return this.GetNeedElectricity();
			}
		}

		public int usedWater {
			get {
				return this.GetNeedWater();
			}
		}

		public bool powerSupplied {
			get {
				return m_powerSupplied;
			}
			set {
				m_powerSupplied.Set(value);
				// Values are stored through BooleanTriggers that Init sets up to call Emit. The
				// real supply setters also update the shortage record; the temporary ones do not.
				UpdateInsufficient();
			}
		}

		public bool temporaryPowerSupplied {
			get {
				return m_temporaryPowerSupplied;
			}
			set {
				m_temporaryPowerSupplied.Set(value);
			}
		}

		public bool waterSupplied {
			get {
				return m_waterSupplied;
			}
			set {
				m_waterSupplied.Set(value);
				UpdateInsufficient();
			}
		}

		public bool temporaryWaterSupplied {
			get {
				return m_temporaryWaterSupplied;
			}
			set {
				m_temporaryWaterSupplied.Set(value);
			}
		}

		protected BooleanTrigger m_powerSupplied;
		protected BooleanTrigger m_temporaryPowerSupplied;
		protected BooleanTrigger m_waterSupplied;
		protected BooleanTrigger m_temporaryWaterSupplied;
		protected BooleanTrigger m_connectedToRiver;

		public bool hasEnoughResource {
			get {
				// Empty lots always count as supplied. Other buildings need power and water only
				// where their parameter requires them.
				if (isEmpty)
					return true;

				return (powerSupplied || !this.RequireElectricity()) && (waterSupplied || !this.RequireWater());
			}
		}

		public bool connectedToRiver {
			get {
				return m_connectedToRiver;
			}
			set {
				m_connectedToRiver.Set(value);
			}
		}

		public void PurgeInsufficients() {
			if (parent != null && parent.insufficients != null) {
				parent.insufficients.Remove(this);
			}
		}

		/// <summary>
		/// 配置換え時に水道・電気インジケータを強制発光させる
		/// </summary>
		public void UpdateInsufficientByChangePosition() {
			// Marks the shortage list dirty only when this building already has an entry.
			var ent = parent.insufficients != null ? parent.insufficients.Get(this) : null;
			if (parent.insufficients != null && ent != null) {
				parent.insufficients.isDirty = true;
			}
		}

		/// <summary>
		/// Needs parent to be set. Skipped without a shortage list, during temporary operations or
		/// under insufficientLock. Regaining supply adds the time since the shortage began to the
		/// entry's offset. Losing supply opens an entry, creating one if needed, stamped with now.
		/// A shortage already stamped keeps its first time.
		/// </summary>
		private void UpdateInsufficient() {
			if (parent.insufficients == null)
				return;

			if (TemporaryOperation.isActive)
				return;
			if (insufficientLock.isLocked) {
				return;
			}

			var ent = parent.insufficients.Get(this);
			if (hasEnoughResource && ent != null && ent.insufficientAt.HasValue) {
				ent.AddOffset(TimeProvider.time - ent.insufficientAt.Value);
			}else if(!hasEnoughResource) {
				if (ent == null || !ent.insufficientAt.HasValue) {
					if (ent == null) {
						ent = parent.insufficients.Add(this);
					}
					ent.Insufficient(TimeProvider.time);
				}
			}
		}

		public bool hasEnoughTemporaryResource {
			get {
				return (temporaryPowerSupplied || !this.RequireElectricity()) && (temporaryWaterSupplied || !this.RequireWater());
			}
		}

		public TransmittingRepresentation temporaryTransmitElectricity {
			get {
				return m_temporaryTransmitElectricity;
			}
			set {
				var previous = m_temporaryTransmitElectricity;
				m_temporaryTransmitElectricity = value;
				// Emits only when the new value differs by Equals; temporaryTransmitWater does the
				// same.
				if (!previous.Equals(value))
					Emit();
			}
		}

		public TransmittingRepresentation temporaryTransmitWater {
			get {
				return m_temporaryTransmitWater;
			}
			set {
				var previous = m_temporaryTransmitWater;
				m_temporaryTransmitWater = value;
				if (!previous.Equals(value))
					Emit();
			}
		}

		private TransmittingRepresentation m_temporaryTransmitElectricity;
		private TransmittingRepresentation m_temporaryTransmitWater;

		/// <summary>
		/// The collection that manages this building. It stays null until the building is placed,
		/// and many lookups return 0 or false while it is null.
		/// </summary>
		public Buildings parent;

		public SupplierEntry supplierEntry {
			get;
			set;
		}

		/// <summary>
		/// 水道補助効果
		/// </summary>
		/// <returns>The effect passive skill.</returns>
		public int GetEffectWaterPassiveSkill(){
			if (Session.current.buildings == null) { return 0; }
			int value = this.GetWater();
			int plusValue = 0;
			
			// Supporter skills, behind a version check, add amounts computed from the base. Area
			// skills add flat values and percentages of the base. Example: base 10, +2 from
			// supporters, area +1 and +20% gives 3 + 2 = 5. GetEffectElectricPassiveSkill follows
			// the same steps.
			if(VersionContext.IsCompatibleWith (105)) {
				foreach (var model in supporters) {
					foreach (var i in model.GetEffectPassiveSkill<EnergyWaterPassiveSkill> (this)) {
						plusValue += i.GetEffectWaterValue (value);
					}
				}
			}
			int persentValue = 0;
			var areaModels = from a in Session.current.buildings.areaWaterEffectivePassiveSkills.GetAll().Available()
			from i in a.availablePassiveSkills.OfType<AreaWaterEffectivePassiveSkill>().Where(x => x.IsEffect(this))
				select i;
			foreach(var i in areaModels){
				plusValue += i.GetWaterValue();
				persentValue += i.GetWaterRate();
			}
			
			return plusValue + Round.ToInt((persentValue / 100f) * value);

		}

		public int GetEffectElectricPassiveSkill(){
			if (Session.current.buildings == null) { return 0; }

			int value = this.GetElectricity();
			int plusValue = 0;
			
			if(VersionContext.IsCompatibleWith (105)) {
				foreach (var model in supporters) {
					foreach (var i in model.GetEffectPassiveSkill<EnergyElectricPassiveSkill>(this)) {
						plusValue += i.GetEffectElectricValue (value);
					}
				}
			}
			// 範囲型
			int persentValue = 0;
			var areaModels = from a in Session.current.buildings.areaElectricityEffectivePassiveSkills.GetAll().Available()
				from i in a.availablePassiveSkills.OfType<AreaElectricityEffectivePassiveSkill>().Where(x => x.IsEffect(this))
				select i;
			foreach(var i in areaModels){
				plusValue += i.GetElectricityValue();
				persentValue += i.GetElectricityRate();
			}
			
			return plusValue + Round.ToInt((persentValue / 100f) * value);
		}

		/// <summary>
		/// 資源供給判定時のインジケータ点灯を一時的に現在の状態にリセットする
		/// </summary>
		public void SetCurrentAsTemporary() {
			// Copies the real supply state into the temporary flags, which emit but do not touch
			// shortage tracking.
			temporaryPowerSupplied = powerSupplied;
			temporaryWaterSupplied = waterSupplied;
		}

		public bool modifiedForTutorial { get; set; }

		public bool protectFromNpc { get; set; }

		/// <summary>
		/// 強制的に完成状態にする
		/// </summary>
		public void ForceCompletable() {
			modifiedForTutorial = true;
			// Completable only if needTime is below 10000 seconds times speed; no completion time
			// is set here.
			buildStartedAt = TimeProvider.time - TimeSpan.FromSeconds(10000);
			Emit();
		}

		/// <summary>
		/// 強制的にコインを回収可能にする
		/// </summary>
		public void ForceCollectable() {
			collectedAt = TimeProvider.time - TimeSpan.FromSeconds(10000);
			modifiedForTutorial=true;
			Emit();
		}

		/// <summary>
		/// 強制的に奪取完了にする
		/// </summary>
		public void ForceBuyoutCompletable() {
			Emit();
		}

		public BuildingParameterDef buildingParam {
			get {
				// Resolved lazily from def and level when unset, as after deserialization. The
				// setter keeps def, level and the cached reference in step and reapplies SetDef,
				// but emits nothing.
				if(m_buildingParam == null) {
					m_buildingParam = BuildingParameterDef.Get(m_def.Value, m_level).Reference;
				}
				return m_buildingParam.Value;
			}
			set {
				m_def = value.building.Reference;
				m_level = value.level;
				m_buildingParam = value.Reference;
				SetDef(value);
			}
		}
		private Def<BuildingParameterDef>.Ref m_buildingParam;

		/// <summary>
		/// この建物を所有しているユーザ
		/// </summary>
		[SerializableField("userId", "この建物を所有しているユーザ"), Optional]
		protected Users.Ref ownerReference;
		public virtual Users.Ref user {
			get {
				return ownerReference;
			}
			set {
				ownerReference = value;
			}
		}

		[SerializableField("buildingId")]
		protected Def<BuildingDef>.Ref m_def;
		public int defId { get { return m_def.id; } }
		public BuildingDef def { get { return m_def.Value; } }

		[SerializableField("level")]
		protected XorInt m_level;
		public int level { get { return buildingParam.level; } }

		protected Locker m_visibilityLock;
		public Locker visibilityLock {
			get {
				return m_visibilityLock;
			}
		}

		/// <summary>
		/// Changes to visible state
		/// </summary>
		public virtual bool visible {
			// Visible while nobody holds the visibility lock; the lock's callback from Init emits
			// VISIBILITY_CHANGED.
			get {
				return !visibilityLock.isLocked;
			}
		}

		public bool toBeGrown { get; set; }

		/// <summary>
		/// Copies the type flags from the parameter's building and, in rival cities, resets hp to
		/// full. Every buildingParam assignment and session creation runs it.
		/// </summary>
		private void SetDef(BuildingParameterDef def) {
			isRoad = def.building.isRoad;
			isBridge = def.building.isBridge;
			isWaterway = def.building.isWaterway;
			if (Session.current.isRivalCity) {
				m_hp = def.hp;
			}
		}

		void OnVisibilityChanged()
		{
			Emit(EventType.VISIBILITY_CHANGED);
		}

		/// <summary>
		/// 空き地か否か
		/// </summary>
		public bool isEmpty {
			get {
				// A lot counts as empty when its owner equals Users.Ref.empty.
				return user.IsSameUser(Users.Ref.empty);
			}
		}

		/// <summary>
		/// Determines if is buyoutable.
		/// </summary>
		/// <returns><c>true</c> if this instance is buyoutable; otherwise, <c>false</c>.</returns>
		public bool hasBuyout {
			get {
				return def.isBuyoutSupplier;
			}
		}

		/// <summary>
		/// このビルを収穫するまでにかかる時間
		/// </summary>
		public TimeSpan increaseTime {
			get { return GetIncreaseTime(); }
		}

		/// <summary>
		/// このビルが回収できるコインの数
		/// </summary>
		public double increaseCoin {
			get { return GetIncreaseCoin(); }
		}

		/// <summary>
		/// 地形に囲まれて閉鎖されている数
		/// </summary>
		public int blocksClosed { get; set; }

		/// <summary>
		/// 開放されている数
		/// </summary>
		public int blocksOpened {
			get {
				// Neighbour cells minus those closed off by terrain.
				return this.GetNeighboringCount() - blocksClosed;
			}
		}

		/// <summary>
		/// 道につながっている数
		/// </summary>
		public int roadsConnected { get; set; }

		/// <summary>
		/// 道路につながっているか
		/// </summary>
		/// <value><c>true</c> if is connected to road; otherwise, <c>false</c>.</value>
		public bool isConnectedToRoad
		{
			get
			{
				return roadsConnected > 0;
			}
		}
		private bool m_isConnectedToRoadViaBridge = false;
		public bool isConnectedToRoadViaBridge
		{
			get
			{
				// Non-bridge buildings always report true; bridges use the stored flag.
				return m_isConnectedToRoadViaBridge || !this.IsBridge();
			}
			set
			{
				m_isConnectedToRoadViaBridge = value;
			}
		}

		[SerializableField("x")]
		protected XorInt m_x;
		public int x {
			get { return m_x; }
			set {
				m_x = value;
				// Moving or rotating clears the cached area and neighbour positions so they are
				// rebuilt on the next read.
				PositionChanged();
			}
		}
		public int X { get { return x; } }

		[SerializableField("y")]
		protected XorInt m_y;
		public int y {
			get { return m_y; }
			set {
				m_y = value;
				PositionChanged();
			}
		}
		public int Y { get { return y; } }

		[SerializableField("rotation")]
		protected bool m_rotation;
		public bool rotation {
			get {
				return m_rotation;
			}
			set {
				m_rotation = value;
				PositionChanged();
			}
		}

		[SerializableField("productItem", "生産中のアイテム"), Optional]
		protected ProductItemModel m_productItem;
		/// <summary>
		/// 生産中のアイテム
		/// </summary>
		/// <value>The product item.</value>
		public ProductItemModel productItem {
			get { return m_productItem; }
			set { m_productItem = value; }
		}

		/// <summary>
		/// 建設を開始した時間
		/// </summary>
		[SerializableField("buildStartedAt", "建築を開始した時間"), Optional]
		protected DateTime m_buildStartedAt;
		public virtual DateTime buildStartedAt {
			get { return m_buildStartedAt; }
			set { m_buildStartedAt = value; }
		}

		/// <summary>
		/// 建物が完成した時間
		/// </summary>
		[SerializableField("completedAt", "建築完了した時間"), Optional]
		protected DateTime m_completedAt;
		public virtual DateTime completedAt { get { return m_completedAt; } }

		/// <summary>
		/// 完成状態確認用
		/// </summary>
		public virtual bool completed {
			get {
				// Completion is encoded in completedAt: setting true stamps now, and false stores
				// MinValue.
				return DateTimeUtil.IsValid(m_completedAt);
			}
			set {
				m_completedAt = value ? TimeProvider.time : DateTime.MinValue;
			}
		}

		/// <summary>
		/// コインを最後に回収した時間
		/// </summary>
		[SerializableField("collectedAt", "コイン、生産物を回収した時間"), Optional]
		protected DateTime m_collectedAt;
		public virtual DateTime collectedAt {
			// Reads add the shortage offset, which moves the start later so time without supply
			// does not count. Setting a new time removes this building's shortage entry.
			get { return m_collectedAt + GetCollectedAtOffset(); }
			set {
				m_collectedAt = value;
				PurgeInsufficients();
			}
		}

		/// <summary>
		/// 生産供給停止中の補正値を取得する
		/// </summary>
		/// <returns>補正値</returns>
		public TimeSpan GetCollectedAtOffset () {
			if(parent != null && parent.insufficients != null) {
				var entry = parent.insufficients.Get(this);
				if (entry != null && entry.collectedAtOffset.HasValue) {
					// A negative offset is treated as zero.
					if(entry.collectedAtOffset.Value < TimeSpan.Zero) {
						return TimeSpan.Zero;
					}
					return entry.collectedAtOffset.Value;
				}
			}
			return TimeSpan.Zero;
		}

		/// <summary>
		/// アクティブスキル発動日時
		/// </summary>
		public DateTime activeSkillInvokeAt {
			get {
				// An invalid stored time reads as NotStarted.
				return !DateTimeUtil.IsValid(m_activeSkillInvokeAt) ? DateTimeUtil.NotStarted : m_activeSkillInvokeAt;
			}
			set {
				m_activeSkillInvokeAt = value;
			}
		}
		
		[SerializableField("activeSkillInvokeAt", "アクティブスキルを使用した時間"), Optional]
		protected DateTime m_activeSkillInvokeAt;

		/// <summary>
		/// 建設の能力
		/// </summary>
		public BuildingAbilities abilities { get { return m_abilities; } set { m_abilities = value; } }
		[SerializableField("abilities"), Optional]
		protected BuildingAbilities m_abilities = new BuildingAbilities ();

		private void Init()
		{			
			// Wires the visibility lock and the supply triggers to Emit. The river trigger first
			// refreshes the cached-value manager, because available is cached and depends on
			// connectedToRiver.
			m_visibilityLock = new Locker(OnVisibilityChanged);

			m_waterSupplied = new BooleanTrigger((bool x) => Emit(), true);
			m_powerSupplied = new BooleanTrigger((bool x) => Emit(), true);

			m_temporaryWaterSupplied = new BooleanTrigger((bool x) => Emit(), true);
			m_temporaryPowerSupplied = new BooleanTrigger((bool x) => Emit(), true);

			m_connectedToRiver = new BooleanTrigger(x => {
				CachedValueManager.defaultManager.Update();
				Emit();
			}, true);
		}

		public void Delete()
		{
			Emit(EventType.DELETE);
		}

		/// <summary>
		/// 撤去解除
		/// </summary>
		public void Restore()
		{
			Emit(EventType.RESTORE);
		}

		/// <summary>
		/// 回収時間を変更する(デバッグ用)
		/// </summary>
		/// <param name="time">Time.</param>
		public void SetCollectedAt (DateTime time) {
			collectedAt = time;
			Emit(EventType.RESET_COLLECT_COIN);
		}
		/// <summary>
		/// Returns now minus the part of the current cycle already passed. The end point is now
		/// while completedAt is still ahead, else completedAt. Example: 150 minutes since
		/// collection on a 60-minute cycle leaves 30, so the result is 30 minutes ago.
		/// </summary>
		public DateTime GetLogoutCollectTime(DateTime completedAt) {
			double totalSec = 0;
			DateTime bantime;

			if (completedAt >= TimeProvider.time)
			{
				var time = (TimeProvider.time - this.collectedAt);
				totalSec = (time.TotalSeconds % increaseTime.TotalSeconds);
			}
			else
			{
				var time = (completedAt - this.collectedAt);
				totalSec = (time.TotalSeconds % increaseTime.TotalSeconds);
			}
			bantime = TimeProvider.time.AddSeconds(-totalSec);
			
			return bantime;
		}

		/// <summary>
		/// Whole cycles between collectedAt and the same end point: 150 minutes at 60 minutes per
		/// cycle gives 2.
		/// </summary>
		public int GetCollectTimes(DateTime completedAt) {
			int times = 0;

			if (completedAt >= TimeProvider.time)
			{
				var time = (TimeProvider.time - this.collectedAt);
				times = (int)(time.TotalSeconds / increaseTime.TotalSeconds);
			}
			else
			{
				var time = (completedAt - this.collectedAt);
				times = (int)(time.TotalSeconds / increaseTime.TotalSeconds);
			}

			return times;
		}

		public void FasterComplete (UserModel user, TimeSpan fasterTime) {
			// Moving the start earlier by fasterTime cuts remaining build time by fasterTime ×
			// speed, since elapsed time is scaled by speed.
			this.BoostBuildingTime(this.buildStartedAt.Subtract(fasterTime));
		}

		/// <summary>
		/// 建築開始時間を変更する
		/// </summary>
		public void BoostBuildingTime(DateTime setTime) {
			buildStartedAt = setTime;
			Emit(EventType.BOOST_BUILDING_TIME);
		}

		public void Complete(UserModel user)
		{
			// Only the owner or team gets the COMPLETED reward event; for anyone else completion
			// is silent. Both paths restart the coin timer from completion.
			if(user.IsSameUserOrTeam(this.ownerReference)){
				this.completed = true;

				var param = new RewardEventArgs() {
					people = this.GetPeople(),
					electricity = this.GetElectricity(),
					water = this.GetWater(),
				};
				Emit(EventType.COMPLETED, param);
			}else{
				this.completed = true;
			}
			collectedAt = TimeProvider.time;
		}

		/// <summary>
		/// 立ち退き
		/// </summary>
		public void Left()
		{
			// Clears ownership, marks the building complete and restarts its coin timer before
			// emitting LEFT.
			ownerReference = new Users.Ref(0);
			completed = true;
			collectedAt = TimeProvider.time;
			Emit(EventType.LEFT);
		}

		public void SetCompleteInfo(DateTime lastPoint, float speed) {
			// Replaces the construction speed multiplier that timeElapsedForCompletion applies;
			// SetProducingInfo does the same for production.
			this.m_speed = speed;
			Emit(EventType.SET_SPEED);
		}

		public void SetProducingInfo(DateTime lastPoint, float speed) {
			this.m_speedForProduce = speed;
			Emit(EventType.SET_SPEED);
		}
		
		public void CompleteNow(UserModel user) {
			completed = true;
		}

		/// <summary>
		/// 跡地ブロック建築(デジタル化)の開始
		/// </summary>
		public void Buyout(Users.Ref user)
		{
			var param = new BuyoutEventArgs{
				buyoutUser = user,
			};
			Emit(EventType.BUYOUT, param);
		}
		
		/// <summary>
		/// 跡地ブロック建築(デジタル化)の完了
		/// </summary>
		public void BuyoutComplete(BuildingModel model, Users.Ref user, bool isBuyout)
		{
			var param = new BuyoutEventArgs{
				self = model.user,
				buyoutUser = user,
				isBuyout = isBuyout,
			};
			// Ownership changes only on a successful buyout; the event keeps the previous owner,
			// read before the change.
			if (isBuyout) {
				model.user = user;
			}
			Emit(EventType.BUYOUTCOMPLETED, param);
		}

		/// <summary>
		/// 跡地ブロック建築(デジタル化)のキャンセル
		/// </summary>
		public void BuyoutCancel(BuildingModel model, Users.Ref user)
		{
			var param = new BuyoutEventArgs{
				self = model.user,
				buyoutUser = user,
			};
			Emit(EventType.BUYOUT_CANCEL, param);
		}
		
		/// <summary>
		/// 跡地ブロック建築(デジタル化)が強制キャンセルされたときの処理
		/// </summary>
		public void BuyoutForceCanceled(BuildingModel model, Users.Ref user)
		{
			var param = new BuyoutEventArgs{
				self = model.user,
				buyoutUser = user,
			};
			Emit(EventType.BUYOUT_OPPOSED, param);
		}

		/// <summary>
		/// 奪取時間ブースト.
		/// 受けた人も通知する.
		/// </summary>
		public void BoostBuyoutCoolTime(BuildingModel model, Users.Ref user) {
			Emit(EventType.BOOST_BUYOUT_COOLTIME);
		}
		
		/// <summary>
		/// 跡地ブロック建築(デジタル化)に対するリアクション
		/// </summary>
		public void BuyoutOppose(BuildingModel model, BuildingModel branch, Users.Ref user)
		{
			var param = new BuyoutEventArgs{
				self = model.user,
				buyoutUser = user,
			};
			Emit(EventType.BUYOUT_OPPOSED, param);

			// The branch building, when one is given, gets the same event.
			if(branch != null) {
				branch.Emit(EventType.BUYOUT_OPPOSED, param);
			}
		}
		
		/// <summary>
		/// 跡地ブロック建築(デジタル化)された.
		/// </summary>
		public void BuyoutCompleteOtherUser(BuildingModel model, UserModel user, float rate) {
			Emit();
		}

		/// <summary>
		/// 建物の在住ユーザを変更する
		/// </summary>
		/// <param name="user">Player.</param>
		public void ChangeOwner(Users.Ref user) {
			this.user = user;
			Emit(EventType.CHANGE_OWNER);
		}

		public void Broken(string hash) {
			// A one-minute broken state that starts now, unlike the session-dependent length
			// Breakdown uses.
			var model = new BrokenBuildingAbilityModel(TimeProvider.time, TimeProvider.time + TimeSpan.FromMinutes(1), hash);
			abilities.Add(model);

			this.Emit(EventType.BROKEN, model);
		}
		#region TEMP CODE

		public void Modify(Vector2 pos, bool rotation, bool supress = false)
		{
			// Each of x, y and rotation clears the position caches; supress skips only the final
			// generic event.
			x = (int)pos.x;
			y = (int)pos.y;
			this.rotation = rotation;
			if (!supress)
				Emit();
		}
		#endregion

		private bool m_isRoad;
		public bool isRoad {
			get {
				return m_isRoad;
			}
			set {
				m_isRoad = value;
			}
		}

		private bool m_isBridge;
		public bool isBridge {
			get {
				return m_isBridge;
			}
			set {
				m_isBridge = value;
			}
		}

		private bool m_isWaterway;
		public bool isWaterway {
			get {
				return m_isWaterway;
			}
			set {
				m_isWaterway = value;
			}
		}

		/// <summary>
		///   Determines if is buyoutable the specified user.
		/// </summary>
		/// <returns><c>true</c> if is buyoutable the specified user; otherwise, <c>false</c>.</returns>
		/// <param name="user">User.</param>
		public bool IsPossibleToBuyout(UserModel user)
		{
			// マルチプレイでなければ常に禁止
			if (!Session.current.isMulti)
				return false;

			// 奪取機能が有効でなければ禁止
			if (!SingletonBehaviour<Grid.GridFacade>.Instance.features[FeatureType.BUYOUT].isAvailable)
				return false;

			// The building needs a positive buyout coin and no current targeting. It must not be
			// broken, any promotion must be completable, it must be finished or completable, and
			// the session's inviolable area must allow the buyout.
			if (GetBuyoutCoin() <= 0)
				return false;

			// すでに奪取対象になってたら処理しない
			if (IsTargeting())
				return false;

			if (this.IsBrokenRestore(true))
				return false;

			if (isPromoting && !isPromotionCompletable)
				return false;

			if (!completed && !isCompletable)
				return false;

			var have = Session.current.GetInviolableArea(Session.current.user);
			if (!have.IsPossibleToBuyout(Session.current.user, this))
				return false;

			// When buyouts are limited per user, this user must have none running. Otherwise at
			// least one of the user's buyout suppliers must be available and not already running a
			// buyout.
			if (Session.current.areaSetting.buyoutByUser) {
				// 奪取中数
				return !Session.current.buyouts
					.Any(x => x.IsOwned(user));
			}

			var owneds = user.buildings.buyoutSuppliers[user];
			if (!owneds.Any(x => {
				if (Session.current.buyouts.Any(b => b.IsOwned(x)))
					return false;

				return x.available;
			})) {
				return false;
			}
			return true;
		}

		/// <summary>
		/// Gets or sets the position.
		/// </summary>
		/// <value>The position.</value>
		public Vector2 pos {
			get {
				return new Vector2(x, y);
			}
		}

		public Vector2 combinedShape
		{
			get
			{
				// A building holding a promotion reports the promotion's combined shape instead of
				// its own.
				if (toBePromoted) {
					return promotion.GetCombinedShape(this);
				}
				return shape;
			}
		}

		public Vector2 shape {
			get {
				return this.GetRawShape();
			}
		}

		/// <summary>
		/// Gets the name.
		/// </summary>
		/// <value>The name.</value>
		public string name {
			get {
				return def.name;
			}
		}

		private CachedValue<bool> m_available = new CachedValue<bool>();

		public bool available
		{
			get
			{
				// Cached: the building must be completed, supplied, not broken, free of happening
				// effects and connected to a river.
				if (m_available.hasValidValue) {
					return m_available.GetValue();
				}

				return m_available.SetValue(
					completed && hasEnoughResource && !this.IsBrokenRestore(false) && !hasHappeningEffect && connectedToRiver);
			}
		}

		public Vector2 GetRotatedCombinedShape()
		{
			return VectorExtensions.Rotate(combinedShape, rotation);
		}
		
		/// <summary>
		/// Manipulate the specified manipulator.
		/// Manipulator can change only model's array member without affecting model's hash members
		/// </summary>
		/// <param name="manipulator">Manipulator.</param>
		public void Manipulate(Action<BuildingModel> manipulator) {
			// Takes the building out of its collection during the change and re-adds it in
			// finally, so it returns even when manipulator throws.
			if (parent != null) {
				parent.Unmanage(this);
				try {
					manipulator(this);
				} finally {
					parent.Manage(this);
				}
			} else {
				manipulator(this);
			}
		}

		protected int GetRoadConnectivity()
		{
			if (!this.IsRoad() && !this.IsBridge())
				return 0;

			if (parent != null) {
				int ret = 0;
				// Bit mask of road neighbours: 1 for y-1, 2 for x+1, 4 for y+1, 8 for x-1. Roads
				// at y-1 and x-1 give 9. GetWaterwayConnectivity builds the same mask from
				// waterway end points.
				ret |= parent.IsKindOfRoad(pos + new Vector2(0, -1)) ? 0x1 : 0;
				ret |= parent.IsKindOfRoad(pos + new Vector2(1, 0)) ? 0x2 : 0;
				ret |= parent.IsKindOfRoad(pos + new Vector2(0, 1)) ? 0x4 : 0;
				ret |= parent.IsKindOfRoad(pos + new Vector2(-1, 0)) ? 0x8 : 0;
				return ret;
			}
			return 0;
		}

		// 水路の接続状態を判定して返す
		protected int GetWaterwayConnectivity() {
			if(this.IsWaterway() == false) {
				return 0;
			}

			if(parent != null) {
				int ret = 0;
				ret |= parent.IsWaterwayEndPoint(pos + new Vector2(0, -1), false, false) ? 0x1 : 0;
				ret |= parent.IsWaterwayEndPoint(pos + new Vector2(1, 0), false, false) ? 0x2 : 0;
				ret |= parent.IsWaterwayEndPoint(pos + new Vector2(0, 1), false, false) ? 0x4 : 0;
				ret |= parent.IsWaterwayEndPoint(pos + new Vector2(-1, 0), false, false) ? 0x8 : 0;
				return ret;
			}
			return 0;
		}

		/// <summary>
		/// 完了するかを判定する
		/// </summary>
		public bool isCompletable { get { return !completed && buildingTimeRemainings <= TimeSpan.Zero; } }

		/// <summary>
		/// Now plus the remaining build time, which lies in the past once construction is due.
		/// </summary>
		public DateTime completableAt {
			get {
				return TimeProvider.time + buildingTimeRemainings;
			}
		}

		/// <summary>
		/// 経過時間
		/// </summary>
		public TimeSpan timeElapsedForCompletion {
			get {
				return TimeSpanExtensions.Mul(TimeProvider.time - buildStartedAt, speed);
			}
		}

		/// <summary>
		/// 完了可能になってからの経過時間を返す。(ただし、完了可能でないときはTimeSpan.Zero)
		/// </summary>
		public TimeSpan timeElapasedIsCompletable {
			get {
				if (!isCompletable)
					return TimeSpan.Zero;
				// Time since construction became completable, and zero before that.
				return TimeProvider.time - completableAt;
			}
		}

		/// <summary>
		/// 跡地ブロックを置けるか
		/// </summary>
		public bool isBlankable {
			get {
				if (def.isSpecial)
					return false;

				if (!isCompletable)
					return false;

				var leftTime = Session.current.areaSetting.leftBuildingTime;
				// Never for special buildings; otherwise only after the building has stayed
				// completable longer than the area's leftBuildingTime.
				return timeElapasedIsCompletable > leftTime;
			}
		}

		/// <summary>
		/// 建築時間を巻き戻す
		/// </summary>
		public void ForwardBuildTime( double addTime ) {
			// Restarts construction now and shortens need time by addTime seconds through
			// needTime.
			buildStartedAt = TimeProvider.time;
			m_addTime = addTime;
		}
		private double m_addTime;

		public TimeSpan needTime
		{
			get
			{
				return this.GetNeedTime() - TimeSpan.FromSeconds(m_addTime);
			}
		}

		public TimeSpan buildingTimeRemainings
		{
			get
			{
				// Need time minus speed-scaled elapsed time: 600 s needed with 200 s passed at
				// speed 2 leaves 200 s.
				return needTime - timeElapsedForCompletion;
			}
		}

		/// <summary>
		/// 自動で建築完了するか
		/// </summary>
		public bool completeAutomatically {
			get {
				return this.CanCompleteAutomatically();
			}
		}

		#region Display for UI
		public IEnumerable<BuildingModel> neighboringRoads {
			get {
				return (from x in neighborings where x.isRoad select x);
			}
		}

		public IEnumerable<BuildingModel> neighborings {
			get {
				// Distinct buildings on the neighbour cells; needs parent to be set.
				return
					(from x in GetNeighboringPositions() select parent.GetAt(x))
					.Where(x => x != null)
					.Distinct();
			}
		}


		public RectArea buyoutArea {
			get {
				return BuildingGeometryExtensions.GetArea(this).GetExpandedArea(this.GetEffectRange());
			}
		}

		public int buildingId
		{
			get
			{
				return def.id;
			}
		}
		
		public bool isSellable {
			get {
				// Sellable only when the type allows it and the collection reports that removal
				// succeeds.
				return def.type.sellable && parent.IsRemovable(this) == CheckPlacableResult.Succeeded;
			}
		}


		/// <summary>
		/// The price.
		/// </summary>
		/// <value>The price.</value>
		public PriceModel sellPrice {
			get {
				return new PriceModel(this.GetCoin(), 0, 0);
			}
		}

		/// <summary>
		///    actual Buyout value Price.
		/// </summary>
		/// <value>The buyout price.</value>
		public PriceModel buyoutPrice {
			get {
				return CalcBaseBuyoutPrice();
			}
		}
		#endregion

		public AssetLocation baseAsset {
			get {
				// Broken assets apply only to buildings that can break down and have 0 hp or less;
				// materialAsset uses the same rule.
				if (this.IsBreakdown() && this.hp <= 0) {
					return def.GetBrokenBaseAsset(rotation, isLower);
				}
				return def.GetBaseAsset(completed, rotation, GetCollectionStatusForProductItem(), isLower, GetRoadConnectivity(), GetWaterwayConnectivity());
			}
		}

		public AssetLocation materialAsset {
			get {
				if (this.IsBreakdown() && this.hp <= 0) {
					return def.GetBrokenMaterialAsset(rotation, isLower);
				}
				return def.GetMaterialAsset(completed, rotation, GetCollectionStatusForProductItem(), isLower);
			}
		}

		public static bool isLower {
			get {
				return SlabPacker.useLqAssets;
			}
		}

		Vector2[] m_areaPositions;
		Vector2[] m_neighboringPositions;

		void PositionChanged()
		{
			m_areaPositions = null;
			m_neighboringPositions = null;
		}

		public Vector2[] GetAreaPositions()
		{
			if (m_areaPositions == null) {
				m_areaPositions = BuildingGeometryExtensions.GetArea(this).ToArray();
			}
			return m_areaPositions;
		}

		public Vector2[] GetNeighboringPositions()
		{
			if (m_neighboringPositions == null) {
				m_neighboringPositions = BuildingGeometryExtensions.GetArea(this).GetNeighboringPositions().ToArray();
			}
			return m_neighboringPositions;
		}

		public override string ToString() {
			if (def == null)
				return "UNKNOWN BUILDING";
			return string.Format("{0}({1}x{2})", def.name, x, y);
		}

		/// <summary>
		/// Recomputes the passive skills in effect for the user. Returns false when the set is
		/// unchanged: same count, and every old skill found by == among the new ones. Otherwise it
		/// replaces the list contents in place and returns true.
		/// </summary>
		public bool UpdateAvailablePassiveSkill (UserModel userModel) {
			var tempAvailablePassiveSkills =
				def.passiveSkills.GetAvailableSkills(userModel, this).ToList();

			if(m_availablePassiveSkills != null &&
			   m_availablePassiveSkills.Count == tempAvailablePassiveSkills.Count &&
			   m_availablePassiveSkills.All(aps => tempAvailablePassiveSkills.Any(temp => temp == aps))) {
				return false;
			}

			m_availablePassiveSkills.Clear();

			foreach(var passive in tempAvailablePassiveSkills) {
				m_availablePassiveSkills.Add(passive);
			}
			return true;
		}

		#region Shipping
		public Shippings shippings {
			get {
				// Created on first access and kept for the life of the building.
				return m_shippings ?? (m_shippings = new Shippings(this));
			}
		}
		private Shippings m_shippings;
		#endregion

		#region Event Args
		/// <summary>
		/// 建物モデルのイベント
		/// </summary>
		public struct Event {
			public EventType type;
			public IBuildingModel source;
			public object param;

			public Event(IBuildingModel source, EventType type, object param) {
				this.type = type;
				this.source = source;
				this.param = param;
			}

			public Event(IBuildingModel source, EventType type) : this(source, type, null) {
			}

			public Event(IBuildingModel source) : this(source, EventType.NONE, null) {
			}

			/// <summary>
			/// Casts the whole param. GetParameterAt expects an object[], as PROMOTION_COMPLETE
			/// sends with [isRankUp, materialsPopulation], and returns default when param is not
			/// one.
			/// </summary>
			public T GetParameter<T>() {
				return (T)param;
			}

			public T GetParameterAt<T>(int index) {
				var parameters = param as object[];
				if (parameters == null)
					return default(T);
				return (T)parameters[index];
			}

			public override string ToString() {
				return string.Format("BuildingModel.Event({0}, {1}, {2})", type, source, param);
			}
		}

		/// <summary>
		/// 報酬イベントの引数
		/// </summary>
		public class RewardEventArgs {
			public int coin;
			public int experience;
			public int staffExperience;
			public int support;
			public int people;
			public int electricity;
			public int water;
			public int itemId;
		}

		/// <summary>
		/// 奪取イベントの引数
		/// </summary>
		public class BuyoutEventArgs {
			public Users.Ref self;
			public Users.Ref buyoutUser;
			public bool isBuyout;
		}

		/// <summary>
		/// 改装イベントの引数
		/// </summary>
		public class PromoteEventArgs {
			public BuildingModel baseModel;
			public BuildingDef pastDef;
			public bool pastRotation;
			public List<BuildingModel> materials;
		}
		#endregion
	}
}
