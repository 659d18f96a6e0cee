/*
 * Tests the user's electricity rate, scaled by 100, against optional under, over and equal bounds
 * and returns 1 when the chosen bound holds. Deserialize fills the bounds and the shared id, value
 * and incrementable fields only for keys that are present. A bound that is absent stays at -1,
 * which GetCurrentValue reads as unset.
 */
using System;
using System.Collections.Generic;
using Message;

namespace President.Models {
	[SubClass(ConditionType.ELECTRICITY)]
	[StaticSerializable]
	public class ElectricityCondition : TargetUserCondtion, IStaticSerializable {
		void IStaticSerializable.Deserialize(SerializationContext ctx, object o) {
			var dict = o as Dictionary<string, object>;
			object obj = null;
			if (dict.TryGetValue("under", out obj))
				m_under = new XorInt(Convert.ToInt32(obj), ctx);
			if (dict.TryGetValue("over", out obj))
				m_over = new XorInt(Convert.ToInt32(obj), ctx);
			if (dict.TryGetValue("equal", out obj))
				m_equal = new XorInt(Convert.ToInt32(obj), ctx);
			if (dict.TryGetValue("id", out obj))
				id = Convert.ToInt32(obj);
			if (dict.TryGetValue("value", out obj))
				m_value = new XorInt(Convert.ToInt32(obj), ctx);
			if (dict.TryGetValue("incrementable", out obj))
				incrementable = Convert.ToBoolean(obj);
		}

		/// <summary>
		/// GetCurrentValue treats -1 as "no bound", for this field and for over and equal.
		/// </summary>
		[SerializableField("under", "未満")]
		[Optional]
		protected XorInt m_under = -1;

		[SerializableField("over", "より大きい")]
		[Optional]
		protected XorInt m_over = -1;

		[SerializableField("equal", "イコール")]
		[Optional]
		protected XorInt m_equal = -1;


		public override string GetDescription() {
			return string.Format(GameString.GetString(Common_msg.MISSION_TRIGGER_ELECTRICITY), GetTargetValue());
		}

		public override string GetSkillDescription() {
			return string.Format(GameString.GetString(Common_msg.PASSIVESKILL_TRIGGER_ELECTRICITY), GetTargetValue());
		}

		public override SpriteRepresentation GetIcon() { return SpriteRepresentation.UI("CB_UI_Icon_Electric02_A_001"); }

		public override int GetCurrentValue(UserModel user) {
			// A rate of 0.3 becomes 30, so the bounds are compared as percentages.
			float rate = user.electricity.rate * 100;

			// under takes precedence. With under 80 and over 20, a rate of 50 passes both strict
			// checks and gives 1, while a rate of 20 fails isOver and gives 0. equal is consulted
			// only when neither under nor over is set.
			if (m_under != -1) {
				if (m_over != -1) {
					if (!isOver(rate)) return 0;
				}
				return isUnder(rate) ? 1 : 0;
			} else if (m_over != -1) {
				if (m_under != -1) {
					if (!isUnder(rate)) return 0;
				}
				return isOver(rate) ? 1 : 0;
			} else if (m_equal != -1) {
				// This is an exact float comparison: equal 50 matches only when the scaled rate is
				// exactly 50.
				return (m_equal == rate) ? 1 : 0;
			}

			return 0;
		}

		private bool isOver(float rate) {
			return (m_over < rate);
		}

		private bool isUnder(float rate) {
			return (m_under > rate);
		}
	}
}
