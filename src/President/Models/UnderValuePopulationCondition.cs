/*
 * Reports 1 while the user's current population is at or below the configured value and 0 above
 * it. The target is fixed at 1.
 */
using System;
using System.Collections.Generic;
using Message;
using UnityEngine;

namespace President.Models {
	[StaticSerializable]
	[SubClass(ConditionType.UNDER_VALUE_POPULATION)]
	public class UnderValuePopulationCondition : TargetUserCondtion, IStaticSerializable {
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
			// GetTargetValue returns 1 here, so 1, not value, is the number formatted into the
			// message.
			return string.Format(GameString.GetString(Common_msg.MISSION_TRIGGER_PEOPLE), GetTargetValue());
		}

		public override SpriteRepresentation GetIcon() { return SpriteRepresentation.UI("CB_UI_Icon_Population02_A_001"); }

		public override int GetTargetValue() { return 1; }

		public override int GetCurrentValue(UserModel user) {
			int currentPeopoe = user.population.currentPeople;
			// The bound is inclusive: with value 100, a population of 100 gives 1 and 101 gives 0.
			if (currentPeopoe <= value) {
				return 1;
			}
			return 0;
		}
	}
}
