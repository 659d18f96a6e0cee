/*
 * A passive skill tied to PassiveSkillType.DUMMY that derives straight from BuildingPassiveSkill.
 * It therefore declares its own m_skillParam and skillParam override, and reads the same
 * dictionary keys as the other skill types.
 */
using UnityEngine;
using System.Collections.Generic;
using Message;
using President.Models.Defs;

namespace President.Models.Skills
{
	[SubClass(PassiveSkillType.DUMMY)]
	[StaticSerializable]
	public class DummyPassiveSkill : BuildingPassiveSkill,  IStaticSerializable
	{
		/// <summary>
		/// Unlike the grouped skills, this field is declared here because no intermediate base
		/// class provides it.
		/// </summary>
		[SerializableField("skillParam", "パッシブスキルパラメーター")]
		protected SkillParam m_skillParam;

		public DummyPassiveSkill() : base(){}
		void IStaticSerializable.Deserialize(SerializationContext ctx, object o) {
			Dictionary<string, object> dict = o as Dictionary<string, object>;
			object value = null;
			value = dict["skillParam"];
			// The unqualified SkillParam resolves through the President.Models.Defs using
			// directive and the inherited nested type.
			m_skillParam = (SkillParam)ObjSerializer.DeserializeImpl(ctx, typeof(SkillParam), value);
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
		/// The getter returns whatever Deserialize stored, with no default value of its own.
		/// </summary>
		public override SkillParam skillParam { get { return m_skillParam;}}
	}
}
