/*
 * Checks whether the user is currently in the area whose def id equals the condition's value.
 * Deserialize fills id, value and incrementable, and any key missing from the dictionary leaves
 * its field unchanged.
 */
using System;
using System.Collections.Generic;
using Message;
using President.Models.Defs;

namespace President.Models {
	[SubClass(ConditionType.AREA)]
	[StaticSerializable]
	public class AreaCondition : TargetUserCondtion, IStaticSerializable {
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
			// The def is looked up by the same value that GetCurrentValue compares against, so the
			// description names the required area.
			AreaDef area = Def<AreaDef>.Get(value);
			return string.Format(GameString.GetString(Common_msg.MISSION_TRIGGER_AREA), area.name);
		}

		public override int GetCurrentValue(UserModel user) {
			// The result is 1 only on an exact id match. For example, value 3 and a user in area 3
			// gives 1, and any other area gives 0.
			return (user.area.def.id == value) ? 1 : 0;
		}

		public override int GetTargetValue() { return 1; }
	}
}
