/*
 * Rebuilds an ENERGY_ELECTRIC_PERSENT_DOWN skill from a string-keyed dictionary and treats its
 * parameter as a percentage of the base power to subtract. Deserialize fills m_skillParam, and
 * GetEffectElectricValue reads it back through skillParam.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Message;

namespace President.Models.Skills
{
	[SubClass(PassiveSkillType.ENERGY_ELECTRIC_PERSENT_DOWN)]
	[StaticSerializable]
	public class EnergyElectricPersentDownPassiveSkill : EnergyElectricPassiveSkill,  IStaticSerializable
	{
		public EnergyElectricPersentDownPassiveSkill() : base(){}
		void IStaticSerializable.Deserialize(SerializationContext ctx, object o) {
			Dictionary<string, object> dict = o as Dictionary<string, object>;
			object value = null;
			value = dict["skillParam"];
			m_skillParam = (President.Models.Defs.BuildingPassiveSkill.SkillParam)ObjSerializer.DeserializeImpl(ctx, typeof(President.Models.Defs.BuildingPassiveSkill.SkillParam), value);
			// A missing level key leaves m_level untouched.
			if(dict.TryGetValue("level", out value)) {
				m_level = new XorInt(System.Convert.ToInt32(value), ctx);
			}
			value = dict["skillId"];
			m_DescDef = new Def<President.Models.Defs.PassiveSkillDef>.Ref(new XorInt(System.Convert.ToInt32(value), ctx));
			value = dict["condition"];
			m_condition = (Condition)ObjSerializer.DeserializeObject(ctx, typeof(Condition),value);
			if(dict.TryGetValue("effectedBuildingType", out value)) {
				m_effectedBuildingType = (EffectedBuildingType)(int)ObjSerializer.DeserializeEnum(ctx, typeof(EffectedBuildingType),value);
			}
			if(dict.TryGetValue("description", out value)) {
				m_description = (TranslateModel)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel),value);
			}
		}
		
		/// <summary>
		/// The parameter is a percentage of basePower, and dividing by 100f keeps the fraction
		/// until rounding. For example, basePower 250 with value 10 gives 25 and returns -25.
		/// basePower 5 with value 10 gives 0.5, which rounds half-to-even to 0, so a small base can
		/// round the effect away.
		/// </summary>
		public override int GetEffectElectricValue(int basePower)
		{
			return -Mathf.RoundToInt(basePower * skillParam.value / 100f);
		}
	}
}
