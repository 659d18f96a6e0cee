/*
 * Adds the short-of-power and short-of-water building counts and reports 1 once that total reaches
 * the configured value. The target is fixed at 1.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Message;
using UnityEngine;

namespace President.Models {
	[StaticSerializable]
	[SubClass(ConditionType.SHORTAGE_RESOURCES)]
	public class LessResourcesCondition : TargetUserCondtion, IStaticSerializable {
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
			// The addition is done before the comparison. With value 4, one building short on
			// power plus two short on water makes 3, which gives 0.
			return user.buildings.GetShortPowerConnectedToRoadBuildings().Count() + user.buildings.GetShortWaterConnectedToRoadBuildings().Count() < value ? 0 : 1;
		}
	}
}
