/*
 * Rebuilds an ENERGY_WATER_PERSENT_UP skill from a string-keyed dictionary and adds a percentage
 * of the base water as its effect. GetEffectWaterValue uses the m_skillParam stored by
 * Deserialize.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Message;

namespace President.Models.Skills
{
	[StaticSerializable]
	[SubClass(PassiveSkillType.ENERGY_WATER_PERSENT_UP)]
	public class EnergyWaterPersentUpPassiveSkill : EnergyWaterPassiveSkill,  IStaticSerializable
	{
		public EnergyWaterPersentUpPassiveSkill() : base(){}
		void IStaticSerializable.Deserialize(SerializationContext ctx, object o) {
			Dictionary<string, object> dict = o as Dictionary<string, object>;
			object value = null;
			value = dict["skillParam"];
			// Without this key the method throws, and no water effect can be computed from this
			// object.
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
		/// The effect scales with baseWater. For example, 200 with value 15 gives 30. 25 with value
		/// 10 gives 2.5, which rounds half-to-even to 2, so the increase can come out lower than
		/// expected.
		/// </summary>
		public override int GetEffectWaterValue(int baseWater)
		{
			return Mathf.RoundToInt(baseWater * skillParam.value / 100f);
		}
	}
}
