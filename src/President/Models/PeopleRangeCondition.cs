/*
 * Reports 1 when the user's current population lies within a min-to-max range, where a max of -1
 * removes the upper limit. The target is fixed at 1, and that 1 is the number formatted into the
 * people description.
 */
using System;
using System.Collections.Generic;
using Message;
using UnityEngine;

namespace President.Models {
	[StaticSerializable]
	[SubClass(ConditionType.PEOPLE_RANGE)]
	public class PeopleRangeCondition : TargetUserCondtion, IStaticSerializable {
		void IStaticSerializable.Deserialize(SerializationContext ctx, object o) {
			var dict = o as Dictionary<string, object>;
			object obj = null;
			// min and max are read by indexer, so both keys are required and a missing one throws
			// KeyNotFoundException.
			obj = dict["min"];
			m_min = new XorInt(Convert.ToInt32(obj), ctx);
			obj = dict["max"];
			m_max = new XorInt(Convert.ToInt32(obj), ctx);
			if (dict.TryGetValue("id", out obj))
				id = Convert.ToInt32(obj);
			if (dict.TryGetValue("value", out obj))
				m_value = new XorInt(Convert.ToInt32(obj), ctx);
			if (dict.TryGetValue("incrementable", out obj))
				incrementable = Convert.ToBoolean(obj);
		}

		[SerializableField("min")]
		protected XorInt m_min;

		[SerializableField("max")]
		protected XorInt m_max;

		public int min { get { return m_min; } }
		public int max { get { return m_max; } }


		public override string GetDescription() {
			return string.Format(GameString.GetString(Common_msg.MISSION_TRIGGER_PEOPLE), GetTargetValue());
		}

		public override SpriteRepresentation GetIcon() { return SpriteRepresentation.UI("CB_UI_Icon_Population02_A_001"); }

		public override int GetTargetValue() { return 1; }

		public override int GetCurrentValue(UserModel user) {
			int currentPeopoe = user.population.currentPeople;

			// Both ends are inclusive. With min 100 and max 200, populations of 100 and 200 give 1
			// and 201 gives 0. With max -1 and min 100, any population from 100 upward gives 1.
			if (max != -1) {
				if (min <= currentPeopoe && currentPeopoe <= max) {
					return 1;
				}
			} else {
				if (min <= currentPeopoe) {
					return 1;
				}
			}

			return 0;
		}
	}

}
