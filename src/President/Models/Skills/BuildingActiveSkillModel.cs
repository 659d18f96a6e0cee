/*
 * Defines building active skills that are built from serialized dictionaries and then checked and
 * run against a building. Each concrete class is tied to a SkillType through SubClass. Its own
 * IStaticSerializable.Deserialize reads skillId and coolTime into m_DescDef and m_coolTime, and
 * all but the dummy also read skillParam. The abstract middle classes fix the parameter type:
 * plain SkillParam, TimeSkillParam with a duration, BuildingSkillParam with a building id, or
 * HappeningSkillParam. At use time, IsInvocable or IsSetArea decide whether the skill may run, and
 * Invoke or InvokeArea pass the work to action extension methods, mostly using Session.current.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using President.Models.Defs;

namespace President.Models.Skills
{
	/// <summary>
	/// Handler for SkillType.DUMMY. It reads only skillId and coolTime and has no skillParam, and
	/// both its description and its invocation show version-error messages instead of an effect.
	/// </summary>
	[SubClass(SkillType.DUMMY), StaticSerializable]
	public class DummyBuildingActiveSkill : BuildingActiveSkill, IStaticSerializable {
		#region IStaticSerializable members
		/// <summary>
		/// The as cast gives null for input that is not a string-keyed dictionary, and the indexer
		/// throws on a missing key, so every Deserialize here needs all of its keys to be present.
		/// </summary>
		void IStaticSerializable.Deserialize(SerializationContext ctx, object o) {
			var fields = o as Dictionary<string, object>;
			object obj = null;

			obj = fields["skillId"];
			// The id goes through Convert.ToInt32 and is wrapped in an XorInt built with the
			// context before it becomes a Def reference. Every Deserialize below repeats this
			// step.
			m_DescDef = new Def<ActiveSkillDef>.Ref(new XorInt(System.Convert.ToInt32(obj), ctx));

			obj = fields["coolTime"];
			m_coolTime = (ScalableTimeSpan)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(ScalableTimeSpan), obj);
		}
		#endregion

		public override string GetDescription() {
			return GameString.GetString(Message.Common_msg.VERSION_ERROR_ACTIVE_SKILL);
		}

		public override void Invoke(BuildingModel building) {
			var message = GameString.GetString(Message.Common_msg.VERSION_ERROR_ACTIVE_SKILL_UPDATE);
			// The confirm action opens App.Env.StoreUrl and the cancel action does nothing.
			// PrepareActiveSkill is then called on the building whichever button the user picks.
			GameUI.Instance.ShowConfirmPanel(
				message,
				() => Application.OpenURL(App.Env.StoreUrl),
				() => { });

			building.PrepareActiveSkill();
		}
	}

	/// <summary>
	/// Base for skills whose parameter is a plain SkillParam. Subclasses fill m_skillParam in their
	/// own Deserialize.
	/// </summary>
	public abstract class DefalutBuildingActiveSkill : BuildingActiveSkill
	{
		[SerializableField("skillParam", "アクティブスキルパラメーター")]
		protected SkillParam m_skillParam;
		public SkillParam skillParam { get { return m_skillParam; } }
	}

	public abstract class TimeBuildingActiveSkill : BuildingActiveSkill
	{
		[SerializableField("skillParam", "アクティブスキルパラメーター")]
		protected TimeSkillParam m_skillParam;
		public TimeSkillParam skillParam { get { return m_skillParam; } }

		/// <summary>
		/// Extends the base parameters with an Optional effect duration, exposed as time.
		/// </summary>
		public class TimeSkillParam : BuildingActiveSkill.SkillParam
		{
			[SerializableField("time", "効果時間")]
			[Optional]
			protected TimeSpan m_time;
			public TimeSpan time { get { return m_time; } }
		}
	}

	public abstract class TargetBuildingActiveSkill : BuildingActiveSkill
	{
		[SerializableField("skillParam", "アクティブスキルパラメーター")]
		protected BuildingSkillParam m_skillParam;
		public BuildingSkillParam skillParam { get { return m_skillParam; } }

		/// <summary>
		/// Extends the base parameters with an Optional building id, stored as XorInt and exposed
		/// as int through conversion.
		/// </summary>
		public class BuildingSkillParam : SkillParam
		{
			[SerializableField("buildingId", "建物ID")]
			[Optional]
			protected XorInt m_buildingId;
			public int buildingId { get { return m_buildingId; } }
		}
	}

	public abstract class HappeningBuildingActiveSkill : BuildingActiveSkill
	{
		[SerializableField("skillParam", "アクティブスキルパラメーター")]
		protected HappeningSkillParam m_skillParam;
		public HappeningSkillParam skillParam { get { return m_skillParam; } }

		/// <summary>
		/// Adds a required list of happening types and an Optional value, described as damage to
		/// everything in range, exposed as int.
		/// </summary>
		public class HappeningSkillParam : BuildingActiveSkill.SkillParam
		{
			[SerializableField("happeningTypes", "ハプニングタイプ")]
			protected List<HappeningType> m_happeningTypes;
			public List<HappeningType> happeningTypes { get { return m_happeningTypes; } }

			[SerializableField("areaAttackValue", "範囲内全体へのダメージ量")]
			[Optional]
			protected XorInt m_areaAttackValue;
			public int areaAttackValue { get { return m_areaAttackValue; } }
		}
	}

	//============================================================
	// StaticSerializable
	//============================================================
	#region 農場
	[StaticSerializable]
	[SubClass(SkillType.PROTECT_BUYOUT)]
	public class ProtecteBuildingBuyoutSelfSkill : DefalutBuildingActiveSkill, IStaticSerializable {
		/// <summary>
		/// Reads skillParam as a plain SkillParam, then skillId, then coolTime, the same order
		/// every concrete class below follows.
		/// </summary>
		void IStaticSerializable.Deserialize(SerializationContext ctx, object o) {
			var fields = o as Dictionary<string, object>;
			object obj=null;

			obj = fields["skillParam"];
			m_skillParam = (SkillParam)ObjSerializer.DeserializeImpl(ctx, typeof(SkillParam), obj);

			obj = fields["skillId"];
			m_DescDef = new Def<ActiveSkillDef>.Ref(new XorInt(System.Convert.ToInt32(obj), ctx));

			obj = fields["coolTime"];
			m_coolTime = (ScalableTimeSpan)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(ScalableTimeSpan), obj);
		}

		public override SkillTargetType skillTargetType { get { return SkillTargetType.BUILDING; } }

		public override void Invoke(BuildingModel building) {

			// Looks up the most recent buyout for this building in Session.current.buyouts, then
			// passes it with the session user and the building to BuyoutOpposed.
			var DeleTarget = Session.current.buyouts.GetLatestBuyoutModel(building);

			President.Models.OpposedBuyoutActionExtensions.BuyoutOpposed(Session.current.user, DeleTarget, building);
		}

		// このスキルを実行できるかどうか
		public override bool IsInvocable(UserModel invoker, BuildingModel building) {
			// ターゲットされていない場合は使用できない
			bool isTargeted = Session.current.buyouts.IsTargeting(building);

			// 自分の建物以外は使用できない
			bool isOwnBuilding = building.user.IsSameUser(invoker);

			// Both conditions must hold. For example, the invoker's own building that no buyout
			// targets gives false, and so does a targeted building that belongs to someone else.
			return isTargeted && isOwnBuilding;
		}
	}
	#endregion
	#region 大樹系列

	/// <summary>
	/// Takes a TimeSkillParam and targets nothing. Its effect lands on a random area chosen at
	/// invocation time.
	/// </summary>
	[StaticSerializable]
	[SubClass(SkillType.CREATE_METEORITE)]
	public class RandomMeteoriteSkill : TimeBuildingActiveSkill, IStaticSerializable {
		void IStaticSerializable.Deserialize(SerializationContext ctx, object o) {
			var fields = o as Dictionary<string, object>;
			object obj = null;

			obj = fields["skillParam"];
			m_skillParam = (TimeSkillParam)ObjSerializer.DeserializeImpl(ctx, typeof(TimeSkillParam), obj);

			obj = fields["skillId"];
			m_DescDef = new Def<ActiveSkillDef>.Ref(new XorInt(System.Convert.ToInt32(obj), ctx));

			obj = fields["coolTime"];
			m_coolTime = (ScalableTimeSpan)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(ScalableTimeSpan), obj);
		}

		public override SkillTargetType skillTargetType { get { return SkillTargetType.NONE; } }

		public override void Invoke(BuildingModel building) {

			// Asks GetRandomArea for a 2 by 2 area within the session user's buildable area, also
			// passing the rects of the inviolable areas. The meteorite action then starts there
			// for the session user and this building.
			var area = RectArea.GetRandomArea(
				new Vector2(2, 2),
				Session.current.user.buildings.buildableArea,
				Session.current.inviolableAreas.Select(x => x.rect));

			President.Models.RandomMeteoriteActionExtensions.RandomMeteorite(Session.current.user, building, area);
		}

		// このスキルを実行できるかどうか
		public override bool IsInvocable(UserModel user, BuildingModel building) {
			// Returns false as soon as any MeteoriteAbilityModel is present in the session
			// abilities. The user and building arguments are not read.
			return !Session.current.abilities.OfType<MeteoriteAbilityModel>().Any();
		}

	}
	#endregion
	#region コイン付加範囲スキル
	/// <summary>
	/// Area-placed skill. Invoke is empty, and the effect runs through InvokeArea with the
	/// rectangle the player picked, after IsSetArea has accepted it.
	/// </summary>
	[StaticSerializable]
	[SubClass(SkillType.INCREASE_BUYOUT_COIN)]
	public class ChangeBuyoutcoinRangeSkill : TimeBuildingActiveSkill, IStaticSerializable {
		void IStaticSerializable.Deserialize(SerializationContext ctx, object o) {
			var fields = o as Dictionary<string, object>;
			object obj = null;

			obj = fields["skillParam"];
			m_skillParam = (TimeSkillParam)ObjSerializer.DeserializeImpl(ctx, typeof(TimeSkillParam), obj);

			obj = fields["skillId"];
			m_DescDef = new Def<ActiveSkillDef>.Ref(new XorInt(System.Convert.ToInt32(obj), ctx));

			obj = fields["coolTime"];
			m_coolTime = (ScalableTimeSpan)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(ScalableTimeSpan), obj);
		}

		public override SkillTargetType skillTargetType { get { return SkillTargetType.NONE; } }

		public override void Invoke(BuildingModel building) { }

		public override void InvokeArea(UserModel self, BuildingModel building, RectArea area) {
			President.Models.BuildingActionExtention.SetChangeBuyoutArea(self, building, area);
		}

		/// <summary>
		/// The area is accepted only if the base check passes and it collides with none of the
		/// inviolable area rects. Because &amp;&amp; short-circuits, the collision scan runs only
		/// after the base check succeeds.
		/// </summary>
		public override bool IsSetArea(RectArea area) {
			return
				base.IsSetArea(area) &&
				!Session.current.inviolableAreas.Any(x => President.Models.IAreaExtensions.IsCollided(x.rect, area));
		}

	}
	#endregion
	#region 収益区域系列
	/// <summary>
	/// Area-placed skill with a TimeSkillParam. As with the buyout-range skill, Invoke is empty and
	/// InvokeArea applies the coin boost.
	/// </summary>
	[StaticSerializable]
	[SubClass(SkillType.BOOST_COIN_COMMERCIAL)]
	public class AreaBuildingBoostCoinSkill : TimeBuildingActiveSkill, IStaticSerializable {
		void IStaticSerializable.Deserialize(SerializationContext ctx, object o) {
			var fields = o as Dictionary<string, object>;
			object obj = null;

			obj = fields["skillParam"];
			m_skillParam = (TimeSkillParam)ObjSerializer.DeserializeImpl(ctx, typeof(TimeSkillParam), obj);

			obj = fields["skillId"];
			m_DescDef = new Def<ActiveSkillDef>.Ref(new XorInt(System.Convert.ToInt32(obj), ctx));

			obj = fields["coolTime"];
			m_coolTime = (ScalableTimeSpan)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(ScalableTimeSpan), obj);
		}

		public override SkillTargetType skillTargetType { get { return SkillTargetType.NONE; } }

		public override void Invoke(BuildingModel building) { }

		public override void InvokeArea(UserModel self, BuildingModel building, RectArea area) {
			President.Models.BuildingActionExtention.AreaBuildingBoostCoin(self, building, area);
		}

		public override bool IsSetArea(RectArea area) {
			// Besides the base check, at least one of the session user's own buildings must lie
			// wholly inside the area (area is a superset of its rect) and be a coin supplier. An
			// area that holds only non-supplier buildings, or that only partly covers a supplier,
			// is rejected.
			var user = Session.current.user;
			return 
				base.IsSetArea(area) &&
				user.buildings.userBuildings[user].Any(x => President.Models.IAreaExtensions.IsSuperSetOf(area, x.GetArea()) && x.IsCoinSupplier());
		}

	}
	#endregion
	// Derives directly from BuildingActiveSkill and declares its own nested BuildingSkillParam,
	// which holds a building definition and a required time. That type is separate from
	// TargetBuildingActiveSkill.BuildingSkillParam, which holds a plain int id.
	[StaticSerializable]
	#region スピードアップ
	[SubClass(SkillType.HIGH_SPEED_COLLECT_COIN)]
	public class HighSpeedCollectCoinSkill : BuildingActiveSkill, IStaticSerializable {
		[SerializableField("skillParam", "アクティブスキルパラメーター")]
		protected BuildingSkillParam m_skillParam;

		void IStaticSerializable.Deserialize(SerializationContext ctx, object o) {
			var fields = o as Dictionary<string, object>;
			object obj = null;

			obj = fields["skillParam"];
			m_skillParam = (BuildingSkillParam)ObjSerializer.DeserializeImpl(ctx, typeof(BuildingSkillParam), obj);

			obj = fields["skillId"];
			m_DescDef = new Def<ActiveSkillDef>.Ref(new XorInt(System.Convert.ToInt32(obj), ctx));

			obj = fields["coolTime"];
			m_coolTime = (ScalableTimeSpan)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(ScalableTimeSpan), obj);
		}

		public BuildingSkillParam skillParam { get { return m_skillParam; } }
		public override SkillTargetType skillTargetType { get { return SkillTargetType.NONE; } }

		/// <summary>
		/// Ignores the invoker passed to IsInvocable and always acts for the session user.
		/// </summary>
		public override void Invoke(BuildingModel building) { President.Models.HighSpeedCollectCoinActionExtensions.HighSpeedCollectCoin(Session.current.user, building); }

		// このスキルを実行できるかどうか
		public override bool IsInvocable(UserModel invoker, BuildingModel building) {
			// True when the invoker owns at least one building whose def equals
			// skillParam.buildingDef and whose area collides with the effect area of the given
			// building. With no such building nearby, the skill cannot be used.
			return invoker.buildings.userBuildings[invoker]
				.Where(x => x.def == skillParam.buildingDef)
				.Where(x => President.Models.IAreaExtensions.IsCollided(x.GetArea(), building.GetEffectArea())).Any();
		}

		/// <summary>
		/// The building reference resolves to a BuildingDef on each access, and this def is what
		/// IsInvocable compares against.
		/// </summary>
		public class BuildingSkillParam : BuildingActiveSkill.SkillParam
		{
			[SerializableField("buildingId", "建物ID")]
			protected Def<BuildingDef>.Ref m_building;
			public BuildingDef buildingDef { get { return m_building.Value; } }

			[SerializableField("time", "効果時間")]
			protected TimeSpan m_time;
			public TimeSpan time { get { return m_time; } }
		}
	}

	#endregion
	#region 税金対象の施設コイン回収
	/// <summary>
	/// Uses the building-id parameter from TargetBuildingActiveSkill. Invoke hands the session user
	/// and the building to the commercial coin action with no extra check of its own.
	/// </summary>
	[StaticSerializable]
	[SubClass(SkillType.GET_COIN_NUMBER_OF_COMMERCIAL)]
	public class GetCoinNumberOfCommercialSkill : TargetBuildingActiveSkill, IStaticSerializable {
		void IStaticSerializable.Deserialize(SerializationContext ctx, object o) {
			var fields = o as Dictionary<string, object>;
			object obj = null;

			obj = fields["skillParam"];
			m_skillParam = (BuildingSkillParam)ObjSerializer.DeserializeImpl(ctx, typeof(BuildingSkillParam), obj);

			obj = fields["skillId"];
			m_DescDef = new Def<ActiveSkillDef>.Ref(new XorInt(System.Convert.ToInt32(obj), ctx));

			obj = fields["coolTime"];
			m_coolTime = (ScalableTimeSpan)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(ScalableTimeSpan), obj);
		}

		public override SkillTargetType skillTargetType { get { return SkillTargetType.NONE; } }

		public override void Invoke(BuildingModel building) { President.Models.GetCoinNumberOfCommercialActionExtensions.GetCoinNumberOfCommercial(Session.current.user, building); }

	}
	#endregion
	#region 広範囲拡張
	/// <summary>
	/// Same shape as the previous skill, but Invoke calls the range-people coin action.
	/// </summary>
	[StaticSerializable]
	[SubClass(SkillType.GET_COIN_RANGE_PEOPLE)]
	public class GetCoinRangePeopleSkill : TargetBuildingActiveSkill, IStaticSerializable {
		void IStaticSerializable.Deserialize(SerializationContext ctx, object o) {
			var fields = o as Dictionary<string, object>;
			object obj = null;

			obj = fields["skillParam"];
			m_skillParam = (BuildingSkillParam)ObjSerializer.DeserializeImpl(ctx, typeof(BuildingSkillParam), obj);

			obj = fields["skillId"];
			m_DescDef = new Def<ActiveSkillDef>.Ref(new XorInt(System.Convert.ToInt32(obj), ctx));

			obj = fields["coolTime"];
			m_coolTime = (ScalableTimeSpan)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(ScalableTimeSpan), obj);
		}

		public override SkillTargetType skillTargetType { get { return SkillTargetType.NONE; } }

		public override void Invoke(BuildingModel building) { President.Models.GetCoinRangePeopleActionExtensions.GetCoinRangePeople(Session.current.user, building); }
	}
	#endregion
	// Earns coins from population. GetCollectableCoins is virtual, so subclasses change both the
	// amount and the IsInvocable gate by overriding that one method.
	[StaticSerializable]
	#region 総人口に応じた収益
	[SubClass(SkillType.GET_COIN_TOTAL_PEOPLE)]
	public class GetCoinTotalPeopleSkill : DefalutBuildingActiveSkill, IStaticSerializable {
		void IStaticSerializable.Deserialize(SerializationContext ctx, object o) {
			var fields = o as Dictionary<string, object>;
			object obj = null;

			obj = fields["skillParam"];
			m_skillParam = (SkillParam)ObjSerializer.DeserializeImpl(ctx, typeof(SkillParam), obj);

			obj = fields["skillId"];
			m_DescDef = new Def<ActiveSkillDef>.Ref(new XorInt(System.Convert.ToInt32(obj), ctx));

			obj = fields["coolTime"];
			m_coolTime = (ScalableTimeSpan)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(ScalableTimeSpan), obj);
		}

		public override string GetDescription() {
			// Fills the definition's description text with skillParam.value as format argument
			// zero, so a {0} placeholder shows the parameter value.
			return string.Format(descDef.description, skillParam.value);
		}

		public override SkillTargetType skillTargetType { get { return SkillTargetType.NONE; } }

		public override void Invoke(BuildingModel building) { President.Models.GetCoinTotalPeopleActionExtensions.GetCoinTotalPeople(Session.current.user, building); }

		// このスキルを使用して収益化できるお金の量
		public virtual int GetCollectableCoins(UserModel invoker) {
			// The base amount is the invoker's current population.
			return invoker.population.currentPeople;
		}

		public override bool IsInvocable(UserModel invoker, BuildingModel building) {
			// A result of zero or less blocks use. For example, a population of 0 gives false.
			return (GetCollectableCoins(invoker) > 0);
		}
	}
	#endregion
	#region 他施設支持割合に応じた収益
	[StaticSerializable]
	[SubClass(SkillType.COLLECT_TAX)]
	public class CollectTaxSkill : GetCoinTotalPeopleSkill, IStaticSerializable {
		void IStaticSerializable.Deserialize(SerializationContext ctx, object o) {
			var fields = o as Dictionary<string, object>;
			object obj = null;

			obj = fields["skillParam"];
			m_skillParam = (SkillParam)ObjSerializer.DeserializeImpl(ctx, typeof(SkillParam), obj);

			obj = fields["skillId"];
			m_DescDef = new Def<ActiveSkillDef>.Ref(new XorInt(System.Convert.ToInt32(obj), ctx));

			obj = fields["coolTime"];
			m_coolTime = (ScalableTimeSpan)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(ScalableTimeSpan), obj);
		}

		public override void Invoke(BuildingModel building) { President.Models.CollectTaxActionExtensions.CollectTax(Session.current.user, building); }

		public override int GetCollectableCoins(UserModel invoker) {
			// Takes the amount from TeamModel.GetCurrentPeople instead of the invoker's own
			// population, and the inherited IsInvocable then checks this value.
			return TeamModel.GetCurrentPeople(invoker);
		}
	}
	#endregion
	#region 町役場アクティブスキル
	/// <summary>
	/// Like the population skill, it formats its description with skillParam.value. It also reports
	/// isEffectCoinFromTargetBuildings as true, which no other skill here does.
	/// </summary>
	[StaticSerializable]
	[SubClass(SkillType.GET_COIN_BASE_BUILDING_RANK)]
	public class GetCoinActiveSkill : DefalutBuildingActiveSkill, IStaticSerializable {
		void IStaticSerializable.Deserialize(SerializationContext ctx, object o) {
			var fields = o as Dictionary<string, object>;
			object obj = null;

			obj = fields["skillParam"];
			m_skillParam = (SkillParam)ObjSerializer.DeserializeImpl(ctx, typeof(SkillParam), obj);

			obj = fields["skillId"];
			m_DescDef = new Def<ActiveSkillDef>.Ref(new XorInt(System.Convert.ToInt32(obj), ctx));

			obj = fields["coolTime"];
			m_coolTime = (ScalableTimeSpan)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(ScalableTimeSpan), obj);
		}

		public override string GetDescription() {
			return string.Format(descDef.description, skillParam.value);
		}

		public override SkillTargetType skillTargetType { get { return SkillTargetType.NONE; } }

		public override void Invoke(BuildingModel building) { President.Models.GetCoinActiveSkillActionExtensions.GetCoinActiveSkill(Session.current.user, building); }

		public override bool isEffectCoinFromTargetBuildings { get { return true; } }
	}
	#endregion
	#region コイン(小)取得
	[StaticSerializable]
	[SubClass(SkillType.MOVE_COIN_FROM_SINGLE)]
	public class MoveSingleCoinSkill : DefalutBuildingActiveSkill, IStaticSerializable {
		private BuildingModel m_building;

		void IStaticSerializable.Deserialize(SerializationContext ctx, object o) {
			var fields = o as Dictionary<string, object>;
			object obj = null;

			obj = fields["skillParam"];
			m_skillParam = (SkillParam)ObjSerializer.DeserializeImpl(ctx, typeof(SkillParam), obj);

			obj = fields["skillId"];
			m_DescDef = new Def<ActiveSkillDef>.Ref(new XorInt(System.Convert.ToInt32(obj), ctx));

			obj = fields["coolTime"];
			m_coolTime = (ScalableTimeSpan)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(ScalableTimeSpan), obj);
		}

		/// <summary>
		/// The building argument is not used. It asks HttpManager for a single coin and passes
		/// GetSingleCoin as the callback that receives the SingleCoinRequestModel.
		/// </summary>
		public override void Invoke(BuildingModel building) {
			HttpManager.Instance.GetSingleCoin(GetSingleCoin);
		}

		private void GetSingleCoin(SingleCoinRequestModel actions) {
		}

	}
	#endregion

	#region 逃走資金
	/// <summary>
	/// Takes a TimeSkillParam and does not override skillTargetType, so it keeps the base target
	/// type. Invoke starts the contract-merchant action for the session user.
	/// </summary>
	[StaticSerializable]
	[SubClass(SkillType.COLLECT_COIN_COMMERCIAL_LOGOUT)]
	public class CollectCoinWhileLogout : TimeBuildingActiveSkill, IStaticSerializable {
		void IStaticSerializable.Deserialize(SerializationContext ctx, object o) {
			var fields = o as Dictionary<string, object>;
			object obj = null;

			obj = fields["skillParam"];
			m_skillParam = (TimeSkillParam)ObjSerializer.DeserializeImpl(ctx, typeof(TimeSkillParam), obj);

			obj = fields["skillId"];
			m_DescDef = new Def<ActiveSkillDef>.Ref(new XorInt(System.Convert.ToInt32(obj), ctx));

			obj = fields["coolTime"];
			m_coolTime = (ScalableTimeSpan)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(ScalableTimeSpan), obj);
		}

		public override void Invoke(BuildingModel building) { President.Models.ContractMerchantActionExtensions.ContractMerchant(Session.current.user, building); }
	}
	#endregion
	#region エリア内コイン配布
	/// <summary>
	/// Area-placed skill with a plain SkillParam. Invoke is empty, and InvokeArea resets coins for
	/// buildings within the chosen area.
	/// </summary>
	[StaticSerializable]
	[SubClass(SkillType.RESET_COLLECT_COIN_COMMERCIAL)]
	public class AreaBuildingCollectCoinResetSkill : DefalutBuildingActiveSkill, IStaticSerializable {
		void IStaticSerializable.Deserialize(SerializationContext ctx, object o) {
			var fields = o as Dictionary<string, object>;
			object obj = null;

			obj = fields["skillParam"];
			m_skillParam = (SkillParam)ObjSerializer.DeserializeImpl(ctx, typeof(SkillParam), obj);

			obj = fields["skillId"];
			m_DescDef = new Def<ActiveSkillDef>.Ref(new XorInt(System.Convert.ToInt32(obj), ctx));

			obj = fields["coolTime"];
			m_coolTime = (ScalableTimeSpan)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(ScalableTimeSpan), obj);
		}

		public override SkillTargetType skillTargetType { get { return SkillTargetType.NONE; } }

		public override void Invoke(BuildingModel building) { }

		public override void InvokeArea(UserModel self, BuildingModel building, RectArea area) {
			President.Models.BuildingActionExtention.AreaBuildingResetCoin(self, building, area);
		}

		public override bool IsSetArea(RectArea area) {
			// Three conditions must hold. The base check must pass. At least one completed
			// building that the session user does not own must lie wholly inside the area and
			// supply coins. The area must touch no inviolable rect. For example, an area holding
			// only the user's own suppliers is rejected, which is the reverse of
			// AreaBuildingBoostCoinSkill's check.
			var user = Session.current.user;
			return
				base.IsSetArea(area) &&
				user.buildings.Completed().Where(x => x.user.IsSameUser(user) == false)
					.Where(x => President.Models.IAreaExtensions.IsSuperSetOf(area, x.GetArea()) && x.IsCoinSupplier()).Any() &&
				!Session.current.inviolableAreas.Any(x => President.Models.IAreaExtensions.IsCollided(x.rect, area));
		}
	}
	#endregion
}
