/*
 * Rebuilds a COLLECT_ITEM_COUNT_DOWN passive skill from a string-keyed dictionary into the fields
 * of CollectItemPassiveSkill and its base. Its m_skillParam is then read through the inherited
 * skillParam property.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Message;

namespace President.Models.Skills
{
	[SubClass(PassiveSkillType.COLLECT_ITEM_COUNT_DOWN)]
	[StaticSerializable]
	public class CollectItemCountDownPassiveSkill : CollectItemPassiveSkill,  IStaticSerializable
	{
		public CollectItemCountDownPassiveSkill() : base(){}
		void IStaticSerializable.Deserialize(SerializationContext ctx, object o) {
			Dictionary<string, object> dict = o as Dictionary<string, object>;
			object value = null;
			// A missing skillParam key throws KeyNotFoundException, so the skillParam getter never
			// sees an unset value from this path.
			value = dict["skillParam"];
			m_skillParam = (President.Models.Defs.BuildingPassiveSkill.SkillParam)ObjSerializer.DeserializeImpl(ctx, typeof(President.Models.Defs.BuildingPassiveSkill.SkillParam), value);
			// The level key may be absent, and then m_level keeps its constructor value.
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
	}
}
