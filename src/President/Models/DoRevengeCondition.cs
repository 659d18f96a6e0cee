/*
 * Mission condition for ConditionType.DO_REVENGE that turns Session.current.doRevenge into a
 * progress of 1 or 0. It is built through the IStaticSerializable path from a dictionary with
 * optional keys. It describes itself with a localized message filled with the target value and
 * shows a fixed approve icon.
 */
#define LOG_ENABLED

using System;
using System.Collections.Generic;
using UnityEngine;
using President.Models.Defs;

namespace President.Models
{
	[StaticSerializable]
	[SubClass(ConditionType.DO_REVENGE)]
	public class DoRevengeCondition : TargetUserCondtion, IStaticSerializable
	{
		
		public DoRevengeCondition () : base ()
		{
		}
		
		#region IStaticSerializable implementation
		void IStaticSerializable.Deserialize (SerializationContext ctx, object o)
		{
			// Each key is optional, and an absent key keeps the inherited field unchanged. If the
			// input is not a Dictionary<string, object>, dic is null and TryGetValue throws.
			var dic = o as Dictionary<string, object>;
			object val = null;
			if( dic.TryGetValue("id", out val) ){
				id = Convert.ToInt32( val );
			}
			
			if( dic.TryGetValue("value", out val) ){
				// Convert.ToInt32 accepts any convertible number or numeric string, for example a
				// long 3 or "3". A non-numeric string throws FormatException.
				m_value = new XorInt( Convert.ToInt32( val ), ctx );
			}
			if( dic.TryGetValue("incrementable", out val) ){
				incrementable = Convert.ToBoolean( val );
			}
			
		}
		#endregion
				
		public override int GetCurrentValue (UserModel user)
		{
			return Session.current.doRevenge ? 1 : 0;
		}
		
		
		public override string GetDescription ()
		{
			return string.Format( GameString.GetString( Message.Common_msg.MISSION_TRIGGER_DO_REVENGE ), this.GetTargetValue());
		}
		public override SpriteRepresentation GetIcon ()
		{
			return SpriteRepresentation.UI( "CB_UI_Icon_Approve01_A_001" );
		}
		
	}

}
