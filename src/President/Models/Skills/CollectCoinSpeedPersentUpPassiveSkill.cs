/*
 * Rebuilds a COLLECT_COIN_SPEED_PERSENT_UP passive skill from a string-keyed dictionary, assigning
 * each inherited field from its matching key. The type adds no computation of its own.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Message;

namespace President.Models.Skills
{
	[StaticSerializable]
	[SubClass(PassiveSkillType.COLLECT_COIN_SPEED_PERSENT_UP)]
	public class CollectCoinSpeedPersentUpPassiveSkill : CollectCoinSpeedPassiveSkill,  IStaticSerializable
	{
		public CollectCoinSpeedPersentUpPassiveSkill() : base(){}
		void IStaticSerializable.Deserialize(SerializationContext ctx, object o) {
			Dictionary<string, object> dict = o as Dictionary<string, object>;
			object value = null;
			value = dict["skillParam"];
			m_skillParam = (President.Models.Defs.BuildingPassiveSkill.SkillParam)ObjSerializer.DeserializeImpl(ctx, typeof(President.Models.Defs.BuildingPassiveSkill.SkillParam), value);
			if(dict.TryGetValue("level", out value)) {
				m_level = new XorInt(System.Convert.ToInt32(value), ctx);
			}
			value = dict["skillId"];
			// The skill id is stored as a Def<PassiveSkillDef>.Ref built from the id wrapped in
			// XorInt, so the definition is held as a reference made from that number.
			m_DescDef = new Def<President.Models.Defs.PassiveSkillDef>.Ref(new XorInt(System.Convert.ToInt32(value), ctx));
			value = dict["condition"];
			m_condition = (Condition)ObjSerializer.DeserializeObject(ctx, typeof(Condition),value);
			if(dict.TryGetValue("effectedBuildingType", out value)) {
				// DeserializeEnum returns an object, which must be unboxed to int before the cast
				// to EffectedBuildingType.
				m_effectedBuildingType = (EffectedBuildingType)(int)ObjSerializer.DeserializeEnum(ctx, typeof(EffectedBuildingType),value);
			}
			if(dict.TryGetValue("description", out value)) {
				m_description = (TranslateModel)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel),value);
			}
		}
	}
}
