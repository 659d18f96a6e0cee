/*
 * Changes how much buildings in an area collect, either by a rate or by a fixed amount, through an
 * abstract base class and four concrete passive skills built on it. The base class holds the
 * deserialized parameters. IsEffect matches a building against the optional building id and
 * building type filters, and description fills the skill's text template. GetCoinRate and
 * GetCoinValue both return 0 in the base class. Each subclass overrides exactly one of them,
 * returning the rounded parameter value either as is or negated, so every skill changes only the
 * rate or only the fixed amount. Deserialize must fill m_skillParam before IsEffect or description
 * is used.
 */
using System.Collections.Generic;
using System.Linq;
using President.Models.Defs;
using System;
using UnityEngine;
using President.Models.Skills;

namespace President.Models.Skills
{
	/// <summary>
	/// エリア内の施設のアイテム回収量割合/固定値変更パッシブスキル.
	/// </summary>
	public abstract class AreaCollectCoinCapacityPassiveSkill
		: President.Models.Defs.BuildingPassiveSkill,
		IHasDescriptionAttribute,
		IHasPassiveCoinRate, IHasPassiveCoinValue,
		IHasEffectBuildingModel,
		President.Models.Skills.AreaCoinEffectivePassiveSkill
	{
		/// <summary>
		/// スキルパラメーター.
		/// </summary>
		public class AddSkillParam
			: President.Models.Defs.BuildingPassiveSkill.SkillParam
		{

			/// <summary>
			/// 対象となる施設ID.
			/// </summary>
			[SerializableField("buildingIds")]
			[Optional]
			protected List<Def<BuildingDef>.Ref> m_buildingIds = new List<Def<BuildingDef>.Ref>();
			/// <summary>
			/// Resolves each stored reference and builds a new list on every get, so IsEffect and
			/// description pay for a fresh list each time they read it.
			/// </summary>
			public List<BuildingDef> buildingIds { get { return m_buildingIds.Select(x => x.Value).ToList(); } }

			/// <summary>
			/// 対象となる施設のタイプ.
			/// </summary>
			[SerializableField("buildingTypes")]
			[Optional]
			protected List<Def<BuildingTypeDef>.Ref> m_buildingTypes = new List<Def<BuildingTypeDef>.Ref>();
			/// <summary>
			/// Same per-call resolution as buildingIds, producing the type defs that are compared
			/// with target.def.type in IsEffect.
			/// </summary>
			public List<BuildingTypeDef> buildingTypes { get { return m_buildingTypes.Select(x => x.Value).ToList(); } }
		}

		/// <summary>
		/// Stays null until a subclass Deserialize assigns it, and IsEffect and description
		/// dereference it directly.
		/// </summary>
		[SerializableField("skillParam", "パッシブスキルパラメーター")]
		protected AddSkillParam m_skillParam = null;

		//パッシブスキルパラメーター.
		public override President.Models.Defs.BuildingPassiveSkill.SkillParam skillParam
		{
			// Returns the subclass-specific parameter object through the base type, so
			// skillParam.value and m_skillParam refer to the same instance.
			get { return m_skillParam; }
		}

		/// <summary>
		/// 施設のアイテム回収量の割合変更.
		/// </summary>
		/// <returns></returns>
		public virtual int GetCoinRate()
		{
			// 0 means no rate change; only the percent up and percent down subclasses override
			// this.
			return 0;
		}

		/// <summary>
		/// 施設のアイテム回収量の固定値変更.
		/// </summary>
		/// <returns></returns>
		public virtual int GetCoinValue()
		{
			// 0 means no fixed change; only the plain up and down subclasses override this.
			return 0;
		}

		/// <summary>
		/// パッシブスキルの効果範囲内かどうか.
		/// </summary>
		/// <param name="target">対象となる施設.</param>
		/// <returns></returns>
		public virtual bool IsEffect(BuildingModel target)
		{
			// An empty filter matches everything, and both filters must pass. For example, empty
			// ids with types [T] match any building whose def type is T, while ids [A] with types
			// [T] need def A and type T together.
			return
				(m_skillParam.buildingIds.IsNullOrEmpty() || m_skillParam.buildingIds.Contains(target.def)) &&
				(m_skillParam.buildingTypes.IsNullOrEmpty() || m_skillParam.buildingTypes.Contains(target.def.type));
		}

		/// <summary>
		/// パッシブスキルの説明文を取得する.
		/// </summary>
		public virtual string description
		{
			get
			{
				// Placeholder order is building names, then type names, then the value. With one
				// id and two types, {0} is the building name, {1} and {2} are the type names, and
				// {3} is the value, so the template must number its slots to match.
				var paramList = new List<object>();
				foreach (var id in m_skillParam.buildingIds) paramList.Add(id.name);
				foreach (var type in m_skillParam.buildingTypes) paramList.Add(type.name);
				// Mathf.RoundToInt rounds to the nearest integer, with halves going to the even
				// number. For example, 12.4 gives 12 and 2.5 gives 2.
				paramList.Add(Mathf.RoundToInt(skillParam.value));

				// attention!targetDef無くても通る（descDefだけで表示できる想定作り）
				return descDef.GetDescription(paramList.ToArray(), false, true);
			}
		}
	}

	/// <summary>
	/// エリア内の施設のアイテム回収量割合増パッシブスキル.
	/// </summary>
	[StaticSerializable]
	[SubClass(PassiveSkillType.AREA_COLLECT_COIN_CAPACITY_PERCENT_UP)]
	public class AreaCollectCoinCapacityPersentUpPassiveSkill : AreaCollectCoinCapacityPassiveSkill, IStaticSerializable
	{
		/// <summary>
		/// skillParam, skillId and condition are read with the indexer, which throws
		/// KeyNotFoundException if a key is absent. level, effectedBuildingType and description are
		/// optional and leave their fields unchanged when missing.
		/// </summary>
		void IStaticSerializable.Deserialize(SerializationContext ctx, object o)
		{
			var dict = o as System.Collections.Generic.Dictionary<string, object>;
			object obj;

			obj = dict["skillParam"];
			m_skillParam = (AddSkillParam)ObjSerializer.DeserializeImpl(ctx, typeof(AddSkillParam), obj);
			if (dict.TryGetValue("level", out obj))
			{
				m_level = new XorInt(System.Convert.ToInt32(obj), ctx);
			}
			obj = dict["skillId"];
			m_DescDef = new Def<PassiveSkillDef>.Ref(new XorInt(System.Convert.ToInt32(obj), ctx));
			obj = dict["condition"];
			m_condition = (Condition)ObjSerializer.DeserializeObject(ctx, typeof(Condition), obj);
			if (dict.TryGetValue("effectedBuildingType", out obj))
			{
				m_effectedBuildingType = (EffectedBuildingType)(int)ObjSerializer.DeserializeEnum(ctx, typeof(EffectedBuildingType), obj);
			}
			if (dict.TryGetValue("description", out obj))
			{
				m_description = (TranslateModel)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), obj);
			}
		}

		/// <summary>
		/// 施設のアイテム回収量の割合変更.
		/// </summary>
		/// <returns></returns>
		public override int GetCoinRate()
		{
			// Positive rate change; for example, a value of 15 gives +15.
			return Mathf.RoundToInt(skillParam.value);
		}
	}

	/// <summary>
	/// エリア内の施設のアイテム回収量割合減パッシブスキル.
	/// </summary>
	[StaticSerializable]
	[SubClass(PassiveSkillType.AREA_COLLECT_COIN_CAPACITY_PERCENT_DOWN)]
	public class AreaCollectCoinCapacityPersentDownPassiveSkill : AreaCollectCoinCapacityPassiveSkill, IStaticSerializable
	{
		/// <summary>
		/// Reads the same keys, with the same required and optional split, as the percent up
		/// variant.
		/// </summary>
		void IStaticSerializable.Deserialize(SerializationContext ctx, object o)
		{
			var dict = o as System.Collections.Generic.Dictionary<string, object>;
			object obj;

			obj = dict["skillParam"];
			m_skillParam = (AddSkillParam)ObjSerializer.DeserializeImpl(ctx, typeof(AddSkillParam), obj);
			if (dict.TryGetValue("level", out obj))
			{
				m_level = new XorInt(System.Convert.ToInt32(obj), ctx);
			}
			obj = dict["skillId"];
			m_DescDef = new Def<PassiveSkillDef>.Ref(new XorInt(System.Convert.ToInt32(obj), ctx));
			obj = dict["condition"];
			m_condition = (Condition)ObjSerializer.DeserializeObject(ctx, typeof(Condition), obj);
			if (dict.TryGetValue("effectedBuildingType", out obj))
			{
				m_effectedBuildingType = (EffectedBuildingType)(int)ObjSerializer.DeserializeEnum(ctx, typeof(EffectedBuildingType), obj);
			}
			if (dict.TryGetValue("description", out obj))
			{
				m_description = (TranslateModel)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), obj);
			}
		}

		/// <summary>
		/// 施設のアイテム回収量の割合変更.
		/// </summary>
		/// <returns></returns>
		public override int GetCoinRate()
		{
			// Negated before rounding; for example, a value of 15 gives -15, so a positive
			// configured value lowers the rate.
			return Mathf.RoundToInt(-skillParam.value);
		}
	}

	/// <summary>
	/// エリア内の施設のアイテム回収量増加パッシブスキル.
	/// </summary>
	[StaticSerializable]
	[SubClass(PassiveSkillType.AREA_COLLECT_COIN_CAPACITY_UP)]
	public class AreaCollectCoinCapacityUpPassiveSkill : AreaCollectCoinCapacityPassiveSkill, IStaticSerializable
	{
		/// <summary>
		/// Reads the same keys, with the same required and optional split, as the percent up
		/// variant.
		/// </summary>
		void IStaticSerializable.Deserialize(SerializationContext ctx, object o)
		{
			var dict = o as System.Collections.Generic.Dictionary<string, object>;
			object obj;

			obj = dict["skillParam"];
			m_skillParam = (AddSkillParam)ObjSerializer.DeserializeImpl(ctx, typeof(AddSkillParam), obj);
			if (dict.TryGetValue("level", out obj))
			{
				m_level = new XorInt(System.Convert.ToInt32(obj), ctx);
			}
			obj = dict["skillId"];
			m_DescDef = new Def<PassiveSkillDef>.Ref(new XorInt(System.Convert.ToInt32(obj), ctx));
			obj = dict["condition"];
			m_condition = (Condition)ObjSerializer.DeserializeObject(ctx, typeof(Condition), obj);
			if (dict.TryGetValue("effectedBuildingType", out obj))
			{
				m_effectedBuildingType = (EffectedBuildingType)(int)ObjSerializer.DeserializeEnum(ctx, typeof(EffectedBuildingType), obj);
			}
			if (dict.TryGetValue("description", out obj))
			{
				m_description = (TranslateModel)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), obj);
			}
		}

		/// <summary>
		/// 施設のアイテム回収量の固定値変更.
		/// </summary>
		/// <returns></returns>
		public override int GetCoinValue()
		{
			// Fixed-amount increase; for example, a value of 30.6 gives +31.
			return Mathf.RoundToInt(skillParam.value);
		}
	}

	/// <summary>
	/// エリア内の施設のアイテム回収量減少パッシブスキル.
	/// </summary>
	[StaticSerializable]
	[SubClass(PassiveSkillType.AREA_COLLECT_COIN_CAPACITY_DOWN)]
	public class AreaCollectCoinCapacityDownPassiveSkill : AreaCollectCoinCapacityPassiveSkill, IStaticSerializable
	{
		/// <summary>
		/// Reads the same keys, with the same required and optional split, as the percent up
		/// variant.
		/// </summary>
		void IStaticSerializable.Deserialize(SerializationContext ctx, object o)
		{
			var dict = o as System.Collections.Generic.Dictionary<string, object>;
			object obj;

			obj = dict["skillParam"];
			m_skillParam = (AddSkillParam)ObjSerializer.DeserializeImpl(ctx, typeof(AddSkillParam), obj);
			if (dict.TryGetValue("level", out obj))
			{
				m_level = new XorInt(System.Convert.ToInt32(obj), ctx);
			}
			obj = dict["skillId"];
			m_DescDef = new Def<PassiveSkillDef>.Ref(new XorInt(System.Convert.ToInt32(obj), ctx));
			obj = dict["condition"];
			m_condition = (Condition)ObjSerializer.DeserializeObject(ctx, typeof(Condition), obj);
			if (dict.TryGetValue("effectedBuildingType", out obj))
			{
				m_effectedBuildingType = (EffectedBuildingType)(int)ObjSerializer.DeserializeEnum(ctx, typeof(EffectedBuildingType), obj);
			}
			if (dict.TryGetValue("description", out obj))
			{
				m_description = (TranslateModel)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), obj);
			}
		}

		/// <summary>
		/// 施設のアイテム回収量の固定値変更.
		/// </summary>
		/// <returns></returns>
		public override int GetCoinValue()
		{
			// Negated fixed amount; for example, a value of 30 gives -30.
			return Mathf.RoundToInt(-skillParam.value);
		}
	}
}
