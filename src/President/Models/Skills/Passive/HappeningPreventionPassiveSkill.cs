/*
 * Rebuilds a happening-prevention skill whose parameter block extends the shared one with a list
 * of HappeningType values. Deserialize asks the serializer for the derived HappeningSkillParam
 * type, and skillParam returns it upcast to the base parameter type. Outside this class, the
 * happeningTypes list is reachable only after casting skillParam back to HappeningSkillParam.
 */
using System;
using System.Collections.Generic;
using President.Models.Defs;

namespace President.Models.Skills.Passive
{
	[SubClass(PassiveSkillType.HAPPENING_PREVENTION)]
	[StaticSerializable]
	public class HappeningPreventionPassiveSkill : BuildingPassiveSkill, IStaticSerializable
	{
		[SerializableField("skillParam", "パッシブスキルパラメーター")]
		protected HappeningPreventionPassiveSkill.HappeningSkillParam m_skillParam;

		public HappeningPreventionPassiveSkill() : base()
		{
		}


		void IStaticSerializable.Deserialize (SerializationContext ctx, object o)
		{
			var dic = o as Dictionary<string, object>;
			object obj = null;
			obj = obj = dic ["skillParam"];
			// The cast requires DeserializeImpl to return a HappeningSkillParam or null; any other
			// object makes it throw InvalidCastException.
			m_skillParam = ((HappeningPreventionPassiveSkill.HappeningSkillParam)(ObjSerializer.DeserializeImpl (ctx, typeof(HappeningPreventionPassiveSkill.HappeningSkillParam), obj)));
			if (dic.TryGetValue ("level", out obj)) {
				obj = obj = dic ["level"];
				m_level = new XorInt (Convert.ToInt32 (obj), ctx);
			}
			obj = obj = dic ["skillId"];
			m_DescDef = new Def<PassiveSkillDef>.Ref (new XorInt (Convert.ToInt32 (obj), ctx));
			obj = obj = dic ["condition"];
			m_condition = ((Condition)(ObjSerializer.DeserializeObject (ctx, typeof(Condition), obj)));
			if (dic.TryGetValue ("effectedBuildingType", out obj)) {
				obj = obj = dic ["effectedBuildingType"];
				m_effectedBuildingType = ((EffectedBuildingType)(((int)(ObjSerializer.DeserializeEnum (ctx, typeof(EffectedBuildingType), obj)))));
			}
			if (dic.TryGetValue ("description", out obj)) {
				obj = obj = dic ["description"];
				m_description = ((President.Models.TranslateModel)(ObjSerializer.DeserializeIObjSerializable (ctx, typeof(President.Models.TranslateModel), obj)));
			}
		}


		public override BuildingPassiveSkill.SkillParam skillParam {
			get {
				return this.m_skillParam;
			}
		}


		public class HappeningSkillParam : BuildingPassiveSkill.SkillParam
		{
			/// <summary>
			/// Filled only through serialization under the happeningTypes key, and null until then
			/// since no initializer is given.
			/// </summary>
			[SerializableField("happeningTypes")]
			protected List<HappeningType> m_happeningTypes;

			public HappeningSkillParam () : base ()
			{

			}

			public List<HappeningType> happeningTypes
			{
				get {
					// Returns the live list, so changes a caller makes to it change this parameter
					// too.
					return this.m_happeningTypes;
				}
			}
		}
	}
}
