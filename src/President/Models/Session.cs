/*
 * Holds one play session's state: the city's user and the player, other users, buildings, event
 * panels, hunt, surprise, visitors, teams and reservations. The login constructor copies all of
 * this from a LoginModel, makes the static current point here, picks an executor from the login's
 * runtime type and pushes it onto the dispatcher, and wires user, building and storage events so
 * that any change purges the calculator. Initialize must come next: it subscribes to network and
 * API callbacks, initializes users and buildings, and builds the Calculator from GetCalculators.
 * After that, each OnTick advances users, buildings and the calculator, then drains the message
 * and action queues that the callbacks filled. Dispose undoes the subscriptions and destroys
 * visitor objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using President.App;
using President.Grid;
using President.Models.Apis;
using President.Models.Defs;
using President.Networking;
using President.Models.Future;
using System.Runtime.CompilerServices;
using President.Tutorial;
using Core;

namespace President.Models
{
    /// <summary>
    /// Implements ILockable through m_locker; while that locker is locked, OnTick returns before
    /// doing any work.
    /// </summary>
    public class Session : ILockable
    {
        /// <summary>
        /// Null unless the login carried an eventPanel block, and the same holds for the three
        /// fields below.
        /// </summary>
        protected List<EventPanel> m_eventPanels;
        protected List<EventPanelSetting> m_eventPanelSettings;
        /// <summary>
        /// Set from the login and reset by ConsumeEventPanel. CanInvokeEventPanel measures the
        /// cooldown from this time.
        /// </summary>
        protected DateTime m_lastEventPanelTime;
        /// <summary>
        /// Each entry blocks automatic panels for the minute before and the minute after it.
        /// </summary>
        protected List<DateTime> m_supplyTimeList;

        /// <summary>
        /// When the field is null this returns a fresh empty list on every call, so a Remove on it
        /// changes nothing. Otherwise it is the stored list itself, so ConsumeEventPanel's Remove
        /// shrinks m_eventPanels.
        /// </summary>
        public List<EventPanel> eventPanels { get { return m_eventPanels ?? new List<EventPanel>(); } }

        #region event-panel

        /// <summary>
        /// sourceLoginModel is null for sessions built without a login; "is" is then false, so only
        /// the timing check decides.
        /// </summary>
        public bool canInvokeEventPanelsAutomatically
        {
            get { return !(sourceLoginModel is PseudoLoginModel) && CanInvokeEventPanel(TimeProvider.time); }
        }

        /// <summary>
        /// The cooldown and the supply-time blackout apply only under compatibility version 2;
        /// below it this always returns true. Example: last panel at 10:00 and interval 5 min gives
        /// false until 10:05. A supply time of 10:30 blocks any now strictly between 10:29 and
        /// 10:31.
        /// </summary>
        protected bool CanInvokeEventPanel(DateTime now) {
            if (VersionContext.IsCompatibleWith(2)) {
                // The setting is looked up by the time of the last panel, not by now, so the
                // interval in force when that panel fired decides the wait.
                var interval = GetEventPanelSetting(m_lastEventPanelTime);
                if (now < m_lastEventPanelTime + interval.interval) return false;
                foreach (var supplyTime in m_supplyTimeList) {
                    if (supplyTime.AddMinutes(-1) < now && now < supplyTime.AddMinutes(1)) {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Walks the settings as consecutive spans starting at areaSetting.startAt. Example:
        /// startAt 12:00 with spans of 1h then 2h. 12:30 gets the first setting; 14:00 gets the
        /// second, which covers 13:00–15:00; 16:00 falls past both spans and gets the last. Both
        /// ends are inclusive, so exactly 13:00 still matches the first. Any time before startAt,
        /// or an empty list, yields nullSetting.
        /// </summary>
        protected EventPanelSetting GetEventPanelSetting(DateTime time)
        {
            var thresholdTime = areaSetting.startAt;
            if (time < thresholdTime || m_eventPanelSettings.Count == 0) {
                return EventPanelSetting.nullSetting;
            }
            foreach (var s in m_eventPanelSettings) {
                // thresholdTime is advanced by each span, so each comparison uses that span's own
                // window.
                if (thresholdTime <= time && time <= thresholdTime + s.span) {
                    return s;
                }
                thresholdTime += s.span;
            }
            // Past the end of all spans, the final setting stays in force.
            return m_eventPanelSettings.LastOrDefault();
        }

        /// <summary>
        /// Lazy iterator: nothing runs until the result is enumerated, and removing panels from the
        /// list during enumeration throws. The first panel of each concrete type is always yielded.
        /// Later panels of an already seen type are yielded only when they target coins, and at
        /// most once per eventPanelId.
        /// </summary>
        public IEnumerable<EventPanel> GetTypeUniqueEventPanels()
        {
            HashSet<Type> seenTypes = new HashSet<Type>();
            HashSet<int> seenPanelIds = new HashSet<int>();
            HashSet<int> shownCoinPanelIds = new HashSet<int>();
            foreach (var eventPanel in m_eventPanels) {
                // Grouping uses the runtime type, so two subclasses of the same panel base count
                // as different types.
                var targetType = eventPanel.GetType();
                if (!seenTypes.Contains(targetType)) {
                    seenTypes.Add(targetType);
                    yield return eventPanel;
                } else if (seenPanelIds.Contains(eventPanel.eventPanelId)) {
                    continue;
                } else if (eventPanel.targetObject == EventPanel.TargetObject.COIN) {
					//現状コインのやつは種類毎に1つ出現させてるが
					//リクエストによって例外を作りたいのでフラグで管理
					if (shownCoinPanelIds.Contains(eventPanel.eventPanelId)) {
						continue;
					}
                    // shownCoinPanelIds records only the coin panels yielded through this branch, not the
                    // first panel of each type.
                    shownCoinPanelIds.Add(eventPanel.eventPanelId);
                    yield return eventPanel;
                }
            }
        }

        /// <summary>
        /// Changes no state; with emit false it does nothing at all. Listeners get the UserModel as
        /// the event param.
        /// </summary>
        public void StartEventPanel(UserModel user, bool emit = true)
        {
            if (emit) Emit(EventType.START_EVENT_PANEL, user);
        }

        /// <summary>
        /// The timestamp is updated even when param.eventPanel is null, which restarts the cooldown
        /// in CanInvokeEventPanel. The effect event is raised before the panel is removed from the
        /// list.
        /// </summary>
        public void ConsumeEventPanel(EventPanelEventParam param, bool emit = true)
        {
            m_lastEventPanelTime = TimeProvider.time;
            if (param.eventPanel != null) {
                if (emit) Emit(EventType.EFFECT_EVENT_PANEL, param);
                eventPanels.Remove(param.eventPanel);
            }
        }

        /// <summary>
        /// Lazy: nothing runs until enumeration, and at most one action is yielded. The label is
        /// mapped to a panel class through SubClassTable, and only panels of exactly that class are
        /// candidates. A building-target panel also needs one of the user's own buildings that it
        /// CanEffectTo; without one, nothing is yielded.
        /// </summary>
        public IEnumerable<PresidentAction> InvokeEventPanel(UserModel user, EventPanelType label)
        {
            var tableClass = SubClassTable.GetClass(typeof(EventPanelType), label);
            // The exact-type match excludes subclasses of the mapped class.
            var eventPanel = m_eventPanels.Where(x => x.GetType() == tableClass).ChooseByRates();
            if (eventPanel == null) yield break;
            BuildingModel target = null;
            if (eventPanel.targetObject == EventPanel.TargetObject.BUILDING) {
                target = user.buildings.Own(user).Where(x => eventPanel.CanEffectTo(x)).Choose();
                if (target == null) yield break;
            }
            yield return eventPanel.Take(user, target);
        }

        /// <summary>
        /// Yields at most one EventPanelStart, and only when all the gates pass: automatic
        /// invocation is allowed, no panel effect is playing, a pick succeeds, and
        /// HasValidEventPanel holds. The picked panel is thrown away; only whether a pick came back
        /// non-null matters. The actual panel is chosen later by ChooseEventPanel.
        /// </summary>
        public IEnumerable<PresidentAction> LotteryEventPanel()
        {
            if (canInvokeEventPanelsAutomatically) {
                if (!SingletonBehaviour<EventPanelEffectController>.Instance.isPlaying) {
                    if (VersionContext.IsCompatibleWith(2)) {
                        // Version 2 gates the lottery with ChooseByEveryRate; older versions use
                        // ChooseByRates.
                        if (eventPanels.ChooseByEveryRate() != null) {
                            if (HasValidEventPanel()) {
                                yield return new EventPanelStart();
                            }
                        }
                    } else {
                        if (eventPanels.ChooseByRates() != null) {
                            if (HasValidEventPanel()) {
                                yield return new EventPanelStart();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns true at once if any panel does not target buildings. Otherwise it needs some
        /// building panel that can affect some building in the session's whole building set,
        /// whoever owns it. An empty panel list returns false.
        /// </summary>
        public bool HasValidEventPanel()
        {
            foreach (var eventPanel in m_eventPanels) {
                if (eventPanel.targetObject != EventPanel.TargetObject.BUILDING) return true;
            }
            foreach (var eventPanel in m_eventPanels) {
                if (buildings.Any(x => eventPanel.CanEffectTo(x))) return true;
            }
            return false;
        }

        /// <summary>
        /// Picks the version-2 or version-1 selection according to the current VersionContext.
        /// </summary>
        public PresidentAction ChooseEventPanel()
        {
            return VersionContext.IsCompatibleWith(2) ? ChooseEventPanelV2() : ChooseEventPanelV1();
        }

        /// <summary>
        /// Returns null when there are no panels. For a SINGLE-target panel, a user is picked from
        /// the static current's allUsers. A building panel first looks among that user's buildings.
        /// It then falls back to any affected building and adopts its owner. If no building can be
        /// affected, it swaps to a coin panel and keeps targetBuilding null. It also returns null
        /// when that owner cannot be resolved or no coin panel exists.
        /// </summary>
        public PresidentAction ChooseEventPanelV2()
        {
            var eventPanels = m_eventPanels;
            if (eventPanels.Count == 0) return null;
            var chooseEvent = RandomChoiceExtensions.ChooseByWeights(eventPanels);
            UserModel targetUser = null;
            if (chooseEvent.targetUser == EventPanel.TargetUser.SINGLE) {
                targetUser = current.allUsers.NotNull().Choose();
            }
            BuildingModel targetBuilding = null;
            if (chooseEvent.targetObject == EventPanel.TargetObject.BUILDING) {
                // When the panel is not SINGLE, targetUser is still null here, so Own is called
                // with null.
                targetBuilding = buildings.Own(targetUser).Where(x => chooseEvent.CanEffectTo(x)).Choose();
                if (targetBuilding == null) {
                    targetBuilding = buildings.Where(x => chooseEvent.CanEffectTo(x)).Choose();
                    if (targetBuilding != null) {
                        // The building's owner reference is resolved against this session; a miss
                        // aborts the whole pick.
                        targetUser = targetBuilding.user.GetValue(this);
                        if (targetUser == null) return null;
                    }
                    else {
                        // The fallback keeps any targetUser already chosen, so a coin panel may
                        // run with a user or with null.
                        chooseEvent = RandomChoiceExtensions.ChooseByWeights(eventPanels.Where(x => x.targetObject == EventPanel.TargetObject.COIN));
                        if (chooseEvent == null) return null;
                    }
                }
            }
            return chooseEvent.Take(targetUser, targetBuilding);
        }

        /// <summary>
        /// Same flow as ChooseEventPanelV2, but every pick uses Choose instead of weights.
        /// </summary>
        public PresidentAction ChooseEventPanelV1()
        {
            var eventPanels = m_eventPanels;
            if (eventPanels.Count == 0) return null;
            var chooseEvent = eventPanels.Choose();
            UserModel targetUser = null;
            if (chooseEvent.targetUser == EventPanel.TargetUser.SINGLE) {
                targetUser = current.allUsers.NotNull().Choose();
            }
            BuildingModel targetBuilding = null;
            if (chooseEvent.targetObject == EventPanel.TargetObject.BUILDING) {
                targetBuilding = buildings.Own(targetUser).Where(x => chooseEvent.CanEffectTo(x)).Choose();
                if (targetBuilding == null) {
                    targetBuilding = buildings.Where(x => chooseEvent.CanEffectTo(x)).Choose();
                    if (targetBuilding != null) {
                        targetUser = targetBuilding.user.GetValue(this);
                        if (targetUser == null) return null;
                    }
                    else {
                        chooseEvent = eventPanels.Where(x => x.targetObject == EventPanel.TargetObject.COIN).Choose();
                        if (chooseEvent == null) return null;
                    }
                }
            }
            return chooseEvent.Take(targetUser, targetBuilding);
        }
        #endregion

        /// <summary>
        /// Raised only through Emit; the param's runtime type depends on EventType.
        /// </summary>
        public event Action<Event> OnEvent;

        /// <summary>
        /// Emits PVP_SKILL_EVENT with the context as param and changes no state.
        /// </summary>
        public void PvpEventStart(PvpEventContext context)
        {
            Emit(EventType.PVP_SKILL_EVENT, context);
        }

        /// <summary>
        /// Every session notification goes through here, packed into one Event object.
        /// </summary>
        protected void Emit(EventType type, object param = null)
        {
            OnEvent.SafeInvoke(new Event(type, param));
        }

        /// <summary>
        /// Params as emitted in this class: FINISH_PREPARING none, START_EVENT_PANEL a UserModel,
        /// EFFECT_EVENT_PANEL an EventPanelEventParam, SET_HUNT a HuntingModel (possibly null),
        /// PVP_SKILL_EVENT a PvpEventContext.
        /// </summary>
        public enum EventType
        {
            FINISH_PREPARING,
            START_EVENT_PANEL,
            EFFECT_EVENT_PANEL,
            SET_HUNT,
            PVP_SKILL_EVENT,
            PVP_KILL_EVENT,
        }

        /// <summary>
        /// param is untyped; listeners must cast it according to type.
        /// </summary>
        public class Event
        {
            public EventType type;
            public object param;

            public Event(EventType type, object param = null)
            {
                this.type = type;
                this.param = param;
            }
        }

        /// <summary>
        /// Receives the exceptions caught in Dispatch, DispatchMsg and Execute.
        /// </summary>
        static Logger logger = new Logger("president.models.session");

        /// <summary>
        /// Set by Dispose; SetDirty and OnTick stop working once it is true.
        /// </summary>
        public bool disposed { get; private set; }

        /// <summary>
        /// Starts as a parameterless Session, so current is non-null before any login. The
        /// user/buildings and login constructors replace it, and the parameterless constructor does
        /// not.
        /// </summary>
        static Session s_current = new Session();

        public static Session current {
            get { return s_current; }
            private set { s_current = value; }
        }

        /// <summary>
        /// Read from Native on every access, not cached.
        /// </summary>
        public string locale { get { return Native.GetSystemLocale(); } }

        /// <summary>
        /// A fresh random int per instance.
        /// </summary>
        public int key = new System.Random().Next();
        /// <summary>
        /// Only AcquireCount increments it.
        /// </summary>
        public int actionCount;

        /// <summary>
        /// m_user and m_self both come from the login; when their ids differ, isMyCity is false and
        /// Initialize initializes both.
        /// </summary>
        UserModel m_user;
        UserModel m_self;
        string m_cityRegion = string.Empty;
        /// <summary>
        /// Replaced by Finish with the results built from allUsers.
        /// </summary>
        List<AreaModel> m_resultUsers = new List<AreaModel>();
        Areas m_areas;
        Buildings m_buildings;
        Missions m_missions;
        AreaSettingModel m_areaSetting;
        List<Def<SceneDef>.Ref> m_scenes;
        protected List<HappeningReservedModel> m_reservedHappenings = new List<HappeningReservedModel>();
        /// <summary>
        /// The initializer value holds only until the login constructor replaces it.
        /// </summary>
        protected Happenings m_happenings = new Happenings();

        Buyouts m_buyouts;
        SurpriseModel m_surprise;
        SurpriseBase m_surpriseObject;
        /// <summary>
        /// Replaced by login.attackers in the login constructor.
        /// </summary>
        Attackers m_attackers = new Attackers();
        InsufficientResources m_insufficients;
        List<CollectionManager<BuildingModel>.Ref> m_attackedBuildings;
        List<UserModel> m_otherUsers;
        BetInfo m_betInfo = new BetInfo();

        /// <summary>
        /// Fixed for the lifetime of the instance. sleepSessionHash, on the next line, is
        /// regenerated by ReturnFromSleep.
        /// </summary>
        public string sessionHash = HashGenerator.defaultGenerator.GenerateShort();
        public string sleepSessionHash = HashGenerator.defaultGenerator.GenerateShort();

        public string cityRegion { get { return m_cityRegion; } set { m_cityRegion = value; } }
        public List<AreaModel> resultUsers { get { return m_resultUsers; } }
        public Areas areas { get { return m_areas; } }
        public AreaSettingModel areaSetting { get { return m_areaSetting; } }
        public Buildings buildings { get { return m_buildings; } }
        public Missions missions { get { return m_missions; } }
        public List<HappeningReservedModel> reservedHappenings { get { return m_reservedHappenings; } }
        public Happenings happenings { get { return m_happenings; } }
        public List<Def<SceneDef>.Ref> scenes { get { return m_scenes; } }
        public Buyouts buyouts { get { return m_buyouts; } }
        public SurpriseModel surprise { get { return m_surprise; } }
        public SurpriseBase surpriseObject { get { return m_surpriseObject; } }
        public Attackers attackers { get { return m_attackers; } }
        public InsufficientResources insufficients { get { return m_insufficients; } }
        public List<CollectionManager<BuildingModel>.Ref> attackedBuildings { get { return m_attackedBuildings; } }
        public List<UserModel> otherUsers { get { return m_otherUsers; } }

        public int notice { get; private set; }
        public DateTime prepareAttackEndAt { get; private set; }
        public DateTime attackEndAt { get; private set; }

        /// <summary>
        /// For logins other than a rival city, prepareAttackEndAt keeps DateTime's default minimum
        /// value, so this is true at once; isAttackFinished below behaves the same way.
        /// </summary>
        public bool isPrepareAttackFinished { get { return prepareAttackEndAt < TimeProvider.time; } }
        public bool isAttackFinished { get { return attackEndAt < TimeProvider.time; } }
        public bool isFinished { get; private set; }
        public bool alreadyFinished { get; private set; }
        public bool finishByBuyout { get; private set; }
        /// <summary>
        /// Needs a multiplayer session whose area setting has passed its end time.
        /// </summary>
        public bool isReadyForFinish { get { return isMulti && areaSetting.endAt < TimeProvider.time; } }
        public int currentSequenceId { get; private set; }

        public LoginModel sourceLoginModel { get; private set; }

        /// <summary>
        /// Dereferences sourceLoginModel, which is null when the session was built without a login.
        /// </summary>
        public DisableFb disableFb { get { return sourceLoginModel.disableFb; } }

        /// <summary>
        /// シミュレート用のトラッカー
        /// </summary>
        public List<ITracker> trackers { get; private set; }
        public ShareScreenShotModel shareScreenShotModel { get; set; }

        public bool isFriendView { get; private set; }
        public bool isRivalCity { get; private set; }
        public int userAttackId { get; private set; }
        public bool isOfficialCity { get; private set; }
        public bool isBet { get; private set; }
        public bool isReplay { get; private set; }

        /// <summary>
        /// &amp;&amp; binds tighter than ||: a friend view, or a non-null visitor list holding at
        /// least one visitor.
        /// </summary>
        public bool isExistFriend { get { return isFriendView || visitors != null && visitors.Count > 0; } }

        public Teams teams { get; private set; }
        public List<Reservation> reservations { get; private set; }
        public DateTime lastProgressAt { get; private set; }
        public List<ChatMessage> chatMessages { get; private set; }

        /// <summary>
        /// Only the sleep hash changes; sessionHash stays the same.
        /// </summary>
        public void ReturnFromSleep()
        {
            sleepSessionHash = HashGenerator.defaultGenerator.GenerateShort();
        }

        /// <summary>
        /// Pre-increments, so the first call returns 1.
        /// </summary>
        public int AcquireCount()
        {
            return actionCount = actionCount + 1;
        }

        Locker m_locker = new Locker().SetLabel("Tick");

        /// <summary>
        /// Explicit interface implementation, so the locker is reachable only through ILockable.
        /// </summary>
        Locker ILockable.locker { get { return m_locker; } }


        /// <summary>
        /// Sets only isPreparing; current, the dispatcher and the executor stack stay as their
        /// initializers left them, so the dispatcher is null.
        /// </summary>
        public Session()
        {
            isPreparing = true;
        }

        /// <summary>
        /// The given user serves as both m_user and m_self. This makes the session current but
        /// creates no dispatcher or executor.
        /// </summary>
        public Session(UserModel user, Buildings buildings)
        {
            isPreparing = true;
            current = this;
            m_user = user;
            m_self = user;
            m_buildings = buildings;
        }

        public Session(LoginModel login)
        {
            isPreparing = true;
            sourceLoginModel = login;
            current = this;
            // Copied from the login; isFinished is separate and only Finish sets it.
            alreadyFinished = login.finished;
            m_user = login.user;
            m_self = login.self;
            m_areas = login.areas;
            m_buildings = login.buildings;
            m_attackers = login.attackers;
            // Tells the buildings whether this is a pseudo login when free areas are required.
            m_buildings.RequireFreeAreas(login is PseudoLoginModel);
            m_surprise = login.surprise;
            m_missions = login.missions;
            m_scenes = login.scenes;
            m_abilities = login.areaAbilities;

            areaGrowings = login.areaGrowings;
            m_areaSetting = login.areaSetting;
            m_buyouts = login.buyouts;
            // Without this block the event-panel fields stay null.
            if (login.eventPanel != null) {
                m_eventPanels = login.eventPanel.eventPanels;
                m_eventPanelSettings = login.eventPanel.eventPanelSettings;
                m_lastEventPanelTime = login.eventPanel.lastEventPanelTime;
                m_supplyTimeList = login.eventPanel.supplyStorageTimeList;
            }
            m_otherUsers = login.otherUsers;
            instructions = login.instructions;
            happeningMaxNum = login.happeningMaxNum;
            happeningCoefficient = login.happeningCoefficient;
            m_insufficients = login.insufficients;
            lockUIs = login.lockUIs;
            m_chanceEvents = login.chanceEvents;
            m_reservedHappenings = login.reservedHappening;
            m_happenings = login.happenings;
            m_minings = login.minings;
            m_fishings = login.fishings;
            // Every login gets a tracker list; only a single-play login adds the deck and layout
            // trackers.
            trackers = new List<ITracker>();
            var singleLogin = login as SingleLoginModel;
            if (singleLogin != null)
            {
                trackers.Add(new DeckTracker(m_user));
                trackers.Add(new LayoutTracker(m_user));
                shareScreenShotModel = singleLogin.shareRewardModel;
                m_attackedBuildings = singleLogin.attackedBuildings;
                
            }
            var friendLogin = login as FriendLoginModel;
            if (friendLogin != null) {
                isFriendView = true;
                isHelpable = friendLogin.isBuildingBoost;
            }
            // A rival city also counts as a friend view. Its windows run from now: with a 30 s
            // preparation and a 2 min attack, preparation ends at now+30s and the attack at
            // now+2m30s.
            var rivalCityLogin = login as RivalCityLoginModel;
            if (rivalCityLogin != null)
            {
                isFriendView = true;
                isRivalCity = true;
                userAttackId = rivalCityLogin.userAttackId;
                prepareAttackEndAt = TimeProvider.time + rivalCityLogin.prepareDuration;
                attackEndAt = prepareAttackEndAt + rivalCityLogin.attackTimeDuration;
                GameUI.Instance.AttackerSelector.InitializeAttackerList();
            } else if (InjectableSingletonBehaviour<ActionSender, IActionSender>.Instance.IsLocked()) {
                InjectableSingletonBehaviour<ActionSender, IActionSender>.Instance.Unlock();
            }

            var officialCityLogin = login as OfficialCityLoginModel;
            if (officialCityLogin != null)
            {
                isFriendView = true;
                isOfficialCity = true;
            }

            // Uses "is", so subclasses count as replays, while CreateExecutor matches
            // ReplayLoginModel by exact type.
            if (login is ReplayLoginModel)
            {
                isReplay = true;
            }

            notice = login.notice;
            isMulti = login.isMulti;
            inviolableAreas = login.inviolableAreas;

            isPseudo = login.isPseudo;

            // Non-multi sessions get a WeakActionDispatcher. The dispatcher has to exist before
            // Push, which subscribes to m_dispatcher.Executed and calls OnPushExecutor.
            m_dispatcher = !isMulti ? (ActionDispatcher)new WeakActionDispatcher(this, login.version) : new ActionDispatcher(this, login.version);
            m_dispatcher.OnRequest += RequestReloadAction;

            // The first executor sits at the bottom of the stack; DisconnectFriendSocialMode pops
            // only the executor on top.
            var executor = CreateExecutor(login);
            Push(executor);

            // Any change to self, the buildings or the storage purges the calculator through
            // HandleUser, HandleBuilding and HandleStorage.
            m_self.OnEvent += HandleUser;
            m_buildings.OnEvent += HandleBuilding;
            m_user.storageBuildings.OnEvent += HandleStorage;
            chatMessages = login.chatMessages;

            // Version checks elsewhere read VersionContext at call time, so from here on they
            // follow the login's compatible version, including the hunt check below.
            VersionContext.Update(login.compatibleVersion);

            //遅延ドキュメントだと必ず整合性がズレるのでここで再ロードする
            DefManager.Reload();

            //行動可能時間スケール初期化
            ScalableTimeSpan.SetScale(1.0f / m_areaSetting.timeScale);

            //進行ハンティングの生成予約を初期化
            if (VersionContext.IsCompatibleWith(3)) {
                // The hunt from the login is kept only as a reservation and only under version 3.
                reservedHunt = login.hunt;
                if (reservedHunt != null) {
                    reservedHunt.SetSession(this);
                }
            }

            //ゲームイベント初期化
            events = login.events ?? new Events();

            //各管理クラスの準備完了を呼び出す
            foreach (var creationHandler in creationHandlers) {
                // Runs for the buildings first, then the missions, as creationHandlers yields
                // them.
                creationHandler.OnSessionCreate();
            }


            //ビジター作成
            if (m_self != null && m_self.passport != null && !isRivalCity)
            {
                // selfVisitor is assigned inside the creation callback, so it stays null until
                // that callback runs. It is not created in a rival city.
                Visitor.Create(m_self.passport, (v, holder, e) =>
                {
                    selfVisitor = v;
                    selfVisitor.model = new VisitorModel(m_self.name, m_self.id, m_self.passport.passportId, m_self.passport.variationNum, m_self.passport.skinVariationNum, m_self.rating, m_self.level.id, m_self.follow, m_self.follower);
                    v.gameObject.SetActive(false);
                });
            }

            // Visitors for other users are added to m_otherVisitors at once and hidden when their
            // creation callback runs.
            foreach (var user in m_otherUsers)
            {
                var model = user;
                var passport = user.passport;
                var visitor = Visitor.Create(passport, (vv, holder, e) =>
                {
                    vv.gameObject.SetActive(false);
                });

                m_otherVisitors.Add(visitor);
                // The model is set on the returned visitor after Create, independently of the
                // callback.
                visitor.model = new VisitorModel(model);
            }

            //アクションタイムテーブル
            teams = login.teams;
            reservations = login.reservations;
            lastProgressAt = login.lastProgressAt;

            //マルチプレイ
            if (isMulti)
            {
                var multiLogin = login as MultiLoginModel;
                if (multiLogin != null)
                {
                    // multiAreaId is set only for a MultiLoginModel; RequestReloadAction sends it
                    // with multiplayer reloads.
                    multiAreaId = multiLogin.multiAreaId;

                    //チームPvPの場合取得する戦績ログのパスを保持
                    teamPvPHelpPath = multiLogin.helpPath;
                }
            }
        }

        #region event-shop

        /// <summary>
        /// True when any currently running shop event has showEventShop set.
        /// </summary>
        public bool showEventShop {
            get { return events.GetCurrentEvents().OfType<ShopEventModel>().Any(e => e.showEventShop); }
        }

        /// <summary>
        /// While true, OnTick skips both the queue dispatch and the dispatcher tick.
        /// </summary>
        public bool isActionLock { get; private set; }

        public void ActionLock()
        {
            isActionLock = true;
        }

        public void ActionUnlock()
        {
            isActionLock = false;
        }

        /// <summary>
        /// Flattens the categories of every current shop event; duplicates are kept.
        /// </summary>
        public List<int> showEnvetCategory {
            get { return events.GetCurrentEvents().OfType<ShopEventModel>().SelectMany(e => e.showEventCategory).ToList(); }
        }


        #endregion

        #region store

        /// <summary>
        /// Logins that are not PlayingLoginModel get a new default StoreLimitModel on each access.
        /// </summary>
        public StoreLimitModel storeLimit {
            get {
                var login = sourceLoginModel as PlayingLoginModel;
                return login == null ? new StoreLimitModel() : login.storeLimit;
            }
        }

        #endregion

        public List<InviolableArea> inviolableAreas { get; private set; }
        public List<AreaGrowing> areaGrowings { get; private set; }
        public Instructions instructions { get; private set; }

        public List<GameUIElement.Behaviour> lockUIs { get; set; }

        /// <summary>
        /// The executor on top is the active one; Push and Pop keep the dispatcher's subscription
        /// in step with the stack.
        /// </summary>
        Stack<PresidentExecutor> m_executors = new Stack<PresidentExecutor>();

        /// <summary>
        /// Stack.Peek throws InvalidOperationException when the stack is empty.
        /// </summary>
        public PresidentExecutor executor { get { return m_executors.Peek(); } }

        public int numExecutors { get { return m_executors.Count; } }

        protected Minings m_minings;
        protected Fishings m_fishings;
        public Minings minings { get { return m_minings; } }
        public Fishings fishings { get { return m_fishings; } }

        /// <summary>
        /// m_dispatcher must be non-null, so this works only after the login constructor has
        /// created it.
        /// </summary>
        public void Push(PresidentExecutor executor)
        {
            m_executors.Push(executor);
            executor.OnExecute += m_dispatcher.Executed;
            m_dispatcher.OnPushExecutor(executor);
        }

        /// <summary>
        /// Does nothing on an empty stack. The Executed handler is removed from the top executor
        /// before that executor is popped.
        /// </summary>
        public void Pop()
        {
            if (m_executors.Any()) {
                executor.OnExecute -= m_dispatcher.Executed;
                m_executors.Pop();
            }
        }

        /// <summary>
        /// A single slot: PushUser overwrites any earlier override instead of stacking, and PopUser
        /// clears it.
        /// </summary>
        UserModel m_userOverride;
        public void PushUser(UserModel user) { m_userOverride = user; }
        public void PopUser() { m_userOverride = null; }

        /// <summary>
        /// While an override is set, both user and self return it, so isMyCity is true.
        /// </summary>
        public UserModel user { get { return m_userOverride == null ? m_user : m_userOverride; } }

        public UserModel self { get { return m_userOverride == null ? m_self : m_userOverride; } }

        AreaAbilities m_abilities = new AreaAbilities();

        public AreaAbilities abilities { get { return m_abilities; } }

        protected FriendSocialModel m_socialModel = new FriendSocialModel();

        public FriendSocialModel social { get { return m_socialModel; } set { m_socialModel = value; } }

        /// <summary>
        /// Each user once: m_self only where it is not m_user (a friend's city), and the visitors
        /// of m_otherVisitors are made from m_otherUsers, so they add none.
        /// </summary>
        public IEnumerable<UserModel> allUsers {
            get {
                yield return m_user;
                foreach (var u in m_otherUsers) yield return u;
                if (m_self != null && m_self != m_user) yield return m_self;
            }
        }

        /// <summary>
        /// Built anew on each access; a later user with the same id overwrites an earlier one.
        /// </summary>
        public Dictionary<int, UserModel> allUsersTable {
            get {
                var result = new Dictionary<int, UserModel>();
                foreach (var user in allUsers) {
                    result[user.id] = user;
                }
                return result;
            }
        }

        public IEnumerable<TeamModel> allTeams {
            get { return teams; }
        }

        /// <summary>
        /// Zero-based position of the first team that GetTeam matches; -1 when none matches.
        /// </summary>
        public int GetTeamNumber(IHasTeamId hasTeamId)
        {
            var team = GetTeam(hasTeamId);
            return allTeams.ToList().FindIndex(x => x == team);
        }

        public TeamModel GetTeam(IHasTeamId hasTeamId)
        {
            // First team whose id the argument reports as its own, or null.
            return allTeams.Where(t => hasTeamId.IsMyTeam(t.id)).FirstOrDefault();
        }

        /// <summary>
        /// Lazy; yields every team that the argument does not claim as its own.
        /// </summary>
        public IEnumerable<TeamModel> GetOppositeTeams(IHasTeamId team)
        {
            foreach (var t in allTeams) {
                if (!team.IsMyTeam(t.id)) yield return t;
            }
        }

        //エリア計算
        public Calculator calculator { get { return m_calculator; } }

        /// <summary>
        /// Built by InitializeCalculators and replaced with an empty Calculator by
        /// ClearCalculators.
        /// </summary>
        Calculator m_calculator;

        /// <summary>
        /// オフライン中か否か
        /// </summary>
        public bool isOffline { get { return m_calculator.isOffline; } }

        public int assistCount { get; set; }

        /// <summary>
        /// Comes from the area setting, not from the login type.
        /// </summary>
        public bool isTeamMulti { get { return m_areaSetting.teamBattle; } }

        public bool isMulti { get; private set; }

        public int multiAreaId { get; private set; }

        public bool isPseudo { get; private set; }

        public bool isPreparing { get; set; }

        /// <summary>
        /// Compares ids and follows any PushUser override.
        /// </summary>
        public bool isMyCity { get { return user.id == self.id; } }

        public bool isMyCityAndSinglePlay { get { return isMyCity && !isMulti; } }

        public bool hasSurpriseEvent { get { return hunt != null || surprise != null; }}

        /// <summary>
        /// True while Main's state machine is in the save-data edit state.
        /// </summary>
        public bool isLayouting { get { return StateMachineExtensions.GetCurrentState(Main.Instance) is App.MainStates.EditSaveDataState; } }

        //チームPvPの戦績ログのパス
        public string teamPvPHelpPath { get; private set; }

        public List<ChanceEvent> chanceEvents { get { return m_chanceEvents; } }

        List<ChanceEvent> m_chanceEvents = new List<ChanceEvent>();

        public Visitor myVisitor { get; set; }
        public List<Visitor> visitors { get { return m_visitors; } }

        public Visitor selfVisitor { get; private set; }
        public List<Visitor> otherVisitors { get { return m_otherVisitors; } }

        /// <summary>
        /// Visiting visitors first, then other users'; selfVisitor and myVisitor are not included.
        /// </summary>
        public IEnumerable<Visitor> allVisitors { get { return m_visitors.Concat(m_otherVisitors); } }

        List<Visitor> m_visitors = new List<Visitor>();
        List<Visitor> m_otherVisitors = new List<Visitor>();

        List<VisitorModel> m_visitorModels = new List<VisitorModel>();

        public List<VisitorModel> visitorModels { get { return m_visitorModels; } }

        /// <summary>
        /// Emits FINISH_PREPARING with no param after clearing isPreparing.
        /// </summary>
        public void FinishPreparing()
        {
            isPreparing = false;
            Emit(EventType.FINISH_PREPARING);
        }

        /// <summary>
        /// Calculators are yielded in the order the Calculator receives them. Official-city, bet
        /// and replay sessions get none. Rival cities stop after the shared attacker, defender and
        /// building-ability entries. Friend views add only the three happening calculators.
        /// Multiplayer and single own-city play continue into the shared tail.
        /// </summary>
        public IEnumerable<Takable> GetCalculators()
        {
            if (!isOfficialCity && !isBet && !isReplay) {
                yield return new AttackerChangeTargetCalculator();
                yield return new AttackerAttackCalculator();
                yield return new AttackerChangePathCalculator();
                yield return new AttackerLifetimeCalculator();

                yield return new DefenderCreateCalculator();
                yield return new DefenderChangePathCalculator();
                yield return new DefenderReportCalculator();
                yield return new DefenderMineCalculator();

                yield return new ProxyCalculator<BuildingAbilityCalculator>(this);

                if (isMulti) yield return new AttackerGenerateCalculator();
                if (isMulti) {
                    if (isTeamMulti) {
                        yield return new TeamRankCalculator(this);
                    } else {
                        yield return new RankCalculator(this);
                    }
                    // When areas grow by coin, AreaGrowingCalculator is left out.
                    if (!areaSetting.extendByCoin) yield return new AreaGrowingCalculator(m_user);
                    yield return new ChanceEventCalculator(this);
                    yield return new ProxyCalculator<BuildingBuyoutCalculator>(this);
                    if (isTeamMulti) {
                        yield return new ProgressCalculator(this);
                        yield return new TeamFinishSessionCalculator(this);
                    } else {
                        yield return new FinishSessionCalculator(this);
                    }
                    yield return new PrepareCalculator(this);
                    yield return new MultiStorageCalculator(this);
                    yield return new UpdatePeopleCalculator(m_user);
                    yield return new MultiInsufficientsCalculator(this);
                } else {
                    // A rival city ends the list here, skipping the reservation, happening and
                    // level-up entries.
                    if (isRivalCity) {
                        yield break;
                    }
                    if (isFriendView) {
                        yield return new HappeningGenerateCalculator(this);
                        yield return new ProxyCalculator<HappeningFailedCalculator>(this);
                        yield return new HappeningGrowingCalculator(this);
                        yield break;
                    }
                    yield return new ProxyCalculator<AttackerLevelUpProcessor>(this);
                    yield return new SingleInsufficientsCalculator(this);
                }

                yield return new ReservationInvoker(this);
                yield return new ProxyCalculator<NpcCalculator>(this);
                yield return new HappeningGenerateCalculator(this);
                yield return new ProxyCalculator<HappeningFailedCalculator>(this);
                yield return new HappeningGrowingCalculator(this);
                yield return new ProxyCalculator<HappeningMoveCalculator>(this);
                yield return new ProxyCalculator<HappeningDestroyCalculator>(this);
                // Team battles get team level-up; other sessions get user and VIP level-up only
                // when not pseudo.
                if (isTeamMulti) yield return new ProxyCalculator<TeamLevelUpCalculator>(this);
                else if (!isPseudo) {
                    yield return new ProxyCalculator<UserLevelUpCalculator>(this);
                    yield return new ProxyCalculator<VipLevelUpCalculator>(this);
                }
                yield return new ProxyCalculator<AreaAbilityCalculator>(this);
                yield return new ProxyCalculator<BuildingPromotableProcessor>(this);
                yield return new ProxyCalculator<ActiveSkillCalculator>(this);

                // Auto-collect runs only when the viewed city is the player's own.
                if (isMyCity) {
                    yield return new AutoCollectOtherCalculator(m_user);
                }
            }
        }

        //アクション
        public ActionDispatcher dispatcher { get { return m_dispatcher; } }

        ActionDispatcher m_dispatcher = null;

        /// <summary>
        /// Lazy and ordered: buildings first, then missions.
        /// </summary>
        IEnumerable<ISessionCreationHandler> creationHandlers {
            get {
                yield return m_buildings;
                yield return m_missions;
            }
        }

        /// <summary>
        /// Order matters. BetMultiLoginModel is tested before MultiLoginModel, and the pseudo and
        /// friend types are tested with "is". Rival city and replay must match exactly, so their
        /// subclasses fall through to SinglePlayExecutor unless an earlier "is" test catches them.
        /// </summary>
        PresidentExecutor CreateExecutor(LoginModel login)
        {
            if (login is BetMultiLoginModel)
            {
                return new ReplayExecutor(this);
            }

            if (login is MultiLoginModel)
            {
                return new MultiPlayExecutor(this);
            }

            if (login is PseudoLoginModel || login is OfficialCityLoginModel || login is PseudoAttackLoginModel) {
                return new PseudoExecutor(this, true);
            }

            if (login is FriendLoginModel)
            {
                return new SocialActionExecutor(this);
            }

            if (login.GetType() == typeof(RivalCityLoginModel)) {
                return new AttackActionExecutor(this);
            }
            
            if (login.GetType() == typeof(ReplayLoginModel)) {
                return new ReplayExecutor(this);
            }

            return new SinglePlayExecutor(this);
        }

        /// <summary>
        /// Null clears the model and leaves m_surpriseObject as it was. Types other than BALLOON
        /// and COIN create no object. m_surpriseObject is assigned in the creation callback, not
        /// here.
        /// </summary>
        public void SetSurprize(SurpriseModel model)
        {
            m_surprise = model;
            if (m_surprise != null) {
                switch (m_surprise.type) {
                case SurpriseModel.Type.BALLOON:
                    SurpriseBalloon.Create(m_surprise, (obj) => m_surpriseObject = obj);
                    break;
                case SurpriseModel.Type.COIN:
                    SurpriseGoldMine.Create(m_surprise, (obj) => m_surpriseObject = obj);
                    break;
                }
            }
        }

        /// <summary>
        /// Holds a hunt that is waiting for MultiPlayManager to be ready, or the login's hunt under
        /// version 3.
        /// </summary>
        public HuntingModel reservedHunt { get; private set; }
        public HuntingModel hunt { get; private set; }

        public bool isHelpable { get; set; }

        /// <summary>
        /// Nothing changes while the friend-town tutorial scene exists and is unfinished. Before
        /// MultiPlayManager is ready, the model is only reserved. Passing the same hunt id again
        /// just reactivates an inactive hunt. A different hunt, or null, resets the hunt handler,
        /// replaces hunt, emits SET_HUNT and activates the new hunt.
        /// </summary>
        public void SetHunt(HuntingModel model)
        {
            var inActiveId = SceneDef.Get("TUTORIAL_FRIEND_TOWN_INSTRUCTION");
            if (inActiveId != null && !inActiveId.IsFinish(user)) return;


            if (!SingletonBehaviour<MultiPlayManager>.Instance.isReady) {
                reservedHunt = model;
                return;
            }
            reservedHunt = null;
            if (hunt != null && model != null && hunt.id == model.id) {
                if (!hunt.isActive) {
                    hunt.SetSession(this);
                    hunt.Activate();
                    SetDirty();
                }
                return;
            }
            SingletonBehaviour<HuntEventHandler>.Instance.Discard();
            SingletonBehaviour<HuntEventHandler>.Instance.Setup(model);
            hunt = model;
            Emit(EventType.SET_HUNT, hunt);
            if (hunt != null) {
                hunt.SetSession(this);
                hunt.Activate();
            }
            SetDirty();
        }

        /// <summary>
        /// Acts only on the current hunt's id. A negative count leaves the count alone. A null
        /// building clears hunt after it has been moved off its building; OnTick relies on this for
        /// expired hunts.
        /// </summary>
        public void UpdateHunt(HuntingModel hunting, BuildingModel buildingModel, int count = -1)
        {
            if (hunt != null && hunting != null && hunt.id == hunting.id) {
                if (!hunt.isActive) {
                    hunt.Activate();
                }
                if (count >= 0) {
                    hunt.UpdateCount(count);
                }
                hunt.ChangeBuilding(buildingModel, true);
                if (buildingModel == null) {
                    hunt = null;
                }
                SetDirty();
            }
        }

        /// <summary>
        /// Finishes the hunt when currentCount reaches maxCount or no next building exists.
        /// Example: maxCount 5 and currentCount 5 ends it, while 4 with a next building only marks
        /// users dirty.
        /// </summary>
        public void TapHunt(HuntingModel hunting, int count, UserModel tapUser, BuildingModel nextBuilding, int currentCount)
        {
            if (hunt != null && hunting != null && hunt.id == hunting.id) {
                if (!hunt.isActive) {
                    hunt.Activate();
                }
                hunt.TouchTarget(count, tapUser);
                hunt.UpdateCount(currentCount);
                hunt.ChangeBuilding(nextBuilding, true);
                if (currentCount == hunt.maxCount || nextBuilding == null) {
                    FinishHunt(hunting);
                }
                else {
                    SetDirty();
                }
            }
        }

        /// <summary>
        /// hunting must be non-null whenever a hunt is active, because its id is read.
        /// </summary>
        public void FinishHunt(HuntingModel hunting)
        {
            if (hunt != null && hunt.id == hunting.id) {
                hunt.ChangeBuilding(null, false);
                hunt = null;
                SetDirty();
            }
        }

        /// <summary>
        /// Ignored unless this session is current. It requests the version after the dispatcher's
        /// estimate, as a multi reload or a social reload depending on isMulti. Errors go to
        /// MultiPlayManager.DetectError.
        /// </summary>
        void RequestReloadAction()
        {
            if (this != current) return;
            var req = isMulti ?
                (ReloadAction)new ReloadMultiAction(m_dispatcher.estimatedVersion + 1, multiAreaId) :
                (ReloadAction)new ReloadSocialAction(m_dispatcher.estimatedVersion + 1, self);
            req.Request((e, resp) =>
            {
                if (e.hasError) SingletonBehaviour<MultiPlayManager>.Instance.DetectError(e);
            });
        }

        /// <summary>
        /// Loads past multiplayer logs and rebuilds the log window from them.
        /// </summary>
        void RequestMultiLog()
        {
            var req = new GetMultiLog();
            req.Request((e, model) =>
            {
                SingletonBehaviour<MultiPlayLogManager>.Instance.SetPastLogs(model.logs);
                GameUI.Instance.MultiUI.LogWindow.Initialize(SingletonBehaviour<MultiPlayLogManager>.Instance.CreateViewModel());
            });
        }

        /// <summary>
        /// Call this after the login constructor, since it uses m_self, m_otherUsers and
        /// m_buildings. Dispose removes the three subscriptions made here.
        /// </summary>
        public void Initialize()
        {
            SingletonBehaviour<MultiPlayManager>.Instance.OnReceiveMsg += OnReceiveMsg;
            SingletonBehaviour<MultiPlayManager>.Instance.OnReconnect += OnReconnect;

            SingletonBehaviour<ApiRequester>.Instance.OnReceiveResponse += OnReceiveResponce;

            // When the ids match, the user is initialized once, as self.
            if (m_user.id != m_self.id) m_user.Initialize(this);
            m_self.Initialize(this);
            m_otherUsers.ForEach((u) =>
            {
                u.InitializeAsOther(this);
            });

            m_buildings.Initialize(this);
            SetSurprize(m_surprise);
            // The calculators are built after users, buildings and the surprise are set up.
            InitializeCalculators();

            //社会的なアクション
            if (isFriendView && !isRivalCity)
            {
                // The visitor stands for the city's user in a friend view; official cities skip
                // the met-user record below.
                var model = new VisitorModel(m_user.name, m_user.id, user.passport.passportId, user.passport.variationNum, user.passport.skinVariationNum, user.rating, user.level.id, user.follow, user.follower);
                SingletonBehaviour<FriendSocialManager>.Instance.CreateVisitor(model, v =>
                {
                    v.stateManager.Enter<VisitorFlying>();
                });

                if (!isOfficialCity)
                {
                    SingletonBehaviour<FriendSocialManager>.Instance.AddMetUser(m_user.id);
                }
            }
        }

        /// <summary>
        /// Replaces any calculator, including one set by ClearCalculators.
        /// </summary>
        void InitializeCalculators()
        {
            m_calculator = new Calculator(GetCalculators());
        }

        /// <summary>
        /// Takes the events due since the last session end up to now, a batch per frame.
        /// </summary>
        public IEnumerator<object> Calculation()
        {
            // now is captured once, so events that come due while this runs are left for later.
            // The loop stops when the calculator is null or locked, or when its next event lies
            // after now; each pass yields one frame.
            var now = TimeProvider.time;
            while (m_calculator != null && !m_calculator.locker.isLocked && m_calculator.nextEventAt <= now) {
                m_calculator.Take(now, 100);
                yield return null;
            }
        }

        /// <summary>
        /// First user in allUsers order with that id, or null.
        /// </summary>
        public UserModel RetrieveUser(int userId)
        {
            return allUsers.Where((x) => x.id == userId).FirstOrDefault();
        }

        public IEnumerable<UserModel> TeamUsers(int teamId)
        {
            return allUsers.Where(x => x.IsMyTeam(teamId));
        }

        /// <summary>
        /// A negative value means the field is absent: currentGold -1 leaves gold alone, while 0
        /// sets it to 0. Actions are only queued here; they run at the next Dispatch in OnTick.
        /// </summary>
        public void OnReceiveResponce(ApiResponse res)
        {
            if (res.currentGold >= 0)
            {
                self.SetGold(res.currentGold);
                self.SetDirty();
            }

            if (res.currentDp >= 0)
            {
                self.developmentPoint = res.currentDp;
                self.SetDirty();
            }

            if (res.currentVipPoint >= 0)
            {
                self.SetVipPoint(res.currentVipPoint);
                self.SetDirty();
            }

            if (res.actionListModel != null)
            {
                foreach (var action in res.actionListModel)
                {
                    m_actionQueue.Enqueue(action);
                }
            }
        }

        /// <summary>
        /// Queued here and handled by Dispatch during OnTick, not on receipt.
        /// </summary>
        public void OnReceiveMsg(Msg msg)
        {
            m_msgQueue.Enqueue(msg);
        }

        /// <summary>
        /// Reloads the actions, and for multiplayer also fetches the past logs.
        /// </summary>
        void OnReconnect()
        {
            RequestReloadAction();
            if (isMulti) RequestMultiLog();
        }

        Queue<Msg> m_msgQueue = new Queue<Msg>();
        Queue<PresidentAction> m_actionQueue = new Queue<PresidentAction>();

        /// <summary>
        /// 建築物が設置可能かどうかを判定する
        /// </summary>
        public CheckPlacableResult IsPlacable(UserModel user, RectArea area, IEnumerable<IBuildingModel> sources, Features features = null, IGroundInformationProvider ground = null, bool fromStorage = false, bool onlyCollision = false, bool ignoreBuyableCount = false)
        {
            if (ground == null) ground = buildings.groundInfo;
            // sources must be non-empty, because First throws otherwise. Only the first source is
            // checked against the player rules.
            var player = IsPlacableImpl(user, area, sources.First(), fromStorage, ignoreBuyableCount);
            // A failed player check returns before the grid check runs.
            if (!player) return player;
            return buildings.IsPlacable(area, sources, features, ground, fromStorage, onlyCollision);
        }

        /// <summary>
        /// The buyable limit is skipped for placement from storage or when ignoreBuyableCount is
        /// set. A source that is already one of the user's buildings passes. When the user owns an
        /// inviolable area, the rect must lie inside it, or the result is FailedByPreparing; users
        /// without such an area pass.
        /// </summary>
        CheckPlacableResult IsPlacableImpl(UserModel user, RectArea area, IBuildingModel source, bool fromStorage, bool ignoreBuyableCount)
        {
            if (!fromStorage && user.HasBuyableLimit(source.def, this) && !ignoreBuyableCount) {
                bool existThisType = false;
                var model = source as BuildingModel;
                if (model != null) {
                    existThisType = user.buildings.userBuildings[user].Any(x => x == model);
                }
                if (!existThisType && user.GetBuyableNum(source.def, this) <= 0) {
                    return CheckPlacableResult.FailedByBuyableLimit;
                }
            }
            if (inviolableAreas != null) {
                var own = inviolableAreas.FirstOrDefault(x => x.IsOwnedBy(new Users.Ref(user)));
                if (own != null && !own.Contains(area)) {
                    return CheckPlacableResult.FailedByPreparing;
                }
            }
            return CheckPlacableResult.Succeeded;
        }

        /// <summary>
        /// Null when the user owns no inviolable area.
        /// </summary>
        public InviolableArea GetInviolableArea(UserModel user)
        {
            return inviolableAreas.FirstOrDefault(x => x.IsOwnedBy(new Users.Ref(user)));
        }

        /// <summary>
        /// Returns the first growing in list order that is larger than the user's current area and
        /// whose people threshold is met, or any larger one when always is set. Example: area count
        /// 16, sizes 16/25/36 needing 0/100/200 people, and 150 people gives 25. With coin
        /// extension the user's team people count; otherwise the session user's population does,
        /// not the argument's.
        /// </summary>
        public AreaGrowing GetNextGrowing(UserModel user, bool always = false)
        {
            if (areaGrowings == null)
                return null;

            var lastRange = GetInviolableArea(user);
            if (lastRange == null)
                return null;

            return areaSetting.extendByCoin ?
                areaGrowings.Where(x => (x.people <= TeamModel.GetCurrentPeople(user) || always)
                                            && x.size > lastRange.rect.Count)
                            .FirstOrDefault() :
                areaGrowings.Where(x => (x.people <= m_user.population.currentPeople || always)
                                            && x.size > lastRange.rect.Count)
                            .FirstOrDefault();
        }

        #region Dispose

        /// <summary>
        /// Marks the session disposed first, then detaches the callbacks and destroys the visual
        /// objects.
        /// </summary>
        public void Dispose()
        {
            disposed = true;
            SingletonBehaviour<MultiPlayManager>.Instance.OnReceiveMsg -= OnReceiveMsg;
            SingletonBehaviour<MultiPlayManager>.Instance.OnReconnect -= OnReconnect;
            SingletonBehaviour<ApiRequester>.Instance.OnReceiveResponse -= OnReceiveResponce;
            SingletonBehaviour<EventPanelEffectController>.Instance.Dispose();
            // The friend's and visiting visitors are destroyed only when a friend view or visitors
            // exist; the other users' visitors, made in the constructor, always.
            if (isExistFriend)
            {
                if (isFriendView)
                {
                    SingletonBehaviour<FriendSocialManager>.Instance.ClearMessage();
                }

                if (myVisitor != null)
                {
                    UnityEngine.Object.Destroy(myVisitor.gameObject);
                }

                if (m_visitors != null)
                {
                    for (int i = 0; i < m_visitors.Count; i++)
                    {
                        UnityEngine.Object.Destroy(m_visitors[i].gameObject);
                    }
                    m_visitors.Clear();
                }
            }

            if (m_otherVisitors != null)
            {
                foreach (Visitor visitor in m_otherVisitors)
                {
                    UnityEngine.Object.Destroy(visitor.gameObject);
                }
                m_otherVisitors.Clear();
            }

            if (surpriseObject != null)
            {
                UnityEngine.Object.Destroy(surpriseObject.gameObject);
            }

            if (selfVisitor != null)
            {
                UnityEngine.Object.Destroy(selfVisitor.gameObject);
            }

            // The buildings are disposed three seconds later on Main, and m_buildings is then set
            // to null.
            UnityUtils.InvokeAfterSeconds(Main.Instance, 3, () => { if (m_buildings != null) m_buildings.Dispose(); m_buildings = null; });
            SetDirty();
        }
        #endregion

        /// <summary>
        /// Skipped after Dispose; otherwise it marks every user in allUsers dirty.
        /// </summary>
        public void SetDirty()
        {
            if (disposed) return;
            foreach (var user in allUsers) {
                user.SetDirty();
            }
        }

        /// <summary>
        /// One-way flags: each is set by its SetFlg method below and nothing here clears it.
        /// </summary>
        public bool isOpenedRanking { get; private set; }
        public bool useViewmode { get; private set; }
        public bool visitFriendTown { get; private set; }
        public bool robCoin { get; private set; }
        public bool robItem { get; private set; }
        public bool doRevenge { get; private set; }
        public bool recoverFire { get; private set; }
        public bool recoverDisease { get; private set; }
        public bool recoverInfraDown { get; private set; }
        public bool removeFriendsTrash { get; private set; }
        public bool shareLandscape { get; private set; }

        public void SetFlgRankingOpen() { isOpenedRanking = true; }
        public void SetFlgUseViewmode() { useViewmode = true; }
        public void SetFlgVisitFriendTown() { visitFriendTown = true; }
        public void SetFlgRobCoin() { robCoin = true; }
        public void SetFlgRobItem() { robItem = true; }
        public void SetFlgDoRevenge() { doRevenge = true; }
        public void SetFlgRecoverFire() { recoverFire = true; }
        public void SetFlgRecoverDisease() { recoverDisease = true; }
        public void SetFlgRecoverInfraDown() { recoverInfraDown = true; }
        public void SetFlgRemoveFriendsTrash() { removeFriendsTrash = true; }
        public void SetFlgShareLandscape() { shareLandscape = true; }

        public BetInfo betInfo { get { return m_betInfo; } }

        /// <summary>
        /// Order per tick: hunt expiry, users, buildings, a calculator batch, then, unless
        /// action-locked, queue dispatch (online only) and the dispatcher tick, and finally saving
        /// player prefs when they are dirty.
        /// </summary>
        public void OnTick(DateTime time)
        {
            if (m_locker.isLocked) return;
            if (disposed) return;

            //過 期チェック
            if (hunt != null && hunt.isActive && hunt.isExpired) {
                UpdateHunt(hunt, null);
            }

            // Only the first dirty user in allUsers order gets the debug flag on this tick.
            bool first = false;
            foreach (var user in allUsers) {
                bool dbg = false;
                if (user.isDirty && !first) {
                    first = true;
                    dbg = true;
                }
                user.OnTick(time, dbg);
            }

            m_buildings.OnTick(time);

            if (m_calculator != null) {
                m_calculator.Take(time, 100);
            }

            // Offline sessions still tick the dispatcher but leave the queues undrained.
            if (!isActionLock) {
                if (!isOffline) {
                    Dispatch();
                }
                m_dispatcher.OnTick();
            }

            var main = Main.Instance;
            if (main.playerPrefsModel.isDirty) {
                main.playerPrefsModel.Save();
                main.playerPrefsModel.isDirty = false;
            }
        }

        /// <summary>
        /// Messages are drained first, each inside its own try, so one failure is logged without
        /// stopping the rest. Queued actions run afterwards; a BuildingAction has its version
        /// synced to the user's buildings before it executes.
        /// </summary>
        void Dispatch()
        {
            while (m_msgQueue.Count > 0) {
                var msg = m_msgQueue.Dequeue();
                try {
                    DispatchMsg(msg);
                } catch (Exception e) {
                    ExceptionDebugger.DetectUnsupportedException(e);
                    logger.Error("{0}", e);
                }
            }

            while (m_actionQueue.Count > 0) {
                var _action = m_actionQueue.Dequeue();
                BuildingAction buildingAction = _action as BuildingAction;
                if (buildingAction != null) {
                    buildingAction.UpdateVersion(user.buildings);
                }
                UserActionExecutions.Execute(user, _action);
            }
        }

        /// <summary>
        /// Each typed handler processes the message only when it has that type. Remote actions are
        /// executed only under a MultiPlayExecutor.
        /// </summary>
        public void DispatchMsg(Msg _msg)
        {
            // 行動
            _msg.Dispatch<ActionMsg>((msg) =>
            {
                foreach (var _action in msg.am) {
                    m_dispatcher.Dispatch(_action, (action) =>
                    {
                        // A sender that cannot be found is built from a visitor model, but only
                        // when the action type carries NotNeedSenderObjectAttribute; otherwise the
                        // action is dropped.
                        UserModel sender = RetrieveUser(action.userId);
                        var mpe = executor as MultiPlayExecutor;
                        if (sender == null && _action.GetType().GetAttribute<NotNeedSenderObjectAttribute>() != null) {
                            VisitorModel visitor = visitorModels.FirstOrDefault(v => v.id == action.userId);
                            if (visitor != null) {
                                sender = new UserModel(visitor);
                            }
                        }
                        if (sender == null) return;
                        if (mpe != null) mpe.ExecuteOnOthers(sender, action, false);
                    });
                }
            });

            //weakAction
            _msg.Dispatch<UserMsg>((msg) =>
            {
                if (msg.tag == UserMsg.TAG_WEAK_ACTION) {
                    // Remote weak actions run with true, while local ones in Execute run with
                    // false.
                    var weak = Serializer.Deserialize<PresidentWeakAction>(msg.data);
                    try {
                        weak.Execute(true);
                    } catch (Exception e) {
                        logger.Error("{0}", e);
                    }
                }
            });


            // Compares exact executor types, so subclasses get none of the room handlers below.
            var type = executor.GetType();
            if (type == typeof(MultiPlayExecutor))
            {
                _msg.Dispatch<MultiRoomMsg>((msg) =>
                {
                    foreach (var user in msg.users) {
                        var model = RetrieveUser(user.userId);
                        // 自分の情報は差し替えしない
                        if (model != null && model.id != this.user.id) {
                            model.area.happenedAt = user.happenedAt;
                        }
                    }
                });

                _msg.Dispatch<LogMessagesMsg>((msg) =>
                {
                    foreach (var logModel in msg.logs) {
                        SingletonBehaviour<MultiPlayLogManager>.Instance.AddMessage(logModel);
                    }
                });
            }

            if (type == typeof(SocialActionExecutor))
            {
                _msg.Dispatch<SocialRoomMsg>((msg) =>
                {
                    UpdateVisitorStatus(msg.visitors);
                });

                _msg.Dispatch<SocialLeaveRoomMsg>((msg) =>
                {
                    if (visitors.IsNullOrEmpty()) return;

                    // Rebuilds the list without the visitor who left and applies it like a full
                    // room update.
                    var list = m_visitorModels.Where(v => v.id != msg.leftUserId).ToList();
                    UpdateVisitorStatus(list);
                });
            }
        }

        /// <summary>
        /// Ignored in multiplayer. The visitor models are replaced, and isOnlineSelf is set when
        /// self appears in the list. In another user's helpable city, a change in that status
        /// re-emits on promoting and incomplete buildings. Non-NPC visitors missing from the list
        /// are removed, or all of them when it is empty. Missing visitors are created, except for
        /// user and self.
        /// </summary>
        public void UpdateVisitorStatus(List<VisitorModel> vs)
        {
            if (this.isMulti) return;

            m_visitorModels = vs;

            var before = isOnlineSelf;
            isOnlineSelf = vs.Exists(v => v.id == this.self.id);

            if (!isMyCity) {
                if (isHelpable && before != isOnlineSelf) {
                    foreach (var building in buildings.promotingBuildings.GetAll()) {
                        building.Emit(BuildingModel.EventType.NONE, null);
                    }
                    foreach (var building in buildings.incompleteBuildings.GetAll()) {
                        building.Emit(BuildingModel.EventType.NONE, null);
                    }
                }
            }

            var deleteList = visitors.Where(visitor => visitor.model.isNpc != true).Where(visitor => vs.IsNullOrEmpty() || !vs.Exists(v => visitor.model.id == v.id)).ToList();
            if (!deleteList.IsNullOrEmpty())
            {
                foreach (var deleteVisitor in deleteList)
                {
                    SingletonBehaviour<FriendSocialManager>.Instance.EndWriteMessage(deleteVisitor.model.id);
                    visitors.Remove(deleteVisitor);
                    UnityEngine.Object.Destroy(deleteVisitor.gameObject);
                }
            }

            if (!vs.IsNullOrEmpty())
            {
                foreach (var visitorModel in vs)
                {
                    // 自分のユーザーは無視する
                    if (visitors.Exists(v => v.model.id == visitorModel.id) || visitorModel.id == user.id || visitorModel.id == self.id) continue;

                    SingletonBehaviour<FriendSocialManager>.Instance.CreateVisitor(visitorModel, v => v.stateManager.Enter<VisitorFlying>());
                }
            }

            // ソーシャルルームから抜ける
            if (current.executor is SocialActionExecutor && user.id == self.id)
            {
                // Example: a list holding only the city user's id means nobody else remains, so
                // the social room is left.
                if (vs.IsNullOrEmpty() || (vs.Count == 1 && vs[0].id == this.user.id))
                {
                    DisconnectFriendSocialMode();
                }
            }
        }

        /// <summary>
        /// Releases the connection. Popping the social executor makes the executor beneath it
        /// active again, and the grid then returns to normal mode.
        /// </summary>
        public void DisconnectFriendSocialMode()
        {
            SingletonBehaviour<MultiPlayManager>.Instance.Release();
            // ペイロードの復元する
            if (current.executor is SocialActionExecutor)
            {
                current.Pop();
            }
            SingletonBehaviour<GridFacade>.Instance.StartNormal();
            GameUI.Instance.viewModel.SetDirty();
        }

        /// <summary>
        /// Does nothing before the calculator exists.
        /// </summary>
        public void Purge()
        {
            if (m_calculator != null) {
                m_calculator.Purge();
            }
        }

        /// <summary>
        /// These three handlers ignore the event's content; any change purges.
        /// </summary>
        void HandleUser(UserModel.Event evt)
        {
            Purge();
        }

        void HandleBuilding(Buildings.Event evt)
        {
            Purge();
        }

        void HandleStorage(StorageBuildings.Event evt)
        {
            Purge();
        }

        /// <summary>
        /// Returns PriceModel.Empty whatever the building and distance.
        /// </summary>
        public PriceModel GetMovingPrice(BuildingModel building, int distance)
        {
            return PriceModel.Empty;
        }

        /// <summary>
        /// An empty Calculator rather than null, so OnTick's Take still runs on it.
        /// </summary>
        public void ClearCalculators()
        {
            m_calculator = new Calculator();
        }

        /// <summary>
        /// Stops all calculators and clears the multi storage state before building the results
        /// from allUsers.
        /// </summary>
        public void Finish(bool finishByBuyout = false)
        {
            isFinished = true;
            ClearCalculators();
            this.finishByBuyout = finishByBuyout;
            MultiStorageCalculator.Clear();
            m_resultUsers = AreaModelExtensions.CreateResult(allUsers).ToList();
        }

        /// <summary>
        /// Only for rival-city logins: preparation ends now and the full attack window starts from
        /// now.
        /// </summary>
        public void FinishPrepareAttack()
        {
            var login = sourceLoginModel as RivalCityLoginModel;
            if (login != null)
            {
                prepareAttackEndAt = TimeProvider.time;
                attackEndAt = TimeProvider.time + login.attackTimeDuration;
            }
        }

        public void Progress()
        {
            lastProgressAt = TimeProvider.time;
        }

        /// <summary>
        /// Acts only on an uncompleted surprise. The completion steps wait for the object's
        /// animation when an object exists, and run at once otherwise.
        /// </summary>
        public void OnCompleteSurprise(DateTime expire, Reward[] rewards)
        {
            if (m_surprise == null || m_surprise.isCompleted) return;
            m_surprise.Complete(expire, rewards);

            if (m_surpriseObject != null) {
                m_surpriseObject.OnCompleteAnimation(() => { DoCompleteSurprise(); });
            }
            else {
                DoCompleteSurprise();
            }
        }

        /// <summary>
        /// NPC visitors leave; the others, and myVisitor, return to idle.
        /// </summary>
        void DoCompleteSurprise()
        {
            if (m_surpriseObject != null) m_surpriseObject.OnComplete();
            if (myVisitor != null) myVisitor.stateManager.Enter<VisitorIdle>();
            foreach (var visitor in visitors) {
                if (visitor.model.isNpc) {
                    visitor.stateManager.Enter<VisitorNpcLeave>();
                }
                else {
                    visitor.stateManager.Enter<VisitorIdle>();
                }
            }
        }

        /// <summary>
        /// Acts only after completion; the model and object are cleared, so a second call does
        /// nothing.
        /// </summary>
        public void OnOpenSurprise(Reward[] rewards)
        {
            if (m_surprise == null || !m_surprise.isCompleted) return;
            if (m_surpriseObject != null) {
                m_surpriseObject.OnOpenTreasure(rewards);
            }
            m_surprise = null;
            m_surpriseObject = null;
        }

        public override string ToString()
        {
            return string.Format("isFriendView = {0}, isExistFriend = {1}", isFriendView, isExistFriend);
        }

        /// <summary>
        /// m_user and m_self are appended even without an override, so they are still found. Null
        /// entries are skipped, and the first match wins.
        /// </summary>
        public UserModel SearchUserModelFromId(int userId)
        {
            var users = allUsers.Concat(new UserModel[] { m_user, m_self });
            foreach (var f in users)
            {
                if (f == null) continue;
                if (f.id == userId)
                {
                    return f;
                }
            }

            return null;
        }

        /// <summary>
        /// Runs locally with false, then broadcasts when MultiPlayManager is ready. Any exception,
        /// including one from Send, is logged and swallowed.
        /// </summary>
        public void Execute(PresidentWeakAction action)
        {
            try {
                action.Execute(false);
                var mm = SingletonBehaviour<MultiPlayManager>.Instance;
                if (mm.isReady) {
                    mm.Send(new UserMsg(action));
                }
            } catch (Exception e) {
                logger.Error("{0}", e);
            }
        }

        // 予約する
        public void AcquireReservation(Reservation reservation)
        {
            // reservations comes from the login and must be non-null here. The owning user, if
            // found, is marked dirty.
            reservations.Add(reservation);
            var user = RetrieveUser(reservation.userId);
            if (user != null) {
                user.SetDirty();
            }
        }

        /// <summary>
        /// The setter marks the UI view model dirty only when the value actually changes.
        /// </summary>
        public bool isOnlineSelf
        {
            get { return m_onlineSelf; }
            set
            {
                if (m_onlineSelf != value) {
                    GameUI.Instance.viewModel.SetDirty();
                }
                m_onlineSelf = value;
            }
        }

        protected bool m_onlineSelf;

        /// <summary>
        /// This and happeningCoefficient below are copied from the login and not changed here.
        /// </summary>
        public int happeningMaxNum { get; private set; }

        public float happeningCoefficient { get; private set; }

        /// <summary>
        /// Set from login.events, or a new Events when that is null; showEventShop and
        /// showEnvetCategory read it.
        /// </summary>
        public Events events { get; set; }

        public MultiPlayStatusModel multi { get; set; }
    }
}
