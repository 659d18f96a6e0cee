/*
 * Mission condition for ConditionType.SHOW_RANKING that reports 1 once
 * Session.current.isOpenedRanking is true and 0 before that. Its id, target value and
 * incrementable are read from an optional-key dictionary, and its description fills the
 * MISSION_TRIGGER_SHOW_RANKING message with the target value.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using President.Models.Defs;

namespace President.Models{
	[SubClass(ConditionType.SHOW_RANKING)]
	[StaticSerializable]
	public class ShowRankingCondition : TargetUserCondtion, IStaticSerializable
	{
		
		public ShowRankingCondition () : base ()
		{
		}
		
		#region IStaticSerializable implementation
		void IStaticSerializable.Deserialize (SerializationContext ctx, object o)
		{
			// The input must be a Dictionary<string, object>, otherwise dic is null and the lookup
			// throws. Absent keys keep their fields.
			var dic = o as Dictionary<string, object>;
			object val = null;
			if( dic.TryGetValue("id", out val) ){
				id = Convert.ToInt32( val );
			}
			
			if( dic.TryGetValue("value", out val) ){
				m_value = new XorInt( Convert.ToInt32( val ), ctx );
			}
			if( dic.TryGetValue("incrementable", out val) ){
				incrementable = Convert.ToBoolean( val );
			}
			
		}
		#endregion
				
		public override int GetCurrentValue (UserModel user)
		{
			// The session flag is re-read on every call, so the result reflects the current
			// session only.
			return Session.current.isOpenedRanking ? 1 : 0;
		}
		
		
		public override string GetDescription ()
		{
			return string.Format( GameString.GetString( Message.Common_msg.MISSION_TRIGGER_SHOW_RANKING ), this.GetTargetValue());
		}
	}
}
