/*
 * Obsolete mission condition that is always satisfied, with current and target both fixed at 1. It
 * also exposes the mission def whose id is its value.
 */
using System;
using System.Collections.Generic;
using President.Models.Defs;

namespace President.Models {
	[StaticSerializable]
	[SubClass(ConditionType.MISSION)]
	[Obsolete]
	public class MissionCondition : TargetUserCondtion, IStaticSerializable {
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
		/// SafeGet serves as an existence test, so mission calls Get only after a def is found and
		/// returns null otherwise.
		/// </summary>
		bool hasMission { get { return Def<MissionDef>.SafeGet(value) != null; } }

		public MissionDef mission { get { return hasMission ? Def<MissionDef>.Get(value) : null; } }

		public override int GetCurrentValue(UserModel user) {
			return 1;
		}

		public override int GetTargetValue() { return 1; }
	}
}
