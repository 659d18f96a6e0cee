/*
 * Rebuilds a COLLECT_ITEM_PERSENT_UP passive skill from a string-keyed dictionary into
 * CollectItemPassiveSkill's m_skillParam and the BuildingPassiveSkill fields. No other behaviour
 * is declared here.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Message;

namespace President.Models.Skills
{
	[StaticSerializable]
	[SubClass(PassiveSkillType.COLLECT_ITEM_PERSENT_UP)]
	public class CollectItemPersentUpPassiveSkill : CollectItemPassiveSkill,  IStaticSerializable
	{
		public CollectItemPersentUpPassiveSkill() : base(){}
		void IStaticSerializable.Deserialize(SerializationContext ctx, object o) {
			Dictionary<string, object> dict = o as Dictionary<string, object>;
			object value = null;
			value = dict["skillParam"];
			// The parameter must be present, and it is decoded by ObjSerializer.DeserializeImpl
			// into a SkillParam.
			m_skillParam = (President.Models.Defs.BuildingPassiveSkill.SkillParam)ObjSerializer.DeserializeImpl(ctx, typeof(President.Models.Defs.BuildingPassiveSkill.SkillParam), value);
			if(dict.TryGetValue("level", out value)) {
				m_level = new XorInt(System.Convert.ToInt32(value), ctx);
			}
			value = dict["skillId"];
			m_DescDef = new Def<President.Models.Defs.PassiveSkillDef>.Ref(new XorInt(System.Convert.ToInt32(value), ctx));
			value = dict["condition"];
			m_condition = (Condition)ObjSerializer.DeserializeObject(ctx, typeof(Condition),value);
			// When effectedBuildingType is missing, m_effectedBuildingType keeps its earlier value
			// rather than being reset.
			if(dict.TryGetValue("effectedBuildingType", out value)) {
				m_effectedBuildingType = (EffectedBuildingType)(int)ObjSerializer.DeserializeEnum(ctx, typeof(EffectedBuildingType),value);
			}
			if(dict.TryGetValue("description", out value)) {
				m_description = (TranslateModel)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel),value);
			}
		}
	}
}
