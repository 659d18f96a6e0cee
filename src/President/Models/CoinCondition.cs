/*
 * Measures the user's coin balance against the target. GetCurrentValue reads user.coin on each
 * call, and both description methods format the target value into coin message text shown with the
 * coin icon.
 */
using System;
using System.Collections.Generic;
using Message;

namespace President.Models {
	[SubClass(ConditionType.COIN)]
	[StaticSerializable]
	public class CoinCondition : TargetUserCondtion, IStaticSerializable {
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
			return string.Format(GameString.GetString(Common_msg.MISSION_TRIGGER_COIN), GetTargetValue());
		}


		public override string GetSkillDescription() {
			// The skill text is formatted first, and AddPlural is then given the same target
			// value, so both steps work from one number.
			return string.Format(GameString.GetString(Common_msg.PASSIVESKILL_TRIGGER_COIN), GetTargetValue()).AddPlural(GetTargetValue());
		}

		public override SpriteRepresentation GetIcon() { return SpriteRepresentation.UI("CB_UI_Icon_Coin02_A_001"); }

		public override int GetCurrentValue(UserModel user) {
			return user.coin;
		}
	}
}
