/*
 * Settings for the current area, read from the server and exposed read-only. Most fields are
 * optional flags, durations and tables. The copy constructor keeps each setting of a source model
 * but replaces the start time and derives the end from a new duration. The list getters never
 * return null, and the planning phase ends at startAt plus planningTime.
 */
using System;
using System.Collections.Generic;
using President.Models;

namespace President.Models
{
    /// <summary>
    /// 今のエリアの設定についてのデータモデル
    /// セッション中ひたすらに固定で間違いはない
    /// </summary>
    public class AreaSettingModel : IHasCompatibleVersion
    {
        [SerializableField("startAt")]
        protected DateTime m_startAt;

        /// <summary>
        /// Starts at 1 until deserialization sets it.
        /// </summary>
        [SerializableField("timeScale", "進捗速度")]
        protected XorInt m_timeScale = 1;

        [SerializableField("endAt")]
        protected DateTime m_endAt;

        [SerializableField("leftBuildingTime")]
        [Optional]
        protected TimeSpan m_leftBuildingTime;

        [SerializableField("dontUseGroundInfo", "川を使わない")]
        [Optional]
        protected bool m_dontUseGroundInfo;

        [SerializableField("teamBattle", "チームバトル")]
        [Optional]
        protected bool m_teamBattle;

        [SerializableField("buyableByTeam", "チームの人口でショップが解放される(Falseの場合は個別の人口で解放)")]
        [Optional]
        protected bool m_buyableByTeam;

        [SerializableField("extendByCoin", "コイン投入でエリア拡張(Falseの場合は自動拡張)")]
        [Optional]
        protected bool m_extendByCoin;

        [SerializableField("buyoutByUser", "買収をユーザに紐付ける(Falseの場合は買収を本社/支社に紐付ける)")]
        [Optional]
        protected bool m_buyoutByUser;

        [SerializableField("areaGrowings", "不可侵領域")]
        [Optional]
        protected List<AreaGrowing> m_areaGrowings = new List<AreaGrowing>();

        [SerializableField("areaPrices", "土地拡張に必要な価格のテーブル")]
        [Optional]
        protected List<AreaPrice> m_areaPrices;

        [SerializableField("useChat", "チャットを使う")]
        [Optional]
        protected bool m_useChat;

        [SerializableField("planningTime", "作戦タイム")]
        [Optional]
        protected TimeSpan m_planningTime = TimeSpan.Zero;

        [SerializableField("progressDuration", "途中結果を生成する間隔")]
        [Optional]
        protected TimeSpan m_progressDuration = TimeSpan.Zero;

        /// <summary>
        /// Minimum required version, starting at 1, unlike EventModel, whose version starts at
        /// int.MaxValue.
        /// </summary>
        [SerializableField("acv", "最低限必要なバージョン")]
        [Optional]
        private XorInt m_compatibleVersion = 1;

        public AreaSettingModel() { }

        /// <summary>
        /// The start is the startAt argument, and the end is that time plus duration.
        /// </summary>
        public AreaSettingModel(AreaSettingModel src, DateTime startAt, TimeSpan duration)
        {
            // Example: a start of 10:00 with a two-hour duration gives an end of 12:00; the
            // source's own start and end are not used.
            m_startAt = startAt;
            m_endAt = m_startAt + duration;

            // timeScale and compatibleVersion go through the int properties and back into XorInt
            // fields.
            m_timeScale = src.timeScale;
            m_leftBuildingTime = src.leftBuildingTime;
            m_dontUseGroundInfo = src.dontUseGroundInfo;
            m_teamBattle = src.teamBattle;
            m_buyableByTeam = src.buyableByTeam;
            m_extendByCoin = src.extendByCoin;
            m_buyoutByUser = src.buyoutByUser;
            // The lists are shared with the source rather than copied, so a change to one model's
            // list shows in the other; because the source getters replace null with a new empty
            // list, the copy never holds a null list.
            m_areaGrowings = src.areaGrowings;
            m_areaPrices = src.areaPrices;
            m_useChat = src.useChat;
            m_planningTime = src.planningTime;
            m_progressDuration = src.progressDuration;
            m_compatibleVersion = src.compatibleVersion;
        }

        public int timeScale { get { return (int)m_timeScale; } }
        public DateTime startAt { get { return m_startAt; } }
        /// <summary>
        /// Start plus planning time; with the default zero planning time this equals startAt, and a
        /// start of 10:00 with 15 minutes of planning gives 10:15.
        /// </summary>
        public DateTime finishPrepareAt { get { return m_startAt + planningTime; } }
        public DateTime endAt { get { return m_endAt; } }
        public TimeSpan leftBuildingTime { get { return m_leftBuildingTime; } }
        public bool dontUseGroundInfo { get { return m_dontUseGroundInfo; } }
        public bool teamBattle { get { return m_teamBattle; } }
        public bool buyableByTeam { get { return m_buyableByTeam; } }
        public bool extendByCoin { get { return m_extendByCoin; } }
        public bool buyoutByUser { get { return m_buyoutByUser; } }
        /// <summary>
        /// A fresh empty list is returned when the field is null, so items added to that list are
        /// not kept.
        /// </summary>
        public List<AreaGrowing> areaGrowings { get { return m_areaGrowings != null ? m_areaGrowings : new List<AreaGrowing>(); } }
        public List<AreaPrice> areaPrices { get { return m_areaPrices != null ? m_areaPrices : new List<AreaPrice>(); } }
        public bool useChat { get { return m_useChat; } }
        public TimeSpan planningTime { get { return m_planningTime; } }
        public TimeSpan progressDuration { get { return m_progressDuration; } }
        public int compatibleVersion { get { return m_compatibleVersion; } }
    }
}
