/*
 * Rebuilds a COLLECT_COIN_SPEED_DOWN passive skill from a string-keyed dictionary by filling the
 * fields it inherits from CollectCoinSpeedPassiveSkill. It declares nothing beyond a parameterless
 * constructor and this explicit IStaticSerializable.Deserialize.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Message;

namespace President.Models.Skills
{
	[SubClass(PassiveSkillType.COLLECT_COIN_SPEED_DOWN)]
	[StaticSerializable]
	public class CollectCoinSpeedDownPassiveSkill : CollectCoinSpeedPassiveSkill,  IStaticSerializable
	{
		public CollectCoinSpeedDownPassiveSkill() : base(){}
		void IStaticSerializable.Deserialize(SerializationContext ctx, object o) {
			// An input that is not a Dictionary<string, object> leaves dict null, so the first
			// indexer read below throws a NullReferenceException.
			Dictionary<string, object> dict = o as Dictionary<string, object>;
			object value = null;
			value = dict["skillParam"];
			m_skillParam = (President.Models.Defs.BuildingPassiveSkill.SkillParam)ObjSerializer.DeserializeImpl(ctx, typeof(President.Models.Defs.BuildingPassiveSkill.SkillParam), value);
			// level, effectedBuildingType and description are optional, and a missing key leaves
			// that field as the constructor set it. skillParam, skillId and condition use the
			// indexer and throw KeyNotFoundException when absent.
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
