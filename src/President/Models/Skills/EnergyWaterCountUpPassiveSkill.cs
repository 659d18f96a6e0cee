/*
 * Rebuilds an ENERGY_WATER_COUNT_UP skill from a string-keyed dictionary and reports its parameter
 * as a fixed positive change in water. GetEffectWaterValue reads the deserialized m_skillParam
 * through the inherited skillParam getter.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Message;

namespace President.Models.Skills
{
	[SubClass(PassiveSkillType.ENERGY_WATER_COUNT_UP)]
	[StaticSerializable]
	public class EnergyWaterCountUpPassiveSkill : EnergyWaterPassiveSkill,  IStaticSerializable
	{
		public EnergyWaterCountUpPassiveSkill() : base(){}
		void IStaticSerializable.Deserialize(SerializationContext ctx, object o) {
			Dictionary<string, object> dict = o as Dictionary<string, object>;
			object value = null;
			value = dict["skillParam"];
			// skillParam is mandatory, and the stored value is what GetEffectWaterValue rounds.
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
		/// baseWater is ignored, and the effect is the parameter rounded to an integer. For
		/// example, value 4.6 gives 5, and value 0.5 gives 0 under half-to-even rounding.
		/// </summary>
		public override int GetEffectWaterValue(int baseWater)
		{
			return Mathf.RoundToInt(skillParam.value);
		}
	}
}
