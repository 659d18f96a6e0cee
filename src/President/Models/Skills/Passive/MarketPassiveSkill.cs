/*
 * Rebuilds a market passive skill from a string-keyed dictionary and exposes its plain parameter
 * block through skillParam; it holds data and computes nothing itself.
 */
using System;
using System.Collections.Generic;
using President.Models.Defs;


namespace President.Models.Skills.Passive
{
	[SubClass(PassiveSkillType.MARKET)]
	[StaticSerializable]
	public class MarketPassiveSkill : BuildingPassiveSkill, IStaticSerializable
	{
		
		/// <summary>
		/// This class's own field. Deserialize writes it and the skillParam override reads it, so
		/// both must name the same field.
		/// </summary>
		[SerializableField("skillParam", "パッシブスキルパラメーター")]
		protected BuildingPassiveSkill.SkillParam m_skillParam;

		public MarketPassiveSkill ()
		{
		}


		void IStaticSerializable.Deserialize (SerializationContext ctx, object o)
		{
			var dic = o as Dictionary<string, object>;
			object obj = null;
			// Reading stops at the first missing required key, so a failed call can leave
			// skillParam set while skillId and condition keep their old values.
			obj = obj = dic ["skillParam"];
			m_skillParam = ((BuildingPassiveSkill.SkillParam)(ObjSerializer.DeserializeImpl (ctx, typeof(BuildingPassiveSkill.SkillParam), obj)));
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
	}
}
