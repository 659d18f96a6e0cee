/*
 * Condition for ConditionType.HAS_HUNT that is 1 while the session holds a hunt whose isActive is
 * true. It is 0 when there is no hunt or the hunt is inactive. It is deserialized from optional
 * id, value and incrementable keys, returns an empty description and uses a present icon.
 */
#define LOG_ENABLED

using System;
using System.Collections.Generic;
using UnityEngine;
using President.Models.Defs;

namespace President.Models
{
	//ハント状態かどうか
	[StaticSerializable]
	[SubClass(ConditionType.HAS_HUNT)]
	public class HasHuntCondition : TargetUserCondtion, IStaticSerializable
	{
		public HasHuntCondition () : base ()
		{
		}
		
		#region IStaticSerializable implementation
		void IStaticSerializable.Deserialize (SerializationContext ctx, object o)
		{
			// The cast yields null for a non-dictionary argument, and TryGetValue then throws.
			// Missing keys leave their fields untouched.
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
			// The null check comes first, so a session without a hunt counts as not hunting
			// instead of throwing on isActive.
			if( Session.current.hunt == null ) return 0;
			return (Session.current.hunt.isActive ? 1 : 0);
		}
	}
}
