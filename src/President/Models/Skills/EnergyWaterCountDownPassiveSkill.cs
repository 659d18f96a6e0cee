/*
 * Rebuilds a water-reducing passive skill from a string-keyed dictionary and turns its parameter
 * into a negative water adjustment. Deserialize fills the shared skill fields, and
 * GetEffectWaterValue then reads skillParam.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using President.Models.Defs;

namespace President.Models.Skills
{
	[SubClass(PassiveSkillType.ENERGY_WATER_COUNT_DOWN)]
	[StaticSerializable]
	public class EnergyWaterCountDownPassiveSkill : EnergyWaterPassiveSkill, IStaticSerializable
	{
		public EnergyWaterCountDownPassiveSkill () : base ()
		{

		}

		void IStaticSerializable.Deserialize (SerializationContext ctx, object o)
		{
			// If o is not a Dictionary<string, object>, dic is null and the first lookup throws.
			// Keys skillParam, skillId and condition are read with the indexer, so a missing one
			// throws KeyNotFoundException. The other keys are optional and keep prior values when
			// absent.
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


		public override int GetEffectWaterValue (int baseWater)
		{
			// baseWater is not used. A value of 3.6 rounds to 4 and returns -4, while 2.5 rounds
			// to the even 2 and returns -2.
			return -Mathf.RoundToInt (skillParam.value);
		}
	}
}
