/*
 * Placement condition for ConditionType.SUPPORTED_BUILDING that is met when the user owns a
 * completed target building with at least value completed supporter buildings of the wanted kind.
 * Target and supporter are each given by an optional building id and an optional building type,
 * which are combined into a BuildingMatcher on every property access. GetTargetValue is fixed at
 * 1, so value serves as the required supporter count, and progress is only 0 or 1.
 */
#define LOG_ENABLED

using System;
using System.Collections.Generic;
using UnityEngine;
using President.Models.Defs;
using System.Linq;

namespace President.Models
{
	[StaticSerializable]
	[SubClass(ConditionType.SUPPORTED_BUILDING)]
	public class SupportedBuildingCondition : TargetUserCondtion, IStaticSerializable, IPlacementCondition
	{
		/// <summary>
		/// Each of these four refs is optional, and a missing key leaves it at its default, which
		/// is passed to BuildingMatcher unchanged.
		/// </summary>
		[Optional, SerializableField("targetId")]
		protected Def<BuildingDef>.Ref m_target;
		[Optional]
		[SerializableField("targetType")]
		protected Def<BuildingTypeDef>.Ref m_targetType;
		[Optional, SerializableField("supporterId")]
		protected Def<BuildingDef>.Ref m_supporter;
		[Optional]
		[SerializableField("supporterType")]
		protected Def<BuildingTypeDef>.Ref m_supporterType;

		public SupportedBuildingCondition ()
		{
		}

		#region IStaticSerializable implementation
		void IStaticSerializable.Deserialize (SerializationContext ctx, object o)
		{
			// The input must be a Dictionary<string, object>, because a null dic throws on the
			// first lookup. Every key, including the building refs, is optional.
			Dictionary<string, object> dic = o as Dictionary<string, object>;
			object val = null;

			if (dic.TryGetValue ("targetId", out val)) {	
				// Building ids and types are converted to int and wrapped in XorInt with the same
				// context as the value field before they become Def refs.
				m_target = new Def<BuildingDef>.Ref(new XorInt (Convert.ToInt32 (val), ctx));
			}
			if (dic.TryGetValue ("targetType", out val)) {
				m_targetType = new Def<BuildingTypeDef>.Ref (new XorInt (Convert.ToInt32 (val), ctx));			
			}
			if (dic.TryGetValue ("supporterId", out val)) {	
				m_supporter = new Def<BuildingDef>.Ref( new XorInt (Convert.ToInt32 (val), ctx));
			}
			if (dic.TryGetValue ("supporterType", out val)) {
				m_supporterType = new Def<BuildingTypeDef>.Ref (new XorInt (Convert.ToInt32 (val), ctx));
			}
			if (dic.TryGetValue ("id", out val)) {
				id = Convert.ToInt32 (val);
			}
			if (dic.TryGetValue ("value", out val)) {
				m_value = new XorInt (Convert.ToInt32 (val), ctx);
			}
			if (dic.TryGetValue ("incrementable", out val)) {
				incrementable = Convert.ToBoolean (val);
			}

		}
		#endregion
		
		protected BuildingMatcher target {
			// A new matcher is built on each access. It matches the optional id and type and only
			// buildings in the COMPLETED state.
			get { return new BuildingMatcher(m_target, m_targetType, BuildingMatcherState.COMPLETED); }
		}

		protected BuildingMatcher supporter {
			get { return new BuildingMatcher(m_supporter, m_supporterType, BuildingMatcherState.COMPLETED); }
		}

		public override string GetDescription ()
		{
			string format = GameString.GetString(Message.Common_msg.MISSION_TRIGGER_SUPPORT_BUILDING);
			// The message receives three arguments: the target name as {0}, the supporter name as
			// {1}, and the required supporter count as {2}.
			return string.Format(format, target.GetMatchName(), supporter.GetMatchName(), value);
		}

		public BuildingModel GetTarget (UserModel user)
		{
			// This returns the first owned, completed building that matches the target, whatever
			// its supporter count, or null if none matches.
			return target.FirstOrDefault (user.buildings.Own (user));
		}

		public override int GetTargetValue ()
		{
			// A fixed 1 makes the condition behave as pass or fail, while value is used as the
			// supporter threshold.
			return 1;
		}

		public override int GetCurrentValue (UserModel user)
		{

			// For example, with value 2 and one target whose supporters include 3 buildings, 2 of
			// which match the supporter matcher, 2 >= 2 holds and the result is 1. With value 0,
			// any owned matching target satisfies the condition.
			var isCompleteBuilding = target.GetAll (user.buildings.Own (user)).Any (x => supporter.GetAll (x.supporters).Count () >= value);
			return (isCompleteBuilding ? 1 : 0);
		}
	}
}
