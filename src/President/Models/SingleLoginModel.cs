/*
 * Login state for single-player play: missions, scenes, locked UI elements, opening instructions,
 * achievements, news id, play-day count, share reward, attacked buildings and login-time events.
 * Insufficient resources and instructions can be replaced after login through SetInsufficients and
 * SetInstructions. Instructions resolve to null when no asset reference is present.
 */
using System.Collections.Generic;

namespace President.Models
{
    using President.Tutorial;
    using President.Models.Defs;

	public class SingleLoginModel : PlayingLoginModel
	{
		[SerializableField("missions")]
		protected Missions m_missions;
        [SerializableField("scenes")]
        protected List<Def<SceneDef>.Ref> m_sceneIds;
        [SerializableField("locks")]
        protected List<GameUIElement.Behaviour> m_lockUIs;
        [Optional, SerializableField("instructions", "初回演出のInstructions")]
        protected SerializableAsset<Instructions>.Ref m_instructions;
        [Optional, SerializableField("achievements", "達成済みachievement")]
        protected List<AchievementModel> m_completeAchievements;
        [SerializableField("newsId")]
        protected XorInt m_newsId;
        /// <summary>
        /// Starts empty so that events is never null when the field is absent; each entry names an
        /// action to request at login.
        /// </summary>
        [Optional, SerializableField("loginEvents", "ログイン時に開始するイベント")]
        protected List<EventType> m_events = new List<EventType>();
        [SerializableField("totalPlayDayCount")]
        protected XorInt m_totalPlayDayCount;
        [SerializableField("shareReward"), Optional]
        protected ShareScreenShotModel m_shareRewardModel;
        [Optional, SerializableField("attackedBuildings")]
        protected List<CollectionManager<BuildingModel>.Ref> m_attackedBuildings;

        public enum EventType
        {
            REQUEST_SHOW_ATTACK_LOG = 1,
            REQUEST_SHOW_RANKING = 2,
        }

        /// <summary>
        /// Not serialized; it starts empty and changes only through SetInsufficients.
        /// </summary>
        InsufficientResources m_insufficients = new InsufficientResources();
		
		public SingleLoginModel() { }

		public SingleLoginModel(UserModel user, AreaModel area)
		{
		}

        public override InsufficientResources insufficients
        {
            get { return m_insufficients; }
        }

        /// <summary>
        /// A null argument is ignored and the previous object kept; any other value replaces it and
        /// is dumped right after.
        /// </summary>
        public void SetInsufficients(InsufficientResources insufficients)
        {
            if (insufficients != null)
            {
                m_insufficients = insufficients;
                m_insufficients.Dump();
            }
        }

		public override Missions missions { get { return m_missions; } }
        public override List<Def<SceneDef>.Ref> scenes { get { return m_sceneIds; } }
        public override List<GameUIElement.Behaviour> lockUIs { get { return m_lockUIs; } }
        /// <summary>
        /// Resolves the asset reference only on read, giving null when there are no instructions.
        /// </summary>
        public override Instructions instructions { 
            get { return m_instructions != null ? m_instructions.value : null; } 
        }
        public List<AchievementModel> completeAchievements { get { return m_completeAchievements; } }
        public override int newsId { get { return m_newsId; } }
        public int totalPlayDayCount { get { return m_totalPlayDayCount; } }
        public ShareScreenShotModel shareRewardModel { get { return m_shareRewardModel; } }
        public List<CollectionManager<BuildingModel>.Ref> attackedBuildings { get { return m_attackedBuildings; } }
        public List<EventType> events { get { return m_events; } }

        public void SetInstructions(SerializableAsset<Instructions>.Ref instructions)
        {
            m_instructions = instructions;
        }
	}
}
