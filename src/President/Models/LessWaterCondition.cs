/*
 * Reports 1 once the number of buildings short of water reaches the configured value, and 0 while
 * fewer are short. The target is fixed at 1.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Message;
using UnityEngine;

namespace President.Models {
	[StaticSerializable]
	[SubClass(ConditionType.SHORTAGE_WATER)]
	public class LessWaterCondition : TargetUserCondtion, IStaticSerializable {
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


		public override int GetTargetValue() { return 1; }

		public override int GetCurrentValue(UserModel user) {
			// With value 2, one short building gives 0 and two give 1. A value of 0 or less always
			// gives 1.
			return user.buildings.GetShortWaterConnectedToRoadBuildings().Count() < value ? 0 : 1;
		}
	}
}
