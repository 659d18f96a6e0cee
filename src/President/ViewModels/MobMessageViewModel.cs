/*
 * Drives the speech balloon and detail panel shown over a mob. balloonType turns the message
 * model's feeling type and rewards into one balloon kind, and the is- and panel flags are all read
 * from it. Tapping the balloon opens the detail, which locks input through the locker controllers,
 * plays the message sound and claims any rewards from the server. Closing or disposing releases
 * the locks. Subclasses override balloonType, OnBalloon, OnOK and OnClose to change how the
 * balloon is chosen, opened and closed.
 */
using President.Models;
using President.Models.Defs;
using President.Grid;
using Core;
using UnityEngine;
using System.Collections.Generic;
using President.Tweening;

namespace President.ViewModels
{
    public class MobMessageViewModel : ViewModel
    {
        /// <summary>
        /// MISSION_POSITIVE, MISSION_NEGATIVE and CLEAR are never returned by the base balloonType
        /// getter and only come from overrides.
        /// </summary>
        protected enum BalloonType
        {
            POSITIVE,
            NEGATIVE,
            NEUTRAL,
            MISSION_POSITIVE,
            MISSION_NEGATIVE,
            PRESENT,
            TRAVEL,
            HUNT,
            CLEAR,
            HELP,
            NONE,
        }

        public MobMessageViewModel(MobMessageModel model, Mob mob)
        {
            m_model = model;
            m_mob = mob;
        }

        MobMessageModel m_model;
        Mob m_mob;
        /// <summary>
        /// True while the detail panel is open; OnClose and Dispose use it to decide whether there
        /// is anything to close or unlock.
        /// </summary>
        protected bool m_showDetail;
        /// <summary>
        /// Lockers taken when the detail opens and released when it closes or when the view model
        /// is disposed with the detail open.
        /// </summary>
        List<LockerController> m_lockerControllers = new List<LockerController>();
        
        public MobMessageModel model
        {
            get { return this.m_model; }
        }

        protected bool m_showBalloon = true;

        /// <summary>
        /// Rules are checked in order, so earlier ones win. Stalls and garbage get no balloon, and
        /// travel and hunt keep their own balloons even with rewards. Any reward turns a positive,
        /// negative, help or neutral message into a present; for example, a NEGATIVE message with
        /// one reward shows PRESENT.
        /// </summary>
        protected virtual BalloonType balloonType
        {
            get
            {
                if (m_model.type == FeelingType.STALL) return BalloonType.NONE;
                else if (m_model.type == FeelingType.GARBAGE) return BalloonType.NONE;
                else if (m_model.type == FeelingType.TRAVEL) return BalloonType.TRAVEL;
                else if (m_model.type == FeelingType.HUNT) return BalloonType.HUNT;
                else if(m_model.rewards != null && m_model.rewards.Count > 0) return BalloonType.PRESENT;
                else if (m_model.type == FeelingType.POSITIVE) return BalloonType.POSITIVE;
                else if (m_model.type == FeelingType.NEGATIVE) return BalloonType.NEGATIVE;
                else if (m_model.type == FeelingType.HUNT_HELP) return BalloonType.HELP;
                else return BalloonType.NEUTRAL;
            }
        }

        public string message { get { return m_model.message; } }

        public bool hasBalloon { get { return balloonType != BalloonType.NONE; } }

        public bool isPositive { get { return balloonType == BalloonType.POSITIVE; } }
        public bool isNegative { get { return balloonType == BalloonType.NEGATIVE; } }
        public bool isNeutral { get { return balloonType == BalloonType.NEUTRAL; } }

        public bool isPositiveMission { get { return balloonType == BalloonType.MISSION_POSITIVE; } }
        public bool isNegativeMission { get { return balloonType == BalloonType.MISSION_NEGATIVE; } }

        public bool isPresent { get { return balloonType == BalloonType.PRESENT; } }

        /// <summary>
        /// Hunt balloons also count as travel, so they use the travel panel and OnOK raises the
        /// travel event for them.
        /// </summary>
        public bool isTravel { get { return balloonType == BalloonType.TRAVEL || balloonType == BalloonType.HUNT; } }

        public bool isHunt { get { return balloonType == BalloonType.HUNT; } }

        public bool isClear { get { return balloonType == BalloonType.CLEAR; } }

        public bool isHelp { get { return balloonType == BalloonType.HELP; } }

        public bool isPositivePanel { get { return isPositive || isPositiveMission; } }
        public bool isNegativePanel { get { return isNegative || isNegativeMission; } }
        public bool isNeutralPanel { get { return isNeutral; } }
        public bool isRewardPanel { get { return isClear || isPresent; } }
        public bool isTravelPanel { get { return isTravel; } }
        public bool isHelpPanel { get { return isHelp; } }

        /// <summary>
        /// Only the first reward is shown on the balloon; GetReward still claims all of them.
        /// </summary>
        public SpriteRepresentation rewardIcon
        {
            get {
                if (m_model.rewards != null && m_model.rewards.Count > 0)
                {
                    Reward reward = m_model.rewards[0];
                    return reward.GetIcon();
                }
                return null;
            }
        }
        public int rewardAmount
        {
            get
            {
                if (m_model.rewards != null && m_model.rewards.Count > 0)
                {
                    Reward reward = m_model.rewards[0];
                    return reward.GetAmount(GridFacade.Instance.currentUser);
                }
                return 0;
            }
        }

        /// <summary>
        /// Set to 1 when the detail opens and to 2 when it closes.
        /// </summary>
        public int panelState { get; set; }

        public bool showDetail { get { return m_showDetail; } }

        public bool showBalloon { get { return m_showBalloon; } }

        /// <summary>
        /// Does nothing unless the mob collection feature is on; otherwise it announces the opened
        /// balloon and opens the detail at once.
        /// </summary>
        public virtual void OnBalloon()
        {
            if (!GridFacade.Instance.features[FeatureType.COLLECT_MOB]) return;

            MobController.Instance.Emit(m_mob.GetComponent<Mob>(), MobController.MobEvent.Type.OPEN_BALLOON);

            OpenDetail();
        }

        public virtual void OnOK()
        {
			if (isTravel) MobController.Instance.Emit(m_mob.GetComponent<Mob>(), MobController.MobEvent.Type.TRAVEL);
			if (isHelp) MobController.Instance.Emit(m_mob.GetComponent<Mob>(), MobController.MobEvent.Type.HUNT_HELP);
        }
        
        /// <summary>
        /// Swaps the balloon for the detail panel, locks input through the app's event queue and
        /// starts the reward claim, then redraws.
        /// </summary>
        protected void OpenDetail()
        {
            m_showDetail = true;
            m_showBalloon = false;
            panelState = 1;

            if (!string.IsNullOrEmpty(m_model.soundName))
                SoundManager.Instance.PlaySE(m_model.soundName);
            LockerListExtensions.Lock(m_lockerControllers, App.Main.Instance.eventQueue);
            GetReward();
            SetDirty();
        }
            
        public void GetReward()
        {
            // リワードを獲得
            if (m_model.rewards != null && m_model.rewards.Count > 0)
            {
                // The request sends the message id and whether the session is multi-user; the
                // mob's position is read now, so the effects appear where the mob was when tapped.
                var isNeighbor = Session.current.isMulti;
                var pos = this.m_mob.transform.position;
                HttpManager.Instance.MessageReward(m_model.id, 
                    isNeighbor, 
                    (responseModel) => {
                        var user = GridFacade.Instance.loginUser;
                        // Effects play for every reward before any reward is applied, so the item
                        // capacity check below sees the inventory as it was before this claim.
                        // Rewards other than coins, battle points and items get no effect but are
                        // still applied.
                        foreach (var r in responseModel.rewards)
                        {
                            if (r is CoinReward)
                            {
                                ExpStarController.Instance.AddCoinStar(pos, 3);
                                CollectCoinEffect.Instance.ShotCoin(pos, r.GetAmount(user), false);
                            }
                            else if (r is BattlePointReward)
                            {
                                ExpStarController.Instance.AddBattlePointStar(pos, Vector3.zero, 1);
                                CollectCoinEffect.Instance.ShotBattlePoint(pos, r.GetAmount(user), false);
                            }
                            else if (r is ItemReward)
                            {
                                var itemReward = r as ItemReward;

                                // Whether the item amount still fits is passed, negated, to the
                                // star effect.
                                bool isAre = user.items.Addable(itemReward.item, (uint)itemReward.GetAmount(user));
                                SoundManager.Current.PlaySE("035_e_rareitem_drop");
                                ExpStarController.Current.AddNormalProduceStar(pos, 1, itemReward.item.id, true, false, !isAre, false);
                                CollectCoinEffect.Current.ShotItem(pos, new ItemModel(itemReward.item, (int)itemReward.value));
                            }
                        }
                        foreach (var r in responseModel.rewards)
                        {
                            r.Apply(user);
                        }
                        // 報酬アイテムに通知をつける
                        user.SocialMobTapNotify(m_mob.def, responseModel.rewards);
                    });
            }
        }

        /// <summary>
        /// Only acts while the detail is open, so repeated closes raise the close event and unlock
        /// just once.
        /// </summary>
        public virtual void OnClose()
        {
            if (m_showDetail)
            {
                MobController.Instance.Emit(m_mob.GetComponent<Mob>(), MobController.MobEvent.Type.CLOSE_BALLOON);
                m_showDetail = false;
                panelState = 2;
                LockerListExtensions.UnlockAll(m_lockerControllers);
                SetDirty();
            }
        }

        /// <summary>
        /// Releases locks that are still held if the view model is dropped with its detail open.
        /// </summary>
        public override void Dispose()
        {
            if (m_showDetail)
            {
                LockerListExtensions.UnlockAll(m_lockerControllers);
            }
        }
    }
}
