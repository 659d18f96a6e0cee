/*
 * Condition registered for the shop-button type whose current value is always 0, so the user's
 * state never advances it. Only id, value and incrementable are read from the dictionary.
 */
using System;
using System.Collections.Generic;
using Message;

namespace President.Models {
	[SubClass(ConditionType.SHOP_BUTTON)]
	[StaticSerializable]
	public class ViewPageCondition : TargetUserCondtion, IStaticSerializable {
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


		public override int GetCurrentValue(UserModel user) {
			return 0;
		}
	}
}
