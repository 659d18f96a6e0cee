/*
 * Placeholder passive skill for PassiveSkillType.NONE that carries no parameter. It deserializes
 * the common skill fields, returns a fixed game string as its description and exposes a null
 * skillParam.
 */
using UnityEngine;
using System.Collections.Generic;
using Message;
using President.Models.Defs;

namespace President.Models.Skills
{
	[SubClass(PassiveSkillType.NONE)]
	[StaticSerializable]
	public class NonePassiveSkill : BuildingPassiveSkill, IHasDescriptionAttribute,  IStaticSerializable
	{
		public string description
		{
			// The text comes from GameString for Common_msg.VERSION_ERROR_ACTIVE_SKILL, and this
			// property does not read the m_description filled in Deserialize.
			get { return GameString.GetString(Common_msg.VERSION_ERROR_ACTIVE_SKILL); }
		}
		
		public NonePassiveSkill() : base(){}
		void IStaticSerializable.Deserialize(SerializationContext ctx, object o) {
			Dictionary<string, object> dict = o as Dictionary<string, object>;
			object value = null;
			// No skillParam key is read, so input lacking it still deserializes.
			if(dict.TryGetValue("level", out value)) {
				m_level = new XorInt(System.Convert.ToInt32(value), ctx);
			}
			value = dict["skillId"];
			m_DescDef = new Def<PassiveSkillDef>.Ref(new XorInt(System.Convert.ToInt32(value), ctx));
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
		/// skillParam is null for this type, so a caller must check for null before reading its
		/// value.
		/// </summary>
		public override SkillParam skillParam {get { return null; }}
	}
}
