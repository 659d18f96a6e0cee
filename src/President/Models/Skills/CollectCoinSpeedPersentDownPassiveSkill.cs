/*
 * Rebuilds a COLLECT_COIN_SPEED_PERSENT_DOWN passive skill from a string-keyed dictionary by
 * filling the fields it inherits from CollectCoinSpeedPassiveSkill. Apart from its constructor,
 * the class adds only the explicit IStaticSerializable.Deserialize.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Message;

namespace President.Models.Skills
{
	[SubClass(PassiveSkillType.COLLECT_COIN_SPEED_PERSENT_DOWN)]
	[StaticSerializable]
	public class CollectCoinSpeedPersentDownPassiveSkill : CollectCoinSpeedPassiveSkill,  IStaticSerializable
	{
		public CollectCoinSpeedPersentDownPassiveSkill() : base(){}
		void IStaticSerializable.Deserialize(SerializationContext ctx, object o) {
			Dictionary<string, object> dict = o as Dictionary<string, object>;
			object value = null;
			// The raw skillParam entry goes to ObjSerializer.DeserializeImpl with the SkillParam
			// type, and the result is cast back to that type.
			value = dict["skillParam"];
			m_skillParam = (President.Models.Defs.BuildingPassiveSkill.SkillParam)ObjSerializer.DeserializeImpl(ctx, typeof(President.Models.Defs.BuildingPassiveSkill.SkillParam), value);
			if(dict.TryGetValue("level", out value)) {
				// Convert.ToInt32 accepts several numeric forms: the string "3" gives 3, a double
				// 2.5 rounds half-to-even to 2, and non-numeric text throws FormatException.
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
	}
}
