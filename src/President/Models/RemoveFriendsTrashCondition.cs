/*
 * Mission condition for ConditionType.REMOVE_FRIENDS_TRASH that reports 1 once the shared
 * session's removeFriendsTrash flag is set, and 0 before that. The id, target value and
 * incrementable are filled from a dictionary with optional keys. The localized description is
 * formatted with the target value and an approve icon is shown.
 */
#define LOG_ENABLED

using System;
using System.Collections.Generic;
using UnityEngine;
using President.Models.Defs;

namespace President.Models
{
	[StaticSerializable]
	[SubClass(ConditionType.REMOVE_FRIENDS_TRASH)]
	public class RemoveFriendsTrashCondition : TargetUserCondtion, IStaticSerializable
	{
		
		public RemoveFriendsTrashCondition () : base ()
		{
		}
		
		#region IStaticSerializable implementation
		void IStaticSerializable.Deserialize (SerializationContext ctx, object o)
		{
			// The input must be a Dictionary<string, object>, because a null dic fails on
			// TryGetValue. A missing key leaves its field unchanged.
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
				
		
		public override string GetDescription ()
		{
			// The first placeholder of the MISSION_TRIGGER_REMOVE_FRIENDS_TRASH message receives
			// GetTargetValue.
			return string.Format( GameString.GetString( Message.Common_msg.MISSION_TRIGGER_REMOVE_FRIENDS_TRASH ), this.GetTargetValue());
		}
		public override SpriteRepresentation GetIcon ()
		{
			return SpriteRepresentation.UI( "CB_UI_Icon_Approve01_A_001" );
		}
		
		public override int GetCurrentValue (UserModel user)
		{
			Debug.LogError( Session.current.removeFriendsTrash );
			return Session.current.removeFriendsTrash ? 1 : 0;
		}
	}
}
