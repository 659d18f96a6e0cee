/*
 * Placement condition for ConditionType.UNSUPPORTED_BUILDING that is met when none of the user's
 * completed target buildings has a completed supporter of the wanted kind. Target and supporter
 * come from optional building ids and types, turned into BuildingMatcher instances on each access.
 * GetTarget returns the first target that does have a matching supporter, and GetCurrentValue is 1
 * exactly when there is none. The target value is fixed at 1.
 */
#define LOG_ENABLED

using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using President.Models.Defs;
using System.Linq;

namespace President.Models
{
	
	[StaticSerializable]
	[SubClass(ConditionType.UNSUPPORTED_BUILDING)]
	public class UnsupportedBuildingCondition : TargetUserCondtion, IStaticSerializable, IPlacementCondition
	{

		/// <summary>
		/// These four optional refs describe the target and supporter buildings. An absent key
		/// leaves its ref at the default, which is passed to BuildingMatcher as is.
		/// </summary>
		[Optional, SerializableField("targetId")]
		protected Def<BuildingDef>.Ref m_target;
		[Optional, SerializableField("targetType")]
		protected Def<BuildingTypeDef>.Ref m_targetType;
		[Optional, SerializableField("supporterId")]
		protected Def<BuildingDef>.Ref m_supporter;
		[Optional]
		[SerializableField("supporterType")]
		protected Def<BuildingTypeDef>.Ref m_supporterType;
		
		public UnsupportedBuildingCondition () : base ()
		{
		}
		
		#region IStaticSerializable implementation
		void IStaticSerializable.Deserialize (SerializationContext ctx, object o)
		{
			// A Dictionary<string, object> is required, because a null dic throws at TryGetValue.
			// All keys are optional.
			Dictionary<string, object> dic = o as Dictionary<string, object>;
			object val = null;

			if (dic.TryGetValue ("targetId", out val)) {	
				// Ids and types are wrapped in XorInt with the deserialization context before they
				// are stored as Def refs.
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
			// Only buildings in the COMPLETED state are matched, by the optional id and type.
			get { return new BuildingMatcher(m_target, m_targetType, BuildingMatcherState.COMPLETED); }
		}
		
		protected BuildingMatcher supporter {
			get { return new BuildingMatcher(m_supporter, m_supporterType, BuildingMatcherState.COMPLETED); }
		}

		public override string GetDescription ()
		{
			string format = GameString.GetString(Message.Common_msg.MISSION_TRIGGER_UNSUPPORT_BUILDING);
			// Only two arguments are passed, the target name as {0} and the supporter name as {1}.
			return string.Format(format, target.GetMatchName(), supporter.GetMatchName());
		}

		public BuildingModel GetTarget (UserModel user)
		{
			// The owned buildings that match the target are materialized once, so Any and
			// FirstOrDefault work on the same list.
			IList<BuildingModel> buildings = target.GetAll(user.buildings.Own(user))
					.ToList ();
					
			// The result is the first target with at least one completed matching supporter, or
			// null when no target has one or no target is owned.
			return buildings.Any () ? 
				buildings.FirstOrDefault (b => supporter.FirstOrDefault (b.supporters) != null) : null;
		}
		
		public override int GetTargetValue ()
		{
			return 1;
		}
		
		public override int GetCurrentValue (UserModel user)
		{
			// For example, with two owned targets where one has a matching supporter, GetTarget
			// returns that one and the result is 0. If the user owns no target at all, the result
			// is 1.
			return (GetTarget(user) == null ? 1 : 0);
		}
	}
		
}
