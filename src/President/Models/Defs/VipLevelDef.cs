/*
 * Describes one VIP level for the LevelDefBase base. The id serves as the level value, and the
 * minimum point count serves as the target value. It also carries a list of benefit text.
 */
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using UnityEngine;
using President.App;

namespace President.Models.Defs
{
	[StaticSerializable]
	public class VipLevelDef : LevelDefBase<VipLevelDef>
	{
	    [SerializableField("minPoint")]
		private XorInt m_minPoint;
        public int value { get { return id; } }

        /// <summary>
        /// The field starts with five placeholder strings from its initializer, and they stay
        /// whenever deserialization leaves the field unassigned.
        /// </summary>
        [TemporaryOptional]
        [SerializableField("benefits")]
        private List<string> m_benefits = Enumerable.Repeat("DUMMY DESCRIPTION", 5).ToList();

        public override int GetValue()
        {
            return value;
        }

        public int minPoint { get { return (int)m_minPoint; } }
        public List<string> benefits { get { return m_benefits; } }

        public override int GetTargetValue()
        {
            return (int)m_minPoint;
        }

        /// <summary>
        /// Both operators compare ids through GetValue, so a null operand throws
        /// NullReferenceException.
        /// </summary>
        public static bool operator <(VipLevelDef lhs, VipLevelDef rhs)
        {
            return (lhs.GetValue() < rhs.GetValue());
        }

        public static bool operator >(VipLevelDef lhs, VipLevelDef rhs)
        {
            return (lhs.GetValue() > rhs.GetValue());
        }
    }
}
