/*
 * Base model for events: the type string in the JSON selects the EventType subclass to build, such
 * as the shop and not-implemented event models. Each event has an id, a start and end time, a
 * picture flag and a compatible version.
 */
using System;
using UnityEngine;
using President.Models;

namespace President.Models
{
    /// <summary>
    /// イベントのデータモデル
    /// JSONのtypeにわけられるもの
    /// </summary>
    [SuperClass(typeof(EventType), "type",SuperClassAttribute.Type.STRING)]
    public class EventModel : IHasCompatibleVersion
    {
        [SerializableField("id")]
        protected XorInt m_id;

        public int id { get { return m_id; } }
        [SerializableField("startAt")]
        protected DateTime m_startAt;

        public DateTime startAt { get { return m_startAt; } }

        [SerializableField("endAt")]
        protected DateTime m_endAt;
        public DateTime endAt { get { return m_endAt; } }

        [TemporaryOptional]
        [SerializableField("enablePicture")]
        protected bool m_enablePicture;
        public bool enablePicture { get { return m_enablePicture; } }

        [SerializableField("acv")]
        protected XorInt m_compatibleVersion = int.MaxValue;

        public int compatibleVersion { get { return m_compatibleVersion; } }
    }
}
