/*
 * Models a monster happening that walks across the grid, attacks buildings, takes damage and
 * reports each stage through OnEvent. Its persisted state is a MoveHappeningStatus holding the
 * last settled cell, the target x, the hash of the building under attack, and timestamps. pos adds
 * to that cell the distance walked since lastMovedAt at one cell per param.moveCost. Move first
 * computes the swept rectangle from the old state, then stores the new cell and time, emits MOVE,
 * handles buildings hit in that rectangle, and reports failure once the target x is reached.
 * Collisions and outcomes are forwarded to users on Session.current.
 */
#define LOG_ENABLED

using UnityEngine;
using System;
using System.Linq;
using President.Grid;
using Core;

namespace President.Models
{
    [SubClass(HappeningTargetType.MOVABLE)]
    public class MoveHappeningModel : HappeningModel
    {
        /// <summary>
        /// param holds the building for ATTACK, PASS and DESTRUCTION, and is null for the other
        /// events.
        /// </summary>
        public class Event
        {
            public EventType type;
            public MoveHappeningModel source;
            public object param;
            public Event(MoveHappeningModel source, EventType type, object param)
            {
                this.type = type;
                this.source = source;
                this.param = param;
            }

            public Event(MoveHappeningModel source, EventType type)
                : this(source, type, null)
            {
            }

            public Event(MoveHappeningModel source)
                : this(source, EventType.NONE, null)
            {
            }
        }
        public enum EventType {
            NONE,
            CREATE,
            MOVE,
            ATTACK,
            PASS,
            DAMAGE,
            DESTRUCTION,
            BEAT,
            LEFT,
            REMOVE
        }


        /// <summary>
        /// A public field that both constructors set to a no-op, so the methods below invoke it
        /// without a null check; assigning null to it would make them throw.
        /// </summary>
        public Action<Event> OnEvent;

        public MoveHappeningModel()
        {
            OnEvent = x => { };
        }

        /// <summary>
        /// Starts at the status's time, with the param's hp.
        /// </summary>
        public MoveHappeningModel(Defs.HappeningParamDef paramRef, MoveHappeningStatus status, int userHappeningId, int attackValue, System.Collections.Generic.List<Reward> rewards, FriendReward friendReward)
            : base(paramRef, status.lastMovedAt, userHappeningId, rewards, friendReward)
        {
            OnEvent = x => { };
            // The status object is kept by reference, so setting hp here also changes the caller's
            // instance.
            m_happeningStatus = status;
            m_happeningStatus.hp = paramRef.hp;
            m_attackValue = attackValue;
        }

        public class MoveHappeningStatus : HappeningStatus
        {
            [SerializableField("actBuildingHash")]
            [Optional]
            public string actBuildingHash;

            [SerializableField("x")]
            public XorInt x;

            [SerializableField("y")]
            public XorInt y;

            [SerializableField("targetX")]
            public XorInt targetX;

            [SerializableField("targetY")]
            public XorInt targetY;

            [SerializableField("lastMovedAt")]
            public DateTime lastMovedAt;

            [SerializableField("lastAttackedAt")]
            public DateTime lastAttackedAt;

            public MoveHappeningStatus()
            {
            }

            public MoveHappeningStatus(int setX, int setY, int setTargetX, int setTargetY, DateTime time, bool support)
            {
                x = setX;
                y = setY;
                targetX = setTargetX;
                targetY = setTargetY;
                lastMovedAt = time;

                // A supported status also gets isSupported and lastUpdatedAt, with the same time
                // as lastMovedAt.
                if (support)
                {
                    isSupported = true;
                    lastUpdatedAt = time;
                }
            }
        }

        [TemporaryOptional]
        [SerializableField("happeningStatus")]
        protected MoveHappeningStatus m_happeningStatus;

        public Vector2 pos
        {
            get
            {
                // Example: settled cell (30,5), moveCost 10 s, 4 s elapsed gives (29.6, 5).
                return new Vector2(m_happeningStatus.x, m_happeningStatus.y) + movingDistance;
            }
        }

        public Vector2 movingDistance
        {
            get
            {
                // While a building is under attack the monster does not advance.
                if (isAttack)
                {
                    return Vector2.zero;
                }
                else { 
                    // The result is not capped: if 25 s pass with a 10 s moveCost before Move is
                    // called, the distance is -2.5 in x.
                    return moveDirection * (float)(moveElapsedTime.TotalSeconds / param.moveCost.TotalSeconds);
                }
            }
        }

        public bool isGridChange
        {
            get
            {
                var delta = movingDistance;

                // True once at least one whole cell has been walked in either axis.
                return Mathf.Abs(delta.x) >= 1 || Mathf.Abs(delta.y) >= 1;
            }
        }

        public bool isAttack
        {
            get
            {
                return !string.IsNullOrEmpty(m_happeningStatus.actBuildingHash);
            }
        }

        public TimeSpan moveElapsedTime
        {
            get
            {
                // If lastMovedAt is not a valid time, elapsed time counts from startedAt.
                return TimeProvider.time - (
                    !DateTimeUtil.IsValid(m_happeningStatus.lastMovedAt) ? startedAt : m_happeningStatus.lastMovedAt
                );
            }
        }

        public Vector2 moveDirection
        {
            get
            {
                // Always (-1, 0), so angle gives a y rotation of 225 and MoveRect takes its x < 0
                // case.
                return -Vector2.right;
            }
        }

        public DateTime nextMovedAt
        {
            get
            {
                return (
                    !DateTimeUtil.IsValid(m_happeningStatus.lastMovedAt) ? startedAt : m_happeningStatus.lastMovedAt
                ) + param.moveCost;
            }
        }
        public DateTime finishDestroyAt
        {
            get
            {
                // Destruction resets lastMovedAt, which moves this time forward as well.
                return m_happeningStatus.lastMovedAt.Add(param.duration);
            }
        }

        public override BuildingModel building
        {
            get
            {
                // Resolved from actBuildingHash, which Attack sets and Destruction clears.
                return Session.current.buildings.GetByHash(m_happeningStatus.actBuildingHash);
            }
        }

        public Vector3 angle
        {
            // A base of 45 degrees plus a quarter turn by direction: +x gives 45, -x gives 225, +y
            // gives 135, and anything else gives 315.
            get
            {
                if (moveDirection.x > 0)
                {
                    return new Vector3(0, 45, 0);
                }
                else if (moveDirection.x < 0)
                {
                    return new Vector3(0, 45 + 180, 0);
                }
                else if (moveDirection.y > 0)
                {
                    return new Vector3(0, 45 + 90, 0);
                }
                else
                {
                    return new Vector3(0, 45 + 270, 0);
                }
            }
        }

        public Defs.MonsterHappeningDef monsterParam
        {
            get
            {
                return param.happeningDef as Defs.MonsterHappeningDef;
            }
        }

        public void CheckGridPos(UserModel user)
        {
            var pos = this.pos;
            var current = new Vector2((int)pos.x, (int)pos.y);
            var last = new Vector2(m_happeningStatus.x, m_happeningStatus.y);

            if (last != current)
            {
            }
        }

        /// <summary>
        /// Returns the cells swept since the last settled cell, monsterParam.size deep in the other
        /// axis. For -x, with settled x 30, y 5 and distance -2.4, the start is RoundToInt(27.6) =
        /// 28 and the width is |RoundToInt(-2.4)| = 2, giving (28, 5, 2, size).
        /// </summary>
        public RectArea MoveRect()
        {
            if (moveDirection.x > 0)
            {
                return new RectArea(
                    Mathf.RoundToInt((int)m_happeningStatus.x),
                    Mathf.RoundToInt((int)m_happeningStatus.y),
                    Mathf.RoundToInt(movingDistance.x),
                    monsterParam.size
                );
            }
            else if (moveDirection.x < 0)
            {
                return new RectArea(
                    Mathf.RoundToInt((int)m_happeningStatus.x + movingDistance.x),
                    Mathf.RoundToInt((int)m_happeningStatus.y),
                    Mathf.Abs(Mathf.RoundToInt(movingDistance.x)),
                    monsterParam.size
                );
            }
            else if (moveDirection.y > 0)
            {
                return new RectArea(
                    Mathf.RoundToInt((int)m_happeningStatus.x),
                    Mathf.RoundToInt((int)m_happeningStatus.y),
                    monsterParam.size,
                    Mathf.RoundToInt(movingDistance.y)
                );
            }
            else
            {
                return new RectArea(
                    Mathf.RoundToInt((int)m_happeningStatus.x),
                    Mathf.RoundToInt((int)m_happeningStatus.y + movingDistance.y),
                    monsterParam.size,
                    Mathf.Abs(Mathf.RoundToInt(movingDistance.y))
                );
            }
        }

        private void MoveCollide(RectArea rect)
        {
            // Blank buildings are skipped; every other building whose area overlaps the swept
            // rectangle is handled.
            var list = Session.current.buildings.Where(x => !(x is BlankBuildingModel)).Where(x => x.GetArea().IsCollided(rect));
            var destoryFlg = false;

            foreach (var item in list)
            {
                // Only the first target building in enumeration order starts destruction. Every
                // other overlapped building, later targets included, is reported as passed
                // through.
                if (monsterParam.IsTargetBuilding(item) && !destoryFlg)
                {
                    Debug.LogError("壊れた " + item.name);
                    Session.current.user.MonsterDestroyStart(this, item);
                    destoryFlg = true;
                }
                else
                {
                    Debug.LogError("通過 " + item.name);
                    Session.current.user.MonsterMoveDestroyed(this, item);
                }
            }
        }

        public void Appear()
        {
            OnEvent(new Event(this, EventType.CREATE));
        }

        public void Pass(BuildingModel building, string abilityHash)
        {
            building.Broken(abilityHash);
            OnEvent(new Event(this, EventType.PASS, building));
        }

        public void Move(DateTime time, int setX, int setY)
        {
            // Must come before the status changes, because MoveRect reads the old cell and the
            // time elapsed since the old lastMovedAt.
            var area = MoveRect();

            m_happeningStatus.lastMovedAt = time;
            m_happeningStatus.x = setX;
            m_happeningStatus.y = setY;
            OnEvent(new Event(this, EventType.MOVE));
            MoveCollide(area);
            // Once it has walked to the target its creation named, it has failed and leaves.
            if (m_happeningStatus.x <= m_happeningStatus.targetX)
            {
                Session.current.user.MonsterFail(this);
            }
        }

        public void Attack(BuildingModel building, DateTime time)
        {
            // A non-empty hash makes isAttack true, which holds movingDistance at zero until
            // Destruction clears it.
            m_happeningStatus.actBuildingHash = building.hash;
            m_happeningStatus.lastAttackedAt = time;

            OnEvent(new Event(this, EventType.ATTACK, building));
        }

        public void Destruction(string abilityHash)
        {
            // The building is read before the hash is cleared, because the property looks it up by
            // that hash.
            var building = this.building;

            building.abilities.Add(monsterParam.GetUnsupportAbilityModel(TimeProvider.time, abilityHash));
            // Clearing the hash ends the attack, and resetting lastMovedAt makes walking resume
            // from the current cell with zero distance.
            m_happeningStatus.actBuildingHash = null;
            m_happeningStatus.lastMovedAt = TimeProvider.time;

            OnEvent(new Event(this, EventType.DESTRUCTION, building));
        }

        public void Beat()
        {
            OnEvent(new Event(this, EventType.BEAT));
        }

        public void Left()
        {
            OnEvent(new Event(this, EventType.LEFT));
        }

        public void Remove()
        {
            OnEvent(new Event(this, EventType.REMOVE));
        }

        public override void Damage(int damage)
        {
            base.Damage(damage);

            OnEvent(new Event(this, EventType.DAMAGE));

            // After the base handling and the DAMAGE event, hp at or below zero completes the
            // monster through Session.current.self.
            if (happeningStatus.hp <= 0)
            {
                Session.current.self.MonsterComplete(this);
            }
        }

        override protected HappeningStatus happeningStatus
        {
            set
            {
                // A status of another type is stored as null because of the as cast.
                m_happeningStatus = value as MoveHappeningStatus;
            }
            get
            {
                return m_happeningStatus;
            }
        }
    }
}
