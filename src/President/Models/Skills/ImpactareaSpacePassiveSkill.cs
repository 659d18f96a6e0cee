/*
 * Defines an abstract base holding one parameter block for area-of-effect space skills, plus six
 * concrete variants tagged count up, count down, persent up, persent down, up and down. Every
 * variant's Deserialize reads the same dictionary keys in the same order into the shared protected
 * m_skillParam and the base-class fields, and skillParam returns the stored block. No variant
 * computes a value here, so the variants differ only by their SubClass tag. Deserialize must run
 * before skillParam is read, since the field starts null.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using President.Models.Defs;

namespace President.Models.Skills
{
	/// <summary>
	/// Subclasses assign m_skillParam directly because it is protected; this type offers only a
	/// getter for it.
	/// </summary>
	public abstract class ImpactareaSpacePassiveSkill : BuildingPassiveSkill
	{

		/// <summary>
		/// Starts null and is set only by a subclass's Deserialize; the SerializableField key
		/// matches the dictionary key read there.
		/// </summary>
		[SerializableField("skillParam", "パッシブスキルパラメーター")]
		protected BuildingPassiveSkill.SkillParam m_skillParam;

		protected ImpactareaSpacePassiveSkill() : base()
		{

		}

		public override BuildingPassiveSkill.SkillParam skillParam
		{
			get {
				// Returns the stored block as is, so dereferencing it before deserialization
				// throws NullReferenceException.
				return this.m_skillParam;
			}
		}
	}



	[StaticSerializable]
	[SubClass(PassiveSkillType.IMPACTAREA_SPACE_COUNT_UP)]
	public class ImpactareaSpaceCountUpPassiveSkill : ImpactareaSpacePassiveSkill, IStaticSerializable
	{
		public ImpactareaSpaceCountUpPassiveSkill() : base()
		{
			
		}


		/// <summary>
		/// Being an explicit interface implementation, this method is reachable only through an
		/// IStaticSerializable reference, not on the class itself.
		/// </summary>
		void IStaticSerializable.Deserialize (SerializationContext ctx, object o)
		{
			// If o is not a Dictionary<string, object>, dic is null and the first indexer access
			// throws NullReferenceException.
			var dic = o as Dictionary<string, object>;
			object obj = null;
			// skillParam, skillId and condition are required. The indexer throws
			// KeyNotFoundException when one is missing, after any earlier fields have already been
			// assigned.
			obj = obj = dic ["skillParam"];
			m_skillParam = ((BuildingPassiveSkill.SkillParam)(ObjSerializer.DeserializeImpl (ctx, typeof(BuildingPassiveSkill.SkillParam), obj)));
			// level is optional; when it is absent, m_level keeps whatever the constructor chain
			// left.
			if (dic.TryGetValue ("level", out obj)) {
				obj = obj = dic ["level"];
				// Convert.ToInt32 accepts boxed numbers and numeric strings. A double 2.5 rounds
				// to the even 2, null gives 0, and a long such as 3000000000 throws
				// OverflowException.
				m_level = new XorInt (Convert.ToInt32 (obj), ctx);
			}
			obj = obj = dic ["skillId"];
			// The id is wrapped in XorInt with ctx before becoming a PassiveSkillDef reference,
			// the same wrapping used for level.
			m_DescDef = new Def<PassiveSkillDef>.Ref (new XorInt (Convert.ToInt32 (obj), ctx));
			obj = obj = dic ["condition"];
			m_condition = ((Condition)(ObjSerializer.DeserializeObject (ctx, typeof(Condition), obj)));
			if (dic.TryGetValue ("effectedBuildingType", out obj)) {
				obj = obj = dic ["effectedBuildingType"];
				// The deserialized object is unboxed as int before the enum cast, so it must be a
				// boxed int or int-based enum. A boxed long would throw InvalidCastException.
				m_effectedBuildingType = ((EffectedBuildingType)(((int)(ObjSerializer.DeserializeEnum (ctx, typeof(EffectedBuildingType), obj)))));
			}
			if (dic.TryGetValue ("description", out obj)) {
				obj = obj = dic ["description"];
				// When the key is missing, m_description is left untouched rather than cleared.
				m_description = ((President.Models.TranslateModel)(ObjSerializer.DeserializeIObjSerializable (ctx, typeof(President.Models.TranslateModel), obj)));
			}
		}
	}


	/// <summary>
	/// Same fields and reading order as the count-up variant; only the tag differs.
	/// </summary>
	[StaticSerializable]
	[SubClass(PassiveSkillType.IMPACTAREA_SPACE_COUNT_DOWN)]
	public class ImpactareaSpaceCountDownPassiveSkill : ImpactareaSpacePassiveSkill, IStaticSerializable
	{
		public ImpactareaSpaceCountDownPassiveSkill() : base()
		{
			
		}


		void IStaticSerializable.Deserialize (SerializationContext ctx, object o)
		{
			var dic = o as Dictionary<string, object>;
			object obj = null;
			obj = obj = dic ["skillParam"];
			m_skillParam = ((BuildingPassiveSkill.SkillParam)(ObjSerializer.DeserializeImpl (ctx, typeof(BuildingPassiveSkill.SkillParam), obj)));
			if (dic.TryGetValue ("level", out obj)) {
				obj = obj = dic ["level"];
				m_level = new XorInt (Convert.ToInt32 (obj), ctx);
			}
			obj = obj = dic ["skillId"];
			m_DescDef = new Def<PassiveSkillDef>.Ref (new XorInt (Convert.ToInt32 (obj), ctx));
			// Each field uses its own serializer entry point: DeserializeImpl for skillParam,
			// DeserializeObject for condition and DeserializeIObjSerializable for description.
			// Copying a line between fields must keep the matching call.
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
	}


	/// <summary>
	/// Despite the percent-style tag, nothing here scales by a percentage; the stored value is only
	/// exposed through skillParam.
	/// </summary>
	[StaticSerializable]
	[SubClass(PassiveSkillType.IMPACTAREA_SPACE_PERSENT_UP)]
	public class ImpactareaSpacePersentUpPassiveSkill : ImpactareaSpacePassiveSkill, IStaticSerializable
	{
		public ImpactareaSpacePersentUpPassiveSkill() : base()
		{
			
		}


		void IStaticSerializable.Deserialize (SerializationContext ctx, object o)
		{
			var dic = o as Dictionary<string, object>;
			object obj = null;
			// Calling Deserialize again on the same instance overwrites the required fields.
			// Optional fields keep the values from the previous call when their keys are missing.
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
	}


	/// <summary>
	/// Mirror of the persent-up variant; no sign handling for a decrease is applied in this class.
	/// </summary>
	[StaticSerializable]
	[SubClass(PassiveSkillType.IMPACTAREA_SPACE_PERSENT_DOWN)]
	public class ImpactareaSpacePersentDownPassiveSkill : ImpactareaSpacePassiveSkill, IStaticSerializable
	{
		public ImpactareaSpacePersentDownPassiveSkill() : base()
		{
			
		}


		void IStaticSerializable.Deserialize (SerializationContext ctx, object o)
		{
			var dic = o as Dictionary<string, object>;
			object obj = null;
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
	}


	/// <summary>
	/// Like its siblings, keeps the raw parameter without changing its sign.
	/// </summary>
	[StaticSerializable]
	[SubClass(PassiveSkillType.IMPACTAREA_SPACE_UP)]
	public class ImpactareaSpaceUpPassiveSkill : ImpactareaSpacePassiveSkill, IStaticSerializable
	{
		public ImpactareaSpaceUpPassiveSkill() : base()
		{
			
		}


		void IStaticSerializable.Deserialize (SerializationContext ctx, object o)
		{
			var dic = o as Dictionary<string, object>;
			object obj = null;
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
	}


	/// <summary>
	/// Nothing here negates the value, unlike the count-down water skill, whose GetEffectWaterValue
	/// returns it negative.
	/// </summary>
	[StaticSerializable]
	[SubClass(PassiveSkillType.IMPACTAREA_SPACE_DOWN)]
	public class ImpactareaSpaceDownPassiveSkill : ImpactareaSpacePassiveSkill, IStaticSerializable
	{
		public ImpactareaSpaceDownPassiveSkill() : base()
		{
			
		}


		void IStaticSerializable.Deserialize (SerializationContext ctx, object o)
		{
			var dic = o as Dictionary<string, object>;
			object obj = null;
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
	}
}
