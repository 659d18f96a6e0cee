/*
 * Coin-collection-capacity skills share an abstract base that stores a serialized SkillParam and
 * returns it as is from skillParam. Four registered subclasses cover percent and fixed increases
 * and decreases. Each rebuilds itself from a string-keyed dictionary in the same order: skillParam
 * first, then level, skillId, condition, effectedBuildingType and description. None of them
 * overrides anything beyond deserialization, so here the up, down, percent and fixed cases differ
 * only in their SubClass tag, and no value is negated or scaled in this code.
 */
namespace President.Models.Skills
{
	public abstract class CollectCoinCapacityPassiveSkill : global::President.Models.Defs.BuildingPassiveSkill
	{
		/// <summary>
		/// Holds the parameter block read from the skillParam key; as a reference field it is null
		/// until Deserialize assigns it.
		/// </summary>
		[SerializableField("skillParam", "パッシブスキルパラメーター")]
		protected global::President.Models.Defs.BuildingPassiveSkill.SkillParam m_skillParam;
		
		/// <summary>
		/// Returns the stored instance itself, not a copy, so every caller shares the deserialized
		/// object.
		/// </summary>
		public override global::President.Models.Defs.BuildingPassiveSkill.SkillParam skillParam { get { return m_skillParam; } }
	}
	
	/// <summary>
	/// 集金可能数増加(%)
	/// </summary>
	[SubClass(PassiveSkillType.COLLECT_COIN_CAPACITY_PERSENT_UP)]
	[StaticSerializable]
	public class CollectCoinCapacityPersentUpPassiveSkill : CollectCoinCapacityPassiveSkill , IStaticSerializable
	{
		void IStaticSerializable.Deserialize(SerializationContext ctx, object o)
		{
			// A non-dictionary input leaves dict null, and the skillParam lookup below then throws
			// a NullReferenceException.
			var dict = o as System.Collections.Generic.Dictionary<string, object>;
			object obj = null;
			// skillParam is required: a missing key throws KeyNotFoundException before any other
			// field is assigned.
			obj = dict["skillParam"];
			m_skillParam = (global::President.Models.Defs.BuildingPassiveSkill.SkillParam)ObjSerializer.DeserializeImpl(ctx, typeof(global::President.Models.Defs.BuildingPassiveSkill.SkillParam), obj);
			// level is optional; when the key is absent, m_level keeps whatever value it already
			// held.
			if (dict.TryGetValue("level", out obj))
			{
				m_level = new XorInt(global::System.Convert.ToInt32(obj), ctx);
			}
			obj = dict["skillId"];
			m_DescDef = new global::President.Def<global::President.Models.Defs.PassiveSkillDef>.Ref(new XorInt(global::System.Convert.ToInt32(obj), ctx));
			// condition is required like skillId; effectedBuildingType and description below are
			// optional and keep their prior values when absent.
			obj = dict["condition"];
			m_condition = (Condition)ObjSerializer.DeserializeObject(ctx, typeof(Condition), obj);
			if (dict.TryGetValue("effectedBuildingType", out obj))
			{
				// The unboxing cast to int needs a boxed int or an int-backed enum; any other
				// boxed type throws InvalidCastException.
				m_effectedBuildingType = (EffectedBuildingType)(int)ObjSerializer.DeserializeEnum(ctx, typeof(EffectedBuildingType), obj);
			}
			if (dict.TryGetValue("description", out obj))
			{
				m_description = (TranslateModel)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), obj);
			}
		}
	}
	
	/// <summary>
	/// 集金可能数減少(%)
	/// </summary>
	[SubClass(PassiveSkillType.COLLECT_COIN_CAPACITY_PERSENT_DOWN)]
	[StaticSerializable]
	public class CollectCoinCapacityPersentDownPassiveSkill : CollectCoinCapacityPassiveSkill , IStaticSerializable
	{
		/// <summary>
		/// Reads the same keys in the same order as the percent-up variant, and a missing
		/// skillParam, skillId or condition throws here too.
		/// </summary>
		void IStaticSerializable.Deserialize(SerializationContext ctx, object o)
		{
			var dict = o as System.Collections.Generic.Dictionary<string, object>;
			object obj = null;
			obj = dict["skillParam"];
			m_skillParam = (global::President.Models.Defs.BuildingPassiveSkill.SkillParam)ObjSerializer.DeserializeImpl(ctx, typeof(global::President.Models.Defs.BuildingPassiveSkill.SkillParam), obj);
			if (dict.TryGetValue("level", out obj))
			{
				m_level = new XorInt(global::System.Convert.ToInt32(obj), ctx);
			}
			obj = dict["skillId"];
			m_DescDef = new global::President.Def<global::President.Models.Defs.PassiveSkillDef>.Ref(new XorInt(global::System.Convert.ToInt32(obj), ctx));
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
	}

	/// <summary>
	/// 集金可能数増加(固定値)
	/// </summary>
	[SubClass(PassiveSkillType.COLLECT_COIN_CAPACITY_UP)]
	[StaticSerializable]
	public class CollectCoinCapacityUpPassiveSkill : CollectCoinCapacityPassiveSkill , IStaticSerializable
	{
		/// <summary>
		/// Identical reading code to the percent variants; nothing in this method distinguishes
		/// fixed values from percentages.
		/// </summary>
		void IStaticSerializable.Deserialize(SerializationContext ctx, object o)
		{
			var dict = o as System.Collections.Generic.Dictionary<string, object>;
			object obj = null;
			obj = dict["skillParam"];
			m_skillParam = (global::President.Models.Defs.BuildingPassiveSkill.SkillParam)ObjSerializer.DeserializeImpl(ctx, typeof(global::President.Models.Defs.BuildingPassiveSkill.SkillParam), obj);
			if (dict.TryGetValue("level", out obj))
			{
				m_level = new XorInt(global::System.Convert.ToInt32(obj), ctx);
			}
			obj = dict["skillId"];
			m_DescDef = new global::President.Def<global::President.Models.Defs.PassiveSkillDef>.Ref(new XorInt(global::System.Convert.ToInt32(obj), ctx));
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
	}
	
	/// <summary>
	/// 集金可能数減少(固定値)
	/// </summary>
	[SubClass(PassiveSkillType.COLLECT_COIN_CAPACITY_DOWN)]
	[StaticSerializable]
	public class CollectCoinCapacityDownPassiveSkill : CollectCoinCapacityPassiveSkill , IStaticSerializable
	{
		/// <summary>
		/// Same sequence again; a stored value of 5 stays 5, with no sign change for the decrease
		/// case in this class.
		/// </summary>
		void IStaticSerializable.Deserialize(SerializationContext ctx, object o)
		{
			var dict = o as System.Collections.Generic.Dictionary<string, object>;
			object obj = null;
			obj = dict["skillParam"];
			m_skillParam = (global::President.Models.Defs.BuildingPassiveSkill.SkillParam)ObjSerializer.DeserializeImpl(ctx, typeof(global::President.Models.Defs.BuildingPassiveSkill.SkillParam), obj);
			if (dict.TryGetValue("level", out obj))
			{
				m_level = new XorInt(global::System.Convert.ToInt32(obj), ctx);
			}
			obj = dict["skillId"];
			m_DescDef = new global::President.Def<global::President.Models.Defs.PassiveSkillDef>.Ref(new XorInt(global::System.Convert.ToInt32(obj), ctx));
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
	}

}
