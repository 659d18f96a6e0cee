/*
 * Measures the user's land as the width plus the height of the area's range. The description is a
 * fixed message with no number in it.
 */
using System;
using System.Collections.Generic;
using Message;
using UnityEngine;

namespace President.Models {
	[StaticSerializable]
	[SubClass(ConditionType.LAND_RANGE)]
	public class LandRangeCondition : TargetUserCondtion, IStaticSerializable {
		void IStaticSerializable.Deserialize(SerializationContext ctx, object o) {
			var dict = o as Dictionary<string, object>;
			object obj = null;
			if (dict.TryGetValue("id", out obj))
				id = Convert.ToInt32(obj);
			if (dict.TryGetValue("value", out obj))
				m_value = new XorInt(Convert.ToInt32(obj), ctx);
			if (dict.TryGetValue("incrementable", out obj))
				incrementable = Convert.ToBoolean(obj);
		}


		public override string GetDescription() {
			return GameString.GetString(Common_msg.MISSION_TRIGGER_LAND_RANGE);
		}

		public override int GetCurrentValue(UserModel user) {
			var range = user.area.range;
			// A range 10 wide and 12 high gives 22, so growth in either direction raises the value
			// by the same amount.
			return range.width + user.area.range.height;
		}
	}
}
