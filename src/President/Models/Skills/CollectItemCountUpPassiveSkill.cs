/*
 * Rebuilds a COLLECT_ITEM_COUNT_UP passive skill from a string-keyed dictionary into the fields
 * declared by CollectItemPassiveSkill and BuildingPassiveSkill. There is no logic beyond this
 * deserializer.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Message;

namespace President.Models.Skills
{
	[SubClass(PassiveSkillType.COLLECT_ITEM_COUNT_UP)]
	[StaticSerializable]
	public class CollectItemCountUpPassiveSkill : CollectItemPassiveSkill,  IStaticSerializable
	{
		public CollectItemCountUpPassiveSkill() : base(){}
		void IStaticSerializable.Deserialize(SerializationContext ctx, object o) {
			Dictionary<string, object> dict = o as Dictionary<string, object>;
			object value = null;
			value = dict["skillParam"];
			// The result of DeserializeImpl lands in the protected m_skillParam that the base
			// class returns from skillParam.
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
			// description is optional and is read through DeserializeIObjSerializable into a
			// TranslateModel, so it is kept only when the key is present.
			if(dict.TryGetValue("description", out value)) {
				m_description = (TranslateModel)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel),value);
			}
		}
	}
}
