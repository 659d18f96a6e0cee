/*
 * A time window with an optional instructions asset; IsValid tells whether a given moment falls
 * strictly inside it.
 */
using System;
using President.Tutorial;

namespace President.Models
{
    public class ChanceEvent
    {
        [SerializableField("startAt")]
        private DateTime m_startAt;

        [SerializableField("endAt")]
        private DateTime m_endAt;

        [SerializableField("instructions"), Optional]
        private SerializableAsset<Instructions>.Ref m_instructions;

        public ChanceEvent()
        {
        }

        public ChanceEvent(DateTime startAt, DateTime endAt, SerializableAsset<Instructions>.Ref insts)
        {
            m_startAt = startAt;
            m_endAt = endAt;
            m_instructions = insts;
        }

        public DateTime startAt => m_startAt;
        public DateTime endAt => m_endAt;
        /// <summary>
        /// Null when no instructions reference was stored.
        /// </summary>
        public Instructions instructions => m_instructions != null ? m_instructions.value : null;
        /// <summary>
        /// Both ends are excluded: a time equal to startAt or endAt is not valid.
        /// </summary>
        public bool IsValid(DateTime time) => time > m_startAt && time < m_endAt;
    }
}
