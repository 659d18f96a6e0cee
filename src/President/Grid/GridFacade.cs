/*
 * Central component for the city grid. It binds a Session to the scene and turns building and
 * monster model events into view objects, which are either pooled or freshly instantiated. It also
 * switches the grid between interaction modes by entering GridManipulator states on its own state
 * machine. Initialize is a coroutine that subscribes to the session's models, builds the views one
 * per frame and then enters normal mode, holding m_initializingLock until its last step. Update
 * does nothing until Activate has been called, a session is set and that lock is free. Mode
 * switches share the m_bgMono value and the shader globals written by UpdateBuildableArea, which
 * many mode changes and every model event refresh. Static helpers convert between grid, local and
 * world positions on a diamond lattice, and the placement queries forward to the session with this
 * object's features and ground information.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Core;
using President;
using President.Models;
using President.Models.Defs;
using President.Models.Skills;
using President.Grid;
using President.App;
using President.Tutorial;
using MainStates = President.App.MainStates;
using Action = System.Action;
using Random = UnityEngine.Random;

namespace President.Grid
{

    /// <summary>
    /// A singleton component: other code reaches it through Instance, and the static coordinate
    /// helpers depend on that Instance's transform.
    /// </summary>
    public class GridFacade : SingletonBehaviour<GridFacade>, IFramerateRequester
    {
        [SerializeField] private BuildingParameters m_buildingParameters;
        [SerializeField] private Building m_buildingPrefab;
        [SerializeField] private Building m_temporaryBuildingPrefab;
        [SerializeField] private Building m_objectBuildingPrefab;

        [SerializeField] private FieldRange m_buildingRegionPrefab;
        [SerializeField] private FieldRange m_fieldRegionPrefab;
        
        [SerializeField] private AnimationCurve m_initialCameraRotationCurve;
        [SerializeField] private AnimationCurve m_initialCameraZoomCurve;
        [SerializeField] private AnimationCurve m_initialCameraPositionCurve;

        [SerializeField] private AnimationCurve m_buildingPlottingCurve;

        /// <summary>
        /// Value pushed as _NotBuildable while the not-buildable overlay is shown: the 1 variant
        /// outside a BuildingManipulator state, the 2 variant inside one. When the overlay is
        /// hidden the shader gets 1 instead.
        /// </summary>
        [SerializeField] private float m_notBuildableColor1;
        [SerializeField] private float m_notBuildableColor2;
        /// <summary>
        /// Same split for _NotBuildableMono; a resulting value below 1 also turns on the BG_MONO_ON
        /// keyword.
        /// </summary>
        [SerializeField] private float m_notBuildableMono1;
        [SerializeField] private float m_notBuildableMono2;
        /// <summary>
        /// Current _BGMono amount, written only by OnUpdateBGMono, either directly or through the
        /// "BGMono" iTween fades. Any value above 0 enables both BG_MONO_ON and BG_GRID_ON.
        /// </summary>
        private float m_bgMono;
        public AnimationCurve holdScaleAnimation;
        /// <summary>
        /// Set by Activate; Update skips all work until it is true.
        /// </summary>
        private bool m_activated;

        static Logger logger = new Logger("ingame.grid.facade");

        /// <summary>
        /// Locked for the whole Initialize coroutine; while locked, Update returns before ticking
        /// the session or running background actions.
        /// </summary>
        private Locker m_initializingLock = new Locker();

        private Features m_features = new Features();

        /// <summary>
        /// Grid axes in local units: one step in grid x moves (50, 25) and one step in grid y moves
        /// (50, -25). This gives the diamond layout that GridToLocal and WorldToGrid convert
        /// through.
        /// </summary>
        public readonly static Vector2 offsetX = new Vector2(50f, 25f);
        public readonly static Vector2 offsetY = new Vector2(50f, -25f);

        /// <summary>
        /// Depth per unit of y: the converters set z to y times 4, so z grows with y.
        /// </summary>
        public readonly static float zFactor = 4f;

        /// <summary>
        /// Asks for the input-handling frame rate only while the InitializeEffect mode runs; every
        /// other state lets the controller sleep.
        /// </summary>
        FramerateController.State IFramerateRequester.GetRate()
        {
            var state = Core.StateMachineExtensions.GetCurrentState<GridFacade>(this);
            if (state is InitializeEffect) {
                return FramerateController.State.HANDLING_USER_INPUT;
            }
            return FramerateController.State.SLEEP;
        }

        public Locker initializingLock { get { return m_initializingLock; } }
        public Features features { get { return m_features; } }

        /// <summary>
        /// Work deferred by ScheduleBackground. Update runs at most one of these per frame, first
        /// in first out, and only after initialization and activation.
        /// </summary>
        private Queue<Action> m_backgroundActionQueue = new Queue<Action>();

        public EventQueue eventQueue = new EventQueue();

        public BuildingParameters buildingParameters { get { return m_buildingParameters; } }
        public FieldRange buildingRegionPrefab { get { return m_buildingRegionPrefab; } }
        public FieldRange fieldRegionPrefab { get { return m_fieldRegionPrefab; } }

        public AnimationCurve initialCameraRotationCurve { get { return m_initialCameraRotationCurve; } }
        public AnimationCurve initialCameraZoomCurve { get { return m_initialCameraZoomCurve; } }
        public AnimationCurve initialCameraPositionCurve { get { return m_initialCameraPositionCurve; } }

        public AnimationCurve buildingPlottingCurve { get { return m_buildingPlottingCurve; } }

        /// <summary>
        /// Views created through this object; allBuildings adds the ones held by IHasBuildings
        /// components.
        /// </summary>
        public List<Building> buildings = new List<Building>();
        public List<Monster> monsters = new List<Monster>();
        /// <summary>
        /// Lookup from model to its view; AddBuilding and RemoveBuilding keep it in step with
        /// buildings. A second AddBuilding for the same model replaces the map entry, while the
        /// list keeps both views.
        /// </summary>
        protected Dictionary<IBuildingModel, Building> modelToBuilding = new Dictionary<IBuildingModel, Building>();
        public Dictionary<IBuildingModel, Building> buildingDictionary { get { return modelToBuilding; } }

        /// <summary>
        /// The building a skill's effects and coins are drawn on (PvPEventEffectState); the skills
        /// of this version set none.
        /// </summary>
        public Building coinRenderTextureTargetBuilding;

        public void ScheduleBackground(Action action)
        {
            m_backgroundActionQueue.Enqueue(action);
        }

        public bool canPlaySE { get; private set; }
        public void PermitSE()
        {
            canPlaySE = true;
        }

        public Session session
        {
            get { return m_session; }
            // Moves the event subscription from the old session to the new one and disposes the
            // old session, so only the current session feeds HandleSessionEvent.
            set
            {
                if (m_session != null)
                {
                    m_session.OnEvent -= HandleSessionEvent;
                    m_session.Dispose();
                }
                m_session = value;
                m_session.OnEvent += HandleSessionEvent;
            }
        }
        /// <summary>
        /// loginUser reads session.user and needs a session, while currentUser reads session.self
        /// and tolerates none. Because the two users can differ, storageBuildings follows the login
        /// user and items follows the current user.
        /// </summary>
        public UserModel loginUser
        {
            get { return session.user; }
        }

        public UserModel currentUser
        {
            get { return session != null ? session.self : null; }
        }
        public StorageBuildings storageBuildings
        {
            get { return loginUser.storageBuildings; }
        }

        public Items items
        {
            get { return currentUser.items; }
        }

        public GridEffects effects
        {
            // Uses the reference cached in Awake, falling back to a lookup if read before Awake
            // has run.
            get { return m_effects != null ? m_effects : GetComponent<GridEffects>(); }
        }

        public VirtualBuildingPlacer virtualBuildings
        {
            get { return GetComponent<VirtualBuildingPlacer>(); }
        }

        /// <summary>
        /// Concatenates this object's own list with the buildings of each IHasBuildings component
        /// present at the time of access. The result is lazy, so the lists themselves are read only
        /// when it is enumerated.
        /// </summary>
        public IEnumerable<Building> allBuildings
        {
            get
            {
                var allBuildings = buildings.AsEnumerable();
                foreach (var hasBuildings in GetComponents(typeof(IHasBuildings)).Cast<IHasBuildings>())
                {
                    allBuildings = allBuildings.Concat(hasBuildings.buildings);
                }
                return allBuildings;
            }
        }
        public IGroundInformationProvider groundInfo { get; private set; }

        [SerializeField] GameObject tileMapRenderDataRoot;
        public GameObject TileMapRenderDataRoot { get { return tileMapRenderDataRoot; } }
        /// <summary>
        /// Looks the component up on each access; Awake adds it, and OnDestroy disposes it through
        /// this property.
        /// </summary>
        public MarkerController markerController
        {
            get
            {
                return GetComponent<MarkerController> ();
            }
        }

        /// <summary>
        /// Adds the marker controller and the inviolable-area drawer before this object's Start
        /// runs, and caches GridEffects for the effects property.
        /// </summary>
        void Awake()
        {
            gameObject.AddComponent<MarkerController> ();
            gameObject.AddComponent<InviolableAreaDrawer>();
            m_effects = GetComponent<GridEffects> ();
        }

        void Start()
        {
            SingletonBehaviour<FramerateController>.Instance.Register(this);
        }

        /// <summary>
        /// Acquires the camera, UI and tutorial singletons and marks the grid active. Update stays
        /// idle until this has been called.
        /// </summary>
        public void Activate()
        {
            SingletonBehaviour<GridCamera>.Instance.Acquire();
            GameUI.Instance.Acquire();
            SingletonBehaviour<TutorialController>.Instance.Acquire();
            m_activated = true;
        }

        /// <summary>
        /// Returns each view the way CreateBuilding obtained it: destroyed if temporary, released
        /// to PrefabCache otherwise. It then empties the list, the model map and the virtual
        /// buildings.
        /// </summary>
        public void Cleanup()
        {
            foreach (var building in buildings)
            {
                DestroyBuilding(building);
            }
            buildings.Clear();
            modelToBuilding.Clear();
            virtualBuildings.Clear();
        }

        /// <summary>
        /// Coroutine that binds the session to the grid. It must run to completion, because the
        /// lock taken here is released only on its last line.
        /// </summary>
        public IEnumerator Initialize(Session session)
        {
            SingletonBehaviour<BackBuildingViewManager>.Instance.isActive = false;
            m_initializingLock.Lock();

            // Waits for the background to be presented, then builds ground information for the
            // area. The ground info is handed to the building collection before any view is
            // created below.
            yield return SingletonBehaviour<BGManager>.Instance.Present(session.areaSetting, session.self.area.def);
            var ground = new FieldTypeGroundInfomationProvider();
            ground.SetUp(session.self.area.def, session.areaSetting);
            this.groundInfo = ground;

            // With dontUseGroundInfo the building collection gets a null provider. The groundInfo
            // on this object still keeps the real one, and IsPlacable and Modify pass that one to
            // the session.
            if (session.areaSetting.dontUseGroundInfo)
            {
                session.buildings.SetGroundInfo(new NullGroundInformationProvider(), true);
            }
            else
            {
                session.buildings.SetGroundInfo(this.groundInfo, true);
            }
            // Assigned before the subscriptions below, because storageBuildings and items read
            // through session.
            this.session = session;
            session.buildings.OnEvent += HandleEvent;
            if (storageBuildings != null)
            {
                storageBuildings.OnEvent += HandleEventStorage;
            }
            session.self.OnEvent += HandleUserEvent;
            // Other users get their own handler, which forwards only to observers that ask for all
            // users. Self is skipped so that its events do not reach that handler as well.
            foreach (var user in session.otherUsers)
            {
                if (user != session.self)
                {
                    user.OnEvent += HandleOtherUserEvent;
                }
            }
            if (items != null) items.OnEvent += HandleItemOnEvent;

            session.happenings.OnMonsterEvent += HandleMonsterEvent;

            this.GetComponent<ActionVisualizer>().SetSession(session);
            InitializeCamera (session);
            // Building views are created one per frame; session.self.InvokeEvents runs only after
            // InitBuildings has created a view for every session building.
            yield return InitBuildings();
            session.self.InvokeEvents();
            if (session.abilities != null)
            {
                session.abilities.OnEvent += HandleAreaAbilityOnEvent;
                session.abilities.ReSetting();
            }

            // Single-frame yields spread monster setup and the switch to normal mode over separate
            // frames.
            yield return 0;
            InitMonster();
            yield return 0;
            StartNormal();
            yield return 0;

            // Attacker setup depends on the session kind: rival cities also initialize the
            // attacker UI, multi sessions use the multi variant, and other sessions skip it.
            UpdateLines();
            UpdateBuildableArea();
            SingletonBehaviour<TutorialController>.Instance.Initialize(session);
            Singleton<MobController>.Instance.RemoveAllMob();
            if (session.isRivalCity)
            {
                Singleton<AttackerController>.Current.Initialize(session.attackers);
                Singleton<AttackerController>.Current.InitializeUI();
            }
            else if (session.isMulti)
            {
                Singleton<AttackerController>.Current.InitializeForMulti(session.attackers);
            }
            // A synthetic INITIALIZE event goes through the normal user handler (observers, then
            // decorators), then self emits ALL, all before the lock is released.
            HandleUserEvent(new UserModel.Event(UserModel.EventType.INITIALIZE, null));
            session.self.Emit(UserModel.EventType.ALL);
            m_initializingLock.Unlock();
        }

        /// <summary>
        /// Null when the model has no view in modelToBuilding.
        /// </summary>
        public Building Retrieve(BuildingModel model)
        {
            Building building = null;
            modelToBuilding.TryGetValue(model, out building);
            return building;
        }

        /// <summary>
        /// The building whose area covers the grid point, or null.
        /// </summary>
        public Building Retrieve(Coord coord)
        {
            // The coord's x and y index the collision map directly; a cell with no model yields
            // null without consulting modelToBuilding.
            var model = session.buildings.collisionMap.GetFast(new Vector2(coord.x, coord.y));
            return model != null ? Retrieve(model) : null;
        }

        /// <summary>
        /// An instance of the preloaded effect under parent (PreloadAssetUtil.Instantiate).
        /// </summary>
        public GameObject Instantiate(string effectName, Transform parent)
        {
            return PreloadAssetUtil.Instantiate(effectName, parent);
        }

        /// <summary>
        /// A skill's effect over the whole screen, on the skill effect plane.
        /// </summary>
        public void AddEffectForSkill(string effectName)
        {
            Instantiate(effectName, GridCamera.Instance.ScreenEffect.SkillEffectPlane.transform);
        }

        /// <summary>
        /// A coin, the preloaded effect of that name, that rises from the middle of the screen and
        /// flies into building (StaffEffectCollectCoin, whose tweens have their own times, so
        /// speed and frame are not used).
        /// </summary>
        public StaffEffectCollectCoin AddCoin(Building building, string effectName, float speed, int frame)
        {
            var coin = Instantiate(effectName, GameUI.Instance.Anchors.Center.transform).AddOrGetComponent<StaffEffectCollectCoin>();
            coin.Setup(building);
            return coin;
        }

        private Session m_session;
        private GridEffects m_effects;
        private void InitializeCamera(Session session)
        {
            // Returns at the first missing piece: no session, no buildings, no head buildings, or
            // no head owned by self. The camera area is still set in the last three cases.
            if (session == null) return;

            // Multi sessions bound the camera by the area's current range; others use the area
            // definition's maximum size.
            SingletonBehaviour<GridCamera>.Instance.SetArea(session.isMulti ? session.self.area.range : session.self.area.def.maxSize);

            if (session.buildings == null) return;
            var heads = session.buildings.GetHead();
            if (heads.Count() == 0) return;
            var headquarter = heads.Where(b => b.user.IsSameUser(session.self)).FirstOrDefault();
            if (headquarter == null) return;

            // Centers on the first head building belonging to self; only rival-city sessions also
            // zoom, to the attack zoom constant.
            var pos = GridToWorld(headquarter.pos);
            SingletonBehaviour<GridCamera>.Instance.MoveTo(pos);
            if (session.isRivalCity)
            {
                SingletonBehaviour<GridCamera>.Instance.ZoomTo(ConstantsDef.Instance.initialZoomInAttack);
            }
        }

        /// <summary>
        /// CREATE builds and registers a view, then emits RESTORE on it. DELETE unregisters,
        /// flushes and disposes the matching view. CHANGE_LEVELUP_SETTING re-emits NONE on every
        /// rank-upable building of the current user. Every event, handled in the switch or not,
        /// then reaches the BuildingsEventHandler components and the decorators.
        /// </summary>
        void HandleEvent( Buildings.Event evt )
        {
            switch (evt.type) {
            case Buildings.EventType.CREATE:
                var building = CreateBuilding(evt.model, BuildingConfig.GetNormal(evt.model));
                AddBuilding(building);
                building.buildingModel.Emit(BuildingModel.EventType.RESTORE);
                break;
            case Buildings.EventType.DELETE:
                // Matched by model reference, and an unknown model is ignored. ProcessEvents runs
                // after the view leaves the list and map but before it is destroyed or pooled.
                var delbuilding = buildings.Where(x => x.model == evt.model).FirstOrDefault();
                if (delbuilding)
                {
                    RemoveBuilding(delbuilding);
                    delbuilding.ProcessEvents();
                    DestroyBuilding(delbuilding);
                }
                break;
            case Buildings.EventType.CHANGE_LEVELUP_SETTING:
                foreach (var b in currentUser.buildings.rankUpableBuildings[currentUser])
                {
                    b.Emit(BuildingModel.EventType.NONE);
                }
                break;
            }

            HandleBuildingsEvent( evt );
            InvokeDecorators();
        }

        /// <summary>
        /// Refreshes the shader globals first, then lets each GridDecorator component update.
        /// </summary>
        void InvokeDecorators()
        {
            UpdateBuildableArea ();
            foreach (var deco in GetComponents<GridDecorator> ()) {
                deco.OnUpdate ();
            }
        }

        /// <summary>
        /// PVP_SKILL_EVENT queues its context on an already running PvPEventEffectState, or
        /// otherwise enters that state with it. While BetMultiState is current, the event is
        /// dropped.
        /// </summary>
        void HandleSessionEvent( Session.Event evt )
        {
            switch ( evt.type ) {
                case Session.EventType.PVP_KILL_EVENT:
                    GameUI.Instance.Refresh ();
                    break;
                case Session.EventType.PVP_SKILL_EVENT:
                    var context = evt.param as PvpEventContext;
                    if( Core.StateMachineExtensions.GetCurrentState<Main>( SingletonBehaviour<Main>.Instance ) is MainStates.PvPEventEffectState ){
                        ( Core.StateMachineExtensions.GetCurrentState<Main>( SingletonBehaviour<Main>.Instance ) as MainStates.PvPEventEffectState ).AddQueue(context);
                    }
                    else if( !( Core.StateMachineExtensions.GetCurrentState<Main>( SingletonBehaviour<Main>.Instance ) is MainStates.BetMultiState ) ){
                        SingletonBehaviour<Main>.Instance.GetState().Enter<MainStates.PvPEventEffectState>( (p)=>{
                        		p.Set(context);
                        	});
                    }
                    break;
            }
        }

        public void UpdateLines()
        {
            // Draws line effects around the current user's buildable area only.
            m_fieldsDrawer.SetAreas(new List<IArea>{ currentUser.buildings.buildableArea});
        }
        
        /// <summary>
        /// Any storage event, whatever its type, resets the storage button.
        /// </summary>
        void HandleEventStorage(StorageBuildings.Event evt)
        {
            GameUI.Instance.StorageButton.Reset();
        }

        /// <summary>
        /// Disposed in OnDestroy.
        /// </summary>
        private AreaDrawer<LineEffect> m_fieldsDrawer = new AreaDrawer<LineEffect>(GridEffects.Type.LINE_EFFECT);

        /// <summary>
        /// Returns held sprite holders, then detaches each building's holder. A holder is kept only
        /// if a session building still needs its asset; otherwise it is given back. Only one holder
        /// per location is kept; a later building with the same location gets its holder back.
        /// </summary>
        private void CleanUpForVisit()
        {
            foreach (var item in m_holdersForVisit)
            {
                item.Value.Release();
            }
            m_holdersForVisit.Clear();

            // Collects both locations of each required-asset pair from every session building.
            HashSet<AssetLocation> usingLocations = new HashSet<AssetLocation>();
            foreach (var item in session.buildings)
            {
                foreach (var location in item.GetRequiredAssets())
                {
                    usingLocations.Add(location.first);
                    usingLocations.Add(location.second);
                }
            }
            foreach (var b in buildings)
            {
                var holder = b.sprite.ReleaseHolderTemporary();
                if (holder != null)
                {
                    if (usingLocations.Contains(holder.baseHolder.location) && !m_holdersForVisit.ContainsKey(holder.baseHolder.location))
                        m_holdersForVisit[holder.baseHolder.location] = holder;
                    else
                        b.sprite.RestoreHolderTemporary(holder);
                }
            }

        }

        /// <summary>
        /// At most one kept holder per asset location; filled by CleanUpForVisit and released at
        /// its next call.
        /// </summary>
        Dictionary<AssetLocation, BuildingSpriteHolder> m_holdersForVisit = new Dictionary<AssetLocation, BuildingSpriteHolder>();
        IEnumerator InitBuildings()
        {
            // OrderBy is stable and sorts 0 before 1, so head (master) buildings are created after
            // all others. Other buildings keep their original order. One building is created per
            // frame.
            var evts = session.buildings.OrderBy(b => b.def.type.isHead ? 1 : 0);
            foreach (var evt in evts)
            {
                AddBuilding(CreateBuilding(evt, BuildingConfig.GetNormal(evt)));
                yield return null;
            }
        }

        /// <summary>
        /// Destroys every existing monster object and rebuilds the list from the session's move
        /// happenings. With no happenings the list ends empty.
        /// </summary>
        void InitMonster()
        {
            foreach (var monster in monsters)
            {
                Destroy(monster.gameObject);
            }
            monsters.Clear();
            if (session.happenings != null)
            {
                foreach (MoveHappeningModel h in session.happenings.moveHappenings.Values)
                {
                    monsters.Add(CreateMonster(h));
                }
            }
        }

        /// <summary>
        /// Registers the view in both the list and the map; RemoveBuilding undoes both.
        /// </summary>
        public void AddBuilding(Building building)
        {
            buildings.Add(building);
            modelToBuilding[building.model] = building;
        }
        void RemoveBuilding(Building building)
        {
            modelToBuilding.Remove(building.model);
            buildings.Remove(building);
        }

        public Building CreateBuilding(IBuildingModel model, BuildingConfig config)
        {
            // temporary wins over obj, so a config with both flags uses the temporary prefab.
            // Temporary views are new instances and the others come from PrefabCache, which is why
            // DestroyBuilding checks the same flag.
            var prefab = config.temporary ? m_temporaryBuildingPrefab : config.obj  ? m_objectBuildingPrefab : m_buildingPrefab;
            Building building = null;

            if( config.temporary ) building = UnityUtils.Instantiate( prefab );
            else building = Singleton<PrefabCache>.Instance.Acquire( prefab ) as Building;

            // The format indices put the name first: id 12 with name "house" gives "b_house_12".
            building.name = string.Format ("b_{1}_{0}", model.def.id, model.name);
            if (!config.useBackView)
            {
                building.GetComponent<BackBuildingViewController>().Invalidate();
            }
            building.Initialize (this, model, config);
            return building;
        }
        
        public Building CreateBuildingForDisplay(BuildingDef def)
        {
            // Builds a view for a definition without a real model: a temporary model with forced
            // high graphics and the External config, with events processed once. The gameplay and
            // effect components are then stripped. Destroy removes components at the end of the
            // frame, so they are still attached when this returns.
            var temporaryModel = new TemporaryBuildingModel(def.defaultParam);
            temporaryModel.ForcedHighGraphics();
            var building = CreateBuilding(temporaryModel, BuildingConfig.External);
            if (building == null) return null;
            building.ProcessEvents();
            Destroy(building.GetComponent<FloatingPowerSupplyPresenter>());
            Destroy(building.GetComponent<AreaEffectController>());
            Destroy(building.GetComponent<AreaEffectDisplayController>());
            Destroy(building.GetComponent<CoinEffectController>());
            Destroy(building.GetComponent<MovingConstPresenter>());
            Destroy(building.GetComponent<AreaEffectAnimator>());
            Destroy(building.GetComponent<BackBuildingViewController>());
            Destroy(building.GetComponent<RendererHook>());

            return building;
        }

        /// <summary>
        /// Uses config.temporary, the same flag CreateBuilding chose by, to destroy fresh instances
        /// and hand pooled ones back to PrefabCache.
        /// </summary>
        void DestroyBuilding(Building building)
        {
            if (building.config.temporary) {
                Destroy(building.gameObject);
            } else {
                Singleton<PrefabCache>.Instance.Release(building);
            }
        }

        /// <summary>
        /// Each monster view is a new instance of one fixed resource with a Monster component
        /// added, put on the grid layer and parented under this object. It is named "m_" plus the
        /// def id, "_" and the def type.
        /// </summary>
        public Monster CreateMonster(MoveHappeningModel monster)
        {
            var obj = UnityUtils.Instantiate<GameObject>(Resources.Load("MapCharacter/Chara_Mob_Monster_A_001")).AddComponent<Monster>();
            obj.gameObject.SetLayerRecursively( LayerManager.Grid );
            obj.name = string.Format ("m_{0}_{1}", monster.def.id, monster.def.type);
            obj.transform.parent = this.transform;
            obj.Initialize(monster);
            return obj;
        }

        /// <summary>
        /// Inverse of GridToLocal after undoing this transform. With Size() = 50*-25 - 50*25 =
        /// -2500, local (50, 25) gives x = (-1250 - 1250) / -2500 = 1 and y = 0, and local (50,
        /// -25) gives (0, 1). z is set to four times the grid y.
        /// </summary>
        public static Vector3 WorldToGrid(Vector3 world)
        {
            world = Instance.transform.InverseTransformPoint(world);
            var res = new Vector3((world.x * offsetY.y - world.y * offsetY.x) / Size(),
                                  (world.x * offsetX.y - world.y * offsetX.x) / -Size(),
                                  0);
            res.z = res.y * zFactor;
            return res;
        }
        /// <summary>
        /// Grid to local units: (1, 0) maps to (50, 25, 100), (0, 1) to (50, -25, -100), and (1, 1)
        /// to (100, 0, 0); z is four times the local y.
        /// </summary>
        public static Vector3 GridToLocal(Vector3 grid)
        {
            var res = new Vector3(grid.x * offsetX.x + grid.y * offsetY.x,
                                  grid.x * offsetX.y + grid.y * offsetY.y,
                                  0);
            res.z = res.y * zFactor;
            return res;
        }
        public static Vector3 GridToWorld(Vector3 grid)
        {
            return Instance.transform.TransformPoint(GridToLocal(grid));
        }

        /// <summary>
        /// Determinant of the two axes, -2500 with the current offsets. WorldToGrid divides by it,
        /// so the offsets must not be parallel.
        /// </summary>
        private static float Size()
        {
            return offsetX.x * offsetY.y - offsetY.x * offsetX.y;
        }

        /// <summary>
        /// Ticks the session every fourth frame while the time provider is valid, and runs one
        /// queued background action per frame. Nothing runs while initializing, before Activate, or
        /// without a session.
        /// </summary>
        void Update()
        {
            if (m_initializingLock.isLocked) {
                return;
            }
            if (!m_activated || session == null) {
                return;
            }
            if ( TimeProvider.defaultProvider.isValid && Time.frameCount%4==0 ) {
                var now = TimeProvider.time;
                session.OnTick(now);
            }
            if (m_backgroundActionQueue.Count > 0)
            {
                m_backgroundActionQueue.Dequeue().Invoke();
            }
        }

        /// <summary>
        /// True while a mover component is attached to this object; isMoveMode also counts a
        /// plotter.
        /// </summary>
        public bool isMoving
        {
            get
            {
                return GetComponent<BuildingStorageMover>() != null || GetComponent<BuildingMover>() != null;
            }
        }
        public bool isMoveMode
        {
            get
            {
                return GetComponent<BuildingStorageMover>() != null || GetComponent<BuildingMover>() != null || GetComponent<BuildingPlotter>() != null;
            }
        }
        public bool isStorageMode
        {
            get
            {
                return GetComponent<GridManipulators.TemporaryRemover>() != null;
            }
        }

        /// <summary>
        /// Stops any running "BGMono" fade and resets it to 0 before applying the batch. The hunt
        /// update then runs once, for the first update whose building has a hunting value; later
        /// ones are skipped.
        /// </summary>
        public void Modify( List<CTuple<BuildingModel,TemporaryBuildingModel>> updates, PriceModel price )
        {
            iTween.StopByName( gameObject, "BGMono" );
            OnUpdateBGMono( 0 );
            BuildingUpdateActionExtensions.Modify( currentUser, updates, price );
            foreach ( var update in updates ) {
                if ( update.first.hunting != null ) {
                    Core.HuntUpdateExtensions.HuntUpdate( currentUser, update.first.hunting, update.first );
                    break;
                }
            }
        }
        
        /// <summary>
        /// The building itself is in the excluded list, so its current footprint does not block the
        /// new area. When the area is not placable, nothing is applied.
        /// </summary>
        public void Modify( Building building, Vector2 pos, bool rotate, PriceModel price  )
        {
            var target = building.buildingModel;
            var session = this.session;
            var user = currentUser;
            var area = Core.BuildingGeometryExtensions.GetArea(target, pos, rotate);
            var placable = session.IsPlacable(user, area, new List<IBuildingModel> { target }, this.features, groundInfo );
            if ( placable ) {
                iTween.StopByName( gameObject, "BGMono" );
                OnUpdateBGMono( 0 );
                BuildingUpdateActionExtensions.Modify( currentUser, target, pos, rotate, price);
                if ( target.hunting != null ) {
                    Core.HuntUpdateExtensions.HuntUpdate( currentUser, target.hunting, target );
                }
            }
        }

        /// <summary>
        /// pos is cast to int, truncating toward zero: (3.7, 2.2) restores at (3, 2).
        /// </summary>
        public void ModifyStorage(BuildingParameterDef building, Vector2 pos, bool rotate)
        {
            Core.StorageBuildingRemoveExtensions.Restore( currentUser, building, (int)pos.x, (int)pos.y, rotate);
        }

        /// <summary>
        /// Enters InitializeEffect, which also raises the frame rate through GetRate, and polls at
        /// each end of frame until the effect completes; the view UI is shown afterwards.
        /// </summary>
        public IEnumerator StartInitializeEffect( Action onComplete )
        {
            var effect = StartMode<InitializeEffect>();
            effect.Initialize( onComplete );
            while ( !effect.IsComplete ) {
                yield return new WaitForEndOfFrame();
            }
            GameUI.Instance.View();
        }

        /// <summary>
        /// Reads Session.current rather than this.session to choose between the edit UI with
        /// message layer mode and the view UI with normal layer mode. The BGMono fade is then
        /// stopped and reset to 0.
        /// </summary>
        public void StartNormal()
        {
            var normal = StartMode<GridViewer>();
            if( Session.current.isLayouting ) {
                GameUI.Instance.Edit();
                SingletonBehaviour<LayerManager>.Instance.MessageMode();
            } else {
                GameUI.Instance.View();
                SingletonBehaviour<LayerManager>.Instance.NormalMode();
            }
            normal.Initialize ();
            iTween.StopByName( gameObject, "BGMono" );
            OnUpdateBGMono( 0 );
        }

        public bool IsNormalMode()
        {
            return Core.StateMachineExtensions.GetCurrentState<GridFacade>(this) is GridViewer;
        }

        /// <summary>
        /// The not-buildable overlay shows whenever self has an inviolable area, or while a
        /// BuildingManipulator mode is active.
        /// </summary>
        private bool ShouldShowNotBuildable()
        {
            if (Session.current.GetInviolableArea(Session.current.self) != null) return true;
            var state = Core.StateMachineExtensions.GetCurrentState<GridFacade>(this);
            return state is BuildingManipulator;
        }

        private float GetNotBuildableColor()
        {
            var state = Core.StateMachineExtensions.GetCurrentState<GridFacade>(this);
            return !(state is BuildingManipulator) ? m_notBuildableColor1 : m_notBuildableColor2;
        }

        private float GetNotBuildableMono()
        {
            var state = Core.StateMachineExtensions.GetCurrentState<GridFacade>(this);
            return !(state is BuildingManipulator) ? m_notBuildableMono1 : m_notBuildableMono2;
        }

        public void StartBuyoutView()
        {
            var buyOut = StartMode<BuyoutViewer>();
            buyOut.Initialize ();
            GameUI.Instance.BuyoutView ();
        }

        public void StartChatView()
        {
            GameUI.Instance.ChatView ();
        }
        
        public void StartChatViewInPvP()
        {
            GameUI.Instance.ChatViewInPvP ();
        }
        
        public void StartChatViewInResult()
        {
            GameUI.Instance.ChatViewInResult ();
        }
        
        /// <summary>
        /// decide invokes the building's active skill only while skill.invokeSkill is false,
        /// marking the skill used first, then returns to normal mode. cancel returns to normal mode
        /// directly.
        /// </summary>
        public void StartActiveSkillView( BuildingModel building )
        {
            var skill = StartMode<ActiveSkillViewer>();
            skill.SetUp( building );
            Action decide = () => {
                if( !skill.invokeSkill ){
                    skill.Used();
                    building.def.activeSkill.Invoke( building );
                    StartNormal();
                }
            };
            Action cancel = () => {
                StartNormal();
            };

            GameUI.Instance.ActiveSkillView( building, decide, cancel );
        }

        public void StartExtend()
        {
            StartMode<ExtendEffect>();
        }

        public BuildingSelector StartSelect()
        {
            return StartMode<BuildingSelector> ();
        }

        public void StartResult()
        {
            var result = StartMode<ResultViewer>();
            result.Initialize();
            iTween.StopByName( gameObject, "BGMono" );
            OnUpdateBGMono( 0 );
            GameUI.Instance.ResultView();
        }

        public void StartStaffEffect()
        {
            StartMode<StaffEffect> ();
        }

        /// <summary>
        /// Disables every GridInput mode flag and resets _BGMono to 0 without entering a new state.
        /// </summary>
        public void StartPvPStartEffect()
        {
            SingletonBehaviour<GridInput>.Instance.SetMode(false,false,false,false,false);
            iTween.StopByName( gameObject, "BGMono" );
            OnUpdateBGMono( 0 );
        }

        public void StartEventPanelEffect(){
            StartMode<EventPanelEffectViewer>();
        }

        public void StartOverlook( PanelOverlook panel, Action callback )
        {
            var overlook = StartMode<OverlookViewer> ();
            overlook.Initialize( panel, callback );
        }

        /// <summary>
        /// Needs the OverlookViewer entered by StartOverlook to still be attached to this object.
        /// </summary>
        public void FinishOverlook()
        {
            GetComponent<OverlookViewer>().Finish();
        }

        public void StartSelectMove()
        {
            var mover = StartMode<BuildingMovingSelector> ();
            mover.Initialize ();
            GameUI.Instance.Modify();
        }
        
        /// <summary>
        /// The move modes share one sequence: stop the fade, set _GridAlpha to 1, refresh, and set
        /// _BGMono to 1 at once without a fade. They then switch to the modify UI and the plotting
        /// layer mode.
        /// </summary>
        public void StartMove( Building building, bool isDrag )
        {
            var mover = StartMode<BuildingMover> ();
            mover.Initialize( building , isDrag);
            iTween.StopByName(gameObject, "BGMono");
            Shader.SetGlobalFloat( "_GridAlpha", 1 );
            UpdateBuildableArea();
            OnUpdateBGMono( 1 );
            GameUI.Instance.Modify();
            SingletonBehaviour<LayerManager>.Instance.PlottingMode();
        }

        /// <summary>
        /// Self's area range, narrowed to its intersection with the inviolable area when one
        /// exists.
        /// </summary>
        RectArea GetBuildableRangeForDisplay()
        {
            RectArea buildableArea = SingletonBehaviour<GridFacade>.Instance.currentUser.area.range;
            var inviolableArea = Session.current.GetInviolableArea(Session.current.self);
            if (inviolableArea != null)
            {
                buildableArea = buildableArea.And(inviolableArea.rect);
            }
            return buildableArea;
        }

        /// <summary>
        /// Pushes all grid shader state from m_bgMono, the current mode and the buildable range.
        /// The range goes out as (x, y, maxX + 1, maxY + 1), so x 0 with maxX 9 sends 0 and 10.
        /// </summary>
        void UpdateBuildableArea()
        {
            var buildableArea = GetBuildableRangeForDisplay();
            Shader.SetGlobalFloat("_BGMono", m_bgMono );
            float nbc = ShouldShowNotBuildable() ? GetNotBuildableColor() : 1f;
            Shader.SetGlobalFloat("_NotBuildable", nbc );
            float nbm = ShouldShowNotBuildable() ? GetNotBuildableMono() : 1f;
            Shader.SetGlobalFloat("_NotBuildableMono", nbm);
            Shader.SetGlobalVector("_BuildableArea", new Vector4(buildableArea.x, buildableArea.y, buildableArea.maxX + 1, buildableArea.maxY + 1));
            // BG_MONO_ON follows either a not-buildable mono below 1 or any positive _BGMono;
            // BG_GRID_ON follows _BGMono alone.
            if (nbm < 1f || m_bgMono > 0)
            {
                Shader.EnableKeyword("BG_MONO_ON");
            }
            else
            {
                Shader.DisableKeyword("BG_MONO_ON");
            }
            if (m_bgMono > 0)
            {
                Shader.EnableKeyword("BG_GRID_ON");
            }
            else
            {
                Shader.DisableKeyword("BG_GRID_ON");
            }
            if (ShouldShowNotBuildable())
            {
                Shader.EnableKeyword("BG_BUILDABLE_ON");
            }
            else
            {
                Shader.DisableKeyword("BG_BUILDABLE_ON");
            }
            SingletonBehaviour<OutOfBounds>.Instance.SetArea(Session.current.self.area.def.maxSize);
        }

        public void StartSimpleMove( Building building ,bool isDrag )
        {
            // In layout mode the TemporaryMover variant is entered; it is a BuildingMover, so the
            // same Initialize call serves both.
            var mover = Session.current.isLayouting ? (BuildingMover)StartMode<GridManipulators.TemporaryMover> () : StartMode<BuildingMover> ();
            mover.Initialize( building , isDrag);
            iTween.StopByName(gameObject, "BGMono");
            Shader.SetGlobalFloat( "_GridAlpha", 1 );
            UpdateBuildableArea();
            OnUpdateBGMono( 1 );
            GameUI.Instance.Modify();
            SingletonBehaviour<LayerManager>.Instance.PlottingMode();
        }

        /// <summary>
        /// Storage mode keeps _BGMono at 0.
        /// </summary>
        public void StartStorageMode()
        {
            var remover = StartMode<GridManipulators.TemporaryRemover> ();
            remover.Initialize ();
            UpdateBuildableArea();
            OnUpdateBGMono( 0 );
        }

        /// <summary>
        /// iTween calls this by name on this object at each step of the "BGMono" fades, so its name
        /// and parameter must stay as they are.
        /// </summary>
        public void OnUpdateBGMono( float value )
        {
            m_bgMono = value;
            UpdateBuildableArea();
        }

        /// <summary>
        /// Without drag, Initialize gets no position; with drag, it gets pos. The rest matches the
        /// other move modes.
        /// </summary>
        public void StartMoveFromTemporaryStorage( BuildingParameterDef building, Action callback , bool isDrag, Vector2 pos )
        {
            var store = StartMode<GridManipulators.TemporaryStorageMover> ();
            if ( !isDrag ) {
                store.Initialize( building, callback );
            } else {
                store.Initialize( building , pos , callback);
            }
            iTween.StopByName(gameObject, "BGMono");
            Shader.SetGlobalFloat( "_GridAlpha", 1 );
            UpdateBuildableArea();
            OnUpdateBGMono( 1 );
            GameUI.Instance.Modify();
            SingletonBehaviour<LayerManager>.Instance.PlottingMode();
        }

        public void StartMoveFromStorage(BuildingParameterDef building, Action callback, bool isDrag, Vector2 pos)
        {
            var store = StartMode<BuildingStorageMover>();
            if (!isDrag)
            {
                store.Initialize(building, callback);
            }
            else
            {
                store.Initialize(building, pos, callback);
            }
            iTween.StopByName(gameObject, "BGMono");
            Shader.SetGlobalFloat("_GridAlpha", 1);
            UpdateBuildableArea();
            OnUpdateBGMono(1);
            GameUI.Instance.Modify();
            SingletonBehaviour<LayerManager>.Instance.PlottingMode();
        }

        /// <summary>
        /// Unlike the move modes, _BGMono fades from 0 to 1 over 0.5 s after a 1 s delay. The tween
        /// is named "BGMono", the name the other modes stop.
        /// </summary>
        public void PrepareStartPlot(IBuildingStoreItem building, Action<Vector2,bool, bool>callback )
        {
            var eff = StartMode<BuildingBuyEffect>();
            eff.Initialize (building, callback );
            iTween.StopByName( gameObject, "BGMono" );
            Shader.SetGlobalFloat( "_GridAlpha", 1 );
            UpdateBuildableArea();
            iTween.ValueTo( gameObject, iTween.Hash(
                "name", "BGMono",
                "from", 0f,
                "to", 1f,
                "time", 0.5f,
                "delay", 1f,
                "easetype", iTween.EaseType.easeInOutQuad,
                "onupdate", "OnUpdateBGMono" ) );
            GameUI.Instance.Plot();
        }

        /// <summary>
        /// When the plotter cannot keep placing, _BGMono fades back from 1 to 0 over 0.24 s after a
        /// 0.25 s delay; otherwise nothing changes.
        /// </summary>
        public void OnPlotterAttept( bool canPlaceContinuously )
        {
            if ( !canPlaceContinuously ) {
                iTween.StopByName( gameObject, "BGMono" );
                Shader.SetGlobalFloat( "_GridAlpha", 1 );
                UpdateBuildableArea();
                iTween.ValueTo( gameObject, iTween.Hash(
                    "name", "BGMono",
                    "from", 1f,
                    "to", 0f,
                    "time", 0.24f,
                    "delay", 0.25f,
                    "easetype", iTween.EaseType.easeInOutQuad,
                    "onupdate", "OnUpdateBGMono" ) );
            }
        }

        /// <summary>
        /// callback is attached to the plotter's OnComplete before Initialize runs.
        /// </summary>
        public void StartPlot(IBuildingStoreItem store, Action<Vector2,bool, bool>callback, TemporaryBuildingModel model, Building tempBuilding, FieldRange tempGround , bool grabbing , Vector3 grabOffset )
        {
            var plot = StartMode<BuildingPlotter>();
            plot.OnComplete += callback;
            plot.Initialize( store, model, tempBuilding, tempGround, grabbing, grabOffset );
            GameUI.Instance.Plot();
        }

        /// <summary>
        /// The footprint and plain field range helpers use m_buildingRegionPrefab. Only the
        /// selector overload uses m_fieldRegionPrefab, and it also enters GridRangeSelector mode
        /// with isPlacable.
        /// </summary>
        public FieldRange CreateBuildingGround(IBuildingModel model,Transform parent = null)
        {
            var created = UnityUtils.Instantiate(m_buildingRegionPrefab);
            created.Initialize(this, model, parent);
            return created;
        }
        
        public FieldRange CreateFieldRange( Vector2 pos , Vector2 shape  )
        {
            var created = UnityUtils.Instantiate( m_buildingRegionPrefab );
            created.InitializeWithoutBuilding( pos,shape);
            return created;
        }
        
        
        public GridRangeSelector CreateFieldRange(  Vector2 pos , Vector2 shape ,Func<RectArea,bool> isPlacable )
        {
            var created = UnityUtils.Instantiate( m_fieldRegionPrefab );
            created.InitializeWithoutBuilding( pos , shape);
            var selector = StartMode<GridRangeSelector>();
            selector.Initalize( created , isPlacable );
            return selector;
        }

        public FieldRange CreateFieldRangeEffect( Vector2 pos , Vector2 shape )
        {
            var created = UnityUtils.Instantiate( m_buildingRegionPrefab );
            created.InitializeWithoutBuilding( pos,shape);
            return created;
        }


        /// <summary>
        /// True when any cell next to the building's area holds a road or bridge among the current
        /// user's buildings; a null building gives false.
        /// </summary>
        public bool isConnectedRoad(IBuildingModel building)
        {
            if (building == null) return false;

            var neighborhood = Core.BuildingGeometryExtensions.GetArea(building).GetNeighboringPositions()
                .Select(x => currentUser.buildings.GetAt(x))
                .Where(x => x != null);
            return neighborhood.Any(x => x.isRoad || x.isBridge);
        }

        /// <summary>
        /// Enters T on this object's state machine, then refreshes the shader globals, since the
        /// not-buildable values depend on the current state.
        /// </summary>
        T StartMode<T>() where T : GridManipulator, new()
        {
            var c = Core.StateMachineExtensions.State<GridFacade> (this).Enter <T>();
            UpdateBuildableArea ();
            return c;
        }

        /// <summary>
        /// Forwards to the session with the current user, this object's features and groundInfo.
        /// </summary>
        public CheckPlacableResult IsPlacable(RectArea area, IEnumerable<IBuildingModel> excepts, bool fromStorage = false, bool onlyCollision = false, bool ignoreBuyableCount = false)
        {
            return session.IsPlacable( currentUser, area, excepts, this.features, groundInfo, fromStorage, onlyCollision, ignoreBuyableCount);
        }
        public CheckPlacableResult IsPlacable( IBuildingModel building, IEnumerable<IBuildingModel> excepts, bool fromStorage )
        {
            return session.IsPlacable( currentUser, Core.BuildingGeometryExtensions.GetArea(building), excepts, this.features, groundInfo, fromStorage );
        }
        public CheckPlacableResult IsRemovable( Building building )
        {
            return session.buildings.IsRemovable( building.model );
        }

        public void Extend(RectArea range)
        {
            Core.LandExtensions.Extend(currentUser, range );
        }

        /// <summary>
        /// World position of the cell plus the building layer offset.
        /// </summary>
        public global::Grid GetGrid( int x, int y )
        {
            var grid = new global::Grid();
            grid.X = x;
            grid.Y = y;
            grid.Position = GridToWorld(new Vector2(x, y)) + Core.GridLayerExtensions.ToVector(GridLayer.BUILDING);
            return grid;
        }

        public bool IsRoad( int x, int y )
        {
            return session.buildings.IsKindOfRoad(new Vector2(x, y));
        }

        void OnDestroy()
        {
            m_fieldsDrawer.Dispose();
            markerController.Dispose ();
        }

        void HandleBuildingsEvent( Buildings.Event evt )
        {
            foreach ( var observer in GetComponents<BuildingsEventHandler>() ) {
                observer.HandleEvent( evt );
            }
        }

        /// <summary>
        /// The user's own events go to every UserEventHandler, then to the decorators.
        /// </summary>
        void HandleUserEvent( UserModel.Event evt )
        {
            foreach ( var observer in GetComponents<UserEventHandler>() ) {
                observer.HandleEvent( evt );
            }
            InvokeDecorators();
        }

        /// <summary>
        /// Other users' events refresh the decorators first and reach only handlers with
        /// handleAllUsers set.
        /// </summary>
        void HandleOtherUserEvent( UserModel.Event evt )
        {
            InvokeDecorators();
            foreach (var observer in GetComponents<UserEventHandler>())
            {
                if (observer.handleAllUsers)
                {
                    observer.HandleEvent(evt);
                }
            }
        }

        /// <summary>
        /// DELETE matches by model reference and ignores unknown models.
        /// </summary>
        void HandleMonsterEvent(Happenings.MonsterEvent evt)
        {
            switch (evt.type)
            {
                case Happenings.MonsterEventType.CREATE:
                    monsters.Add(CreateMonster(evt.model));
                    break;
                case Happenings.MonsterEventType.DELETE:
                    var model = monsters.Where(x => x.monster == evt.model).FirstOrDefault();
                    if (model)
                    {
                        monsters.Remove(model);
                        Destroy(model.gameObject);
                    }
                    break;
            }
        }

        void HandleItemOnEvent(Items.Event evt)
        {
            foreach (var observer in GetComponents<ItemEventHandler>())
            {
                observer.HandleEvent( evt );
            }
        }

        void HandleAreaAbilityOnEvent(AreaAbilities.Event evt)
        {
            foreach (var observer in GetComponents<AreaAbilityEventHandler>())
            {
                observer.HandleEvent(evt);
            }
        }

        /// <summary>
        /// Mission handling follows the login user, session.user.
        /// </summary>
        public void HandleMobOnEvent(MobController.MobEvent obj)
        {
            session.user.missions.HandleMobEvent(obj);
        }

        /// <summary>
        /// Invalidate and Validate form a pair: one hides the camera object and locks the UI and
        /// input, and the other undoes each step.
        /// </summary>
        public void Invalidate()
        {
            SingletonBehaviour<GridCamera>.Instance.gameObject.SetActive(false);
            GameUI.Instance.Lock();
            Core.LockExtensions.Lock(SingletonBehaviour<GridInput>.Instance);
        }
        public void Validate()
        {
            SingletonBehaviour<GridCamera>.Instance.gameObject.SetActive(true);
            GameUI.Instance.Unlock();
            Core.LockExtensions.Unlock(SingletonBehaviour<GridInput>.Instance);
        }

        /// <summary>
        /// Uses UnityEngine.Object.Instantiate, not the string overload above. Setting parent keeps
        /// the world transform, so local position, rotation and scale are reset to sit exactly on
        /// balloonRoot.
        /// </summary>
        public void PlayGoldUseEffect(Building targetBuilding)
        {
            GameObject obj = (GameObject)Instantiate(Resources.Load("Effects/CB_UI_FX_Diamond01_A_001"));
            obj.transform.parent = targetBuilding.balloonRoot;
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localRotation = Quaternion.identity;
            obj.transform.localScale = Vector3.one;
        }
        /// <summary>
        /// Tests the cell center: (3, 4) becomes (3.5, 4.5), and a point outside the area's max
        /// size fails. In water, only an empty river cell passes. On land, a road or bridge cell
        /// passes, or an empty river cell; empty non-river ground does not.
        /// </summary>
        public bool IsPlacableForAnimal( Vector2 gridPos, bool inWater )
        {
            gridPos += new Vector2( 1, 1 ) * 0.5f;
            if ( !session.self.area.def.maxSize.Contains( gridPos ) ) return false;
            var buildings = session.buildings;
            var building = buildings.GetAt( gridPos );
            bool isRiver = buildings.groundInfo != null && President.Models.IGroundInformationProviderExtensions.GetAt( buildings.groundInfo, gridPos ) == GroundType.RIVER;
            bool isNotBuilding = building == null;
            bool isRoad = building != null && (building.IsRoad() || building.isBridge);
            if ( inWater ) {
                return isRiver && isNotBuilding;
            } else {
                return isRiver ? isNotBuilding ? true : isRoad : isRoad;
            }
        }

        /// <summary>
        /// Tries the position itself, then each cell of the 3 by 3 block centered on it in
        /// RectArea's enumeration order. Returns null when no cell passes the land test.
        /// </summary>
        public Vector2? GetPlacablePosForAttacker( Vector2 gridPos )
        {
            if ( IsPlacableForAnimal( gridPos, false ) ) {
                return gridPos;
            } else {
                RectArea area = new RectArea( gridPos - Vector2.one, Vector2.one * 3 );
                foreach ( var pos in area ) {
                    if ( IsPlacableForAnimal( pos, false ) ) {
                        return pos;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Up to 100 random cells are tried, with x in [area.x, area.maxX) and y in [area.y,
        /// area.maxY), since integer Random.Range excludes its maximum. Returns Vector2.zero when
        /// every try fails, which callers cannot tell from a real hit at (0, 0).
        /// </summary>
        public Vector2 GetPlacablePositionForAnimal( bool inWater )
        {
            RectArea area = session.self.area.def.maxSize;
            for ( int i = 0; i < 100; i++ ) {
                int x = UnityEngine.Random.Range( area.x, area.maxX );
                int y = UnityEngine.Random.Range( area.y, area.maxY );
                var pos = new Vector2( x, y );
                if ( IsPlacableForAnimal( pos, inWater ) ) {
                    return pos;
                }
            }
            return Vector2.zero;
        }

        /// <summary>
        /// Sets _BGMono to 1 and reapplies the back views; FinishShowAttackableBuilding does the
        /// same with 0.
        /// </summary>
        public void StartShowAttackableBuilding()
        {
            OnUpdateBGMono( 1 );
            SingletonBehaviour<BackBuildingViewManager>.Instance.ApplyAll();
        }

        public void FinishShowAttackableBuilding()
        {
            OnUpdateBGMono( 0 );
            SingletonBehaviour<BackBuildingViewManager>.Instance.ApplyAll();
        }
    }

}
