#define LOG_ENABLED

using System;
using System.Collections.Generic;
using UnityEngine;
using President.Models.Defs;

namespace President.Models
{
	[StaticSerializable]
	[SubClass(ConditionType.TUTORIAL_MULTI_ROOM_ID)]
	public class TutorialMultiRoomIdCondition : TargetUserCondtion, IStaticSerializable
	{
		public TutorialMultiRoomIdCondition () : base ()
		{
		}
		
		#region IStaticSerializable implementation
		/// <summary>
		/// o must be a Dictionary&lt;string, object&gt;, or dic is null and TryGetValue throws.
		/// Keys that are absent keep their earlier values.
		/// </summary>
		void IStaticSerializable.Deserialize (SerializationContext ctx, object o)
		{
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
		/// <summary>
		/// Always 1, whatever the user or session state, so progress never depends on runtime data.
		/// </summary>
		public override int GetCurrentValue (UserModel user)
		{
			return 1;
		}
	}
}
