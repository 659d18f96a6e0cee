/*
 * Buyout skills come in two abstract families, one reporting a change to buyout success rate and
 * one a change to buyout price rate. Each family stores a SkillParam and derives an int from its
 * value. Four registered subclasses read the same keys, with skillParam, skillId and condition
 * required, and two of them override the getter to negate the value. So the sign callers see
 * depends on the concrete class: a stored 10 yields 10 from BuyoutSuccessRateUp and
 * BuyoutPriceRateDown, and -10 from BuyoutSuccessRateDown and AvailableBuyoutPriceRateUp.
 */
namespace President.Models.Skills.Passive
{
	/// <summary>
	/// 買収成功率(%)を変化させるパラメーターを持つパッシブスキル
	/// </summary>
	public abstract class BuyoutSuccessRatePassiveSkill : global::President.Models.Defs.BuildingPassiveSkill
	{
		/// <summary>
		/// Null until Deserialize fills it; the rate getters read through skillParam, so calling
		/// them earlier throws a NullReferenceException.
		/// </summary>
		[SerializableField("skillParam", "パッシブスキルパラメーター")]
		protected global::President.Models.Defs.BuildingPassiveSkill.SkillParam m_skillParam;
		
		public override global::President.Models.Defs.BuildingPassiveSkill.SkillParam skillParam { get { return m_skillParam; }}
		
		public virtual int GetSuccessRate()
		{
			// Casts the parameter value to int; if that value is floating-point, the cast
			// truncates toward zero, so 12.7 gives 12 and -12.7 gives -12.
			return (int)skillParam.value;
		}
	}

	/// <summary>
	/// 買収価格(%)を変化させるパラメーターを持つパッシブスキル
	/// </summary>
	public abstract class BuyoutPriceRatePassiveSkill : global::President.Models.Defs.BuildingPassiveSkill
	{
		[SerializableField("skillParam", "パッシブスキルパラメーター")]
		protected global::President.Models.Defs.BuildingPassiveSkill.SkillParam m_skillParam;
		
		public override global::President.Models.Defs.BuildingPassiveSkill.SkillParam skillParam { get { return m_skillParam; }}
		
		public virtual int GetChangeRate()
		{
			// Same conversion as GetSuccessRate; subclasses that do not override it report the
			// stored value with its sign unchanged.
			return (int)skillParam.value;
		}
	}

    /// <summary>
	/// 買収成功率ダウンパッシブスキル
	/// </summary>
	[SubClass(PassiveSkillType.RANGE_BUYOUT_SUCCESS_RATE_DOWN)]
	[StaticSerializable]
	public class BuyoutSuccessRateDownPassiveSkill : BuyoutSuccessRatePassiveSkill , IStaticSerializable
	{
		void IStaticSerializable.Deserialize(SerializationContext ctx, object o)
		{
			var dict = o as System.Collections.Generic.Dictionary<string, object>;
			object obj = null;
			obj = dict["skillParam"];
			// skillParam is required here and is read as the base SkillParam type before level,
			// skillId and the optional keys.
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
		
		/// <summary>
		/// 買収成功率をダウンする
		/// </summary>
		public override int GetSuccessRate()
		{
			// Negates after truncation: a stored 12.7 becomes 12 and then -12, so positive data is
			// reported as a decrease.
			return -(int)skillParam.value;
		}
	}
	
	/// <summary>
	/// 買収成功率アップパッシブスキル
	/// </summary>
	[SubClass(PassiveSkillType.RANGE_BUYOUT_SUCCESS_RATE_UP)]
	[StaticSerializable]
	public class BuyoutSuccessRateUpPassiveSkill : BuyoutSuccessRatePassiveSkill , IStaticSerializable
	{
		/// <summary>
		/// Has no GetSuccessRate override, so the inherited value is reported as stored; a stored 8
		/// gives 8.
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
	/// 買収可能価格アップパッシブスキル(%ダウン)
	/// </summary>
	[SubClass(PassiveSkillType.AVAILABLE_BUYOUT_PRICE_RATE_DOWN)]
	[StaticSerializable]
	public class AvailableBuyoutPriceRateUpPassiveSkill : BuyoutPriceRatePassiveSkill , IStaticSerializable
	{
		/// <summary>
		/// Reads the same keys in the same order as the success-rate skills.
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
		
		/// <summary>
		/// 買収参考価格をアップする
		/// </summary>
		public override int GetChangeRate()
		{
			// Bound to the AVAILABLE_BUYOUT_PRICE_RATE_DOWN tag; the negation means a stored 15
			// reports -15 from GetChangeRate.
			return -(int)skillParam.value;
		}
	}
	
	/// <summary>
	/// 買収可能価格ダウンパッシブスキル(%アップ)
	/// </summary>
	[SubClass(PassiveSkillType.AVAILABLE_BUYOUT_PRICE_RATE_UP)]
	[StaticSerializable]
	public class BuyoutPriceRateDownPassiveSkill : BuyoutPriceRatePassiveSkill , IStaticSerializable
	{
		/// <summary>
		/// Bound to the AVAILABLE_BUYOUT_PRICE_RATE_UP tag and keeps the base GetChangeRate, so a
		/// stored 15 reports 15.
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
