/*
 * Defines two placement conditions with a target of 1. Each is met (current value 1) only when no
 * building appears in the short-of-water or short-of-power query respectively. GetTarget runs the
 * same query and returns its first building, so it points at what is keeping the condition unmet.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Message;

namespace President.Models {
	[StaticSerializable]
	[SubClass(ConditionType.ENOUGH_WATER)]
	public class EnoughWaterCondition : TargetUserCondtion, IStaticSerializable, IPlacementCondition {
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


		/// <summary>
		/// The target is fixed at 1 because GetCurrentValue yields only 0 or 1.
		/// </summary>
		public override int GetTargetValue() { return 1; }

		public override int GetCurrentValue(UserModel user) {
			return user.buildings.GetShortWaterConnectedToRoadBuildings().Any() ? 0 : 1;
		}

		public BuildingModel GetTarget(UserModel user) {
			// FirstOrDefault gives null when no building is short, which is exactly when
			// GetCurrentValue returns 1.
			return user.buildings.GetShortWaterConnectedToRoadBuildings().FirstOrDefault();
		}
	}


	[StaticSerializable]
	[SubClass(ConditionType.ENOUGH_ELECTRICITY)]
	public class EnoughElectricityCondition : TargetUserCondtion, IStaticSerializable, IPlacementCondition {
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
			// Any short-power building, however many there are, makes the result 0.
			return user.buildings.GetShortPowerConnectedToRoadBuildings().Any() ? 0 : 1;
		}

		public BuildingModel GetTarget(UserModel user) {
			// Returns null when GetCurrentValue would return 1, and otherwise the first
			// short-power building from the query.
			return user.buildings.GetShortPowerConnectedToRoadBuildings().FirstOrDefault();
		}
	}
}
