/*
 * Plays the event panel sequence on the grid: a roulette spin for a START_EVENT_PANEL session
 * event, and a result effect for EFFECT_EVENT_PANEL. Initialize hooks HandleEvent to the session,
 * which either runs an event at once through ProcessEvent or queues it for QueueWait to drain once
 * isPlaying drops. Spin locks the game UI for the local user and runs CancelCountDown, stepped
 * frame by frame by CountDownRoutine, until time runs out or the user stops it. Effect swaps in
 * temporary buildings, then SpinRoulette runs timed camera moves, sounds and OnEvent notifications
 * before restoring buildings and the UI. The flags isPlaying, isLocking and m_countDownRoutine are
 * shared by all these paths.
 */
using President.Grid;
using President.Models;
using President.Tweening;
using President.ViewModels;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using SafeInvokeExtensions = Core.SafeInvokeExtensions;

namespace President.Grid
{
    /// <summary>
    /// イベントパネルの制御用クラス.
    /// </summary>
    public class EventPanelEffectController : SingletonBehaviour<EventPanelEffectController>
    {
        private readonly
        Logger
            logger = new Logger("effect.eventpanel");

        //--------------------------------------------------------------

        private static readonly string
            ROULETTE_SPIN_SE = "013_e_roulette_end";
        private static readonly string
            ROULETTE_STOP_SE = "110_e_slot_stop";
        // --------------

        private float m_timeRemaining;
        /// <summary>
        /// Absolute deadline of the countdown, set by the timeRemaining setter and read by its
        /// getter while a countdown routine exists.
        /// </summary>
        private DateTime endTime;
        /// <summary>
        /// True while this controller holds GameUI.Lock; UnlockGameUI only unlocks when it is set,
        /// so every Lock here is matched by at most one Unlock.
        /// </summary>
        private bool isLocking;
        private President.ViewModels.ViewModel m_viewModel;
        /// <summary>
        /// Enumerator of CancelCountDown, advanced by CountDownRoutine; Effect sets it to null,
        /// which stops the stepping so the countdown never reaches its Close call.
        /// </summary>
        private IEnumerator m_countDownRoutine;
        /// <summary>
        /// Last event handed to ProcessEvent; HandleEvent and QueueWait read its type to decide
        /// whether a new event may interrupt or must wait.
        /// </summary>
        private Models.Session.Event m_processingEvent;
        private Queue<Models.Session.Event>
            eventQueue = new Queue<Models.Session.Event>();
        /// <summary>
        /// Set while a QueueWait coroutine is draining, so HandleEvent starts only one at a time.
        /// </summary>
        private bool m_queueWaiting;

        /// <summary>
        /// ストップ可能かどうか.
        /// </summary>
        private bool m_canStop;
        /// <summary>
        /// Phases of SpinRoulette reported through OnEvent, raised in the order they are declared
        /// here.
        /// </summary>
        public enum EventType {
            PRE_FOCUS_USER,
            POST_FOCUS_USER,
            PRE_FOCUS_BUILDING,
            POST_FOCUS_BUILDING,
            PRE_EMIT_EFFECT,
            POST_EMIT_EFFECT,
        }

        public event Action<EventType> OnEvent;

        //--------------------------------------------------------------

        protected GridFacade facade {
            get { return SingletonBehaviour<GridFacade>.Instance; }
        }

        protected GridCamera gridCamera {
            get { return SingletonBehaviour<GridCamera>.Instance; }
        }

        /// <summary>
        /// 残り時間(sec).
        /// </summary>
        public float timeRemaining {
            // Without a countdown the stored value is returned unchanged; with one it is
            // recomputed from endTime, e.g. endTime 3.5 s ahead gives 3.5, and a passed endTime
            // gives 0 rather than a negative number.
            get {
                if (m_countDownRoutine == null) {
                    return m_timeRemaining;
                }

                this.m_timeRemaining = (float)(this.endTime - TimeProvider.time).TotalSeconds;

                if (this.m_timeRemaining < 0) {
                    this.m_timeRemaining = 0;
                }

                return this.m_timeRemaining;
            }
            // Setting 10 stores 10 and moves endTime to 10 seconds after TimeProvider.time, so
            // later reads count down from there.
            set {
                this.m_timeRemaining = value;

                this.endTime = TimeProvider.time.AddSeconds(value);
            }
        }

        public bool isPlaying {
            get;
            private set;
        }

        public UserModel spinnedUser {
            get;
            private set;
        }

        //--------------------------------------------------------------

        /// <summary>
        /// イベント開始.
        /// </summary>
        /// <param name="session">Session.</param>
        public void Initialize(Models.Session session)
        {
            session.OnEvent += HandleEvent;
            // Clearing the queue and isPlaying resets the controller for the new session.
            this.eventQueue.Clear();
            this.isPlaying = false;
        }

        /// <summary>
        /// 終了.
        /// </summary>
        public void Dispose()
        {
            // Close resets the stop flag, the header view model and the UI lock before the queue
            // is emptied.
            this.Close();

            UnlockGameUI();

            this.eventQueue.Clear();
            this.isPlaying = false;
        }

        //--------------------------------------------------------------
        private void HandleEvent(Models.Session.Event evt)
        {
            // Queueing is only considered while something plays and an event has already been
            // processed; otherwise the event runs immediately.
            if (this.isPlaying && this.m_processingEvent != null) {
                // A START always waits while playing; an EFFECT waits only when the current event
                // is an EFFECT or an EFFECT is already queued. Example: a spin is running (START
                // processing), an EFFECT arrives with an empty queue, so it is processed at once
                // and replaces the spin.
                bool queued = evt.type == Models.Session.EventType.START_EVENT_PANEL
                    || (evt.type == Models.Session.EventType.EFFECT_EVENT_PANEL
                        && (this.m_processingEvent.type == Models.Session.EventType.EFFECT_EVENT_PANEL
                            || (this.eventQueue.Count > 0
                             && this.eventQueue.Any(x => x.type == Models.Session.EventType.EFFECT_EVENT_PANEL))));

                if (queued) {
                    this.eventQueue.Enqueue(evt);

                    if(!this.m_queueWaiting) {
                        StartCoroutine(this.QueueWait());
                    }
                    return;
                }
            }
            // Reached when idle or when the event is allowed to interrupt the current one.
            ProcessEvent(evt);
        }

        private void ProcessEvent(Models.Session.Event evt)
        {
            this.m_processingEvent = evt;

            // Events of other types only update m_processingEvent.
            if (evt.type == Models.Session.EventType.START_EVENT_PANEL) {
                Spin(evt.param as UserModel);
            } else if (evt.type == Models.Session.EventType.EFFECT_EVENT_PANEL) {
                // Effect reads param.eventPanel, so the event's param must be an
                // EventPanelEventParam here.
                var param = evt.param as EventPanelEventParam;
                this.Effect(param);
            }
        }

        private IEnumerator QueueWait()
        {
            this.m_queueWaiting = true;

            // Each outer pass waits until playback allows, then processes or discards.
            while (this.eventQueue.Count > 0) {
                // プレイ中でなければ消費.
                while (this.isPlaying)
                {
                    // Yields one frame before checking the state again.
                    yield return null;

                    // スポット発生時はスポット発生を抜いておく.
                    if (this.m_processingEvent != null
                     && this.m_processingEvent.type == Models.Session.EventType.START_EVENT_PANEL
                     && this.eventQueue.Count > 0
                     && this.eventQueue.Peek().type == Models.Session.EventType.EFFECT_EVENT_PANEL) {
                        // Leaving the wait while a spin still plays lets the queued effect replace
                        // it; Effect then drops the countdown so the spin does not close later.
                        break;
                    }
                }

                // 利用可能であれば効果を表示する.
                if(Session.current.HasValidEventPanel()) {
                    this.ProcessEvent(this.eventQueue.Dequeue());
                } else {
                    this.eventQueue.Clear();
                }
            }

            // Cleared so the next queued event starts a fresh drain.
            this.m_queueWaiting = false;
        }

        /// <summary>
        /// スピン開始
        /// </summary>
        /// <param name="user">UserModel.</param>
        private void Spin(UserModel user)
        {
            this.isPlaying = true;
            this.spinnedUser = user;

            // Only the spinning local user gets the UI lock, the event panel facade mode and the
            // ability to stop; other players count down one extra second, e.g. 11 s when
            // eventPanelCancelSeconds is 10.
            if (Session.current.user.IsSameUser(this.spinnedUser)) {
                GameUI.Instance.Lock();
                this.facade.StartEventPanelEffect();
                this.isLocking = true;

                this.m_canStop = true;
                timeRemaining = President.Models.Defs.ConstantsDef.Instance.eventPanelCancelSeconds;
            } else {
                timeRemaining = President.Models.Defs.ConstantsDef.Instance.eventPanelCancelSeconds + 1.0f;
            }
            
            Singleton<SoundManager>.Instance.PlaySE(
                ROULETTE_SPIN_SE,-1f,0,false);

            {
                // The view model gets this controller and no param, and its stop button is routed
                // to HandleStop.
                var viewModel = new PvPEventPanelInfoViewModel(this.facade.session, this, null);
                viewModel.OnPressStop += this.HandleStop;

                GameUI.Instance.pvpEventInfoHeader.SetEventPanelViewModel(viewModel);

                this.m_viewModel = viewModel;
            }

            // Creating the enumerator runs nothing yet; from here the timeRemaining getter
            // recomputes from endTime.
            this.m_countDownRoutine = this.CancelCountDown();

            // CountDownRoutine advances the countdown one step per frame.
            StartCoroutine(CountDownRoutine());
        }

        /// <summary>
        /// 停止してキャンセルした場合の処理
        /// </summary>
        private void HandleStop()
        {
            // m_canStop is cleared first so repeated presses do nothing; a null action from
            // ChooseEventPanel ends the spin through Close.
            if (this.m_canStop) {
                this.m_canStop = false;
                var action = Session.current.ChooseEventPanel();
                if (action != null) {
                    Session.current.user.Execute(action);
                } else {
                    this.Close();
                }
            }
        }

        /// <summary>
        /// 残り秒数を超過した場合にキャンセルする処理.
        /// </summary>
        /// <returns>IEnumerator</returns>
        private IEnumerator CancelCountDown()
        {
            // Loops until the deadline passes, then falls through to Close.
            while (this.timeRemaining > 0)
            {
                yield return null;

                if (this.m_viewModel != null) {
                    // Below 5 seconds the view model is marked dirty once; dropping the reference
                    // keeps it from being marked again.
                    if (this.timeRemaining < 5.0f) {
                        this.m_viewModel.SetDirty();
                        this.m_viewModel = null;
                    }
                }
            }

            this.Close();
        }

        private IEnumerator CountDownRoutine()
        {
            // Stops when the countdown finishes or when m_countDownRoutine is set to null by
            // Effect.
            while (this.m_countDownRoutine != null && this.m_countDownRoutine.MoveNext()) {
                yield return null;
            }
        }

        /// <summary>
        /// 終了した場合の処理.
        /// </summary>
        private void Close()
        {
            this.isPlaying = false;
            this.m_canStop = false;
            UnlockGameUI();

            // The header gets an empty view model, replacing the one that carried the stop
            // handler.
            GameUI.Instance.pvpEventInfoHeader.SetEventPanelViewModel(new PvPEventPanelInfoViewModel());
        }

        private void UnlockGameUI()
        {
            // StartNormal returns the facade from event panel mode as the lock is released.
            if (this.isLocking)
            {
                GameUI.Instance.Unlock();
                this.facade.StartNormal();
                this.isLocking = false;
            }
        }

        //--------------------------------------------------------------

        /// <summary>
        /// ルーレットのエフェクト.
        /// </summary>
        /// <param name="param">ルーレットパラメータ.</param>
        private void Effect(EventPanelEventParam param)
        {
            // isPlaying stays true until SpinRoulette ends; nulling the countdown keeps an
            // interrupted spin from closing mid-effect.
            this.isPlaying = true;
            this.m_countDownRoutine = null;

            List<STuple<Building, Building>> temporaryBuildings = null;

            // ---------------

            // 一時的に建物を作る.
            if (param.eventPanel is BuildingBombEventPanel|| param.eventPanel is BuildingBombSingleEventPanel)
            {
                temporaryBuildings = new List<STuple<Building, Building>>();

                foreach (var b in param.effectBuildings) {
                    var target = this.facade.allBuildings.Where(x => x.buildingModel == b).FirstOrDefault();
                    if (target != null) {
                        target.Hide();
                    }

                    var tmpModel = new TemporaryBuildingModel(b.user, b.buildingParam, b.completed);
                    var building = facade.virtualBuildings.Acquire(tmpModel, b.pos, b.rotation, BuildingConfig.Effect);
                    temporaryBuildings.Add(new STuple<Building, Building>(target, building));
                }
            }
            else if (param is ChangeOwnerEventPanelEventParam) {
                temporaryBuildings = new List<STuple<Building, Building>>();
                var b = param.building;

                var target = facade.allBuildings.Where(x => x.buildingModel == b).FirstOrDefault();
                if (target != null) {
                    target.Hide();
                }

                // The temporary copy uses param.user as its user rather than the building's own
                // user.
                var tmpModel = new TemporaryBuildingModel(param.user, b.buildingParam, b.completed);

                var building = facade.virtualBuildings.Acquire(tmpModel, b.pos, b.rotation, BuildingConfig.Effect);
                temporaryBuildings.Add(new STuple<Building, Building>(target, building));
            } else if (param is CoinEventPanelEventParam) {
                // The local user's coinOffset is lowered by coinDiff here and raised by the same
                // amount in SpinRoulette after the main effect, so the net change is zero.
                if (param.user.IsSameUser(Session.current.user)) {
                    GameUI.Instance.viewModel.coinOffset -= ((CoinEventPanelEventParam)param).coinDiff;
                }
            }

            StartCoroutine(SpinRoulette(param, temporaryBuildings));
        }

        /// <summary>
        /// ルーレットアニメーションコルーチン.
        /// </summary>
        /// <param name="param"></param>
        /// <param name="temporaryBuildings"></param>
        /// <returns></returns>
        private IEnumerator SpinRoulette(EventPanelEventParam param, List<STuple<Building, Building>> temporaryBuildings)
        {
            // 効果範囲.
            var mainBuilding = param.building;
            // The panel's designType selects which effect is shown.
            var effect = (Effects)param.eventPanel.designType;
            var effectBuildings = param.effectBuildings;
            var isEventUser = param.user.IsSameUser(Session.current.user);
            // isAffectedUser is true when the local player owns an affected building or receives the
            // changed building.
            var isAffectedUser = param.effectBuildings != null && param.effectBuildings.Any(x => x.user.IsSameUser(Session.current.user));

            var ccParam = param as ChangeOwnerEventPanelEventParam;
            if (ccParam != null) {
                isAffectedUser |= ccParam.toUser.IsSameUser(Session.current.user);
            }

            // The header now shows the result parameters instead of the spin view model.
            GameUI.Instance.pvpEventInfoHeader.SetEventPanelViewModel(new PvPEventPanelInfoViewModel(this.facade.session, this, param));
            GameUI.Instance.LockInput();

            // Locks only if Spin did not already, e.g. for a remote user's event or an effect that
            // arrived without a local spin.
            if (!isLocking)
            {
                GameUI.Instance.Lock();
                isLocking = true;
            }
        
            // StartNormal resets the facade before event panel mode is entered again.
            this.facade.StartNormal();
            this.facade.StartEventPanelEffect();

            // Waits one frame before the timed sequence starts.
            yield return null;

            // 本番スピン開始
            Singleton<SoundManager>.Instance.PlaySE(
                ROULETTE_SPIN_SE,-1f,0,false);
            // Delays before the result total 0.8 + 1.2 + 1.2 + 0.3 = 3.5 s, or 4.0 s when the
            // extra 0.5 s below applies.
            yield return new WaitForSeconds(0.8f);
            SafeInvokeExtensions.SafeInvoke(this.OnEvent, EventType.PRE_FOCUS_USER);

            Singleton <SoundManager>.Instance.PlaySE(
                ROULETTE_STOP_SE,-1f,0,false);

            if (isEventUser)
            {
                ShowUserField(null, 0.2f);
            }
            yield return new WaitForSeconds(1.2f);
            SafeInvokeExtensions.SafeInvoke(this.OnEvent, EventType.POST_FOCUS_USER);

            SafeInvokeExtensions.SafeInvoke(this.OnEvent, EventType.PRE_FOCUS_BUILDING);
            Singleton<SoundManager>.Instance.PlaySE(
                ROULETTE_STOP_SE,-1f,0,false);

            if (isEventUser)
            {
                ZoomUpTo(mainBuilding, 1.2f);
            }
            yield return new WaitForSeconds(1.2f);
            SafeInvokeExtensions.SafeInvoke(this.OnEvent, EventType.POST_FOCUS_BUILDING);
            SafeInvokeExtensions.SafeInvoke(this.OnEvent, EventType.PRE_EMIT_EFFECT);

            Singleton<SoundManager>.Instance.PlaySE(
                ROULETTE_STOP_SE,-1f,0,false);
            Singleton<SoundManager>.Instance.StopSE(
                    ROULETTE_SPIN_SE);

            // A player who did not trigger the event but is affected by it gets a short zoom to
            // the main building.
            if (!isEventUser && isAffectedUser)
            {
                ZoomUpTo(mainBuilding, 0.4f);
                yield return new WaitForSeconds(0.5f);
            }
            yield return new WaitForSeconds(0.3f);

            // 結果エフェクト開始.
            this.PlaySE(param.eventPanel);

            if (effectBuildings != null) {
                foreach (var building in effectBuildings) {
                    // Effects for all affected buildings start in parallel and are not waited for.
                    this.StartCoroutine(this.PlayEventEffect(building, effect));
                }
            }

            // The main effect runs alongside the main building's 0.5 s effect, which is the part
            // waited on here.
            var mainEffectCoroutine = StartCoroutine(PlayEventMainEffect(param, mainBuilding, effect));

            yield return StartCoroutine(PlayEventEffect(mainBuilding, effect));

            // テンポラリの建物を戻します.
            if (temporaryBuildings != null) {
                // Temporary buildings are released after the effect, showing the real ones again.
                this.ReleaseEffectBuildings(temporaryBuildings);
            }

            if (param is CoinEventPanelEventParam) {
                if (param.user.IsSameUser(Session.current.user)) {
                    GameUI.Instance.viewModel.coinOffset += ((CoinEventPanelEventParam)param).coinDiff;
                }
            }

            // Waits for the main effect to finish before unlocking.
            yield return mainEffectCoroutine;

            this.facade.StartNormal();
            GameUI.Instance.UnlockInput();

            // プレイ完了.
            UnlockGameUI();

            // isPlaying stays true for 1.24 s after unlocking, so QueueWait holds queued events
            // until POST_EMIT_EFFECT has fired.
            yield return new WaitForSeconds(1.24f);

            SafeInvokeExtensions.SafeInvoke(this.OnEvent, EventType.POST_EMIT_EFFECT);

            this.isPlaying = false;
        }

        //--------------------------------------------------------------


        private void ReleaseEffectBuildings(List<STuple<Building, Building>> effectBuildings)
        {
            // Each temporary building returns to the pool and its real building, if any, is shown
            // again.
            foreach (var b in effectBuildings) {
                this.facade.virtualBuildings.Release(b.second);
                if (b.first != null) {
                    b.first.Show();
                }
            }

            // Emptied so the same pairs cannot be released twice.
            effectBuildings.Clear();
        }

        /// <summary>
        /// フィールド全体にカメラパンして行くシーケンス.
        /// </summary>
       private void ShowUserField(UserModel user, float duration)
        {
            if (user != null) {
                // First throws when no head building matches the user's id; the int overloads of
                // Random.Range exclude the maximum, so each offset is -3 to 2.
                BuildingModel building = user.buildings.GetHead().First(x => x.user.id == user.id);
                Vector2 pos = building.pos + new Vector2(UnityEngine.Random.Range(-3, 3), UnityEngine.Random.Range(-3, 3));
                gridCamera.ZoomTo(420, duration, Methods.easeOutQuad);
                gridCamera.MoveToGrid(pos, duration, Methods.easeOutQuad);
            }
        }

        /// <summary>
        /// ズームアップするだけ
        /// </summary>
        private void ZoomUpTo(BuildingModel building, float duration)
        {
            if (building != null) {
                gridCamera.ZoomTo(230, duration, Methods.easeOutQuad);
                gridCamera.MoveToGrid(building.pos, duration, Methods.easeOutQuad);
            }
        }

        private IEnumerator PlayEventMainEffect(EventPanelEventParam param, BuildingModel mainBuilding, Effects effect)
        {
            // Only BuildingExplosion has a main effect; every other effect ends at once.
            switch (effect) {
            // 建物自体が盛り上がってから爆発する.
            case Effects.BuildingExplosion:
                // expandSize stays 1 unless the panel is a BuildingBombEventPanel.
                int expandSize = 1;
                var bombPanel = param.eventPanel as BuildingBombEventPanel;
                if(bombPanel != null) {
                    expandSize = bombPanel.expandSize;
                }

                var area = Models.IBuildingModelExtensions.GetArea(mainBuilding).GetExpandedArea(expandSize);

                // The range effect is instantiated from Resources and parented to the grid with an
                // identity local transform so the area lines up with grid space.
                FieldRangeEffect fieldRangeEffect = ((GameObject)Instantiate(Resources.Load("Common/FieldRangeEffect"))).GetComponent<FieldRangeEffect>();
                fieldRangeEffect.transform.parent = GridFacade.Instance.transform;
                fieldRangeEffect.transform.localPosition = Vector3.zero;
                fieldRangeEffect.transform.localRotation = Quaternion.identity;
                fieldRangeEffect.transform.localScale = Vector3.one;

                // The area starts red and fades to white over one second.
                fieldRangeEffect.Setup(area, Color.red, FieldRangeEffect.Type.BAD);
                fieldRangeEffect.ColorTo(1.0f, Color.white, null);

                gridCamera.Shake(0.5f);
                break;
            }
            yield break;
        }

        private IEnumerator PlayEventEffect(BuildingModel building, Effects effect)
        {
            if (building != null) {
                // The effect is placed at the building's world position, shifted two units along
                // Vector3.back.
                Vector3 pos = GridFacade.GridToWorld(building.pos) + (Vector3.back * 2);
                Singleton<EffectController>.Instance.Show(effect, pos, 0, () => { });
            }

            // The 0.5 s wait applies even when building is null, so callers always wait the same
            // time.
            yield return new WaitForSeconds(0.5f);
        }

        private void PlaySE(Models.EventPanel eventPanel) {
            // Panels without an seName play no result sound.
            if(!String.IsNullOrEmpty(eventPanel.seName)) {
                Singleton<SoundManager>.Instance.PlaySE(eventPanel.seName,-1f,0,false);
            }
        }
    }
}
