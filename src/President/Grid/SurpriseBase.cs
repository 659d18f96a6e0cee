/*
 * Runs a timed grid event in which reported taps count down a remaining total, and then shows a
 * treasure box that is either opened or expires. Setup binds a SurpriseViewModel and seeds the
 * clock from the model's start time. OnAction then applies each reported action: it grants the
 * default reward each time, grants a bonus reward when the local user's own count reaches the next
 * threshold, and requests completion once nothing remains. Update advances local time and sends a
 * tap every SYNC_INTERVAL seconds while the event is active. It also closes the object once the
 * event runs past its duration. After completion, the box appears, and OnOpenTreasure or
 * OnExpireTreasure plays a coroutine that ends in Close; the private state enum is compared by
 * declaration order, so progress only moves forward through it.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Message;
using President.Models;
using President.ViewModels;

namespace President.Grid
{
    public class SurpriseBase : MonoBehaviour
    {
        /// <summary>
        /// Seconds between SyncAction calls in Update; syncTimer starts at 0, so the first sync
        /// fires roughly this long after the object starts updating.
        /// </summary>
        protected const float SYNC_INTERVAL = 3.0f;

        /// <summary>
        /// The order of these members matters: IsComplete, OnComplete, OnOpenTreasure,
        /// OnExpireTreasure and Update compare states with &lt; and &gt;=. TreasureBoxOpened,
        /// SurpriseExpired and TreasureBoxExpired all sit above Finish, so once any of them is
        /// reached the open and expire handlers do nothing.
        /// </summary>
        private enum SurpriseState
        {
            Surprise,
            SurpriseCompleting,
            SurpriseCompleted,
            TreasureBox,
            Finish,
            TreasureBoxOpened,
            SurpriseExpired,
            TreasureBoxExpired,
        }

        /// <summary>
        /// Pairs a reward with its spawned UI object so that OnCompleteItem, reached through
        /// iTween's oncompleteparams, knows which reward to send and which object to hide.
        /// </summary>
        private class RewardItemInfo
        {
            public President.Models.Reward reward;

            public GameObject gameObject;

            public RewardItemInfo(President.Models.Reward reward, GameObject go)
            {
                this.reward = reward;
                this.gameObject = go;
            }
        }

        [SerializeField]
        private GameObject sendBalloon;

        [SerializeField]
        protected Transform center;

        /// <summary>
        /// Shared by every method below: OnAction updates it, and GetRemainingCount, GetTotalCount
        /// and GetPercentage read from it, so Setup must run before any of them.
        /// </summary>
        protected SurpriseModel m_model;

        protected SurpriseViewModel vm;

        /// <summary>
        /// Seconds since the model's startAt, seeded in Setup and advanced each frame by Update,
        /// which clamps it to duration; it is protected so subclasses can read progress.
        /// </summary>
        protected float elapsed
        {
            get;
            private set;
        }

        protected float duration
        {
            get;
            private set;
        }

        public SurpriseModel surprise
        {
            get
            {
                return this.m_model;
            }
        }

        private GameObject treasureBox;

        private float syncTimer;

        /// <summary>
        /// Counts only the OnAction calls whose userId is the local user; CanEarnBonusReward
        /// compares it with the current bonus threshold.
        /// </summary>
        private int myCount;

        /// <summary>
        /// Positioned on the next bonus not yet earned, or null when none remain; it is set to null
        /// at the end so that Current is never read past the last entry.
        /// </summary>
        private IEnumerator<SurpriseModel.BonusReward> bonusRewards;

        private SurpriseState surpriseState;

        /// <summary>
        /// Sets up the view model and timing; Start and Update both dereference m_model, so this
        /// has to be called before the first frame. Example: if startAt is 40 seconds before
        /// TimeProvider's time and the duration is 300, elapsed starts at 40 and Update counts up
        /// from there toward 300.
        /// </summary>
        public virtual void Setup(SurpriseModel surprise)
        {
            this.m_model = surprise;
            bool isOwnCity = Session.current.self.id == Session.current.user.id;
            this.vm = new SurpriseViewModel((int)this.m_model.remainingCount, isOwnCity, new Action(this.OnBalloon), new Action(this.OnTapTreasure));
            this.vm.m_percentage = this.GetPercentage();
            this.vm.m_isShowProgress = true;
            base.GetComponent<Binders.BindingContext>().SetViewModel(this.vm);
            this.vm.SetDirty();
            if (surprise.bonusRewards != null)
            {
                this.bonusRewards = surprise.bonusRewards.GetEnumerator();
                // MoveNext places the enumerator on the first bonus; an empty list leaves
                // bonusRewards null, so bonus checks are skipped entirely.
                if (!this.bonusRewards.MoveNext())
                {
                    this.bonusRewards = null;
                }
            }
            this.surpriseState = SurpriseState.Surprise;
            DateTime time = SingletonBehaviour<TimeProvider>.Instance.GetTime();
            this.elapsed = (float)(time - this.m_model.startAt).TotalSeconds;
            this.duration = (float)this.m_model.duration;
        }

        /// <summary>
        /// If the event arrives with nothing left to tap, completion is reported at once with the
        /// expire time instead of waiting for an action that would never come.
        /// </summary>
        private void Start()
        {
            if ((int)this.m_model.remainingCount <= 0)
            {
                Session.current.OnCompleteSurprise(this.m_model.expire, null);
            }
        }

        /// <summary>
        /// Bound as the view model's balloon action. It shows the help message at the balloon's
        /// position, reports the send action for this surprise, and hides the balloon.
        /// </summary>
        private void OnBalloon()
        {
            Singleton<AlertLog>.Current.AddMessage(GameString.GetString(Common_msg.SURPRISE_HELP_MESSAGE), this.sendBalloon.transform.position);
            Core.SurpriseSendExtensions.SurpriseSendActionTapped(Session.current.user, this.m_model.id);
            this.vm.m_isShowBalloon = false;
            this.vm.SetDirty();
        }

        public virtual void OnTapped()
        {
        }

        /// <summary>
        /// Handles one reported action, with totalCount coming from the caller. The local count is
        /// raised before the reward checks so that CanEarnBonusReward sees it. Example: with bonus
        /// thresholds 5 and 10, the local user's fifth action grants the first bonus and moves the
        /// enumerator to 10. Completion is checked last, after the model has taken the new total.
        /// </summary>
        public virtual void OnAction(int userId, int totalCount)
        {
            if (Session.current.user.id == userId)
            {
                this.myCount++;
            }
            this.m_model.OnAction(totalCount);
            this.Refresh();
            if (this.CanEarnDefaultReward())
            {
                this.EarnDefaultReward();
            }
            if (this.CanEarnBonusReward())
            {
                this.EarnBonusReward();
            }
            if (this.IsComplete())
            {
                this.Complete();
            }
        }

        private void Refresh()
        {
            this.vm.m_hp = this.GetRemainingCount();
            this.vm.m_percentage = this.GetPercentage();
            this.vm.SetDirty();
        }

        /// <summary>
        /// The default reward has no count condition, so whenever it exists it is applied on every
        /// OnAction.
        /// </summary>
        private bool CanEarnDefaultReward()
        {
            return this.surprise.defaultReward != null;
        }

        /// <summary>
        /// Coin rewards use the coin UI path, with the amount resolved for the current user; any
        /// other reward requests a star instead. The early return keeps the two paths from both
        /// running.
        /// </summary>
        private void EarnDefaultReward()
        {
            this.surprise.defaultReward.Apply(Session.current.user);
            CoinReward coinReward = this.surprise.defaultReward as CoinReward;
            if (coinReward != null)
            {
                GameUI.Instance.TemporaryShow(GameUIElement.Behaviour.COIN);
                Singleton<ExpStarController>.Instance.AddCoinStar(this.center.transform, Vector3.zero, 1);
                Singleton<CollectCoinEffect>.Instance.ShotCoin(this.center.transform.position, coinReward.GetAmount(Session.current.user), false);
                return;
            }
            this.surprise.defaultReward.RequestStar(this.center.transform, Vector3.zero);
        }

        /// <summary>
        /// Uses equality rather than &gt;=, so a threshold is met only at the exact count, and
        /// OnAction earns at most one bonus per call.
        /// </summary>
        private bool CanEarnBonusReward()
        {
            return this.bonusRewards != null && this.bonusRewards.Current.count == this.myCount;
        }

        /// <summary>
        /// Item rewards request a star with the extra true flag, coin rewards reuse the default
        /// reward's coin display, and anything else gets a plain star. The enumerator then moves to
        /// the next threshold, or becomes null after the last one.
        /// </summary>
        private void EarnBonusReward()
        {
            Reward reward = this.bonusRewards.Current.reward;
            reward.Apply(Session.current.user);
            ItemReward itemReward = reward as ItemReward;
            if (itemReward != null)
            {
                itemReward.RequestStar(this.center.transform, Vector3.zero, true);
            }
            else
            {
                CoinReward coinReward = reward as CoinReward;
                if (coinReward != null)
                {
                    GameUI.Instance.TemporaryShow(GameUIElement.Behaviour.COIN);
                    Singleton<ExpStarController>.Instance.AddCoinStar(this.center.transform, Vector3.zero, 1);
                    Singleton<CollectCoinEffect>.Instance.ShotCoin(this.center.transform.position, coinReward.GetAmount(Session.current.user), false);
                }
                else
                {
                    reward.RequestStar(this.center.transform, Vector3.zero);
                }
            }
            if (!this.bonusRewards.MoveNext())
            {
                this.bonusRewards = null;
            }
        }

        /// <summary>
        /// The state check keeps completion from being sent again when more actions arrive after
        /// the count has reached zero; it also requires a session surprise to exist.
        /// </summary>
        private bool IsComplete()
        {
            int remainingCount = this.GetRemainingCount();
            return remainingCount <= 0 && Session.current.surprise != null && this.surpriseState < SurpriseState.SurpriseCompleting;
        }

        /// <summary>
        /// Moving to SurpriseCompleting also makes Update skip syncing and the overdue check,
        /// because Update returns early at or above this state.
        /// </summary>
        private void Complete()
        {
            Core.SurpriseCompleteExtensions.OnCompleteSurprise(Session.current.user, this.m_model.id, Session.current.self.id);
            this.surpriseState = SurpriseState.SurpriseCompleting;
        }

        /// <summary>
        /// Moves to TreasureBox only from an earlier state, so repeated completion notices reset
        /// visitors just once.
        /// </summary>
        public virtual void OnComplete()
        {
            if (this.surpriseState < SurpriseState.TreasureBox)
            {
                this.surpriseState = SurpriseState.TreasureBox;
                this.VisitorsReset();
            }
        }

        /// <summary>
        /// Only visitors in VisitorHit are sent to idle and turned to y 180 over 2 seconds;
        /// visitors in other states are left as they are. The local visitor is checked for null,
        /// but the visitors list is iterated without a check.
        /// </summary>
        private void VisitorsReset()
        {
            Visitor myVisitor = Session.current.myVisitor;
            if (myVisitor != null && Core.StateMachineExtensions.GetCurrentState<Visitor>(myVisitor) is VisitorHit)
            {
                myVisitor.stateManager.Enter<VisitorIdle>();
                iTween.RotateTo(myVisitor.modelObject, iTween.Hash(new object[]
                {
                    "y",
                    180f,
                    "time",
                    2f
                }));
            }
            using (List<Visitor>.Enumerator enumerator = Session.current.visitors.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    Visitor current = enumerator.Current;
                    if (Core.StateMachineExtensions.GetCurrentState<Visitor>(current) is VisitorHit)
                    {
                        current.stateManager.Enter<VisitorIdle>();
                        iTween.RotateTo(current.modelObject, iTween.Hash(new object[]
                        {
                            "y",
                            180f,
                            "time",
                            2f
                        }));
                    }
                }
            }
        }

        /// <summary>
        /// Forces every visitor, including the local one when present, into state T regardless of
        /// its current state.
        /// </summary>
        private void SetStateAllVisitors<T>() where T : VisitorState, new()
        {
            Visitor myVisitor = Session.current.myVisitor;
            if (myVisitor != null)
            {
                myVisitor.stateManager.Enter<T>();
            }
            using (List<Visitor>.Enumerator enumerator = Session.current.visitors.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    Visitor current = enumerator.Current;
                    current.stateManager.Enter<T>();
                }
            }
        }

        /// <summary>
        /// The box prefab comes through an AssetRequester. The box is created in the update
        /// handler, parented under this object and given a fixed local offset, a 320 degree tilt
        /// and 4x scale. treasureBox is only assigned when that handler runs. The tap button is
        /// shown only in the player's own city, while the progress and balloon overlays are hidden
        /// for everyone.
        /// </summary>
        public virtual void ShowTreasureBox()
        {
            AssetLocation location = AssetLocation.PrefabBundle("MapCharacter", "Chara_Mob_P_Present_A_001");
            AssetRequester requester = new AssetRequester(0);
            requester.OnUpdateHolder += (AssetHolder obj) =>
            {
                this.treasureBox = UnityEngine.Object.Instantiate(obj.asset) as GameObject;
                Transform boxTransform = this.treasureBox.transform;
                boxTransform.parent = this.transform;
                boxTransform.localPosition = new Vector3(150f, 18f, 22f);
                boxTransform.localRotation = Quaternion.Euler(320f, 0f, 0f);
                boxTransform.localScale = new Vector3(4f, 4f, 4f);
            };
            requester.asset = location;
            this.vm.m_isShowProgress = false;
            this.vm.m_isShowBalloon = false;
            if (Session.current.isMyCity)
            {
                this.vm.m_isShowTapTreasure = true;
            }
            this.vm.SetDirty();
        }

        /// <summary>
        /// Hides all overlays, then plays the clear sound and effect at center, with the effect
        /// parented to the grid facade. It then destroys the box, waits 2 seconds and invokes
        /// callback, which OnExpireTreasure sets to Close.
        /// </summary>
        private IEnumerator ExpireTreasureBox(Action callback)
        {
            this.vm.m_isShowProgress = false;
            this.vm.m_isShowBalloon = false;
            this.vm.m_isShowTapTreasure = false;
            this.vm.SetDirty();
            Singleton<SoundManager>.Current.PlaySE("016_e_goldmine_clear", -1f, 0f, false);
            GameObject effect = UnityEngine.Object.Instantiate(Resources.Load("Effects/ef_goldmine_complete")) as GameObject;
            effect.transform.parent = SingletonBehaviour<GridFacade>.Instance.transform;
            effect.transform.position = this.center.transform.position;
            effect.transform.rotation = UnityEngine.Quaternion.identity;
            UnityEngine.Object.Destroy(this.treasureBox);
            yield return new WaitForSeconds(2f);
            callback();
            yield break;
        }

        /// <summary>
        /// Triggers the box's open animation, sets all visitors to happy and waits 1 second. It
        /// then lays out one item per reward in a centred row 100 units apart. Example: with 3
        /// rewards, basePosition is (3 - 1) / 2 * -100 = -100, so the items sit at x offsets -100,
        /// 0 and 100 and appear 0, 0.3 and 0.6 seconds apart. rewards[0] is read for the message,
        /// so the array must not be empty.
        /// </summary>
        public IEnumerator OpenTreasureBox(Reward[] rewards, Action callback)
        {
            Animator animator = this.treasureBox.GetComponent<Animator>();
            animator.SetTrigger("OnOpen");
            Singleton<SoundManager>.Instance.PlaySE("056_e_build_ex", -1f, 0f, false);
            this.SetStateAllVisitors<VisitorHappy>();
            yield return new WaitForSeconds(1f);
            List<VisitorCapsuleInsideItem> items = new List<VisitorCapsuleInsideItem>();
            foreach (Reward rew in rewards)
            {
                // items.Count is the index of this reward, since each item is added only after its
                // position has been computed.
                float gap = 0.3f * (float)items.Count;
                float basePosition = ((float)rewards.Length - 1f) / 2f * -100f;
                float pos = basePosition + 100f * (float)items.Count;
                VisitorCapsuleInsideItem item = ((GameObject)UnityEngine.Object.Instantiate(Resources.Load("UI/PresentInsideItem"))).GetComponent<VisitorCapsuleInsideItem>();
                item.Setup(rew);
                item.transform.parent = GameUI.Instance.transform;
                item.transform.localScale = Vector3.zero;
                item.transform.position = this.center.transform.position + new Vector3(pos, 18f, -300f);
                items.Add(item);
                iTween.ScaleTo(item.gameObject, iTween.Hash(new object[]
                {
                    "scale",
                    Vector3.one,
                    "time",
                    0.5f,
                    "easetype",
                    iTween.EaseType.easeOutBack,
                    "oncomplete",
                    "OnCompleteLightAppear",
                    "delay",
                    gap
                }));
                SurpriseBase.RewardItemInfo state = new SurpriseBase.RewardItemInfo(rew, item.gameObject);
                // The second tween shrinks the item 2.5 seconds after its own appearance delay.
                // When it finishes, OnCompleteItem is called on this component's GameObject with
                // the reward and item.
                iTween.ScaleTo(item.gameObject, iTween.Hash(new object[]
                {
                    "scale",
                    Vector3.zero,
                    "time",
                    1f,
                    "easetype",
                    iTween.EaseType.easeInBack,
                    "delay",
                    2.5f + gap,
                    "oncomplete",
                    "OnCompleteItem",
                    "oncompleteparams",
                    state,
                    "oncompletetarget",
                    base.gameObject
                }));
            }
            // The message names only the first reward and appears 0.3 seconds per reward after the
            // loop, once every item has started to show.
            GameObject openMessage = this.CreateOpenMessage(rewards[0]);
            float openMessageGap = (float)rewards.Length * 0.3f;
            openMessage.transform.parent = GameUI.Instance.transform;
            openMessage.transform.localScale = Vector3.zero;
            openMessage.transform.position = this.center.transform.position + new Vector3(0f, -40f, -420f);
            iTween.ScaleTo(openMessage, iTween.Hash(new object[]
            {
                "scale",
                Vector3.one,
                "time",
                0.5f,
                "easetype",
                iTween.EaseType.easeOutBack,
                "delay",
                openMessageGap
            }));
            // A zero-length tween that hides the message 2.5 seconds after it appears.
            iTween.ScaleTo(openMessage, iTween.Hash(new object[]
            {
                "scale",
                Vector3.zero,
                "time",
                0f,
                "easetype",
                iTween.EaseType.easeInBack,
                "delay",
                2.5f + openMessageGap
            }));
            // Example: with 3 rewards this waits 5 + 4 * 0.3 = 6.2 seconds, while the last item's
            // shrink ends at 2.5 + 0.6 + 1 = 4.1 seconds. All OnCompleteItem calls should
            // therefore have run before the items are destroyed and callback closes the object.
            yield return new WaitForSeconds(5f + (items.Count + 1) * 0.3f);
            foreach (VisitorCapsuleInsideItem item in items)
            {
                UnityEngine.Object.Destroy(item.gameObject);
            }
            callback();
            yield break;
        }

        /// <summary>
        /// Projects the item's world position through the grid camera to screen space and then back
        /// into the UI camera's world space with z set to 0. The reward then starts flying from
        /// where the item was seen, and the item is hidden and the user's notice count raised by
        /// one.
        /// </summary>
        private void OnCompleteItem(RewardItemInfo info)
        {
            Vector3 vec = SingletonBehaviour<GridCamera>.Instance.camera.WorldToScreenPoint(info.gameObject.transform.position);
            vec = SingletonBehaviour<President.Views.UICamera>.Instance.mainCamera.camera.ScreenToWorldPoint(vec);
            info.gameObject.transform.position = new Vector3(vec.x, vec.y, 0f);
            Singleton<ExpStarController>.Instance.AddRewardToPresent(info.gameObject.transform, info.reward);
            info.gameObject.SetActive(false);
            Session.current.user.notice += 1;
        }

        /// <summary>
        /// Every TextMesh under the message prefab gets the same formatted text, built from the
        /// reward's name.
        /// </summary>
        private GameObject CreateOpenMessage(Reward reward)
        {
            GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Etc/SurpriseMessage"));
            var textMeshes = gameObject.GetComponentsInChildren<TextMesh>();
            string str = string.Format(GameString.GetString(Common_msg.SURPRISE_GET_MESSAGE), reward.GetRewardName());
            foreach (var textMesh in textMeshes)
            {
                TextMeshUtility.SetText(textMesh, str, string.Empty);
            }
            return gameObject;
        }

        /// <summary>
        /// Bound as the view model's treasure action and ignored outside the player's own city. It
        /// reports the opening. When isExistFriend is false, it also opens the box locally with the
        /// session surprise's rewards. The tap button is hidden in both cases.
        /// </summary>
        private void OnTapTreasure()
        {
            if (Session.current.isMyCity)
            {
                Core.SurpriseOpenExtensions.OnOpenSurprise(Session.current.user, Session.current.surprise.id, Session.current.user.id);
                if (!Session.current.isExistFriend)
                {
                    Session.current.OnOpenSurprise(Session.current.surprise.rewards);
                }
                this.vm.m_isShowTapTreasure = false;
                this.vm.SetDirty();
            }
        }

        /// <summary>
        /// Only states below Finish can start opening. Because TreasureBoxOpened and
        /// TreasureBoxExpired are both above Finish, opening and expiry exclude each other and
        /// later calls are ignored.
        /// </summary>
        public void OnOpenTreasure(Reward[] rewards)
        {
            if (this.surpriseState < SurpriseState.Finish)
            {
                this.surpriseState = SurpriseState.TreasureBoxOpened;
                base.StartCoroutine(this.OpenTreasureBox(rewards, new Action(this.Close)));
            }
        }

        public void OnExpireTreasure()
        {
            if (this.surpriseState < SurpriseState.Finish)
            {
                this.surpriseState = SurpriseState.TreasureBoxExpired;
                base.StartCoroutine(this.ExpireTreasureBox(new Action(this.Close)));
            }
        }

        /// <summary>
        /// Sets SurpriseCompleted unconditionally; from then on Update checks the surprise's expire
        /// time instead of syncing.
        /// </summary>
        public void OnCompleteAnimation(Action callback)
        {
            this.surpriseState = SurpriseState.SurpriseCompleted;
            base.StartCoroutine(this._OnCompleteAnimation(callback));
        }

        /// <summary>
        /// The base version shows the box and invokes callback in the same frame; subclasses can
        /// override it to play an animation before either step.
        /// </summary>
        protected virtual IEnumerator _OnCompleteAnimation(Action callback)
        {
            this.ShowTreasureBox();
            callback();
            yield break;
        }

        /// <summary>
        /// Stops any running open or expire sequence, then destroys this object.
        /// </summary>
        public virtual void Close()
        {
            base.StopAllCoroutines();
            UnityEngine.Object.Destroy(base.gameObject);
        }

        /// <summary>
        /// Runs in two phases. Below SurpriseCompleting, it syncs taps and watches for the event
        /// running past its duration. From SurpriseCompleted on, it waits for the expire time.
        /// While the state is SurpriseCompleting itself, it only advances elapsed.
        /// </summary>
        protected virtual void Update()
        {
            this.elapsed += Time.deltaTime;
            if (this.elapsed > this.duration)
            {
                this.elapsed = this.duration;
            }
            if (this.surpriseState >= SurpriseState.SurpriseCompleting)
            {
                if (this.surpriseState >= SurpriseState.SurpriseCompleted)
                {
                    TimeSpan timeSpan = TimeProvider.time - this.surprise.expire;
                    if (timeSpan.TotalSeconds >= 0.0)
                    {
                        this.OnExpireTreasure();
                    }
                }
                return;
            }
            // 通信処理
            if (this.syncTimer >= SYNC_INTERVAL)
            {
                // The timer is reset only after a sync, so syncs follow one another about
                // SYNC_INTERVAL seconds apart, checked once per frame.
                this.SyncAction();
                this.syncTimer = 0.0f;
            }
            syncTimer += Time.deltaTime;
            // Example: with a duration of 300, once TimeProvider's time is at or past startAt plus
            // 300 seconds, the event is marked expired, visitors are reset and the object closes.
            TimeSpan overdue = TimeProvider.time - this.surprise.startAt.AddSeconds(this.surprise.duration);
            if (overdue.TotalSeconds >= 0.0)
            {
                this.surpriseState = SurpriseState.SurpriseExpired;
                this.VisitorsReset();
                this.Close();
            }
        }

        /// <summary>
        /// Sends one tap for this surprise on the local user's behalf when CanTap allows it; the
        /// base CanTap always does.
        /// </summary>
        private void SyncAction()
        {
            if (this.CanTap())
            {
                Core.SurpriseTapExtensions.SurpriseObjectTapped(Session.current.user, this.m_model.id, Session.current.self.id, 1);
            }
        }

        protected virtual bool CanTap()
        {
            return true;
        }

        /// <summary>
        /// Counts NPC visitors whose model objects are active in the hierarchy.
        /// </summary>
        protected int npcCount()
        {
            return Session.current.visitors.FindAll((Visitor v) => v.model.isNpc && v.modelObject.activeInHierarchy).Count;
        }

        /// <summary>
        /// Returns 0 when there is no model and clamps a negative remaining count to 0.
        /// </summary>
        protected int GetRemainingCount()
        {
            if (this.surprise == null)
            {
                return 0;
            }
            XorInt datum = this.surprise.remainingCount;
            return Mathf.Max((int)datum, 0);
        }

        protected int GetTotalCount()
        {
            if (this.surprise == null)
            {
                return 0;
            }
            int datum = this.surprise.totalCount;
            return Mathf.Max(datum, 0);
        }

        /// <summary>
        /// Uses the actions made so far (totalCount) against maxCount, truncated toward zero.
        /// Example: a total of 30 with a max of 120 gives 25.
        /// </summary>
        protected int GetPercentage()
        {
            float totalCount = (float)this.GetTotalCount();
            float percentage = totalCount / (float)this.surprise.maxCount * 100f;
            return (int)percentage;
        }
    }
}
