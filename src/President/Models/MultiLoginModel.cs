/*
 * Holds the state for a multiplayer login: the other users, areas, teams, logs, reservations and
 * area settings, most of them filled in by the serializer. Several getters compute their result
 * instead of returning a field. The buyouts getter supplies an empty object when none was sent.
 * The notification getter stamps the area's end time onto the notification. The area growings
 * getter falls back to the area setting's list. After deserialization, OnDeserialize decodes the
 * raw insufficient-resources bytes into a typed object that the insufficients property then
 * exposes.
 */
using System;
using System.Collections.Generic;

namespace President.Models
{
    using President.Tutorial;
    using President.Models.Defs;

    public class MultiLoginModel : PlayingLoginModel, IDeserializationHandler
    {
        [ObsoleteAttribute]
        protected MiniMissions m_miniMissions = new MiniMissions();
        [Optional]
        [SerializableField("inviolableAreas", "不可侵領域")]
        protected List<InviolableArea> m_inviolableAreas = new List<InviolableArea>();
        [TemporaryOptional, SerializableField("multiAreaId")]
        protected int m_multiAreaId = 0;
        [SerializableField("others")]
        protected List<UserModel> m_otherUsers;
        [SerializableField("buyouts", "支社と買収建物のHashリスト")]
        [Optional]
        protected Buyouts m_buyouts;
        [Optional]
        [SerializableField("eventPanel", "イベントパネル")]
        protected EventPanelDataModel m_eventPanel;
        [SerializableField("instructions", "初回演出のInstructions")]
        [Optional]
        protected SerializableAsset<Instructions>.Ref m_instructions = null;
        [Obsolete]
        protected List<ChanceEvent> m_chanceEvents = new List<ChanceEvent>();
        [SerializableField("areaSetting", "エリアの設定")]
        protected AreaSettingModel m_areaSetting;
        [SerializableField("messages", "ログ")]
        [Optional]
        protected List<LogModel> m_logs = new List<LogModel>();
        [Optional]
        [SerializableField("localNotification", "終了前の通知")]
        protected MultiLocalNotificationModel m_notification = null;
        [Optional]
        [SerializableField("insufficientResources")]
        protected byte[] m_insufficientResourcesBuffer = null;
        [Optional]
        [SerializableField("alreadyFinished")]
        protected bool m_finished = false;
        [SerializableField("lastProgressAt", "最後に途中結果を更新した時刻")]
        [Optional]
        protected DateTime m_lastProgressAt;
        [SerializableField("help"), Optional]
        protected string m_helpPath;
        /// <summary>
        /// Not serialized itself; it holds either the object decoded from
        /// m_insufficientResourcesBuffer or the empty instance created here.
        /// </summary>
        InsufficientResources m_insufficientResources = new InsufficientResources();
        [SerializableField("teams")]
        [Optional]
        protected Teams m_teams = new Teams();

        [Optional, SerializableField("areaGrowings", "不可侵領域")]
        protected List<AreaGrowing> m_areaGrowings = new List<AreaGrowing>();
        [SerializableField("reserves"), Optional]
        protected List<Reservation> m_reservations = new List<Reservation>();

        /// <summary>
        /// Missions and scenes carry no serialization attributes, so they stay as built here, and
        /// the overrides below return these empty defaults.
        /// </summary>
        protected Missions m_missions = new Missions(true);
        protected List<Def<SceneDef>.Ref> m_scenes = new List<Def<SceneDef>.Ref>();

        public MultiLoginModel() { }

        public int multiAreaId { get { return m_multiAreaId; } }
        public override List<UserModel> otherUsers { get { return m_otherUsers; } }
        public override MiniMissions miniMissions { get { return m_miniMissions; } }
        public override List<InviolableArea> inviolableAreas { get { return m_inviolableAreas; } }
        /// <summary>
        /// When no buyouts were deserialized, each read returns a new empty Buyouts, so changes
        /// made to that returned object are not kept between reads.
        /// </summary>
        public override Buyouts buyouts
        {
            get { return m_buyouts ?? new Buyouts(); }
        }
        public override EventPanelDataModel eventPanel { get { return m_eventPanel; } }
        public override List<ChanceEvent> chanceEvents { get { return m_chanceEvents; } }
        public override Instructions instructions
        {
            get { return m_instructions != null ? m_instructions.value : null; }
        }

        public override AreaSettingModel areaSetting { get { return m_areaSetting; } }
        public List<LogModel> logs { get { return m_logs; } }
        /// <summary>
        /// Each read copies areaSetting.endAt into the notification before returning it, so
        /// m_areaSetting must be non-null whenever a notification exists.
        /// </summary>
        public MultiLocalNotificationModel notification
        {
            get
            {
                if (m_notification != null)
                {
                    m_notification.SetEndTime(m_areaSetting.endAt);
                }
                return m_notification;
            }
        }

        public override InsufficientResources insufficients
        {
            get { return m_insufficientResources; }
        }

        public override Teams teams { get { return m_teams; } }

        /// <summary>
        /// Prefers the list sent with this login; only when that field is null does it fall back to
        /// areaSetting.areaGrowings, which then requires areaSetting to be set.
        /// </summary>
        public override List<AreaGrowing> areaGrowings { get { return m_areaGrowings != null ? m_areaGrowings : areaSetting.areaGrowings; } }
        public override bool finished { get { return m_finished; } }
        public override List<Reservation> reservations { get { return m_reservations; } }
        public override DateTime lastProgressAt { get { return m_lastProgressAt; } }
        public string helpPath { get { return m_helpPath; } }

        /// <summary>
        /// Taken from the area setting rather than the app environment used by PlayingLoginModel,
        /// so it fails if areaSetting is missing.
        /// </summary>
        public override int compatibleVersion { get { return areaSetting.compatibleVersion; } }
        public override Missions missions { get { return m_missions; } }
        public override List<Def<SceneDef>.Ref> scenes { get { return m_scenes; } }
        public override bool isMulti { get { return true; } }

        /// <summary>
        /// Called after deserialization; it turns the byte buffer into the typed object because the
        /// serializer stores that field only as bytes.
        /// </summary>
        public virtual void OnDeserialize()
        {
            if (m_insufficientResourcesBuffer != null)
            {
                m_insufficientResources = Serializer.Deserialize<InsufficientResources>(m_insufficientResourcesBuffer);
            }
        }
    }
}
