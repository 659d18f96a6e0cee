/*
 * Condition for ConditionType.HAS_NOT_HUNT and the inverse of the hunt check. It reports 1 when
 * the session has no hunt or the hunt is not active, and 0 only while a hunt is active.
 * Deserialization reads the optional id, value and incrementable keys. The description is empty
 * and the icon is fixed.
 */
#define LOG_ENABLED

using System;
using System.Collections.Generic;
using UnityEngine;
using President.Models.Defs;

namespace President.Models
{
	[StaticSerializable]
	[SubClass(ConditionType.HAS_NOT_HUNT)]
	public class HasNotHuntCondition : TargetUserCondtion, IStaticSerializable
	{
		public HasNotHuntCondition () : base ()
		{
		}
		
		#region IStaticSerializable implementation
		void IStaticSerializable.Deserialize (SerializationContext ctx, object o)
		{
			// A Dictionary<string, object> is required, because a null dic fails at the first
			// TryGetValue. Absent keys keep their current values.
			Dictionary<string, object> dic = o as Dictionary<string, object>;
			object val = null;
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
		
		public override string GetDescription ()
		{
			return string.Empty;
		}
		public override SpriteRepresentation GetIcon ()
		{
			return SpriteRepresentation.UI ("CB_UI_Icon_Present01_A_001");
		}
		public override int GetCurrentValue (UserModel user)
		{
			// A missing hunt counts as satisfied, returning 1, which mirrors the hunt condition
			// that returns 0 in the same case.
			if( Session.current.hunt == null ) return 1;
			return ((Session.current.hunt.isActive == false) ? 1 : 0);
		}
	}
		
}
