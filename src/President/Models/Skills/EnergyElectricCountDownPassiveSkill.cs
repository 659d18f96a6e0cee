/*
 * Rebuilds an ENERGY_ELECTRIC_COUNT_DOWN skill from a string-keyed dictionary and turns its
 * parameter into a fixed negative change in electricity. The deserialized m_skillParam feeds
 * GetEffectElectricValue through the inherited skillParam getter.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Message;

namespace President.Models.Skills
{
	[StaticSerializable]
	[SubClass(PassiveSkillType.ENERGY_ELECTRIC_COUNT_DOWN)]
	public class EnergyElectricCountDownPassiveSkill : EnergyElectricPassiveSkill,  IStaticSerializable
	{
		public EnergyElectricCountDownPassiveSkill() : base(){}
		void IStaticSerializable.Deserialize(SerializationContext ctx, object o) {
			Dictionary<string, object> dict = o as Dictionary<string, object>;
			object value = null;
			value = dict["skillParam"];
			m_skillParam = (President.Models.Defs.BuildingPassiveSkill.SkillParam)ObjSerializer.DeserializeImpl(ctx, typeof(President.Models.Defs.BuildingPassiveSkill.SkillParam), value);
			if(dict.TryGetValue("level", out value)) {
				m_level = new XorInt(System.Convert.ToInt32(value), ctx);
			}
			value = dict["skillId"];
			m_DescDef = new Def<President.Models.Defs.PassiveSkillDef>.Ref(new XorInt(System.Convert.ToInt32(value), ctx));
			// condition is required, so a dictionary without it throws KeyNotFoundException.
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
		/// basePower is ignored and the result is the rounded parameter with its sign flipped. For
		/// example, value 3.5 gives 4 and returns -4, while Mathf.RoundToInt rounds 2.5
		/// half-to-even to 2 and returns -2.
		/// </summary>
		public override int GetEffectElectricValue(int basePower)
		{
			return -Mathf.RoundToInt(skillParam.value);
		}
	}
}
