/*
 * Uses the user's battle points, read from user.battlePoint on each call, as the current value.
 * Deserialize sets id, value and incrementable only for keys that are present in the dictionary.
 */
using System;
using System.Collections.Generic;

namespace President.Models {
	[SubClass(ConditionType.BATTLEPOINT)]
	[StaticSerializable]
	public class BattlePointCondition : TargetUserCondtion, IStaticSerializable {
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
			return user.battlePoint;
		}
	}
}
