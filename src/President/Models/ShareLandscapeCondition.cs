/*
 * Mission condition for ConditionType.SHARE_LANDSCAPE that reports 1 when
 * Session.current.shareLandscape is set and 0 otherwise. Deserialization reads the optional id,
 * value and incrementable keys. Unlike its sibling conditions, its description passes no arguments
 * to the message.
 */
#define LOG_ENABLED

using System;
using System.Collections.Generic;
using UnityEngine;
using President.Models.Defs;

namespace President.Models
{
	[SubClass(ConditionType.SHARE_LANDSCAPE)]
	[StaticSerializable]
	public class ShareLandscapeCondition : TargetUserCondtion, IStaticSerializable
	{
		
		public ShareLandscapeCondition () : base ()
		{
		}
		
		#region IStaticSerializable implementation
		void IStaticSerializable.Deserialize (SerializationContext ctx, object o)
		{
			// A non-dictionary input makes dic null, and TryGetValue then throws. Missing keys are
			// skipped.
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
			return Session.current.shareLandscape ? 1 : 0;
		}
		
		
		public override string GetDescription ()
		{
			// With no format arguments, the message must not contain an index placeholder such as
			// {0}, because string.Format throws FormatException for an index with no argument.
			return string.Format( GameString.GetString( Message.Common_msg.MISSION_TRIGGER_SHARE_LANDSCAPE ));
		}
		public override SpriteRepresentation GetIcon ()
		{
			return SpriteRepresentation.UI( "CB_UI_Icon_Approve01_A_001" );
		}
		
	}

}
