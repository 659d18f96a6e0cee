/*
 * Spawns, tracks and removes the wandering mobs around the player's buildings, and passes mob
 * events and tap rewards on to the rest of the game. Start subscribes GridFacade to OnEvent and
 * schedules InvokeUpdate every 3.31 seconds. Each tick first trims mobs over their caps, then
 * spawns at most one mob, in this order: hunt help mob, cleared mission mob, new mission mob,
 * gacha mob, regular mob. InitMob holds the loading mob in m_initingMob, and its Initialize
 * callback moves it into m_mobs. That callback accepts the mob only if initialisation succeeded
 * and no newer InitMob call has started since. Gacha and hunt mobs are created outside this
 * bookkeeping, and their callers own them.
 */
#pragma warning disable 108,219
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using President;
using President.Grid;
using President.Models;
using Models = President.Models;
using Iterator = System.Collections.Generic.IEnumerator<object>;
using System.Runtime.CompilerServices;

/// モブのスポーン/登録/取得/シェーダ適用/取得報酬など
public partial class MobController : Singleton<MobController>, ILockable
{
    //--------------------定数--------------------
    private const int MaxGachaMobCount = 3;

    //モブ初期化時間
    private const float InitMobTimeout = 5f;

    private static readonly Logger logger = new Logger("mob");

    //--------------------トリガ--------------------
    public event Action<MobEvent> OnEvent = delegate { };

    //--------------------変数--------------------
    //モブのプレハブ
    [SerializeField]
    protected Mob m_mobPrefab = null;
    //デフォルトシェーダ
    [SerializeField]
    protected Shader defaultShader = null;
    //アタッカーシェーダ
    [SerializeField]
    protected Shader attackerShader = null;

    //モブの全体非表示フラグ
    private bool m_isHideMobs = false;

    //モブリスト
    readonly List<Mob> m_mobs = new List<Mob>();

    //アクティブ状態のもぶ
    private int m_mobLevel = 0;
    /// <summary>
    /// Cache keys for m_gachaMobDefs. The list is rebuilt only when the level id or the set of
    /// gacha themes changes.
    /// </summary>
    private int m_gachaMobLevel = 0;
    private Models.Defs.ThemeDef[] m_themes = new Models.Defs.ThemeDef[0];

    //アクティブになるモブの定義
    private Models.Defs.MobDef[] m_mobDefs = new Models.Defs.MobDef[0];

    //ガチャのアクティブになるモブの定義
    private Models.Defs.MobDef[] m_gachaMobDefs = new Models.Defs.MobDef[0];

    //モブの最大数
    private int m_currentMaxMobCount = 0;
    //初期化時のモブ 初期化完了ハンドルするために必要
    private Mob m_initingMob = null;
    //初期化開始時の時間 初期化時に生存時間とダブらないことを保証するために必要
    private float m_initMobTime = 0;

    //--------------------ILockableId--------------------
    public Locker locker = new Locker();

    /// <summary>
    /// InvokeUpdate does nothing while this locker is locked, so locking pauses both trimming and
    /// spawning.
    /// </summary>
    Locker ILockable.locker { get { return locker; } }

    //--------------------プロパティ--------------------
    public Mob MobPrefab { get { return m_mobPrefab; } }
    public Shader DefaultShader { get { return defaultShader; } }
    public Shader AttackerShader { get { return attackerShader; } }

    //--------------------publicメソッド--------------------

    /// <summary> 通知 </summary>
    public void Emit(Mob mob, MobEvent.Type type)
    {
        // OnEvent starts with an empty delegate, so it can be raised without a null check even
        // before Start subscribes GridFacade.
        OnEvent(new MobEvent { mob = mob, type = type });
    }

    /// <summary> モブを取得 </summary>
    public IEnumerable<Mob> mobs
    {
        get
        {
            // Returns the live list, not a copy, so a caller must not call RemoveMob while
            // enumerating it. RemoveAllMissionMob takes a ToArray snapshot for this reason.
            return m_mobs;
        }
    }
    /// <summary> モブを追加 </summary>
    public void AddMob(List<Models.Defs.MobDef> mobdefs, Models.BuildingModel building, Models.MissionModel mission = null)
    {
        // Runs as a coroutine so the mobs can be brought out one after another across frames.
        StartCoroutine(Add(mobdefs, building, mission));
    }

    /// <summary>
    /// ガチャ用モブ追加処理 (ミッションモブはプレイ地から呼ばないので対象外)
    /// </summary>
    public void AddMobForGacha(Models.Defs.MobDef def, Action<Mob> onComplete)
    {
        // The gacha mob is never added to m_mobs, so InvokeUpdate neither counts nor removes it.
        InitMobForGacha(def, onComplete);
    }

    /// <summary> モブを削除 </summary>
    public void RemoveMob(Mob mob, bool immediate = false)
    {
        // DESTROY is emitted even when the mob is not in the list, but Destroy runs only for a mob
        // that was actually removed.
        Emit(mob, MobEvent.Type.DESTROY);

        if (m_mobs.Remove(mob))
        {
            mob.Destroy(immediate);
        }
    }

    /// <summary> ミッション開始でモブが拒否する為に全ミッションモブを削除 </summary>
    public void RemoveAllMissionMob()
    {
        // Snapshot with ToArray, because RemoveMob shrinks m_mobs during the loop.
        foreach (var mob in m_mobs.Where(x => x.mob.mission != null).ToArray())
        {
            RemoveMob(mob, true);
        }
    }

    /// <summary> 全てのモブを削除 未選択状態に戻すときなどに呼ばれます </summary>
    public void RemoveAllMob()
    {
        while (m_mobs.Count > 0)
        {
            // Removing from the end shrinks the list by one each pass until it is empty.
            RemoveMob(m_mobs[m_mobs.Count - 1]);
        }

        if (m_initingMob != null)
        {
            Destroy(m_initingMob);
            // Clearing the field makes any pending Initialize callback skip its work, because that
            // callback acts only while m_initingMob is non-null.
            m_initingMob = null;
        }
    }

    /// <summary> モブを表示 </summary>
    public void ShowAllMob()
    {
        foreach (Mob mob in m_mobs.Where(t => t != null))
        {
            mob.Show();
        }
        // A mob that finishes loading later reads this flag and hides itself, so the hidden state
        // also covers mobs spawned afterwards.
        m_isHideMobs = false;
    }

    /// <summary> モブを非表示 </summary>
    public void HideAllMob()
    {
        foreach (Mob mob in m_mobs.Where(t => t != null))
        {
            mob.Hide();
        }
        m_isHideMobs = true;
    }

    /// <summary> モブ吹き出しの情報を閉じます </summary>
    public void CloseMobMessage()
    {
        // Iterates over a copy, so the loop is not disturbed if OnClose changes m_mobs.
        var mobs = m_mobs.ToArray();

        foreach (var mob in mobs)
        {
            if (mob.mobMessage != null)
                mob.mobMessage.OnClose();
        }
    }

    /// <summary>経路計算の準備ができているもののみ返します</summary>
    public IEnumerable<IMobPath> GetClosedPath()
    {
        // Lazily evaluated, so each enumeration reflects the list at that moment.
        return m_mobs.Select(mob => mob.CurrentPath).Where(p => p != null);
    }

    /// <summary> モブが通知しているかどうか </summary>
    public int GetMobMessageCount()
    {
        //バルーンが表示されているかどうかで判定する
        return m_mobs.Count(x => x.message != null && x.message.showBalloon);
    }

    /// <summary> その建物内で動いていないモブ </summary>
    /// <returns>建物内のモブ</returns>
    /// <param name="building">対象建物.</param>
    public IEnumerable<Mob> GetStatyingMob(Models.BuildingModel building)
    {
        return mobs.Where(mob => mob.IsStaying(building));
    }

    /// <summary>
    /// ガチャモブ出現確率 (ミッションモブはプレイ地から呼ばないので対象外)
    /// </summary>
    /// <returns>The mob incidence.</returns>
    /// <param name="user">User.</param>
    Models.Defs.MobDef GetGachaMobIncidence(Models.UserModel user, bool friend , int levelId)
    {
        // SequenceEqual depends on order, so the same themes in a different order also trigger a
        // rebuild.
        var themes = user.buildings.themeCounter.themes.Where(x => x.isGachaTheme).ToArray();
        if (levelId != m_gachaMobLevel || !themes.SequenceEqual(m_themes))
        {
            // Keeps defs whose appearLevel is between 1 and levelId. For example, levelId 3 admits
            // levels 1 to 3 but never appearLevel 0.
            m_gachaMobDefs = Def<Models.Defs.MobDef>.GetAll()
                .Where(x => 0 < x.appearLevel && x.appearLevel <= levelId && themes.Contains(x.theme)).ToArray();
            m_gachaMobLevel = levelId;
            m_themes = themes;
        }

        // Only mobs of the current zones qualify, and a def already on screen is skipped, so no
        // def appears twice. An empty result gives null.
        var zones = Models.Defs.MobDef.GetCurrentZone();

        var defs = m_gachaMobDefs.Where(m => zones.Contains(m.zone))
                                 .Where(x => m_mobs.All(mob => mob.def != x))
                                 .ToArray();// 今いるモブは除外

        return defs.Length > 0 ? defs.Choose() : null;
    }

    /// <summary>
    /// モブ出現確率 (ガチャモブはプレイ地から呼ばないので対象外)
    /// </summary>
    /// <returns>The mob incidence.</returns>
    Models.Defs.MobDef GetMobIncidence(bool friend, int levelId)
    {
        // A maximum of zero, as before InvokeUpdate has first read a level def, yields no regular
        // mob and also skips the capture roll.
        if (m_currentMaxMobCount == 0) return null;

        // The capture event roll takes priority and bypasses both the zone filter and the
        // already-present filter.
        var capturedef = GetCaptureEventMobIncidence();

        // 取得対象モブがいたら終了
        if (capturedef != null) return capturedef;

        // This cache is keyed by level only and leaves out every gacha-theme mob, so the gacha and
        // regular pools never overlap.
        if (levelId != m_mobLevel)
        {
            m_mobDefs = Def<Models.Defs.MobDef>.GetAll()
                .Where(x => 0 < x.appearLevel && x.appearLevel <= levelId && !x.theme.isGachaTheme)
                .ToArray();
            m_mobLevel = levelId;
        }

        var zones = Models.Defs.MobDef.GetCurrentZone();

        var defs = m_mobDefs.Where(m => zones.Contains(m.zone))
                            .Where(x => m_mobs.All(mob => mob.def != x)) // 今いるモブは除外
                            .ToArray();

        return defs.Length > 0 ? defs.Choose() : null;
    }

    /// <summary>イベントマップチップ捕獲判定 ※イベントマップチップ捕獲モブ以外は対象外※</summary>
    Models.Defs.MobDef GetCaptureEventMobIncidence()
    {
        var result = 0;
        // Picks a number from 0 to 10000, so each target rate is in hundredths of a percent.
        var random10000 = UnityEngine.Random.value * 10000.0f;

        // Only events whose captured count is still below their maximum take part.
        foreach (var captureEvent in Models.Session.current.events.GetCurrentEvents().OfType<Models.CaptureEventModel>().Where(e => e.captureMaxNum > e.capteredNum))
        {
            foreach (var target in captureEvent.targets)
            {
                // Rates add up across targets and across events. With rates 300 and 700 and a roll
                // of 850, the first sum of 300 is too low, and the second sum of 1000 reaches 850,
                // so the second target is chosen. A roll of 1200 chooses neither and moves on, and
                // if the total never reaches the roll the method returns null.
                result += target.rate;
                if (result < random10000) continue;
                // The captured count is raised as soon as the roll succeeds, before the mob has
                // even spawned.
                captureEvent.capteredNum++;
                return target.mob;
            }
        }
        return null;
    }

    bool isIniting
    {
        get
        {
            // True only while a mob is loading and for at most InitMobTimeout seconds. After that,
            // InvokeUpdate spawns again, and the new InitMob call replaces the stale loader.
            return m_initingMob != null && Time.realtimeSinceStartup - m_initMobTime < InitMobTimeout;
        }
    }

    /// <summary>定期的にモブの数を整理し、条件に合うモブを出現させる</summary>
    protected void InvokeUpdate()
    {
        if (locker.isLocked) return;

        // 通常モブ・ガチャモブの数をカウント
        var mobCount = mobs.Count(m => !m.def.isGachaMob);
        var gachaMobCount = mobs.Count(m => m.def.isGachaMob);

        if (m_currentMaxMobCount > 0 && mobCount >= m_currentMaxMobCount)
        {
            // モブの数が最大数に達していたら一番古いモブを削除(30秒以上経過したもの)
            var mob = mobs.FirstOrDefault(x => x.mission == null && x.duration > 30 && !x.def.isGachaMob);

            if (mob != null)
            {
                RemoveMob(mob);
            }
        }

        if (gachaMobCount >= MaxGachaMobCount)
        {
            // Same trimming for gacha mobs, against MaxGachaMobCount.
            var mob = mobs.FirstOrDefault(x => x.mission == null && x.duration > 30 && x.def.isGachaMob);

            if (mob != null)
            {
                RemoveMob(mob);
            }
        }

        // Trimming above still happens while a mob loads; only spawning waits.
        if (isIniting) return; //初期化中は次の出現は待つ

        if (GridFacade.Instance.session == null) return;

        var user = GridFacade.Instance.currentUser;

        // チュートリアル時にはモブは出さない
        if (user.isInTutorial) return;

        var levelDef = Models.Defs.LevelDefBase<Models.Defs.LevelDef>.GetByValue(user.population.currentPeople);
        if (levelDef == null) return;

        // The cap follows the level found from the current population. It is refreshed before the
        // rival and multi check, so it stays current in those modes too.
        m_currentMaxMobCount = levelDef.mobCount;

        //ローカルモードでは動かさない リアルタイムイベントで動かす
        if (GridFacade.Instance.session.isRivalCity || GridFacade.Instance.session.isMulti) return;

        // A help mob for a reserved, not yet open hunt is kept on screen only until the hunt
        // expires.
        if (VersionContext.IsCompatibleWith(108)
            && Models.Session.current.isMyCity
            && Models.Session.current.reservedHunt != null
            && !Models.Session.current.reservedHunt.isOpen)
        {
            var helpDef = Models.Defs.ConstantsDef.Instance.huntHelpMob;
            if (helpDef != null)
            {
                if (m_mobs.All(x => x.def.id != helpDef.id))
                {
                    if (!Models.Session.current.reservedHunt.isExpired)
                    {
                        // Spawns at the first head building and ends the tick, so nothing else
                        // spawns this round.
                        InitMob(helpDef, 0, null, user.buildings.GetHead().FirstOrDefault()); //ここで強制的に作成
                        return;
                    }
                }
                else
                {
                    if (Models.Session.current.reservedHunt.isExpired)
                    {
                        var mob = m_mobs.FirstOrDefault(x => x.def.id == helpDef.id);
                        // Removes the help mob once the hunt has expired.
                        RemoveMob(mob);
                    }
                }
            }
        }

        // ミッションモブの場合は優先的に登場する。モブが持つミッションモブが全く居ない場合のみ登場する
        if (user.missions != null && GridFacade.Instance.session.isMyCity)
        {
            // ミッションクリアのモブが出ていなかったら通知する
            var mission = m_mobs.FirstOrDefault(x => x.mob.mission != null && x.mob.mission.isClear);

            // A new cleared mission mob is brought out only while none is on screen.
            if (mission == null)
            {
                var def = user.missions.GetClearedMobMission().FirstOrDefault();

                if (def != null)
                {
                    // ミッションモブが常駐していたら一度削除する
                    RemoveAllMissionMob();

                    // クリアしてたら表示
                    InitMob(def.def.mob ?? Models.Defs.MobDef.GetPenny(), 0, def);
                    return;
                }
            }

            var mob0 = user.missions.GetNewMobMissions().FirstOrDefault();

            // A new mission spawns only if its def is marked as a mob mission.
            if (mob0 != null && mob0.def.IsMobMission)
            {
                InitMob(mob0.def.mob, 0, mob0);
                return;
            }
        }

        var isFriend = GridFacade.Instance.session.isFriendView;

        // Gacha mobs are tried before regular ones, and each spawn ends the tick.
        if (gachaMobCount < MaxGachaMobCount)
        {
            var def = GetGachaMobIncidence(user, isFriend, levelDef.id);

            if (def != null)
            {
                InitMob(def, 0);
                return;
            }
        }

        if (mobCount < m_currentMaxMobCount)
        {
            var def = GetMobIncidence(isFriend, levelDef.id);

            if (def != null)
            {
                InitMob(def, 0);
            }
        }
    }

    /// <summary>
    /// Brings the mobs out at the building one after another: InitMob drops a mob still loading,
    /// so each waits until the one before it has finished.
    /// </summary>
    Iterator Add(List<Models.Defs.MobDef> mobdefs, Models.BuildingModel building, Models.MissionModel mission)
    {
        for (var i = 0; i < mobdefs.Count; i++)
        {
            // Each mob gets its position in the list as its index and shares the same mission.
            InitMob(mobdefs[i], i, mission, building);
            while (m_initingMob != null) yield return null;
        }
    }

    //モブを指定した建物内に出現させる。
    void InitMob(Models.Defs.MobDef def, int index, Models.MissionModel mission = null, Models.BuildingModel building = null)
    {
        // Only HUMAN mobs are deduplicated. An existing mob with the same def is removed at once
        // unless the mission is a DummyMissionModel.
        var sameMob = m_mobs.FirstOrDefault(x => x.def == def && x.def.type == Models.Defs.MobType.HUMAN);

        if (sameMob != null && !(mission is Models.DummyMissionModel))
        {
            RemoveMob(sameMob, immediate: true);
        }

        // 初期化中のオブジェクトがあったら削除する
        if (m_initingMob != null)
        {
            // Only one mob loads at a time, so a newer call throws away the one still loading.
            Destroy(m_initingMob.gameObject);
        }

        var user = GridFacade.Instance.currentUser;

        //ミッションクリアを表現する建物があったらそこに出現
        if (building == null && mission != null)
        {
            // Missions cleared by removing an obstacle appear at the first head building; all
            // others appear at the mission's target building.
            if (mission.def.completeConditions.Any(x => x is Models.ReleaseObstacleCondition))
            {
                building = user.buildings.GetHead().FirstOrDefault();
            }
            else
            {
                building = mission.GetTargetBuilding(user);
            }
        }

        if (building == null)
        {
            //モブが少しでも生活感が出るように
            building = GridFacade.Instance.session.buildings.Own(user).Where(
                x => x.IsCoinSupplier() || x.IsPeopleSupplier()
                    ).Choose();
        }

        // 建物の場所が取れなかったら終了
        if (building == null) return;

        // モブ出現制限機能解放されていないならここで終了
        if (!GridFacade.Instance.features[Models.FeatureType.CREATE_MOB].isAvailable) return;

        // モブプレハブを追加する
        m_initingMob = UnityUtils.Instantiate(m_mobPrefab);
        // Kept inactive and parented under this controller until initialisation finishes.
        m_initingMob.gameObject.SetActive(false);
        m_initingMob.transform.parent = this.transform;

        m_initMobTime = Time.realtimeSinceStartup;
        // The captured start time lets the callback tell whether InitMob has been called again
        // since. A mismatch means this load is stale.
        var initTime = m_initMobTime;

        // 定義を照らし合わせて モブを選ぶ
        m_initingMob.Initialize(def, building, mission, index, (init) =>
        {
            if (m_initingMob != null)
            {
                // 初期化時の時間と同じだった場合オブジェクトを初期化後、リストに追加する
                // --> 珈琲モブ連続で出ていた時にたまに出現しないことがあったのでタイムアウト条件追加
                if (init && initTime.Equals(m_initMobTime))
                {
                    // The mob is placed at the building's grid position, converted to world space,
                    // before it joins m_mobs.
                    m_initingMob.transform.localPosition = GridFacade.GridToWorld(building.pos);
                    m_initingMob.Move(0f);
                    if (m_isHideMobs == true)
                    {
                        m_initingMob.Hide();
                    }
                    m_mobs.Add(m_initingMob);
                }
                else
                {
                    // On a failed or stale initialisation, the object currently held in
                    // m_initingMob is destroyed instead of being added.
                    Destroy(m_initingMob.gameObject);
                }
                // The field is cleared in both branches, which releases the wait loop in Add and
                // the isIniting check.
                m_initingMob = null;
            }
        });
    }

    /// <summary>
    /// Tracked in neither m_mobs nor m_initingMob. The success flag from InitializeForGacha is
    /// ignored, so onComplete runs on both success and failure.
    /// </summary>
    void InitMobForGacha(Models.Defs.MobDef def, Action<Mob> onComplete)
    {
        // モブプレハブを追加する
        var mob = UnityUtils.Instantiate(m_mobPrefab);
        mob.gameObject.SetActive(false);
        mob.transform.parent = this.transform;

        // 定義を照らし合わせて モブを選ぶ
        mob.InitializeForGacha(def, _ => onComplete.Invoke(mob));
    }

    /// <summary>ハンティングモブ生成を行います。<br/>基本的にgridのPress時にオブジェクトが存在しないことを保障してからcall</summary>
    public Mob CreateMobForHunt()
    {
        // Returned inactive and untracked, so the caller must activate it and later destroy it.
        var mob = UnityUtils.Instantiate(m_mobPrefab);
        mob.gameObject.SetActive(false);
        mob.transform.parent = this.transform;
        return mob;
    }

    //--------------------会話送信--------------------
    /// <summary>報酬を取得して次の処理にまわす</summary>
    public void GetAnimalTapReward(Mob mob, Action<Models.ItemReward, AssetHolder, bool> onFinish)
    {
        // The reward request uses the mob's message id and tells the server whether this is a
        // multi session.
        Singleton<HttpManager>.I.MessageReward(mob.message.model.id, Models.Session.current.isMulti, responseModel =>
        {
            // 報酬を実際にユーザモデルに適用する
            var user = GridFacade.Instance.loginUser;
            foreach (var reward in responseModel.rewards)
            {
                var itemReward = reward as Models.ItemReward;
                // Only item rewards are applied and reported here, but every reward is still
                // passed to the social notify call below.
                if (itemReward == null) { continue; }

                var canGet = user.items.Addable(itemReward.item, (uint)itemReward.GetAmount(user)); //切り替わった値を正しく取る為に、先に取得

                reward.Apply(user);

                // onFinish runs once for each item reward, and only when the response has no
                // events. With events, the mob is removed instead, and a repeat call only emits
                // DESTROY again because Remove then returns false.
                if (responseModel.events.IsNullOrEmpty())
                {
                    //リソース取得完了
                    AssetLoader.Instance.LoadAsset(itemReward.item.icon.location, x => onFinish(itemReward, x, canGet));
                }
                else
                {
                    RemoveMob(mob);
                }
            }

            // Events run after all item rewards have been applied to the user.
            foreach (var @event in responseModel.events)
            {
                @event.Invoke(user);
            }

            // ソーシャル通知
            user.SocialMobTapNotify(mob.def, responseModel.rewards);
        });
    }

    //--------------------------内部メソッド--------------------------
    protected void Start()
    {
        // Every event sent through Emit reaches GridFacade from here on.
        OnEvent += GridFacade.Instance.HandleMobOnEvent;

        // The method is invoked by its string name, so renaming InvokeUpdate would stop the loop
        // without any compile error. The first call runs at once.
        InvokeRepeating("InvokeUpdate", 0, 3.31f); // 3.31秒間隔で更新
    }

    /// <summary>
    /// Payload sent with OnEvent, pairing the mob with what happened to it.
    /// </summary>
    public class MobEvent
    {
        public Mob mob;
        public Type type;

        public enum Type
        {
            OPEN_BALLOON = 0,
            CLOSE_BALLOON = 1,
            TAP = 2,
            RECOVER_STALL = 3,
            TRAVEL = 4,
            DESTROY = 5,
            HUNT_HELP = 6,
        }
    }
}
