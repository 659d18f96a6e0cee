/*
 * Requires nothing of the user: current and target values are both fixed at 1, so current equals
 * target whatever the user's state. Only id, value and incrementable are read from the dictionary.
 */
using System;
using System.Collections.Generic;
using President.Models.Defs;

namespace President.Models {
	[SubClass(ConditionType.NONE)]
	[StaticSerializable]
	public class NoneCondition : TargetUserCondtion, IStaticSerializable {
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

		public override int GetCurrentValue(UserModel user) { return 1; }
	}
}
