/*
 * Defines an abstract base that stores one parameter block for area-of-effect people skills, plus
 * count-up and count-down variants that differ only in their type tag. Each variant's Deserialize
 * fills the shared protected m_skillParam and the base-class fields from a string-keyed
 * dictionary, and skillParam then returns that stored block. Neither variant computes an effect
 * here, so up and down behave alike within this file.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using President.Models.Defs;

namespace President.Models.Skills
{
	/// <summary>
	/// Holds the parameter in a protected field, so both subclasses can assign it during
	/// deserialization and read it back through skillParam.
	/// </summary>
	public abstract class ImpactareaPeoplePassiveSkill : BuildingPassiveSkill
	{

		[SerializableField("skillParam", "パッシブスキルパラメーター")]
		protected BuildingPassiveSkill.SkillParam m_skillParam;

		protected ImpactareaPeoplePassiveSkill() : base()
		{

		}

		public override BuildingPassiveSkill.SkillParam skillParam
		{
			get {
				// Null until a subclass's Deserialize assigns m_skillParam.
				return this.m_skillParam;
			}
		}
	}



	[StaticSerializable]
	[SubClass(PassiveSkillType.IMPACTAREA_PEOPLE_COUNT_UP)]
	public class ImpactareaPeopleCountUpPassiveSkill : ImpactareaPeoplePassiveSkill, IStaticSerializable
	{
		public ImpactareaPeopleCountUpPassiveSkill() : base()
		{
			
		}


		void IStaticSerializable.Deserialize (SerializationContext ctx, object o)
		{
			// Fields are read in a fixed order: skillParam, optional level, required skillId and
			// condition, then optional effectedBuildingType and description. If a required key is
			// missing, the call throws partway and leaves the earlier fields already assigned.
			var dic = o as Dictionary<string, object>;
			object obj = null;
			obj = obj = dic ["skillParam"];
			m_skillParam = ((BuildingPassiveSkill.SkillParam)(ObjSerializer.DeserializeImpl (ctx, typeof(BuildingPassiveSkill.SkillParam), obj)));
			if (dic.TryGetValue ("level", out obj)) {
				obj = obj = dic ["level"];
				// level is stored as an XorInt built with the same ctx, and skillId becomes a
				// PassiveSkillDef reference through the same wrapping.
				m_level = new XorInt (Convert.ToInt32 (obj), ctx);
			}
			obj = obj = dic ["skillId"];
			m_DescDef = new Def<PassiveSkillDef>.Ref (new XorInt (Convert.ToInt32 (obj), ctx));
			obj = obj = dic ["condition"];
			m_condition = ((Condition)(ObjSerializer.DeserializeObject (ctx, typeof(Condition), obj)));
			if (dic.TryGetValue ("effectedBuildingType", out obj)) {
				obj = obj = dic ["effectedBuildingType"];
				m_effectedBuildingType = ((EffectedBuildingType)(((int)(ObjSerializer.DeserializeEnum (ctx, typeof(EffectedBuildingType), obj)))));
			}
			if (dic.TryGetValue ("description", out obj)) {
				obj = obj = dic ["description"];
				m_description = ((President.Models.TranslateModel)(ObjSerializer.DeserializeIObjSerializable (ctx, typeof(President.Models.TranslateModel), obj)));
			}
		}
	}


	[StaticSerializable]
	[SubClass(PassiveSkillType.IMPACTAREA_PEOPLE_COUNT_DOWN)]
	public class ImpactareaPeopleCountDownPassiveSkill : ImpactareaPeoplePassiveSkill, IStaticSerializable
	{
		public ImpactareaPeopleCountDownPassiveSkill() : base()
		{
			
		}


		void IStaticSerializable.Deserialize (SerializationContext ctx, object o)
		{
			// Identical to the count-up reader; the SubClass tag is the only difference between
			// the two classes.
			var dic = o as Dictionary<string, object>;
			object obj = null;
			obj = obj = dic ["skillParam"];
			m_skillParam = ((BuildingPassiveSkill.SkillParam)(ObjSerializer.DeserializeImpl (ctx, typeof(BuildingPassiveSkill.SkillParam), obj)));
			if (dic.TryGetValue ("level", out obj)) {
				obj = obj = dic ["level"];
				m_level = new XorInt (Convert.ToInt32 (obj), ctx);
			}
			obj = obj = dic ["skillId"];
			m_DescDef = new Def<PassiveSkillDef>.Ref (new XorInt (Convert.ToInt32 (obj), ctx));
			obj = obj = dic ["condition"];
			m_condition = ((Condition)(ObjSerializer.DeserializeObject (ctx, typeof(Condition), obj)));
			if (dic.TryGetValue ("effectedBuildingType", out obj)) {
				obj = obj = dic ["effectedBuildingType"];
				m_effectedBuildingType = ((EffectedBuildingType)(((int)(ObjSerializer.DeserializeEnum (ctx, typeof(EffectedBuildingType), obj)))));
			}
			if (dic.TryGetValue ("description", out obj)) {
				obj = obj = dic ["description"];
				m_description = ((President.Models.TranslateModel)(ObjSerializer.DeserializeIObjSerializable (ctx, typeof(President.Models.TranslateModel), obj)));
			}
		}
	}
}
