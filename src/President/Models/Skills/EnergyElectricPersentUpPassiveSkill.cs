/*
 * Rebuilds an ENERGY_ELECTRIC_PERSENT_UP skill from a string-keyed dictionary and adds a
 * percentage of the base power as its effect. The deserialized m_skillParam is read by
 * GetEffectElectricValue through skillParam.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Message;

namespace President.Models.Skills
{
	[StaticSerializable]
	[SubClass(PassiveSkillType.ENERGY_ELECTRIC_PERSENT_UP)]
	public class EnergyElectricPersentUpPassiveSkill : EnergyElectricPassiveSkill,  IStaticSerializable
	{
		public EnergyElectricPersentUpPassiveSkill() : base(){}
		void IStaticSerializable.Deserialize(SerializationContext ctx, object o) {
			Dictionary<string, object> dict = o as Dictionary<string, object>;
			object value = null;
			value = dict["skillParam"];
			// The required parameter comes from DeserializeImpl, and the percentage below depends
			// on it.
			m_skillParam = (President.Models.Defs.BuildingPassiveSkill.SkillParam)ObjSerializer.DeserializeImpl(ctx, typeof(President.Models.Defs.BuildingPassiveSkill.SkillParam), value);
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
		/// The result scales with basePower. For example, 250 with value 10 gives 250*10/100 = 25.
		/// 15 with value 10 gives 1.5, which rounds half-to-even to 2, and a negative basePower
		/// yields a negative result.
		/// </summary>
		public override int GetEffectElectricValue(int basePower)
		{
			return Mathf.RoundToInt(basePower * skillParam.value / 100f);
		}
	}
}
