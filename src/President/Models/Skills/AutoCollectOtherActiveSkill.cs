/*
 * Active skill that passes the current session user and the invoking building to
 * BuildingActionExtention.AutoCollectOtherSkill. The skill's parameters, a ScalableTimeSpan called
 * time, are read in Deserialize along with the skill id and cool time.
 */
using UnityEngine;
using System.Collections.Generic;
using President.Models;
using President.Models.Defs;
using System;

namespace President.Models.Skills
{
	[StaticSerializable]
	[SubClass(SkillType.AUTO_COLLECT_OTHER)]
	public class AutoCollectOtherActiveSkill : President.Models.Defs.BuildingActiveSkill, IStaticSerializable
	{
		/// <summary>
		/// skillParam, skillId and coolTime are all read with the indexer, so each key is required.
		/// </summary>
		void IStaticSerializable.Deserialize(SerializationContext ctx, object o)
		{
			var dict = o as System.Collections.Generic.Dictionary<string, object>;
			object obj;
			obj = dict["skillParam"];
			m_skillParam = (BuildingsSkillParam)ObjSerializer.DeserializeImpl(ctx, typeof(BuildingsSkillParam), obj);
			obj = dict["skillId"];
			m_DescDef = new Def<ActiveSkillDef>.Ref(new XorInt(System.Convert.ToInt32(obj), ctx));
			obj = dict["coolTime"];
			m_coolTime = (ScalableTimeSpan)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(ScalableTimeSpan), obj);
		}

		public class BuildingsSkillParam
		{
			[SerializableField("time", "時短時間")]
			protected ScalableTimeSpan m_time = null;
			public ScalableTimeSpan time { get { return m_time; } }
		}

		[SerializableField("skillParam", "アクティブスキルパラメーター")]
		protected BuildingsSkillParam m_skillParam = null;
		public BuildingsSkillParam skillParam { get { return m_skillParam; } }

		public override string GetDescription()
		{
			// Format is given no arguments, so the template must contain no placeholders; a {0}
			// would throw FormatException.
			return string.Format(descDef.description);
		}

		public override void Invoke(BuildingModel building)
		{
			// The user comes from Session.current, not from the building, so the skill always acts
			// for the current session user.
			UserModel user = Session.current.user;
			President.Models.BuildingActionExtention.AutoCollectOtherSkill(user, building);
		}
	}
}
