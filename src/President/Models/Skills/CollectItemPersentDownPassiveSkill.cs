/*
 * Rebuilds a COLLECT_ITEM_PERSENT_DOWN passive skill from a string-keyed dictionary, storing its
 * parameter in the m_skillParam inherited from CollectItemPassiveSkill along with the common skill
 * fields.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Message;

namespace President.Models.Skills
{
	[StaticSerializable]
	[SubClass(PassiveSkillType.COLLECT_ITEM_PERSENT_DOWN)]
	public class CollectItemPersentDownPassiveSkill : CollectItemPassiveSkill,  IStaticSerializable
	{
		public CollectItemPersentDownPassiveSkill() : base(){}
		void IStaticSerializable.Deserialize(SerializationContext ctx, object o) {
			// The "as" cast does not throw on a mismatched input. The failure shows up later as a
			// NullReferenceException on dict.
			Dictionary<string, object> dict = o as Dictionary<string, object>;
			object value = null;
			value = dict["skillParam"];
			m_skillParam = (President.Models.Defs.BuildingPassiveSkill.SkillParam)ObjSerializer.DeserializeImpl(ctx, typeof(President.Models.Defs.BuildingPassiveSkill.SkillParam), value);
			if(dict.TryGetValue("level", out value)) {
				m_level = new XorInt(System.Convert.ToInt32(value), ctx);
			}
			// skillId is required, and its integer is wrapped in XorInt together with ctx before
			// the Def reference is built.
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
