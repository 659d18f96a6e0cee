/*
 * Backs the main game screen's HUD. It wraps one Session and one UserModel and exposes properties
 * that are recomputed on every read from those models, the static Session.current and scene
 * singletons. Session and user events call SetDirty, so bound views re-read the properties. User
 * events also refresh the cached balance values first. Grid input (selecting a building or field,
 * processing an object, or scrolling past a threshold) closes the people balloon through
 * CloseMinorUI. Dispose detaches the session, user and grid input handlers that the constructor
 * attached.
 */
using President.Grid;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using President.Models;
using UnityEngine;
using President.Models.Defs;
using President.Networking;
using President.App;
using Message;
using President.Views;
 
namespace President.ViewModels
{
    public class GameViewModel : WalletViewModel
    {
        #region 定数
        /// <summary>
        /// Scroll amount above which HandleProcessScroll closes minor UI. A t of 0.25 closes the
        /// balloon; a t of 0.2 or less leaves it open.
        /// </summary>
        private const double UnselectThreshold = 0.2f;
        #endregion
        #region フィールド
        /// <summary>
        /// The constructor replaces this instance with one bound to the session and the hunt event
        /// handler singleton. huntingContext returns whatever this field holds.
        /// </summary>
        private HuntingViewModel m_huntingContext = new HuntingViewModel();
        /// <summary>
        /// Created on the first read of pvpEventInfo and reused after that.
        /// </summary>
        private PvPEventInfoViewModel m_pvpEvent;
        private Session m_session;
        private UserModel m_user;
        private bool m_isFriendView;
        private bool m_isMultiView;
        private bool m_isRivalView;
        /// <summary>
        /// When set, isFollowed returns this value instead of reading the login model; null falls
        /// back to the model.
        /// </summary>
        public bool? isFollowedVisiable;
        /// <summary>
        /// When non-null, userName returns it instead of the user's name. Through userName, it also
        /// reaches ownerName in the player's own city.
        /// </summary>
        public string TempUserName;
        /// <summary>
        /// Added to coin by offsetCoin; the coinOffset setter marks the view dirty when it changes.
        /// </summary>
        private int m_coinOffset = 0;
        /// <summary>
        /// True while a GetMultiStatus request started by UpdateMultiState is pending;
        /// battleEventTime reports TimeSpan.MaxValue during that time.
        /// </summary>
        private bool m_isMultiUpdating;
        private BetViewModel m_bet;
        #endregion
        #region コンストラクタ
        /// <summary>
        /// The session, user and view flags are fixed for the life of the instance. Handlers are
        /// attached to the session, the user, this object's OnShowPeople event and the GridInput
        /// singleton. Dispose removes all of these except OnShowPeople.
        /// </summary>
        public GameViewModel(Session session, UserModel user, bool isFriend = false, bool isMulti = false, bool isRival = false)
            : base(user)
        {
            m_session = session;
            m_user = user;
            // Subscribing dereferences the session and user, so a null for either throws here.
            m_session.OnEvent += HandleSessionEvent;
            m_user.OnEvent += HandleEvent;
            OnShowPeople += OnShowPeopleButton;
            m_isFriendView = isFriend;
            m_isMultiView = isMulti;
            m_isRivalView = isRival;
            // Overwrites the instance created by the field initializer with one tied to this
            // session.
            m_huntingContext = new HuntingViewModel(session, SingletonBehaviour<HuntEventHandler>.Instance);
            SingletonBehaviour<GridInput>.Instance.OnSelectBuilding += HandleSelectBuilding;
            SingletonBehaviour<GridInput>.Instance.OnSelectField += HandleSelectField;
            SingletonBehaviour<GridInput>.Instance.OnProcessObject += HandleProcessObject;
            SingletonBehaviour<GridInput>.Instance.OnProcessScroll += HandleProcessScroll;
        }
        #endregion
        #region 外部イベント
        public event Command OnBattle;
        public event Command OnMap;
        public event Command OnSetUp;
        public event Command OnSetUpLog;
        public event Command OnSetUpNews;
        public event Command OnSetUpHelp;
        public event Command OnSetUpHelpForTeamPvP;
        public event Command OnShowProgressForTeamPvP;
        public event Command OnAchievement;
        public event Command OnOpenPictureBook;
        public event Command OnOpenProfile;
        public event Command OnFinishResult;

        public event Command OnHome;
        public event Command OnShop;
        public event Command OnMission;
        public event Command OnItem;

        public event Command OnUpgrade;
        public event Command OnLevelUp;
        
        public event Command OnView;
        public event Command OnFriend;
        public event Command OnGoToRivalCity;
        public event Command OnPresent;

        public event Command OnFollow;
        public event Command OnUnfollow;
        public event Command OnStorage;
        public event Command OnShowPeople;
        public event Command OnExtendArea;
        public event Command OnEdit;
        public event Command OnEditCancel;
        public event Command OnEditSave;
        public event Command OnEditDeleteAll;
        public event Command OnEditDeleteMode;
        public event Command OnEditCopy;
        public event Command OnCamera;
        public event Command OnRanking;
        #endregion
        #region イベントハンドラ
        /// <summary>
        /// Only a real selection closes the balloon; a null building (nothing selected) leaves it
        /// as it is.
        /// </summary>
        private void HandleSelectBuilding(Building b)
        {
            if (b != null)
            {
                CloseMinorUI();
            }
        }

        /// <summary>
        /// global::Grid names the Grid type in the global namespace rather than the imported
        /// President.Grid namespace. A null field leaves the balloon unchanged.
        /// </summary>
        private void HandleSelectField(global::Grid b)
        {
            if (b != null)
            {
                CloseMinorUI();
            }
        }

        private void HandleProcessObject()
        {
            CloseMinorUI();
        }

        /// <summary>
        /// Only t is tested, and p is not read. Small scrolls keep the balloon open, while larger
        /// ones close it.
        /// </summary>
        private void HandleProcessScroll(Vector2 p, float t)
        {
            if (t > UnselectThreshold)
            {
                CloseMinorUI();
            }
        }
        #endregion

        #region プロパティ（見た目・責務別）
        /// <summary>
        /// False when either the friend flag or the multi flag is set, so it is true only for the
        /// player's own single-play view.
        /// </summary>
        public bool isSingleView
        {
            get { return !isFriendView && !isMultiView; }
        }

        public bool isFriendView
        {
            get { return m_isFriendView; }
        }

        /// <summary>
        /// ライバル関係
        /// </summary>
        public bool isRivalView
        {
            // Requires the friend flag as well. A rival flag passed without isFriend gives false.
            get { return isFriendView && m_isRivalView; }
        }

        /// <summary>
        /// 公式都市
        /// </summary>
        public bool isOfficialCity
        {
            get { return m_session.isOfficialCity; }
        }
        /// <summary>
        /// Any friend view counts as having a visitor. Otherwise this is true only when the
        /// session's visitors list is non-null and non-empty.
        /// </summary>
        private bool isExistVisitor
        {
            get
            {
                if (isFriendView)
                {
                    return true;
                }
                return m_session.visitors != null && 0 < m_session.visitors.Count;
            }
        }

        /// <summary>
        /// Chat is required if any of these holds: the friend message log is open, it has unread
        /// messages, a visitor is present, or the current area setting enables chat. The area
        /// setting is read from Session.current, not from m_session.
        /// </summary>
        public bool requireChat
        {
            get
            {
                var chat = SingletonBehaviour<FriendSocialManager>.Instance.friendMessageLog.viewModel;
                return chat.isOpened || chat.unreadMessageCount > 0 || isExistVisitor || Session.current.areaSetting.useChat;
            }
        }

        public bool isMultiView
        {
            get { return m_isMultiView; }
        }

        public bool isView
        {
            get
            {
                return SingletonBehaviour<BackBuildingViewManager>.Instance.isActive;
            }
        }

        public int goodCount
        {
            get { return m_session.self.good; }
        }

        /// <summary>
        /// An explicit isFollowedVisiable wins. Otherwise isFollowed is read from the current login
        /// model only when that model is a FriendLoginModel; any other model gives false.
        /// </summary>
        public bool isFollowed
        {
            get
            {
                if (isFollowedVisiable != null)
                {
                    return isFollowedVisiable.Value;
                }
                var friendLoginModel = SingletonBehaviour<App.Main>.Instance.currentLoginModel as FriendLoginModel;
                return friendLoginModel != null && friendLoginModel.isFollowed;
            }
        }

        public string userName
        {
            get { return TempUserName ?? m_user.name; }
        }

        /// <summary>
        /// 情勢アイコンの活性
        /// </summary>
        public bool isValidRateIcon
        {
            get
            {
                // The icon is active once the attack unlock tutorial scene is finished for the
                // session's self, in a session that is both pseudo and multi, or in a friend view.
                bool tutorialFinished = SceneDef.Get("TUTORIAL_ATTACK_UNLOCK_INSTRUCTION").IsFinish(m_session.self);
                return tutorialFinished || (m_session.isPseudo && m_session.isMulti) || m_session.isFriendView;
            }
        }

        /// <summary>
        /// In another player's city this shows that city's owner (session self). In the player's
        /// own city it uses userName, which may be TempUserName.
        /// </summary>
        public string ownerName
        {
            get { return !m_session.isMyCity ? m_session.self.name : this.userName; }
        }

        public bool isBillCompany
        {
            // Uses the same owner choice as ownerName, then compares the owner's company id with
            // the Bill company definition.
            get { return (!m_session.isMyCity ? m_session.self.company.id : m_user.company.id) == CompanyDef.Bill.id; }
        }


        public int ownerPeople
        {
            get { return m_session.self.population.currentPeople; }
        }

        public bool isOnlineSelf
        {
            get { return m_session.isOnlineSelf; }
        }

        /// <summary>
        /// Read from Session.current rather than from m_user.
        /// </summary>
        public int level
        {
            get { return Session.current.self.level.value; }
        }

        public int currentPeople
        {
            get
            {
                // Adds the visualization controller's peopleOffset, so the shown count can differ
                // from the model's population while that offset is non-zero.
                return m_user.population.currentPeople + SingletonBehaviour<PopulationVisualizationController>.Instance.peopleOffset;
            }
        }

        /// <summary>
        /// 現在の支持率
        /// </summary>
        public int currentSupportRate
        {
            // Scales the display rate to a percentage and truncates it: 0.456 becomes 45.
            get { return (int)(m_user.population.supportRateForDisplay * 100); }
        }

        /// <summary>
        /// 人口の上限
        /// </summary>
        public int people
        {
            // Rounds the capacity up: 120.2 becomes 121.
            get { return (int)Mathf.Ceil((float)m_user.population.peopleCapacity); }
        }

        public int developmentPoint
        {
            get { return m_user.developmentPoint; }
        }

        /// <summary>
        /// Gives the number of people between the current level's threshold and the next level's.
        /// With the current level at 100 and the next at 250, this is 150. At the last level,
        /// nextLevelPeople falls back to the current level, so this is 0.
        /// </summary>
        public int currentLevelRequire
        {
            get
            {
                var prev = m_user.level.people;
                return nextLevelPeople - prev;
            }
        }

        /// <summary>
        /// Gives progress inside the current level, clamped to 0..currentLevelRequire. With the
        /// level at 100 and a requirement of 150, a count of 300 gives 150 and a count of 80 gives
        /// 0. It uses currentPeople, so the visual peopleOffset is included.
        /// </summary>
        public int currentLevelProgress
        {
            get
            {
                float prog = currentPeople - m_user.level.people;
                prog = Mathf.Clamp(prog, 0, currentLevelRequire);
                return (int)prog;
            }
        }

        public int nextLevelPeople
        {
            get
            {
                // When GetNextLevel returns null, the current level stands in, so the next
                // threshold equals the current one.
                var next = m_user.level.GetNextLevel() ?? m_user.level;
                return next.people;
            }
        }

        public int remainNextLevelPeople
        {
            get
            {
                // Never negative: with 300 current people and a next threshold of 250, this gives
                // 0.
                return Mathf.Max(0, nextLevelPeople - currentPeople);
            }
        }

        /// <summary>
        /// 収納可能かどうか
        /// </summary>
        public bool canUseStorage
        {
            // Storage is allowed only while the session is in its preparing phase.
            get { return m_session.isPreparing; }
        }

        public bool isMultiPlay
        {
            get { return Session.current.isMulti; }
        }

        public bool isPseudo
        {
            get { return Session.current.isPseudo; }
        }

        public string homeSprite
        {
            get
            {
                // In a rival city whose attack preparation has finished, the icon becomes the
                // end-battle icon; in every other case it is the back-home icon.
                if (Session.current.isRivalCity && Session.current.isPrepareAttackFinished)
                {
                    return "CB_UI_Icon_EndBattle01_A_001";
                }
                else
                {
                    return "CB_UI_Icon_BackHome_A_001";
                }
            }
        }

        /// <summary>
        /// 回収予定コイン数
        /// </summary>
        public int collectableCoins
        {
            get
            {
                // Always 0 outside a rival city; inside one, the value comes from the attacker
                // controller singleton.
                if (!Session.current.isRivalCity) return 0;
                return Singleton<AttackerController>.I.collectableCoins;
            }
        }
        
        /// <summary>
        /// ダメージ総量
        /// </summary>
        public int totalDamageAmount
        {
            get 
            { 
                if (!Session.current.isRivalCity) return 0;
                return Singleton<AttackerController>.I.totalDamage;
            }
        }

        /// <summary>
        /// コインで延長可能か
        /// </summary>
        public bool extendByCoin
        {
            get { return Session.current.areaSetting.extendByCoin; }
        }

        /// <summary>
        /// チーム戦
        /// </summary>
        public bool isTeamMulti
        {
            get { return Session.current.isTeamMulti; }
        }

        /// <summary>
        /// 進捗ゲージの表示
        /// </summary>
        public bool hasProgress
        {
            get
            {
                var areaSetting = Session.current.areaSetting;
                // Elapsed time is measured with the TimeProvider singleton from the area's start.
                // The result is true only once that time is strictly greater than
                // progressDuration.
                TimeSpan diffTime = SingletonBehaviour<TimeProvider>.Instance.GetTime() - areaSetting.startAt;

                return diffTime > areaSetting.progressDuration;
            }
        }

        public bool isBet
        {
            get { return Session.current.isBet; }
        }

        public IEnumerable<int> teamPopulations
        {
            // Reads each team's population from its first user by direct index, so every team in
            // teams must have at least one user. This reads teams, while teamFlagCounts reads
            // allTeams.
            get { return Session.current.teams.Select(t => TeamModel.GetCurrentPeople(t.users[0])); }
        }

        public IEnumerable<int> teamFlagCounts
        {
            // ElementAtOrDefault passes null to GetFlagCount for a team with no users, instead of
            // indexing.
            get { return Session.current.allTeams.Select(t => TeamModel.GetFlagCount(t.users.ElementAtOrDefault(0))); }
        }

        public IEnumerable<bool> teamFlagCountOverThreshould
        {
            // Strictly greater than 7: a count of 8 gives true, and a count of 7 gives false.
            get { return teamFlagCounts.Select(c=> c > 7); }
        }

        public IEnumerable<IEnumerable<ViewModel>> teamFlags
        {
            // Yields one inner sequence per team, holding c entries so a view can bind one element
            // per flag. Each inner sequence repeats a single ViewModel instance.
            get { return teamFlagCounts.Select(c => Enumerable.Repeat(new ViewModel(), c)); }
        }

        public int totalTeamPopulation
        {
            // Re-enumerates teamPopulations, and so Session.current.teams, on every read.
            get { return teamPopulations.Sum(); }
        }

        public bool enablePicture
        {
            get
            {
                // && binds tighter than ||. The button turns on when any current event enables
                // pictures, or when the login model's finished captures list exists and is
                // non-empty.
                return Session.current.events.GetCurrentEvents().Where(x => x.enablePicture).Any() ||
                    Session.current.sourceLoginModel.finishedCaptures != null && Session.current.sourceLoginModel.finishedCaptures.Any();// 図鑑ボタンON OFF判定設定
            }
        }

        public bool enableLayout
        {
            get { return VersionContext.IsCompatibleWith(107) && m_user.layout.isShowLayoutMenu; }
        }

        public bool noticePicture
        {
            get
            {
                // Uses the same event test as enablePicture without the captures clause, so the
                // notice appears only while such an event runs.
                return Session.current.events.GetCurrentEvents().Where(x => x.enablePicture).Any();
            }
        }

        public Vector3 noticePicturePosition
        {
            get
            {
                // The notice shifts to x = -57 when the log button is shown and sits at x = -130
                // when it is not.
                return this.haveLog ? new Vector3(-57, -144, 0) : new Vector3(-130, -144, 0);
            }
        }

        /// <summary>
        /// 攻め込み開始まで待機フェーズ中か
        /// </summary>
        public bool isAttackPreparing
        {
            get
            {
                if (!Session.current.isRivalCity) return false;
                return !Session.current.isPrepareAttackFinished;
            }
        }

        /// <summary>
        /// 攻め込み残り時間
        /// </summary>
        public string attackTimeRemainings
        {
            get
            {
                // Always empty outside a rival city.
                if (!Session.current.isRivalCity) return string.Empty;

                //準備中であれば準備完了時間、そうじゃなければ攻め込み終了時間
                TimeSpan timeSpan = isAttackPreparing ? Session.current.prepareAttackEndAt - TimeProvider.time : Session.current.attackEndAt - TimeProvider.time;

                // Truncates to whole seconds, so 12.7 seconds shows as 12. Zero or less gives an
                // empty string, which hides the timer once the deadline passes.
                int seconds = (int)timeSpan.TotalSeconds;

                return seconds <= 0 ? string.Empty : string.Format(GameString.GetString(Common_msg.PVP_TIMESPAN_FORMAT_4), seconds);
            }
        }

        /// <summary>
        /// 攻め込み残り時間のテキスト
        /// </summary>
        public string attackTimeText
        {
            get
            {
                // Chooses its label with the same isAttackPreparing test that attackTimeRemainings
                // uses to pick its deadline, so the label and the time refer to the same phase.
                return isAttackPreparing ? GameString.GetString(Common_msg.ATTACK_STARTS_IN) : GameString.GetString(Common_msg.ATTACK_ENDS_IN);
            }
        }

        public string prepareTimeRemainings
        {
            get
            {
                // Preparation ends at the area's start plus PrepareCalculator.Duration. The
                // remaining span goes to the formatter even when it is negative.
                var start = m_session.areaSetting.startAt + Models.Future.PrepareCalculator.Duration;
                var time = (start - TimeProvider.time);
                return TimeFormatter.FormatTimeSpanForGameUI(time);
            }
        }

        public string timeRemainings
        {
            get
            {
                // An area setting that is not yet loaded gives an empty string instead of
                // throwing.
                if (Session.current.areaSetting == null) return string.Empty;
                var time = (Session.current.areaSetting.endAt - TimeProvider.time);
                return TimeFormatter.FormatTimeSpanForGameUI(time);
            }
        }

        public string rank
        {
            get { return string.Format("{0}", Session.current.self.rank); }
        }

        public SpriteRepresentation rateImage
        {
            // Without a rating this gives a null sprite; with one, the definition's small file
            // name selects the sprite.
            get { return Session.current.self.rating == null ? null : SpriteRepresentation.Rate((string)Session.current.self.rating.def.fileName); } 
        }

        public SpriteRepresentation rateImageLarge
        {
            get { return Session.current.self.rating == null ? null : SpriteRepresentation.Rate((string)Session.current.self.rating.def.fileNameBig); }
        }

        public string rateName
        {
            get
            {
                if (Session.current.self.rating == null) return string.Empty;
                return (string)Session.current.self.rating.def.name + (string)Session.current.self.rating.def.className;
            }
        }

        public float rateCurProd
        {
            get
            {
                if (Session.current.self.rating == null) return 0f;
                // Gives the position inside the current rating band as a fraction. With downPoint
                // 100, upPoint 200 and point 150, this is 50 / 100 = 0.5. rateMaxProd is fixed at
                // 1.0 as the matching maximum.
                var max = Session.current.self.rating.def.upPoint - Session.current.self.rating.def.downPoint;
                var min = Session.current.self.rating.point - Session.current.self.rating.def.downPoint;
                return (float)min / (float)max;
            }
        }

        public float rateMaxProd
        {
            get
            {
                return 1.0f;
            }
        }

        public string rateCurrentPoint
        {
            get
            {
                if (Session.current.self.rating == null) return string.Empty;
                return Session.current.self.rating.point.ToString();
            }
        }

        public string rateNextPoint
        {
            get
            {
                if (Session.current.self.rating == null) return string.Empty;
                return Session.current.self.rating.def.upPoint.ToString();
            }
        }

        public string currentSupportIcon
        {
            get
            {
                // The threshold is inclusive: a rate of exactly 0.5 shows the happy icon.
                if (m_user.population.peopleRate >= 0.5f)
                {
                    return "CB_UI_Sign_Happines01_A_001";
                }
                else
                {
                    return "CB_UI_Sign_Sad01_A_001";
                }
            }
        }

        public int storageNewCount
        {
            // Counts the new storage items recorded in the player preferences model.
            get { return SingletonBehaviour<App.Main>.Instance.playerPrefsModel.newStorageItems.Count(); }
        }

        public int currentShopItemCount
        {
            get
            {
                // Filters store buildings to the STORE category type, groups not on the ignore
                // list, ones the store limit does not block, and ones the user's level unlocks. It
                // groups them by building group and asks the user how many of each group's first
                // building can be bought. Results equal to int.MaxValue are left out of the sum.
                // The store limit comes from the GridFacade session, not m_session.
                var constants = ConstantsDef.Instance;
                var userValue = m_user.level.GetValue();
                var limit = SingletonBehaviour<GridFacade>.Instance.session.storeLimit;
                return Def<StoreBuildingDef>.GetAll()
                    .Where(s => s.category.group.type == CategoryType.STORE)
                    .Where(s => !constants.ignoreBadgeCategoryGroupIdSet.Contains(s.category.group.id))
                    .Where(s => !limit.isBlocked(s))
                    .Where(s => s.requiredLevel.GetValue() <= userValue)
                    .GroupBy(s => Core.BuildingGroupExtensions.GetGroup(s.building))
                    .Select(s => m_user.GetBuyableNum(s.FirstOrDefault().building, Session.current))
                    .Where(x => x != int.MaxValue)
                    .Sum();
            }
        }

        public int currentMissionCount
        {
            get
            {
                // A user with no name or no missions reports no badge count.
                if (string.IsNullOrEmpty(m_user.name))
                {
                    return 0;
                }
                if (m_user.missions == null)
                {
                    return 0;
                }
                return m_user.missions.GetVisibleMissionCount();
            }
        }

        public int newMissionCheckedCount
        {
            get
            {
                // Uses the same guards as currentMissionCount, then reads the checked-mission
                // count.
                if (string.IsNullOrEmpty(m_user.name))
                {
                    return 0;
                }
                if (m_user.missions == null)
                {
                    return 0;
                }
                return m_user.missions.GetNewMissionCheckedCount();
            }
        }

        public bool havePresent
        {
            // Shown only when the user has notices and the view is not multi.
            get { return m_user.notice > 0 && !this.isMultiView; }
        }

        public int presentUpdate
        {
            // Gives 1 while fewer notices are checked than exist, for example 3 of 5, and 0 once
            // checkedNotice reaches notice.
            get { return m_user.checkedNotice >= m_user.notice ? 0 : 1; }
        }

        public bool haveLog
        {
            get { return m_user.citylog > 0 && !this.isMultiView; }
        }

        public int logCount
        {
            get { return m_user.citylog; }
        }

        public PvPEventInfoViewModel pvpEventInfo
        {
            get
            {
                // Built on first access from this session and user, then cached.
                return m_pvpEvent ?? (m_pvpEvent = new PvPEventInfoViewModel(m_session, m_user));
            }
        }

        public HuntingViewModel huntingContext
        {
            get
            {
                return m_huntingContext;
            }
        }

        public int coinOffset
        {
            get
            {
                return m_coinOffset;
            }
            set
            {
                m_coinOffset = value;
                // Marks the view dirty so views bound to offsetCoin pick up the new offset.
                SetDirty();
            }
        }

        public int offsetCoin
        {
            get
            {
                // coin is inherited and is not declared in this class; the offset only changes
                // what is shown.
                return coin + m_coinOffset;
            }
        }

        public bool isMovePriceChange
        {
            // Any rate other than exactly 1 counts as a changed move price.
            get { return m_session.abilities.GetMovePriceChangeRate(m_user) != 1; }
        }

        public int atom1
        {
            // atomicItems is indexed 0 to 3 across the atom properties, so the constants need at
            // least four atomic items.
            get { return m_user.items.GetCount(ConstantsDef.Instance.atomicItems[0]); }
        }

        public int atom2
        {
            get { return m_user.items.GetCount(ConstantsDef.Instance.atomicItems[1]); }
        }

        public int atom3
        {
            get { return m_user.items.GetCount(ConstantsDef.Instance.atomicItems[2]); }
        }

        public int atom4
        {
            get { return m_user.items.GetCount(ConstantsDef.Instance.atomicItems[3]); }
        }

        public SpriteRepresentation atomSprite1
        {
            get { return ConstantsDef.Instance.atomicItems[0].icon; }
        }

        public SpriteRepresentation atomSprite2
        {
            get { return ConstantsDef.Instance.atomicItems[1].icon; }
        }

        public SpriteRepresentation atomSprite3
        {
            get { return ConstantsDef.Instance.atomicItems[2].icon; }
        }

        public SpriteRepresentation atomSprite4
        {
            get { return ConstantsDef.Instance.atomicItems[3].icon; }
        }

        /// <summary>
        /// Cached snapshots that only ReloadBalanceInfo writes; reading them does not query the
        /// population model.
        /// </summary>
        public float balancePopulation { get; private set; }
        public float balanceBusiness { get; private set; }
        public float balanceEnvironment { get; private set; }
        public float balanceMax { get; private set; }

        /// <summary>
        /// Copies the current population balance into the cached properties and marks the view
        /// dirty. HandleEvent calls it on every user event before its own SetDirty.
        /// </summary>
        public void ReloadBalanceInfo()
        {
            var balance = m_user.population.balance;
            balancePopulation = balance.population;
            balanceBusiness = balance.business;
            balanceEnvironment = balance.environment;
            balanceMax = balance.max;
            SetDirty();
        }

        public bool hasNextAreaGrowing
        {
            get { return Session.current.GetNextGrowing(m_user, true) != null; }
        }
        public string nextAreaGrowing
        {
            get
            {
                var growing = Session.current.GetNextGrowing(m_user, true);
                if (growing != null)
                {
                    // Formats the next growth's people count followed by the localized people
                    // label, for example 500 and the label. With no next growth it gives an empty
                    // string.
                    return string.Format("{0}{1}", growing.people, GameString.GetString(Common_msg.PEOPLE));
                }

                return string.Empty;
            }
        }

        public bool isShopButtonImage
        {
            get { return Session.current.showEventShop;}
        }

        public bool showBuildBadge
        {
            get
            {
                // The build badge is hidden only in sessions that are both multi and pseudo.
                if (Session.current.isMulti && Session.current.isPseudo)
                {
                    return false;
                }
                return true;
            }
        }
        public SpriteRepresentation shopFrontImage
        {
            get
            {
                // Picks the first current shop event that shows the event shop and has at least
                // one image. The front image may still be null when only a back image is set.
                var shopEvent = Session.current.events.GetCurrentEvents().OfType<ShopEventModel>().FirstOrDefault(e => e.showEventShop && (e.frontImage != null || e.backImage != null));
                return shopEvent == null ? null : shopEvent.frontImage;
            }
        }

        public SpriteRepresentation shopBackImage
        {
            get
            {
                // Selects with the same filter as shopFrontImage, so both images come from the
                // same event.
                var shopEvent = Session.current.events.GetCurrentEvents().OfType<ShopEventModel>().FirstOrDefault(e => e.showEventShop && (e.frontImage != null || e.backImage != null));
                return shopEvent == null ? null : shopEvent.backImage;
            }
        }

        public TimeSpan shopEventTime
        {
            get
            {
                var shopEvent = Session.current.events.GetCurrentEvents().OfType<ShopEventModel>().FirstOrDefault(e => e.showEventShop && (e.frontImage != null || e.backImage != null));
                if (shopEvent == null) return TimeSpan.MaxValue;
                // With no qualifying event this gives TimeSpan.MaxValue; otherwise it gives the
                // time to the event's end plus five seconds.
                return (shopEvent.endAt - TimeProvider.time) + new TimeSpan(0, 0, 5);
            }
        }

        public bool isBattleButtonImage
        {
            get
            {
                // The image is only available outside a running or just-ended battle, and only
                // when a multi status and its option both exist.
                if (isBattleTime || isBattleEnd) return false;
                if (Session.current.multi == null || Session.current.multi.option == null) return false;
                return true;
            }
        }

        public SpriteRepresentation battleButtonImage
        {
            get
            {
                if (!isBattleButtonImage) return null;
                // Returns the option's image only once the option's start time has passed; before
                // that it gives null.
                if (Session.current.multi.option.startAt <= TimeProvider.time)
                {
                    return Session.current.multi.option.buttonImage;
                }

                return null;
            }
        }

        public bool isBattleTime
        {
            get
            {
                // A battle is running only while the status type is PLAYING and endAt lies in the
                // future. isBattleEnd covers PLAYING with endAt passed, and any other type makes
                // both false.
                if (Session.current.multi == null) return false;
                if (Session.current.multi.type != TournamentStatusType.PLAYING) return false;
                if (Session.current.multi.endAt > TimeProvider.time) return true;

                return false;
            }
        }

        public TimeSpan battleTime
        {
            get
            {
                // When no battle is running this gives zero, so the subtraction only runs while a
                // multi status exists.
                if (!isBattleTime) return TimeSpan.Zero;
                return Session.current.multi.endAt - TimeProvider.time;
            }
        }

        public TimeSpan battleEventTime
        {
            get
            {
                // Gives TimeSpan.MaxValue when there is no battle image or a status refresh is
                // pending. Before the option starts it gives the time until the start; afterwards
                // it gives the time until the option's end plus five seconds.
                if (!isBattleButtonImage) return TimeSpan.MaxValue;
                if (m_isMultiUpdating) return TimeSpan.MaxValue;
                if (Session.current.multi.option.startAt <= TimeProvider.time)
                {
                    return (Session.current.multi.option.endAt - TimeProvider.time) + new TimeSpan(0, 0, 5);
                }
                else
                {
                    return Session.current.multi.option.startAt - TimeProvider.time;
                }
            }
        }

        /// <summary>
        /// Dereferences Session.current.multi.option, so both must exist. Once the option has
        /// ended, it sets m_isMultiUpdating and requests a new status; the callback replaces
        /// Session.current.multi, clears the flag and marks the view dirty. Otherwise it only marks
        /// the view dirty.
        /// </summary>
        public void UpdateMultiState()
        {
            if (Session.current.multi.option.endAt <= TimeProvider.time)
            {
                // リーグバトルの終了処理
                m_isMultiUpdating = true;
                Singleton<HttpManager>.I.GetMultiStatus((s) =>
                {
                    Session.current.multi = s;
                    m_isMultiUpdating = false;
                    SetDirty();
                });
            }
            else
            {
                SetDirty();
            }
        }

        public bool isBattleEnd
        {
            get
            {
                if (Session.current.multi == null) return false;
                if (Session.current.multi.type == TournamentStatusType.PLAYING && Session.current.multi.endAt <= TimeProvider.time)
                {
                    return true;
                }

                return false;
            }
        }

        public bool isDeleteMode
        {
            get { return SingletonBehaviour<GridFacade>.Instance.isStorageMode; }
        }


        #endregion

        /// <summary>
        /// The session and user are checked for null before unsubscribing, but the grid input
        /// handlers are removed unconditionally through the GridInput singleton.
        /// </summary>
        public override void Dispose()
        {
            if (m_session != null)
            {
                m_session.OnEvent -= HandleSessionEvent;
            }

            if (m_user != null)
            {
                m_user.OnEvent -= HandleEvent;
            }

            SingletonBehaviour<GridInput>.Instance.OnSelectBuilding -= HandleSelectBuilding;
            SingletonBehaviour<GridInput>.Instance.OnSelectField -= HandleSelectField;
            SingletonBehaviour<GridInput>.Instance.OnProcessObject -= HandleProcessObject;
            SingletonBehaviour<GridInput>.Instance.OnProcessScroll -= HandleProcessScroll;
        }

        private void HandleSessionEvent(Session.Event evt)
        {
            // Any session event marks the view dirty, whatever its kind.
            SetDirty();
        }

        private void HandleEvent(UserModel.Event evt)
        {
            // The order matters: the balance cache is refreshed before SetDirty so views read the
            // new values.
            ReloadBalanceInfo();
            SetDirty();
        }

        protected void OnGood()
        {
            // Sends a good for the city owner's id; OnSetGood runs with the server's update model.
            Singleton<HttpManager>.I.Good(m_session.self.id, m => OnSetGood(m));
        }

        private void OnSetGood(UpdateModel m)
        {
            // Raises the city owner's count by one once the server call completes, without
            // reading a total from the response.
            m_session.self.good += 1;
            SetDirty();
        }

        protected void OnShowPeopleButton()
        {
            // Toggles the balloon; opening it also closes the menu button so both are not open
            // together.
            showPeopleBalloon = !showPeopleBalloon;
            if (showPeopleBalloon)
            {
                GameUI.Instance.MenuButton.opened = false;
            }

            SetDirty();
        }

        /// <summary>
        /// 人口ボタンのバルーンの表示ON/OFF
        /// </summary>
        public bool showPeopleBalloon { get; set; }

        public bool enableCameraButton
        {
            get 
            {
                return m_session.shareScreenShotModel != null && m_session.shareScreenShotModel.enable && !SingletonBehaviour<App.Main>.Instance.playerPrefsModel.hideShareCamera;
            }
        }

        /// <summary>
        /// 吹き出し系のUIが開いた時に閉じる処理
        /// </summary>
        public void CloseMinorUI()
        {
            // Marks the view dirty only when the balloon was actually open, so the frequent grid
            // input calls do not trigger redraws.
            if (showPeopleBalloon)
            {
                showPeopleBalloon = false;
                SetDirty();
            }
        }

        public BetViewModel bet
        {
            get { return m_bet; }
            set
            {
                // Marks the view dirty so views bound to bet refresh after it is replaced.
                m_bet = value;
                SetDirty();
            }
        }
    }
}
