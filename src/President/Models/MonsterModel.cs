/*
 * Models one monster in a rumble panic. It starts at a stored position and drifts along negative x
 * over time at the pace set by its definition. CheckGridPos detects when the integer cell changes
 * and runs collision against the user's buildings. A building of the monster's target type is
 * attacked, and any other building is broken and passed. Each state step, and the lifecycle calls
 * Appear, Destruction, Beat, Left and Remove, raises OnEvent with an Event that carries the type,
 * this monster and an optional building.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using UnityEngine;
using President.Models.Defs;

namespace President.Models {
    /// <summary>
    /// ランブルパニックの一カテゴリである怪獣についてのModelです。
    /// </summary>
    [Describe("ランブルパニックの一カテゴリである怪獣についてのModelです。")]
    public class MonsterModel : ModelBase {

        [SerializableField("monsterId")]
        protected Def<MonsterDef>.Ref m_monsterId;

        [SerializableField("x")]
        protected XorFloat m_x;

        [SerializableField("y")]
        protected XorFloat m_y;

        //クライアントのみ計算
        Vector2 m_gridPos;

        [SerializableField("startedAt", "生成時間")]
        protected System.DateTime m_startedAt;

        [SerializableField("lastExecTime", "最終更新時間")]
        protected System.DateTime m_lastExecTime;

        [SerializableField("seed", "ターゲット計算用Seed")]
        protected XorInt m_seed;

        [SerializableField("actBuilding", "破壊行動中の建物")]
        protected CollectionManager<BuildingModel>.Ref m_actBuilding;

        [SerializableField("collidedBuildings", "ぶつかって壊した建物一覧")][Optional]
        protected List<CollectionManager<BuildingModel>.Ref> m_collidedBuildings;

        public MonsterModel() {
            this.m_collidedBuildings = new List<CollectionManager<BuildingModel>.Ref>();
            // An empty handler is attached so that the internal OnEvent(...) calls need no null
            // check.
            OnEvent = (x) => {
            };
        }

        public MonsterModel(MonsterDef def, Vector2 pos, System.DateTime start, int seed) {
            this.m_collidedBuildings = new List<CollectionManager<BuildingModel>.Ref>();
            OnEvent = (x) => {
            };
            this.m_monsterId = def.Reference;
            m_x = pos.x;
            m_y = pos.y;
            // The cell is the position truncated to integers, for example (3.7, 2.2) becomes (3,
            // 2). Casting to int truncates toward zero, so -0.5 becomes 0.
            m_gridPos = new Vector2((int)pos.x, (int)pos.y);
            // Both times start equal, so movingDistance is zero at creation.
            m_startedAt = m_lastExecTime = start;
            this.m_seed = seed;
        }


        public MonsterDef def {
            get {
                return this.m_monsterId.Value;
            }
        }

        public Vector2 pos {
            get {
                // Position is the stored origin plus drift, so it changes with the clock even when
                // no method is called.
                return new Vector2(this.m_x, this.m_y) + movingDistance;
            }
        }

        public RectArea rect {
            get {
                return new RectArea(this.pos, this.def.shape);
            }
        }

        public System.Random rand {
            get {
                // A new Random with the same seed is built on each access, so every read yields
                // the same sequence. For the same candidate list, ChooseBuilding therefore returns
                // the same building.
                return new System.Random(m_seed);
            }
        }

        public BuildingModel actBuilding {
            get {
                // Resolved against Session.current.user.buildings, while collidedBuildings
                // resolves against Session.current.buildings.
                return m_actBuilding == null ? null : m_actBuilding.GetValue(Session.current.user.buildings);
            }
        }

        public List<BuildingModel> collidedBuildings {
            get {
                return this.m_collidedBuildings.Select(x => x.GetValue(Session.current.buildings))
                                                .ToList();
            }
        }

        public bool isAttack {
            get {
                return actBuilding != null;
            }
        }

        /// <summary>
        /// The exact complement of isAttack: the monster moves whenever no building is being
        /// attacked.
        /// </summary>
        public bool isMove {
            get {
                return actBuilding == null;
            }
        }

        public Vector2 movingDistance {
            get {
                // Elapsed seconds since m_lastExecTime divided by minus speed seconds, along x.
                // With a speed of 2 s and 6 s elapsed, the result is (-3, 0), one unit left per
                // speed interval.
                return Vector2.right
                    * (float)((TimeProvider.time - this.m_lastExecTime).TotalSeconds
                            / -this.def.speed.TotalSeconds);
            }
        }

        /// <summary>
        /// 抽選した建物を返す
        /// </summary>
        /// <returns>The building.</returns>
        public BuildingModel ChooseBuilding(UserModel user) {
            // Only the user's buildings whose definition type equals the monster's targetType are
            // candidates. The pick uses the seeded rand.
            return user.buildings.Where(x => this.def.targetType == x.def.type)
                                 .Choose(this.rand);
        }

        public void CheckGridPos(UserModel user) {
            // Recomputed from the live pos. Collision and the MOVE event fire only when the
            // truncated cell differs from the last one seen.
            var gridPos = new Vector2((int)pos.x, (int)pos.y);
            if (m_gridPos != gridPos) {
                this.m_gridPos = gridPos;
                // Collision runs before MOVE is raised, so any ATTACK or PASS events reach
                // listeners ahead of MOVE for the same step.
                MoveCollide(user);

                OnEvent(new Event(EventType.MOVE, this));
            }
        }

        void MoveCollide(UserModel user) {
            // Uses the monster's current rect, which is built from pos and the definition's shape.
            var hitBuildngs = user.buildings.Where(x => President.Models.IAreaExtensions.IsCollided(x.GetArea(), this.rect));

            foreach (var building in hitBuildngs) {
                // collidedBuildings is resolved again on each pass of the loop. A building hit
                // earlier in this same loop, or in an earlier check, is therefore skipped and
                // handled at most once.
                if (!this.collidedBuildings.Contains(building)) {
                    if (this.def.targetType == building.def.type) {
                        Attack(building, TimeProvider.time);
                    }
                    else {
                        // Each pass gets a freshly generated hash to hand to Broken.
                        Pass(building, TimeProvider.time, HashGenerator.defaultGenerator.Generate());
                    }
                }
            }
        }

        public void Appear() {
            this.OnEvent(new Event(EventType.CREATE, this));
        }

        public void Pass(BuildingModel building, System.DateTime time, string abilityHash) {
            // Pass breaks a non-target building on contact; only Attack records actBuilding, so
            // isMove stays true.
            building.Broken(abilityHash);
            // Resetting the last exec time restarts the movingDistance clock from this moment.
            this.m_lastExecTime = time;
            this.m_collidedBuildings.Add(new CollectionManager<BuildingModel>.Ref(building));
            this.OnEvent(new Event(EventType.PASS, this, building));
        }

        public void Attack(BuildingModel building, System.DateTime time) {
            this.m_lastExecTime = time;
            this.m_collidedBuildings.Add(new CollectionManager<BuildingModel>.Ref(building));
            // Recording the building here is what makes isAttack true and isMove false from now
            // on.
            m_actBuilding = new CollectionManager<BuildingModel>.Ref(building);
            this.OnEvent(new Event(EventType.ATTACK, this, building));
        }

        /// <summary>
        /// Destruction, Beat, Left and Remove change no state and only raise their event.
        /// </summary>
        public void Destruction(BuildingModel building) {
            this.OnEvent(new Event(EventType.DESTRUCTION, this, building));
        }

        public void Beat() {
            this.OnEvent(new Event(EventType.BEAT, this));
        }

        public void Left() {
            this.OnEvent(new Event(EventType.LEFT, this));
        }

        public void Remove() {
            this.OnEvent(new Event(EventType.REMOVE, this));
        }

        public class Event {
            public EventType type;
            public MonsterModel source;
            /// <summary>
            /// Holds the building for ATTACK, PASS and DESTRUCTION. For the other events it is
            /// null.
            /// </summary>
            public object param;
            /// <summary>
            /// Initializes a new instance of the <see cref="MonsterModel+Event"/> class.
            /// </summary>
            /// <param name="type">Type.</param>
            /// <param name="source">Source.</param>
            /// <param name="param">Param.</param>
            public Event(EventType type, MonsterModel source, object param = null) {
                this.type = type;
                this.source = source;
                this.param = param;
            }
        }

        public enum EventType {
            CREATE,
            MOVE,
            ATTACK,
            PASS,
            DESTRUCTION,
            BEAT,
            LEFT,
            REMOVE
        }

        /// <summary>
        /// Every event the model raises goes through this single delegate. Listeners switch on
        /// Event.type.
        /// </summary>
        public event Action<Event> OnEvent;
    }
}
