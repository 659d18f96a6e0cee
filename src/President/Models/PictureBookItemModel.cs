/*
 * A read-only record for one picture book entry, filled through its SerializableField keys and
 * exposed by getters. It covers the entry's id and mob link, its translated texts, its display
 * assets with model placement, and progress toward the next goal and reward. Getters turn
 * TranslateModel fields into strings and raw ints into display values; the class has no setters.
 */
using UnityEngine;


namespace President.Models
{
    using Models.Defs;
    public class PictureBookItemModel
    {
        [SerializableField("id")]
        private XorInt m_id;

        [SerializableField("number")]
        private int m_number;

        [SerializableField("mobId")]
        private int mobId;

        public int id { get { return m_id; } }
        public int number { get { return m_number; } }
        /// <summary>
        /// A mobId of 0 means no linked mob and returns null; any other value is looked up through
        /// Def&lt;MobDef&gt;.Get on every access.
        /// </summary>
        public MobDef mobDef { get { return mobId != 0 ? Def<MobDef>.Get(mobId) : null; } }

        [SerializableField("name")]
        private TranslateModel m_name;

        [SerializableField("description")]
        private TranslateModel m_description;

        [SerializableField("extraNote"), TemporaryOptional]
        private TranslateModel m_extraNote;

        public string name { get { return m_name; } }
        public string description{ get { return m_description; } }
        public string extraNote { get { return m_extraNote; } }

        [SerializableField("imageName")]
        private string m_imageName;
        [SerializableField("backgroundName")]
        private string m_backgroundName;

        [SerializableField("modelName"), Optional] string m_modelName;
        [SerializableField("modelOffsetX")] int m_modelOffsetX;
        [SerializableField("modelOffsetY")] int m_modelOffsetY;
        [SerializableField("modelScale")] int m_modelScale;

        public string imageName { get { return m_imageName; } }
        public string backgroundName { get { return m_backgroundName; } }
        public string modelName { get { return m_modelName; } }
        public int modelOffsetX { get { return m_modelOffsetX; } }
        public int modelOffsetY { get { return m_modelOffsetY; } }
        /// <summary>
        /// Stored as a whole-number percentage, so 150 becomes 1.5f and 100 becomes 1.0f.
        /// </summary>
        public float modelScale { get { return m_modelScale / 100f; } }

        [SerializableField("amount")]
        private int m_amount;
        [SerializableField("nextGoalType")]
        private string m_nextGoalType;
        [SerializableField("nextGoalValue")]
        private int m_nextGoalValue;
        /// <summary>
        /// The keys goalText1, goalText2 and goalText3 feed the bronze, silver and gold goal texts,
        /// in that order.
        /// </summary>
        [SerializableField("goalText1")]
        private TranslateModel m_bronzeGoalText;
        [SerializableField("goalText2")]
        private TranslateModel m_silverGoalText;
        [SerializableField("goalText3")]
        private TranslateModel m_goldGoalText;
        [SerializableField("nextRewardType")]
        private string m_nextRewardType;
        [SerializableField("nextRewardValue")]
        private int m_nextRewardValue;
        [SerializableField("releasedRewardCount")]
        private int m_releasedRewardCount;
        /// <summary>
        /// releasedRewardCount and receivedRewardCount are stored independently; nothing here
        /// relates them to each other or to hasUnopenedReward.
        /// </summary>
        [SerializableField("receivedRewardCount")]
        private int m_receivedRewardCount;
        [SerializableField("hasUnopenedReward")]
        private bool m_hasUnopenedReward;
        
        public int amount { get { return m_amount; } }
        public string nextGoalType { get { return m_nextGoalType; } }
        public int nextGoalValue{ get { return m_nextGoalValue; } }
        public string bronzeGoalText{ get { return m_bronzeGoalText; } }
        public string silverGoalText{ get { return m_silverGoalText; } }
        public string goldGoalText{ get { return m_goldGoalText; } }
        public string nextRewardType{ get { return m_nextRewardType; } }
        /// <summary>
        /// Builds a new Reward on each call: "GOLD" gives GoldReward, "COIN" gives CoinReward, and
        /// any other string, null included, falls through to BattlePointReward. The comparisons are
        /// exact and case-sensitive.
        /// </summary>
        public Reward nextReward{ get { if (m_nextRewardType == "GOLD") return new GoldReward(); else if(m_nextRewardType == "COIN") return new CoinReward(); else return new BattlePointReward(); } }
        public int nextRewardValue{ get { return m_nextRewardValue; } }
        public int releasedRewardCount { get { return m_releasedRewardCount; } }
        public int receivedRewardCount { get { return m_receivedRewardCount; } }
        public bool hasUnopenedReward { get { return m_hasUnopenedReward; }}
    }
}
