/*
 * Holds one player's account state: identity, currencies, level, stored and reserved buildings,
 * item lists, colors, decks and rating. Most of it sits in serialized fields, alongside runtime
 * links to a Session that are wired in later. A constructor only fills in defaults. Initialize,
 * for the session's own player, or InitializeAsOther, for another player, must run next to connect
 * area, buildings and population, and for the own player also missions and scenes. Mutating
 * setters call SetDirty, and OnTick consumes that flag to refresh cached values, recompute
 * population and broadcast an ALL event through OnEvent, where CheckScene listens to remove
 * finished scenes and try new unlocks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using President.Models;
using President.Models.Defs;
using President.Models.Managers;
using President.Tutorial;
using UnityEngine;

namespace President.Models
{
    /// <summary>
    /// One class serves both the session's own player and other players; which links are filled
    /// depends on whether Initialize or InitializeAsOther ran after construction.
    /// </summary>
    public class UserModel : ILockable, IHasCompatibleVersion, IHasHash, IHasMoney, IHasRank, IHasTeamId, IHasUserExecutor, IHasUserId, IMinimumUserModel, IUserRelationshipModel
    {
        [SerializableField("id")]
        protected XorInt m_id;

        [SerializableField("name")]
        protected string m_name;

        [SerializableField("comment")]
        [Optional]
        protected CommentModel m_comment;

        [SerializableField("companyId")]
        [TemporaryOptional]
        protected CompanyDef.Ref m_company;

        /// <summary>
        /// Serialized level; the effective level below becomes a copy of it only when
        /// UpdateEffectiveLevel runs.
        /// </summary>
        [SerializableField("levelId", "ユーザーレベル")]
        protected LevelDef.Ref m_level;

        /// <summary>
        /// Carries no serialization attribute, so after loading it stays empty until Initialize
        /// calls UpdateEffectiveLevel to copy m_level into it.
        /// </summary>
        protected LevelDef.Ref m_effectiveLevel;

        [SerializableField("vipLevelId", "VIPレベル")]
        [TemporaryOptional]
        protected VipLevelDef.Ref m_vipLevel;

        [SerializableField("vipPoint", "VIPポイント")]
        [TemporaryOptional]
        private XorInt m_vipPoint;

        [SerializableField("gold")]
        private XorInt m_gold;

        [Optional]
        [SerializableField("areaId")]
        protected XorInt m_areaId;

        [SerializableField("coin")]
        public XorInt m_coin;

        [SerializableField("point")]
        public XorInt m_battlePoint;

        [Optional]
        [SerializableField("developmentPoint")]
        public XorInt m_developmentPoint;

        [Optional]
        [SerializableField("chip")]
        public XorLong m_chip;

        /// <summary>
        /// Has no SerializableField attribute, unlike the other currencies, so it lives only in
        /// memory; the good property still reads and writes it and marks the model dirty.
        /// </summary>
        [Obsolete]
        public int m_good;

        [SerializableField("currentArea")]
        [Optional]
        protected string m_currentAreaHash;

        [SerializableField("storages")]
        [Optional(notNull = true, generateDefault = true)]
        protected StorageBuildings m_storageBuildings;

        [Optional]
        [SerializableField("reserves")]
        protected List<ReservedStorageBuildingModel> m_reservedBuildings;

        /// <summary>
        /// Not serialized; the items property builds it lazily from this user, and UpdateItems
        /// replaces it.
        /// </summary>
        protected Items m_items;

        [SerializableField("items")]
        [Optional(notNull = true, generateDefault = true)]
        protected List<ItemModel> m_defaultItems;

        [Optional(notNull = true, generateDefault = true)]
        [SerializableField("attackerItems")]
        protected List<ItemModel> m_attackerItems;

        [Optional(notNull = true, generateDefault = true)]
        [SerializableField("eventItems")]
        public List<ItemModel> m_eventItems;

        [TemporaryOptional(notNull = true, generateDefault = true)]
        [SerializableField("capacity")]
        protected StorageCapacityModel m_capacity;

        [SerializableField("layout")]
        [TemporaryOptional(notNull = true, generateDefault = true)]
        protected LayoutInfoModel m_layout;

        [SerializableField("otherAreaBuilding")]
        [Optional]
        protected List<OtherAreaBuildingModel> m_otherAreaBuilding;

        [SerializableField("colorType")]
        [Optional]
        protected int m_colorType;

        [SerializableField("buildingColor")]
        [Optional]
        protected ColorModel m_buildingColor;

        [Optional]
        [SerializableField("nameColor")]
        protected ColorModel m_nameColor;

        [Optional]
        [SerializableField("isNpc")]
        protected bool m_isNpc;

        /// <summary>
        /// The parameterless constructor sets a DummyNpcParameter here; only the full constructor
        /// overwrites it, with whatever value the caller passes.
        /// </summary>
        private INpcParameter m_npcParameter;

        [SerializableField("acv")]
        [Optional]
        protected XorInt m_compatibilityVersion;

        [SerializableField("passport")]
        [Optional]
        protected PassportModel m_passport;

        [SerializableField("birth")]
        protected BirthModel m_birth;

        [SerializableField("rating")]
        protected RatingModel m_rating;

        [SerializableField("attackerLevels")]
        [TemporaryOptional]
        protected AttackerLevels m_attackerLevels;

        /// <summary>
        /// Created with the label "user" by the constructor; CheckScene ignores every event while
        /// this model reports itself locked.
        /// </summary>
        private Locker m_locker;

        /// <summary>
        /// Not serialized; Initialize copies the session's count into it, and CompleteHunt may
        /// raise it by one.
        /// </summary>
        protected int m_notice;

        protected int m_citylog;

        public TemporaryBuildings temporaryBuildings;

        public HashSet<int> executingScenes;

        public UserModel()
        {
            // Every other constructor chains here, so these defaults apply to all instances: VIP
            // level 1, zero VIP points and gold, area 1, empty item lists, a dummy NPC parameter
            // and a labelled locker.
            m_vipLevel = Def<VipLevelDef>.Get(1).Reference;
            m_vipPoint = 0;
            m_gold = 0;
            m_areaId = 1;

            // Created here even though the field is declared at the end of the class, so both
            // storage-move methods can append to it without a null check.
            firstTimeSkillBoostBuildingParams = new List<int>();

            m_defaultItems = new List<ItemModel>();
            m_attackerItems = new List<ItemModel>();
            m_eventItems = new List<ItemModel>();
            m_otherAreaBuilding = new List<OtherAreaBuildingModel>();

            m_npcParameter = new DummyNpcParameter();

            m_compatibilityVersion = 1;

            m_attackerLevels = new AttackerLevels();

            m_locker = new Locker().SetLabel("user");

            m_population = new Population();

            electricity = default(ResourceDispatcher.Result);
            water = default(ResourceDispatcher.Result);

            m_contractableStaffNum = 3;

            // Starts without a target, so buildings reads null until Initialize or
            // InitializeAsOther assigns the session's buildings.
            m_buildings = new WeakReference<Buildings>(null);

            temporaryBuildings = new TemporaryBuildings();

            executingScenes = new HashSet<int>();
        }

        /// <summary>
        /// Sets only the id; name, level and layout stay unset.
        /// </summary>
        public UserModel(int id) : this()
        {
            m_id = id;
        }

        /// <summary>
        /// Unlike the id-only constructor, this one also gives level 1 and an empty layout, and
        /// records the current area hash.
        /// </summary>
        public UserModel(int id, string currentAreaHash) : this()
        {
            m_id = id;
            m_currentAreaHash = currentAreaHash;

            m_level = new LevelDef.Ref(1);
            m_layout = new LayoutInfoModel();
        }

        /// <summary>
        /// Builds a fully populated user without deserialization: each of the twelve storage
        /// capacity values is 100, rating gets the dummy value 1, both follow flags are true and
        /// the area hash is the fixed text CURRENT_AREA.
        /// </summary>
        public UserModel(int id,
            string name,
            ColorModel buildingColor,
            ColorModel nameColor,
            LevelDef.Ref level,
            int coin,
            int gold,
            int point,
            bool isNpc,
            PassportModel passport,
            INpcParameter npcParam,
            CompanyDef.Ref company) : this()
        {
            m_layout = new LayoutInfoModel();

            m_id = id;
            m_name = name;

            m_buildingColor = buildingColor;
            m_nameColor = nameColor;

            m_level = level;
            m_coin = coin;
            m_gold = gold;
            m_battlePoint = point;
            m_isNpc = isNpc;
            m_currentAreaHash = "CURRENT_AREA";

            m_storageBuildings = new StorageBuildings();

            m_birth = new BirthModel();

            m_passport = passport;

            m_capacity = new StorageCapacityModel();
            m_capacity.Set(100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100);

            m_rating = new RatingModel();
            m_rating.SetDummy(1);

            // The chained assignment sets follower and then follow, both to true.
            follow = follower = true;

            // Replaces the DummyNpcParameter from the parameterless constructor with the passed
            // value, null included.
            m_npcParameter = npcParam;

            m_company = company;
        }

        /// <summary>
        /// Copies only id and name from the visitor; everything else keeps the parameterless
        /// defaults.
        /// </summary>
        public UserModel(VisitorModel visitor) : this()
        {
            m_id = visitor.id;
            m_name = visitor.name;
        }

        /// <summary>
        /// userの値に変更があった時のイベント
        /// </summary>
        public event Action<Event> OnEvent = delegate { };

        #region Property

        /// <summary>
        /// The hash is the decimal text of id, so two models with the same id hash alike.
        /// </summary>
        string IHasHash.hash => id.ToString();

        /// <summary>
        /// ユーザID
        /// </summary>
        public int id
        {
            get { return m_id; }
            set { m_id = value; }
        }

        /// <summary>
        /// Looked up through the static Session.current on every read rather than stored, so it
        /// follows the current session's team assignment.
        /// </summary>
        public int teamId => Session.current.teams.Get(this).id;

        /// <summary>
        /// ユーザ名
        /// </summary>
        public string name
        {
            get { return m_name; }
            set { m_name = value; }
        }

        /// <summary>
        /// ひとことメッセージ(ユーザーの状態によってフォーマットが変更されます。)
        /// </summary>
        public string comment
        {
            get
            {
                // Returns the stored CommentModel through its conversion to string.
                return m_comment;
            }
            set
            {
                // Each assignment wraps the text in a new CommentModel instead of changing the
                // existing one.
                m_comment = new CommentModel(value);
            }
        }

        /// <summary>
        /// The reference is resolved on every read, not cached.
        /// </summary>
        public CompanyDef company => this.m_company.Value;

        /// <summary>
        /// レンダリング向けの色付きユーザー名
        /// </summary>
        public string coloredName
        {
            get
            {
                // nameColor already falls back to the default color, so the plain name appears
                // only when that default is null as well; otherwise name is the single argument to
                // the color format.
                return (nameColor != null) ? string.Format(nameColor.colorMarkUpFormat, name) : name;
            }
        }
        /// <summary>
        /// ユーザレベル
        /// </summary>
        public LevelDef level
        {
            get { return m_level.Value; }
            // value.Reference is read directly, so assigning null throws a NullReferenceException.
            set { m_level = value.Reference; }
        }

        /// <summary>
        /// 実効レベル
        /// </summary>
        public LevelDef effectiveLevel
        {
            // Reads the copy made by UpdateEffectiveLevel; a later change to level does not show
            // here until that method runs again.
            get { return m_effectiveLevel.Value; }
            set { m_effectiveLevel = value.Reference; }
        }

        /// <summary>
        /// VIPレベル
        /// </summary>
        public VipLevelDef vipLevel
        {
            get { return m_vipLevel.Value; }
            set { m_vipLevel = value.Reference; }
        }

        /// <summary>
        /// VIPポイント
        /// </summary>
        public int vipPoint => m_vipPoint;
        /// <summary>
        /// 課金で得たG
        /// </summary>
        public int gold
        {
            // Read-only here; SetGold is the only writer besides the constructors, and it also
            // marks the model dirty.
            get { return m_gold; }
        }

        /// <summary>
        /// エリアID
        /// </summary>
        public int areaId
        {
            get { return m_areaId; }
            set { m_areaId = value; }
        }

        /// <summary>
        /// コイン(ゲーム内) 内部演算専用
        /// </summary>
        public int coin
        {
            get { return m_coin; }
            set
            {
                // Marking dirty makes the next OnTick refresh caches, recompute population and
                // raise ALL.
                m_coin = value;
                SetDirty();
            }
        }

        /// <summary>
        /// バトルポイント(ゲーム内) 内部演算専用
        /// </summary>
        public int battlePoint
        {
            get { return m_battlePoint; }
            set
            {
                m_battlePoint = value;
                SetDirty();
            }
        }

        /// <summary>
        /// 開発指示書(ゲーム内) 内部演算専用
        /// </summary>
        public int developmentPoint
        {
            get { return m_developmentPoint; }
            set
            {
                m_developmentPoint = value;
                SetDirty();
            }
        }

        /// <summary>
        /// チップ数
        /// </summary>
        public long chip
        {
            get => m_chip;
            set
            {
                m_chip = value;
                SetDirty();
            }
        }

        /// <summary>
        /// メダル数
        /// </summary>
        public int good
        {
            get { return m_good; }
            set
            {
                // Obsolete but still live: writes go to the in-memory m_good field and mark the
                // model dirty like the other currencies.
                m_good = value;
                SetDirty();
            }
        }

        public string currentAreaHash { get { return m_currentAreaHash; } }

        /// <summary>
        /// 備蓄物資リスト
        /// </summary>
        public StorageBuildings storageBuildings { get { return m_storageBuildings; } }

        /// <summary>
        /// 備蓄物資リスト
        /// </summary>
        public List<ReservedStorageBuildingModel> reservedBuildings
        {
            get { return m_reservedBuildings; }
            // The setter stores the caller's list reference itself, so
            // MoveAlreadyDisplayedReservedBuildings and UpdateStorageInPvP later change that same
            // list.
            set { m_reservedBuildings = value; }
        }

        /// <summary>
        /// アイテムの在庫
        /// </summary>
        public Items items => m_items ?? (m_items = new Items(this));

        /// <summary>
        /// 開拓指示書
        /// </summary>
        public List<ItemModel> defaultItems
        {
            get { return m_defaultItems; }
            set { m_defaultItems = value; }
        }

        /// <summary>
        /// 攻撃指示書
        /// </summary>
        public List<ItemModel> attackerItems
        {
            get { return m_attackerItems; }
            set { m_attackerItems = value; }
        }

        /// <summary>
        /// イベント指示書
        /// </summary>
        public List<ItemModel> eventItems
        {
            get { return m_eventItems; }
            set { m_eventItems = value; }
        }


        public StorageCapacityModel capacity { get { return m_capacity; } }

        /// <summary>
        /// 施設の位置情報
        /// </summary>
        public LayoutInfoModel layout { get { return m_layout; } }

        public List<OtherAreaBuildingModel> otherAreaBuilding { get { return m_otherAreaBuilding; } }
        /// <summary>
        /// 建築フレーム色
        /// </summary>
        public int colorType
        {
            get { return m_colorType; }
            set { m_colorType = value; }
        }

        /// <summary>
        /// 建築フレーム色
        /// </summary>
        public ColorModel buildingColor
        {
            // An unset color falls back to the shared default from ConstantsDef rather than
            // returning null.
            get { return m_buildingColor ?? ConstantsDef.Instance.defaultColor; }
        }

        /// <summary>
        /// ユーザー名色
        /// </summary>
        public ColorModel nameColor
        {
            get { return m_nameColor ?? ConstantsDef.Instance.defaultColor; }
        }

        /// <summary>
        /// NPC判定用フラグ
        /// </summary>
        public bool isNpc { get { return m_isNpc; } }

        public INpcParameter npcParameter => m_npcParameter;

        /// <summary>
        /// パスポート
        /// </summary>
        public PassportModel passport { get { return m_passport; } }

        /// <summary>
        /// birth
        /// </summary>
        public BirthModel birth
        {
            get => m_birth;
            set => m_birth = value;
        }

        /// <summary>
        /// レートデータ
        /// </summary>
        public RatingModel rating { get { return m_rating; } }

        /// <summary>
        /// 攻撃ユニットの育成状況
        /// </summary>
        public AttackerLevels attackerLevels => m_attackerLevels;

        /// <summary>
        /// 非同期処理でデータが書き換えられないようするためのフラグ
        /// </summary>
        public Locker locker => m_locker;

        /// <summary>
        /// 施設のNEWマーク数
        /// </summary>
        public int notice
        {
            get
            {
                return m_notice;
            }
            set
            {
                m_notice = value;
                // Marking dirty also happens during Initialize, which assigns the session's notice
                // through this setter.
                SetDirty();
            }
        }
        /// <summary>
        /// チェック済みの施設NEW数
        /// </summary>
        public int checkedNotice
        {
            // Auto property: not serialized, and nothing in this class reads or writes it.
            get;
            set;
        }

        public int citylog
        {
            get { return m_citylog; }
            set
            {
                m_citylog = value;
                // Like notice, a change here only marks dirty; listeners hear about it through the
                // ALL event from the next OnTick.
                SetDirty();
            }
        }

        /// <summary>
        /// フォローしている
        /// </summary>
        public bool follow { get; set; }

        /// <summary>
        /// フォローされている
        /// </summary>
        public bool follower { get; set; }

        public int compatibleVersion => m_compatibilityVersion;

        public string region { get; set; }

        public List<Deck> decks => m_decks;

        public int selectDeckIndex { get; set; }

        /// <summary>
        /// Requires SetDeck to have run first, because m_decks starts null, and selectDeckIndex
        /// from 0 to Count-1; otherwise the read throws.
        /// </summary>
        public Deck deck => m_decks[selectDeckIndex];

        public void SetDeck(List<Deck> d)
        {
            // Stores the caller's list reference, so later changes to that list show through decks
            // and deck.
            m_decks = d;
        }

        private List<Deck> m_decks;

        public int rank
        {
            get
            {
                return m_rank;
            }
            set
            {
                // Assigning the current rank is a no-op, so CHANGE_RANK fires only on a real
                // change.
                if (m_rank == value) { return; }

                m_rank = value;
                OnEvent(new Event(EventType.CHANGE_RANK));
            }
        }
        /// <summary>
        /// Reads the global tutorial controller, so it reports the same value for every user
        /// instance.
        /// </summary>
        public bool isInTutorial => TutorialController.Instance.processing;
        #endregion Property

        private static Logger s_logger = new Logger("ingame.model.user");

        private int m_rank;

        public bool isDirty { get { return m_isDirty; } }
        private bool m_isDirty;

        /// <summary>
        /// Only sets the flag; the work happens in OnTick, so several changes within one tick cost
        /// a single recalculation.
        /// </summary>
        public void SetDirty()
        {
            m_isDirty = true;
        }

        public Population population { get { return m_population; } }
        private Population m_population;

        public void SetPopulation(Population p)
        {
            // Replaces the population object, and the next Initialize or Calculate call works on
            // the new one.
            m_population = p;
        }

        public ResourceDispatcher.Result electricity;
        public ResourceDispatcher.Result water;

        public int contractableStaffNum
        {
            get { return m_contractableStaffNum; }
            set { m_contractableStaffNum = value; }
        }

        private int m_contractableStaffNum;

        /// <summary>
        /// session is null until Initialize or InitializeAsOther runs, so reading this earlier
        /// throws.
        /// </summary>
        public Executor<UserModel> executor => session.executor;

        public UserModel GetProxyUser()
        {
            // Returns this same instance.
            return this;
        }

        /// <summary>
        /// ここにプロパティを追加するとメモリを食うので注意すること．
        /// 必ず，Initialize関数に値をセットすること．
        /// </summary>
        #region Property(Preにしか存在しないもの)

        /// <summary>
        /// 領土本体
        /// Initializeで初期化
        /// </summary>
        public AreaModel area { get; private set; }

        private WeakReference<Buildings> m_buildings;

        /// <summary>
        /// 領土上の施設達
        /// Initializeで初期化
        /// </summary>
        public Buildings buildings
        {
            get
            {
                return m_buildings.Target;
            }
            private set
            {
                m_buildings.Target = value;
            }
        }

        /// <summary>
        /// ミッションリスト
        /// Initializeで初期化
        /// </summary>
        public Missions missions { get; private set; }

        /// <summary>
        /// シーンリスト
        /// Initializeで初期化
        /// </summary>
        public List<SceneDef.Ref> scenes { get; set; }

        /// <summary>
        /// ミニミッション一覧
        /// </summary>
        [Obsolete]
        public MiniMissions miniMissions { get; private set; }

        /// <summary>
        /// セッション
        /// Initializeで初期化
        /// </summary>
        public Session session { get; private set; }

        #endregion Property(Preにしか存在しないもの)

        #region Property変更
        /// <summary>
        /// Gold has no public setter, so this is its mutation path; it also marks the model dirty.
        /// </summary>
        public void SetGold(int g)
        {
            m_gold = g;
            SetDirty();
        }

        /// <summary>
        /// VIPポイントをセットする
        /// </summary>
        /// <param name="vipPoint">VIPポイント</param>
        public void SetVipPoint(int vipPoint)
        {
            m_vipPoint = vipPoint;

            SetDirty();
        }

        /// <summary>
        /// VIPポイントを加算する
        /// </summary>
        /// <param name="point"></param>
        public void AddVipPoint(int point)
        {
            // A negative argument lowers the VIP point total; no lower bound is applied.
            m_vipPoint += point;

            SetDirty();
        }

        public void UpdateItems()
        {
            // Rebuilds the Items view at once from this user, replacing whatever the items
            // property had cached.
            m_items = new Items(this);
        }

        public void UpdateEffectiveLevel()
        {
            // Copies the level reference, so effectiveLevel follows level only as of this call.
            m_effectiveLevel = m_level;
        }

        #endregion Property操作


        #region 規定メソッド

        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="s"></param>
        public void Initialize(Session s)
        {
            // The effective level is refreshed first so that code reached by the steps below sees
            // the stored level.
            UpdateEffectiveLevel();

            // session is set before anything reads it, because executor and the session-based
            // collections below depend on it.
            session = s;

            area = (s.areas.Get(this));
            buildings = s.buildings;
            missions = s.missions;
            scenes = s.scenes;
            // Assigning through the property also marks the model dirty.
            notice = s.notice;

            if (buildings != null)
            {
                // Every buildings event marks this model dirty; each call to Initialize adds
                // another subscription, so running it twice doubles the handler.
                buildings.OnEvent += HandleBuildingsEvent;
            }

            if (missions != null)
            {
                missions.Initialize(this);
            }

            if (storageBuildings != null)
            {
                // Storage learns its building capacity from the serialized capacity model.
                storageBuildings.SetCapacity(capacity.buildingCapacity);
            }

            // Population is first set up against this area and then computed from the buildings,
            // so values exist before the first tick.
            population.Initialize(this, area);
            population.Calculate(this, buildings);

            // 別ユーザーの場合にシーンチェックは不要・不適切
            if (scenes != null && s.user.IsSameUser(this))
            {
                // CheckScene is attached before INITIALIZE is emitted below, so it receives that
                // event but skips unlocking for that type.
                OnEvent += CheckScene;
            }

            // Marking dirty makes the first OnTick run the full refresh.
            SetDirty();
            Emit(EventType.INITIALIZE);
        }

        /// <summary>
        /// 別ユーザー用初期化
        /// </summary>
        /// <param name="s"></param>
        public void InitializeAsOther(Session s)
        {
            // Unlike Initialize, this skips effective level, missions, scenes, notice, the dirty
            // flag and the INITIALIZE event; the session must supply non-null buildings, since
            // they are subscribed to directly.
            session = s;

            buildings = s.buildings;

            area = s.areas.Get(this);
            buildings.OnEvent += HandleBuildingsEvent;

            population.Initialize(this, area);
            population.Calculate(this, buildings);
        }

        #endregion 規定メソッド

        /// <summary>
        /// チュートリアル用早回し
        /// </summary>
        /// <param name="speed">早回しスピード</param>
        public void fastForwardPeople(float speed)
        {
            // Stores the speed as the population's tutorial bias; StopFastForward sets it back to
            // 0.
            population.tutorialBias = speed;
        }

        /// <summary>
        /// チュートリアル用早回し終了通知
        /// </summary>
        public void StopFastForward(Buildings b)
        {
            population.tutorialBias = 0;
            // Recalculates at once with the buildings passed in, not the field, so the result
            // reflects the cleared bias.
            population.Calculate(this, b);
        }

        /// <summary>
        /// 報酬を受け取る
        /// </summary>
        /// <param name="rewards">報酬</param>
        /// <param name="forceStorage">あふれても強制的に備蓄に入れる</param>
        public void GetRewards(List<Reward> rewards, bool forceStorage = false)
        {
            // A null list is a no-op, but an empty list still reaches SetDirty below.
            if (rewards == null) { return; }

            foreach (var r in rewards)
            {
                if (forceStorage)
                {
                    // forceStorage picks ForceApply for every reward; it cannot be chosen per
                    // reward.
                    r.ForceApply(this);
                }
                else
                {
                    r.Apply(this);
                }
            }

            // Marked dirty once after all rewards are applied, not once per reward.
            SetDirty();
        }

        /// <summary>
        /// 狩りを完了する
        /// </summary>
        public void CompleteHunt(HuntingModel hunt)
        {
            // notice rises only for the session's own user and only when the hunt has at least one
            // completion reward.
            if (Session.current.self.IsSameUser(this) && hunt.completeReward != null && hunt.completeReward.Count > 0)
            {
                //ここで足しているのは、更に td.notice を足すタイミングで hunt_notice2 が見えるようにしたいため
                notice += 1;
            }
            // HUNT_COMPLETE carries the hunt as its parameter and fires in every case, even when
            // notice was not raised.
            Emit(EventType.HUNT_COMPLETE, hunt);
        }

        /// <summary>
        /// 施設の創設時に参照しているもの（＝施設が条件になってるもの）を起動するたランザクション系メソッド
        /// </summary>
        public void InvokeEvents()
        {
            // missions is null for users set up with InitializeAsOther or for sessions without
            // missions, and then nothing is tried.
            if (missions != null)
            {
                missions.TryFinish();
            }
        }

        /// <summary>
        /// 施設が置場所によって効果を及ぼす場合に作用対象になっている施設を取得する
        /// </summary>
        /// <param name="building">施設</param>
        /// <param name="pos">エディット位置</param>
        /// <param name="rot">エディットを90度傾けるか</param>
        /// <returns>IEnumerable<Building></returns>
        public IEnumerable<BuildingModel> GetAffectedBuildings(IBuildingModel building, Vector2 pos, bool rot)
        {
            // Requires buildings to be assigned; before Initialize it is null.
            return buildings.GetAffectedBuildings(building, pos, rot);
        }

        #region 更新系
        /// <summary>
        /// チック毎の更新系メソッド
        /// </summary>
        /// <param name="time">時間</param>
        public void OnTick(DateTime time, bool updateSkills)
        {
            // Skips all work when nothing changed or when the buildings have been disposed.
            if (isDirty && !buildings.IsDisposed)
            {
                // The flag is cleared before the work, so a SetDirty triggered by listeners during
                // this pass schedules another pass on the next tick instead of being lost.
                m_isDirty = false;
                if (updateSkills)
                {
                    // Cached values are refreshed before passive skills are recomputed, again
                    // before population and again before ALL, so each later step and the listeners
                    // read values refreshed after the previous step.
                    CachedValueManager.defaultManager.Update();
                    buildings.UpdateAvailablePassiveSkill();
                }
                CachedValueManager.defaultManager.Update();
                RecalculatePopulation();
                CachedValueManager.defaultManager.Update();

                OnEvent(new Event(EventType.ALL));
            }
        }

        /// <summary>
        /// 救助民の再計算
        /// </summary>
        public void RecalculatePopulation()
        {
            // Uses the current buildings field; StopFastForward is the path that passes its own
            // buildings.
            population.Calculate(this, buildings);
        }

        #endregion

        private void HandleBuildingsEvent(Buildings.Event evt)
        {
            // The event's kind is ignored; any buildings change only marks dirty and waits for
            // OnTick.
            SetDirty();
        }

        #region サーバ同期系

        /// <summary>
        /// サーバー送信前処理
        /// </summary>
        public void OnPost()
        {
            // Population must be saved into the area before sending, so this runs as the pre-send
            // step.
            SavePeople();
        }

        /// <summary>
        /// サーバー送信前の人口調整
        /// </summary>
        private void SavePeople()
        {
            // Fractional population is floored before the int cast, e.g. 12.7 people stores 12.
            area.people = (int)Mathf.Floor(population.currentAreaPeople);
        }

        #endregion

        /// <summary>
        /// シーンの解除チェック
        /// </summary>
        /// <param name="evt"></param>
        public void CheckScene(Event evt)
        {
            // While locked, the whole event is ignored, including FINISH_SCENE removal and
            // unlocking.
            if (this.IsLocked()) { return; }
            if (evt.type == EventType.FINISH_SCENE)
            {
                //指定されたシーンが解除されましたよ　というイベント
                var sceneDef = evt.param as SceneDef;
                // FINISH_SCENE must carry a SceneDef as its parameter; any other parameter, null
                // included, throws below.
                if (sceneDef != null)
                {
                    var unlockedSceneDef = sceneDef;

                    SceneDefExtensions.Remove(scenes, unlockedSceneDef);
                }
                else
                {
                    throw new System.InvalidOperationException("Scene not found");
                }
            }

            // 条件が達成されたら解除される
            if (evt.type != EventType.INITIALIZE &&
                evt.type != EventType.START_TUTORIAL &&
                !Session.current.isOffline)
            {
                // Runs for FINISH_SCENE too, after the removal above, and for every other type
                // except INITIALIZE and START_TUTORIAL, but never while the session is offline.
                scenes.TryUnlockScene(this);
            }
        }

        public void UpdateStorageInPvP()
        {
            // Only notifies listeners; no storage data changes here, unlike the overload that
            // takes a model.
            OnEvent(new Event(EventType.UPDATE_RESERVED_STORAGE));
        }

        public void MoveAlreadyDisplayedReservedBuildings(DateTime lastUpdate)
        {
            if (reservedBuildings != null)
            {
                // Only entries that are displayable and were shown before lastUpdate move into
                // storage; others stay reserved.
                foreach (ReservedStorageBuildingModel model in Enumerable.Where(reservedBuildings, x => x.displayable && x.displayedAt < lastUpdate))
                {
                    storageBuildings.Add(model.def, model.count, false, true);
                    // Each moved building's def id is recorded, so a def moved twice appears
                    // twice.
                    firstTimeSkillBoostBuildingParams.Add(model.def.id);
                }

                // Removal uses the same predicate after the loop, because removing from the list
                // while the lazy Where still enumerates it would throw.
                reservedBuildings.RemoveAll(x => x.displayable && x.displayedAt < lastUpdate);
            }
        }

        public void UpdateStorageInPvP(ReservedStorageBuildingModel model)
        {
            // Moves one given reservation into storage regardless of its displayable flag or time.
            storageBuildings.Add(model.def, model.count, false, true);

            reservedBuildings.Remove(model);
            // The id is recorded only when the version context is compatible with 108, while
            // MoveAlreadyDisplayedReservedBuildings records it unconditionally.
            if (VersionContext.IsCompatibleWith(108))
            {
                firstTimeSkillBoostBuildingParams.Add(model.def.id);
            }
        }

        /// <summary>
        /// 指定したイベントを発火させる
        /// </summary>
        /// <param name="type"></param>
        /// <param name="param"></param>
        public void Emit(EventType type, object param = null)
        {
            // Listeners run synchronously in subscription order, and the default empty delegate
            // keeps OnEvent from being null.
            OnEvent(new Event(type, param));
        }

        public TemporaryOperation Temporary()
        {
            var operation = new PopulationTemporaryOperation(this);
            // Prepare runs before the caller receives the operation.
            operation.Prepare();

            return operation;
        }

        /// <summary>
        /// データをUser形式に変換する。
        /// 相手ユーザのidとnameはあまり意味がないので特にデータ変換はしない。
        /// </summary>
        public static UserModel CreateFromMinimumUserModel(IUserRelationshipModel model)
        {
            // Built with the parameterless constructor, so apart from the five copied members it
            // holds only defaults and no session.
            return new UserModel { id = model.id, name = model.name, follow = model.follow, follower = model.follower, region = model.region };
        }

        public bool HasBuyableLimit(BuildingDef building, Session session, LevelDef _level = null)
        {
            // With the debug flag set, no limit is reported, matching GetBuyableNum returning
            // int.MaxValue.
            if (PresidentDebugCommands.IgnoreBuyableCount)
            {
                return false;
            }

            LevelDef l = null;
            if (session.areaSetting.buyableByTeam)
            {
                if (this.GetTeam() == null)
                {
                    // In team mode, a user without a team counts as limited, matching
                    // GetBuyableNum returning 0.
                    return true;
                }
                l = this.GetTeam().level.ToLevel();
            }
            else
            {
                // The caller's level overrides the user's own level only outside team mode; in
                // team mode _level is ignored.
                l = _level != null ? _level : level;
            }

            // int.MaxValue means unlimited, and any other count, 0 included, means a limit exists;
            // for example, a count of 3 returns true.
            return LevelBuildingGroupDef.GetBuyableNum(
                buildings: buildings,
                storageBuildings: storageBuildings,
                user: this,
                building: building,
                level: l,
                otherAreaBuildings: otherAreaBuilding) != int.MaxValue;
        }

        /// <summary>
        /// ある施設をいくつ購入できるかを取得する.
        /// 施設の現在の在庫数だけでは不十分で施設画面のインベントリなどからも取得する必要があるため単純な計算で導出できない場合がある.
        /// </summary>
        /// <param name="building"></param>
        /// <param name="session"></param>
        /// <param name="_level"></param>
        /// <returns></returns>
        public int GetBuyableNum(BuildingDef building, Session session, LevelDef _level = null)
        {
            if (PresidentDebugCommands.IgnoreBuyableCount)
            {
                return int.MaxValue;
            }

            LevelDef l = null;
            if (session.areaSetting.buyableByTeam)
            {
                if (this.GetTeam() == null)
                {
                    // In team mode, a user without a team can buy none.
                    return 0;
                }
                l = this.GetTeam().level.ToLevel();
            }
            else
            {
                l = _level != null ? _level : level;
            }

            // Returns the shared calculation directly; int.MaxValue stands for no limit, as
            // HasBuyableLimit reads it.
            return LevelBuildingGroupDef.GetBuyableNum(
                buildings: buildings,
                storageBuildings: storageBuildings,
                user: this,
                building: building,
                level: l,
                otherAreaBuildings: otherAreaBuilding);
        }

        #region Attacker

        public AttackerLevelDef GetAttackerLevel(AttackerDef.Ref attacker)
        {
            // Lookup is delegated to the serialized attacker levels, which the parameterless
            // constructor creates.
            return m_attackerLevels.GetAttackerLevel(attacker);
        }

        public void UpdateAttackerLevel(AttackerDef.Ref attacker, int level)
        {
            m_attackerLevels.UpdateAttackerLevel(attacker, level);
        }

        #endregion

        /// <summary>
        /// <see cref="IBuildingModel"/>の施設に対して、
        /// 自身がオーナーの場合<consr>true</consr>。(<see cref="BuildingModel.user"/>に依存して判定する)
        /// </summary>
        /// <param name="building"></param>
        /// <returns></returns>
        public bool IsOwnerOf(IBuildingModel building)
        {
            // Only BuildingModel instances carry a user; any other IBuildingModel, or null, yields
            // false.
            var sprite = building as BuildingModel;
            return sprite != null && this.IsSameUser(sprite.user);
        }

        public override string ToString()
        {
            // For example, name "abc" and id 42 print as "abc#42".
            return $"{name}#{id}";
        }

        #region Euality
        /// <summary>
        /// These are protected overloads, not overrides of object.Equals, so code outside the class
        /// still gets the inherited reference equality.
        /// </summary>
        protected bool Equals(Users.Ref user)
        {
            return this.IsSameUser(user);
        }

        protected bool Equals(UserModel user)
        {
            return this.IsSameUser(user);
        }

        #endregion Euality
        /// <summary>
        /// Lets a UserModel be passed wherever a Users.Ref is expected; each conversion creates a
        /// new Ref.
        /// </summary>
        public static implicit operator Users.Ref(UserModel user)
        {
            return new Users.Ref(user);
        }

        /// <summary>
        /// Immutable once built, since both setters are private; param is null unless one is given.
        /// </summary>
        public class Event
        {
            public EventType type { get; private set; }
            public object param { get; private set; }

            public override string ToString()
            {
                return $"{type}, {param}";
            }

            public Event(EventType type, object param = null)
            {
                this.type = type;
                this.param = param;
            }
        }

        /// <summary>
        /// ユーザに紐付いた様々なデータ応じてモデルの変更を通知する
        /// </summary>
        public enum EventType
        {
            /// <summary>
            /// 何かしらのモデルの変更を通知
            /// </summary>
            ALL,
            /// <summary>
            /// 初期化を通知
            /// </summary>
            INITIALIZE,
            /// <summary>
            /// 施設レベルアップを通知
            /// </summary>
            LEVEL_UP,
            /// <summary>
            /// 人口更新を通知
            /// </summary>
            UPDATE_PEOPLE,
            /// <summary>
            /// ミッション達成を通知
            /// </summary>
            FINISH_MISSION,

            /// <summary>
            /// 締切時間などを超過した場合にスタッフどうしからの救助への協力によってフレンド救助してもらえた場合
            /// </summary>
            GET_STAFF,
            LEVEL_UP_STAFF,
            LEVEL_CAP_STAFF,

            /// <summary>
            /// 救助者として呼ばれる イベントで使用
            /// </summary>
            TROUBLE_START,
            /// <summary>
            /// 救助に協力したことをユーザに通知
            /// </summary>
            TROUBLE_RESCUE,
            /// <summary>
            /// 救助者としての演出終了を通知
            /// </summary>
            TROUBLE_END,
            /// <summary>
            /// 救助者としての演出が終了し、救助者として報酬が受け取れることを通知
            /// </summary>
            TROUBLE_REWARD,

            /// <summary>
            /// 命令発行を通知
            /// </summary>
            INSTRUCTIONS,

            /// <summary>
            /// 拡張完了を通知
            /// </summary>
            EXTEND,

            /// <summary>
            /// シーン再生終了を通知
            /// </summary>
            FINISH_SCENE,

            /// <summary>
            /// CheckScene skips unlocking for this type and for INITIALIZE.
            /// </summary>
            START_TUTORIAL,

            CHANGE_PEOPLE,

            /// <summary>
            /// Raised by the parameterless UpdateStorageInPvP.
            /// </summary>
            UPDATE_RESERVED_STORAGE,
            REQUEST_UPDATE_RESERVED_STORAGE,

            MULTI_EVENT_MESSAGE,
            REQUEST_MULTI_EVENT_MESSAGE,

            SKILL_INVOKE,

            /// <summary>
            /// Raised only by the rank setter on an actual change.
            /// </summary>
            CHANGE_RANK,

            /// <summary>
            /// Raised by CompleteHunt with the hunt as its parameter.
            /// </summary>
            HUNT_COMPLETE,
            CAPTURE_FIRST,
            CAPTURE_AMOUNT,
            CAPTURE_GENRE_COMPLETE,
            CAPTURE_ALL_COMPLETE,
            CAPTURE_EVOLUTION,

            REQUEST_SHOW_LOGIN_EVENT,

            VIP_LEVEL_UP,
        }

        #region deposit skillBoost
        /// <summary>
        /// Gets a building def id appended each time a reserved building moves into storage, so the
        /// same id can appear more than once.
        /// </summary>
        public List<int> firstTimeSkillBoostBuildingParams; //預けた建物のスキルを初めてロードされた時点から計算をするため
        #endregion
    }

}
