/*
 * Describes one surprise event read from serialized fields: its type, position, counts, start
 * time, duration, rewards and mission. Progress arrives as an absolute count through OnAction, and
 * remainingCount is derived from it. Complete then records the expiry and rewards, and Open sets a
 * flag. The completed and opened flags have no serialization attribute, so they start false and
 * change only through these methods.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using President;

namespace President.Models
{
    public class SurpriseModel : ModelBase
    {
        /// <summary>
        /// Pairs a serialized count with a reward; neither can be changed after reading.
        /// </summary>
        public class BonusReward
        {
            [SerializableField("count")]
            private XorInt m_count;
            
            [SerializableField("reward")]
            private Reward m_reward;
            
            public int count { get { return m_count; } }
            public Reward reward { get { return m_reward; } }
        }
        
        [SerializableField("id")]
        private XorInt m_id;
        
        [SerializableField("position")]
        private XorInt m_position;
        
        [SerializableField("type")]
        private Type m_type;
        
        [SerializableField("maxCount")]
        private XorInt m_maxCount;
        
        [SerializableField("totalCount")]
        private XorInt m_totalCount;
        
        [SerializableField("startAt")]
        private DateTime m_startAt;
        
        [SerializableField("duration")]
        private XorInt m_duration;
        
        [SerializableField("defaultReward")]
        private Reward m_defaultReward;
        
        [SerializableField("bonusRewards")]
        private List<BonusReward> m_bonusRewards;
        
        [SerializableField("mission")]
        private MissionModel m_mission;
        
        [SerializableField("fileName")]
        private string m_fileName;
        
        /// <summary>
        /// These two fields can be read from data and are also assigned later by Complete.
        /// </summary>
        [SerializableField("expire"), Optional]
        private DateTime m_expire;
        
        [SerializableField("rewards"), Optional]
        private Reward[] m_rewards;
        
        public int id { get { return m_id; } }
        public int position { get { return m_position; } }
        public Type type { get { return m_type; } }
        public int maxCount { get { return m_maxCount; } }
        public int totalCount { get { return m_totalCount; } }
        public DateTime startAt { get { return m_startAt; } }
        public int duration { get { return m_duration; } }
        public Reward defaultReward { get { return m_defaultReward; } }
        public List<BonusReward> bonusRewards { get { return m_bonusRewards; } }
        public MissionModel mission { get { return m_mission; } }
        public string fileName { get { return m_fileName; } }
        
        public DateTime expire { get { return m_expire; } }
        public Reward[] rewards { get { return m_rewards; } }
        
        /// <summary>
        /// Computed on every read as maxCount minus totalCount, with no clamping: maxCount 10 and
        /// totalCount 3 give 7, while totalCount 12 would give -2.
        /// </summary>
        public XorInt remainingCount { get { return m_maxCount - m_totalCount; } }
        public bool isCompleted { get; private set; }
        public bool isOpened { get; private set; }
        
        /// <summary>
        /// Replaces the stored total instead of adding to it, so passing 4 twice leaves totalCount
        /// at 4.
        /// </summary>
        public void OnAction(int totalCount)
        {
            m_totalCount = totalCount;
        }
        
        public void Complete(DateTime expire, Reward[] rewards)
        {
            isCompleted = true;
            m_expire = expire;
            m_rewards = rewards;
        }
        
        public void Open()
        {
            isOpened = true;
        }
        
        /// <summary>
        /// Because this enum is nested, the name Type inside this class refers to it rather than to
        /// System.Type, even with the using System directive.
        /// </summary>
        public enum Type
        {
            BALLOON,
            COIN,
        }
    }
}
