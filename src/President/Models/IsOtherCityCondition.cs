/*
 * Condition for ConditionType.IS_OTHERCITY that reports the full target value when the session is
 * neither multiplayer nor the player's own city, and 0 otherwise. Its fields are deserialized from
 * an optional-key dictionary. It has no description text and uses a fixed present icon.
 */
#define LOG_ENABLED

using System;
using System.Collections.Generic;
using UnityEngine;
using President.Models.Defs;

namespace President.Models
{
	//自分の街以外の街を訪問したか
	[StaticSerializable]
	[SubClass(ConditionType.IS_OTHERCITY)]
	public class IsOtherCityCondition : TargetUserCondtion, IStaticSerializable
	{
		public IsOtherCityCondition () : base ()
		{
		}
		
		#region IStaticSerializable implementation
		void IStaticSerializable.Deserialize (SerializationContext ctx, object o)
		{
			// dic is null unless the input is a Dictionary<string, object>, and then TryGetValue
			// throws. Keys that are absent are skipped.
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
			// This returns the target value itself, not 1, so a target of 3 gives progress 3 in
			// one step. In multiplayer the result is always 0, whichever city is shown.
			return ((Session.current.isMulti || Session.current.isMyCity) ? 0 : value);
		}
	}
}
