/*
 * Tracks a hunt whose target sits on one building at a time. It holds that building by hash
 * reference, a capture count with a maximum, a time window and rewards, and reports changes as
 * Event objects through OnEvent. SetSession must run before any member that looks up the building,
 * because those lookups go through m_session.buildings. Activate marks the hunt active and emits
 * ACTIVATE once, and ChangeBuilding moves the target and keeps previous and current grid
 * coordinates. TouchTarget records the tapped count and clears the reference, then emits
 * TOUCH_TARGET, or completes the hunt and emits CAPTURE_TARGET when the count has reached the
 * maximum.
 */
using UnityEngine;
using System;
using President.Models.Defs;
using System.Linq;
using System.Collections.Generic;
using Core;

namespace President.Models
{
    public class HuntingModel
    {
        /// <summary>
        /// From and to grid coordinates sent with ACTIVATE and CHANGE_BUILDING events.
        /// </summary>
        public class MoveParam
        {
            public MoveParam(int fromX, int fromY, int toX, int toY)
            {
                this.fromX = fromX;
                this.fromY = fromY;
                this.toX = toX;
                this.toY = toY;
            }

            /// <summary>
            /// Sentinel for "no position": used as the previous coordinates on the first activation
            /// and as the current ones when the target is taken off every building.
            /// </summary>
            public static readonly int nullPosition = int.MinValue;

            public int fromX { get; set; }
            public int fromY { get; set; }
            public int toX { get; set; }
            public int toY { get; set; }
        }

        public enum EventType
        {
            NONE,
            ACTIVATE,
            CHANGE_BUILDING,
            TOUCH_TARGET,
            CAPTURE_TARGET,
        }

        /// <summary>
        /// Payload passed to OnEvent; param is a MoveParam for ACTIVATE and CHANGE_BUILDING and the
        /// tapping UserModel for TOUCH_TARGET and CAPTURE_TARGET.
        /// </summary>
        public class Event
        {
            public Event(HuntingModel hunt, EventType eventType, object parameter = null)
            {
                this.source = hunt;
                this.type = eventType;
                this.param = parameter;
            }

            public HuntingModel source { get; private set; }

            public EventType type { get; private set; }
            public object param { get; private set; }
        }

        /// <summary>
        /// The XorInt fields are assigned from int and read as int throughout this class through
        /// conversions the code relies on.
        /// </summary>
        [SerializableField("id")]
        XorInt m_id;

        [SerializableField("hash")]
        CollectionManager<BuildingModel>.Ref m_hash;
        [SerializableField("maxCount")]
        XorInt m_maxCount;
        [SerializableField("totalCount")]
        XorInt m_totalCount;

        [SerializableField("startAt")]
        DateTime m_startAt;
        [SerializableField("duration")]
        TimeSpan m_duration;

        [SerializableField("tapRewards")]
        List<Reward> m_rewards;

        [SerializableField("fileName")]
        string m_fileName;

        /// <summary>
        /// These carry no SerializableField attribute and start at 0 and false; Activate is what
        /// first sets them.
        /// </summary>
        private int m_prevX;
        private int m_prevY;
        private int m_currentX;
        private int m_currentY;

        private bool m_isActive;

        public HuntingModel() { }
        public HuntingModel(BuildingModel building)
        {
            // A new hunt targets the given building, allows 100 captures, starts at 0 and takes a
            // random id; Unity's int Range excludes its upper bound. Start time, duration, rewards
            // and file name are not set here.
            m_hash = building.Reference();

            m_maxCount = 100;
            m_totalCount = 0;

            m_id = UnityEngine.Random.Range(int.MinValue, int.MaxValue);
        }

        // reference
        Session m_session;

        public event Action<Event> OnEvent;

        public int id { get { return m_id; } }
        public int maxCount { get { return m_maxCount; } }
        public int currentCount { get { return m_totalCount; } }

        public List<Reward> rewards { get { return m_rewards; } }
        public string fileName { get { return m_fileName; } }

        public BuildingModel building
        {
            get
            {
                // Throws if SetSession has not been called, since m_session is dereferenced.
                return m_hash.GetValue(m_session.buildings);
            }
        }

        public string hash
        {
            get { return m_hash.hash; }
        }

        public string characterImage
        {
            get
            {
                return m_fileName;
            }
        }

        public string completeTitleAsset
        {
            get
            {
                return "CaptureCat";
            }
        }

        public List<Reward> completeReward { get; private set; }
        /// <summary>
        /// Needs both the flag that Activate sets and a valid building reference.
        /// </summary>
        public bool isActive { get { return m_isActive && m_hash.isValid; } }
        /// <summary>
        /// True once the count reaches the maximum, for example 100 of 100.
        /// </summary>
        public bool isFinished { get { return m_totalCount.value >= m_maxCount.value; } }
        /// <summary>
        /// True only after startAt plus duration has strictly passed.
        /// </summary>
        public bool isExpired { get { return m_startAt + m_duration < TimeProvider.time; } }
        public bool isOpen { get; protected set; }

        public UserModel lastTapUser { get; private set; }


        public void UpdateCount(int receiveCount)
        {
            m_totalCount = receiveCount;
        }

        /// <summary>
        /// The old building is released first, then the current coordinates shift into the previous
        /// ones, then the new building is bound. A null building empties the reference and sets the
        /// current coordinates to nullPosition. The event is emitted only when notify is true.
        /// </summary>
        public void ChangeBuilding(BuildingModel building, bool notify = false)
        {
            var beforeBuilding = m_hash.GetValue(m_session.buildings);
            if (beforeBuilding != null)
            {
                beforeBuilding.SetHuntingTarget(null);
            }

            m_prevX = m_currentX;
            m_prevY = m_currentY;

            if (building != null)
            {
                building.SetHuntingTarget(this);

                m_hash = building.Reference();
                m_currentX = building.x;
                m_currentY = building.y;
            }
            else
            {
                m_hash = new CollectionManager<BuildingModel>.Ref(string.Empty);
                m_currentX = MoveParam.nullPosition;
                m_currentY = MoveParam.nullPosition;
            }

            if (notify)
            {
                Emit(EventType.CHANGE_BUILDING, new MoveParam(
                    m_prevX,
                    m_prevY,
                    m_currentX,
                    m_currentY));
            }
        }

        public void TouchTarget(int count, UserModel touchUser)
        {
            // The count is replaced by the received value, not added to it.
            m_totalCount = count;
            // The building is told about the touch before the reference is emptied, because the
            // lookup by hash needs the old reference.
            BuildingModel building = m_hash.GetValue(m_session.buildings);

            if (building != null)
            {
                building.TouchHuntingTarget();
            }

            m_hash = new CollectionManager<BuildingModel>.Ref(string.Empty);
            lastTapUser = touchUser;

            if (!isFinished)
            {
                Emit(EventType.TOUCH_TARGET, touchUser);
            }
            else
            {
                // CompleteHunt runs before CAPTURE_TARGET is emitted, so listeners see the hunt
                // after completion has been processed.
                m_session.user.CompleteHunt(this);
                Emit(EventType.CAPTURE_TARGET, touchUser);
            }
        }

        public void OpenHelp()
        {
            isOpen = true;
        }

        public void SetCompleteRewards(List<Reward> rewards)
        {
            completeReward = rewards;
        }

        public void SetSession(Session session)
        {
            m_session = session;
        }

        /// <summary>
        /// On the first call, the building must exist, because its x and y are read. That call sets
        /// previous to nullPosition and current to the building's cell, and emits ACTIVATE.
        /// ChangeBuilding then always runs without notify and rebinds the same building. So after
        /// the first call, previous and current both equal that cell. Later calls skip ACTIVATE and
        /// only rebind.
        /// </summary>
        public void Activate()
        {
            BuildingModel building = m_hash.GetValue(m_session.buildings);

            if (!m_isActive)
            {
                m_prevX = MoveParam.nullPosition;
                m_prevY = MoveParam.nullPosition;
                m_currentX = building.x;
                m_currentY = building.y;
                m_isActive = true;

                Emit(EventType.ACTIVATE, new MoveParam(
                    m_prevX,
                    m_prevY,
                    m_currentX,
                    m_currentY));
            }

            ChangeBuilding(building);
        }

        public BuildingModel GetMovableBuilding(BuildingModel building)
        {
            // Candidates are owned hunt buildings that are not roads, waterways, bridges,
            // releasable or object defs, carry no happening, and are not in a combined promotion.
            // The given building itself is excluded. This reads Session.current rather than
            // m_session.
            var target = Session.current.buildings.huntBuildings.GetAll().Where(x =>
            {
                return !x.isRoad &&
                        !x.isWaterway &&
                        !x.isBridge &&
                        !x.def.isReleasable &&
                        !x.def.isObject &&
                        x.IsOwned(Session.current.self) &&
                        !x.hasHappening &&
                        !IsCombinedPromotion(x) &&
                        x != building;
            })
            .ToList();
            var targetCount = target.Count;

            if (targetCount <= 0)
            {
                // With no candidate, the target stays on the given building.
                return building;
            }

            // Unity's int Range excludes its upper bound, so the index stays in range.
            return target[UnityEngine.Random.Range(0, targetCount)];
        }

        /// <summary>
        /// True only for a promoting building whose promotion is a NormalBuildingPromotionModel
        /// listing at least one building.
        /// </summary>
        bool IsCombinedPromotion(BuildingModel building)
        {
            if (building.isPromoting)
            {
                var promote = building.promotion as NormalBuildingPromotionModel;

                if (promote != null &&
                    promote.buildings.Count > 0)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Wraps the type and param in an Event with this hunt as its source.
        /// </summary>
        void Emit(EventType type, object param = null)
        {
            OnEvent.SafeInvoke(new Event(this, type, param));
        }
    }
}
