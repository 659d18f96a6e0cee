/*
 * Rebuilds a COLLECT_COIN_SPEED_UP passive skill from a string-keyed dictionary, filling the
 * inherited skill fields. Like its sibling coin-speed skills, it only adds a constructor and
 * Deserialize.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Message;

namespace President.Models.Skills
{
	[SubClass(PassiveSkillType.COLLECT_COIN_SPEED_UP)]
	[StaticSerializable]
	public class CollectCoinSpeedUpPassiveSkill : CollectCoinSpeedPassiveSkill,  IStaticSerializable
	{
		public CollectCoinSpeedUpPassiveSkill() : base(){}
		void IStaticSerializable.Deserialize(SerializationContext ctx, object o) {
			Dictionary<string, object> dict = o as Dictionary<string, object>;
			object value = null;
			// Keys are read one after another into separate fields. If a later key throws, the
			// fields set earlier stay assigned on the half-built object.
			value = dict["skillParam"];
			m_skillParam = (President.Models.Defs.BuildingPassiveSkill.SkillParam)ObjSerializer.DeserializeImpl(ctx, typeof(President.Models.Defs.BuildingPassiveSkill.SkillParam), value);
			if(dict.TryGetValue("level", out value)) {
				m_level = new XorInt(System.Convert.ToInt32(value), ctx);
			}
			value = dict["skillId"];
			m_DescDef = new Def<President.Models.Defs.PassiveSkillDef>.Ref(new XorInt(System.Convert.ToInt32(value), ctx));
			value = dict["condition"];
			// condition is mandatory and is handed to ObjSerializer.DeserializeObject, and the
			// returned value is cast to Condition.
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
