/*
 * Presents one mission to the UI by wrapping a MissionModel and the owning UserModel, and builds
 * child view models for its completion conditions, item deliveries and non-building rewards. The
 * constructor wires the children's events back into this object. Selecting a condition records it
 * in selectedCondition before raising the matching command. A delivery either asks for
 * confirmation and hands the items over, or reports how many items are missing. Display state is
 * worked out by GetCondition from the model and the children each time it is read, so isNew,
 * isNormal and isConstruction always agree. Accept and Collect refresh this view model and every
 * condition after the model changes.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using Core;
using President.Models;
using President.Models.Defs;

namespace President.ViewModels
{
    public class MissionViewModel : ViewModel
    {
        MissionModel m_model;
        UserModel m_user;

        /// <summary>
        /// Raw new flag written through the isNew setter; it only shows through when GetCondition
        /// finds neither a cleared nor a construction state.
        /// </summary>
        bool m_isNew = false;

        public Command OnSelect;
        public Command OnSelectIsBought;
        public Command OnSelectCondition;
        public Command OnAccept;
        public Command OnDecline;
        public Command OnClose;
        public Command OnBack;
        public Command OnCollect;
        public Command OnSpeechFinished;
        public Action<MissionModel> OnMissionClear;

        /// <summary>
        /// Display states, listed in the order of precedence GetCondition uses to pick them.
        /// </summary>
        enum MissionState
        {
            NORMAL,
            NEW,
            CLEAR,
            CONSTRUCTION
        }

        public MissionViewModel(UserModel user, MissionModel model, MissionListViewModel parent)
            : base(parent)
        {
            // Commands start as empty delegates, so the += subscriptions below have something to
            // combine with and a direct call such as OnSelect() in Open does not hit a null
            // delegate.
            OnSelect = delegate { };
            OnSelectIsBought = delegate { };
            OnAccept = delegate { };
            OnDecline = delegate { };
            OnClose = delegate { };
            OnBack = delegate { };
            OnCollect = delegate { };
            OnSpeechFinished = delegate { };
            OnMissionClear = delegate { };

            this.OnSpeechFinished += FinishSpeech;

            this.m_model = model;
            this.m_user = user;
            // A mission the user has not started yet begins flagged as new; the flag is stored raw
            // and read through GetCondition.
            this.isNew = !model.started;

            this.isPush = true;

            // Conditions and deliveries come from the mission definition and are all given the
            // same model, so their achieved state follows the live mission.
            this.conditions = def.completeConditions.Select(x => new MissionConditionViewModel(this.m_model, x, this)).ToList();
            this.deliveries = def.items.Select(x => new MissionDeliveryViewModel(this.m_model, x, user)).ToList();

            foreach (var vm in this.conditions)
            {
                // Copying the loop variable gives each handler its own captured condition, so a
                // tap selects the condition it belongs to.
                var condition = vm;
                condition.OnSelect += () =>
                {
                    this.selectedCondition = condition;
                    OnSelectCondition.SafeInvoke();
                };

                condition.OnSelectIsBought += () =>
                {
                    this.selectedCondition = condition;
                    OnSelectIsBought.SafeInvoke();
                };
            }

            foreach (var dm in this.deliveries)
            {
                var delivery = dm;
                delivery.OnDelivery += () =>
                {
                    var deliveryModel = delivery.delivery;
                    // A payable delivery goes through a confirmation panel; the items are only
                    // handed over if the user confirms, and the cancel action does nothing.
                    if (user.IsPayable(deliveryModel))
                    {
                        var msg = string.Format(GameString.GetString(Message.Common_msg.MISSION_DELIVERY_CONFIRM), deliveryModel.item.name, deliveryModel.count);
                        GameUI.Instance.ShowConfirmPanel(
                            msg,
                            () =>
                            {
                                DeliveryMissionExtensions.delivery(user, m_model, deliveryModel);

                                // isCompleted is read after the delivery, so the clear jingle
                                // plays only when this delivery finished the mission.
                                if (isCompleted)
                                {
                                    SoundManager.Instance.PlaySEFadeBGM("007_jingle_quest_clear", 3.0f);
                                }
                                this.SetDirty();
                            },
                            () => { });
                    }
                    else
                    {
                        var itemModel = user.items.Get(deliveryModel.item);
                        // Shortfall shown in the alert: for example, 5 required with 2 held gives
                        // 3, and an item the user does not own counts as 0 held, giving 5.
                        var subCount = deliveryModel.count - (itemModel == null ? 0 : itemModel.count);

                        var lackingMessage = string.Format(GameString.GetString(Message.Common_msg.MISSION_DELIVERY_LESS_ALERT).AddPlural(deliveryModel.count), deliveryModel.item.name, subCount);
                        GameUI.Instance.ShowAlertDialog(
                            lackingMessage,
                            () => { });
                    }
                };
            }

            // Building rewards are left out, so rewardCount and reward1 to reward4 cover only the
            // other reward kinds.
            this.rewards = def.rewards.Where(x => !(x is BuildingReward)).Select(x => new MissionRewardViewModel(x)).ToList();

            OnAccept += this.Accept;
            OnCollect += this.Collect;
        }

        public MissionModel model
        {
            get { return this.m_model; }
        }

        public MissionConditionViewModel selectedCondition { get; private set; }

        public List<MissionConditionViewModel> conditions { get; private set; }
        public List<MissionRewardViewModel> rewards { get; private set; }
        public List<MissionDeliveryViewModel> deliveries { get; private set; }

        public MissionDef def
        {
            get { return this.m_model.def; }
        }

        public int rewardCount
        {
            get { return this.rewards.Count; }
        }

        /// <summary>
        /// Slot flags for a fixed four-slot layout; rewards past the fourth have no slot.
        /// </summary>
        public bool isReward1
        {
            get { return this.rewards.Count > 0; }
        }
        public bool isReward2
        {
            get { return this.rewards.Count > 1; }
        }
        public bool isReward3
        {
            get { return this.rewards.Count > 2; }
        }
        public bool isReward4
        {
            get { return this.rewards.Count > 3; }
        }

        /// <summary>
        /// Slot accessors return null when the mission has fewer rewards than the slot number.
        /// </summary>
        public ViewModel reward1
        {
            get { return this.rewards.Count > 0 ? this.rewards[0] : null; }
        }
        public ViewModel reward2
        {
            get { return this.rewards.Count > 1 ? this.rewards[1] : null; }
        }
        public ViewModel reward3
        {
            get { return this.rewards.Count > 2 ? this.rewards[2] : null; }
        }
        public ViewModel reward4
        {
            get { return this.rewards.Count > 3 ? this.rewards[3] : null; }
        }

        public bool isPositive
        {
            get { return this.m_model.def.balloonType == FeelingType.POSITIVE; }
        }
        public bool isNegative
        {
            get { return this.m_model.def.balloonType == FeelingType.NEGATIVE; }
        }

        public bool isNormalMission
        {
            get { return this.m_model.def.dayType == MissionDef.DayType.NORMAL; }
        }

        public bool isDailyMission
        {
            get { return this.m_model.def.dayType == MissionDef.DayType.DAILY; }
        }

        public bool isWeeklyMission
        {
            get { return this.m_model.def.dayType == MissionDef.DayType.WEEKLY; }
        }

        /// <summary>
        /// A mission that is ready to finish or completed is CLEAR. Otherwise, if every condition
        /// is achieved or already bought and there are no deliveries at all, it is CONSTRUCTION.
        /// Only after that does the raw new flag give NEW. Because All is true on an empty list, a
        /// mission with no conditions and no deliveries reads as CONSTRUCTION.
        /// </summary>
        private MissionState GetCondition()
        {
            if (isCompleted || isReadyForFinish)
            {
                return MissionState.CLEAR;
            }

            {
                var allConditionCompleted = this.conditions.All(cond => cond.achieved || cond.AlreadyBought());
                // Any delivery, achieved or not, keeps the mission out of CONSTRUCTION.
                var allDeliveryCompleted = !this.deliveries.Any();
                if (allConditionCompleted && allDeliveryCompleted)
                {
                    return MissionState.CONSTRUCTION;
                }
            }

            if (m_isNew)
            {
                return MissionState.NEW;
            }

            return MissionState.NORMAL;
        }

        /// <summary>
        /// Setter and getter differ: setting stores the raw flag, while reading is true only when
        /// GetCondition ranks the mission as NEW, so writing true can still read back false.
        /// </summary>
        public bool isNew
        {
            get { return GetCondition() == MissionState.NEW; }
            set { m_isNew = value; }
        }

        public bool isNormal
        {
            get { return GetCondition() == MissionState.NORMAL; }
        }

        public bool isConstruction
        {
            get { return GetCondition() == MissionState.CONSTRUCTION; }
        }

        /// <summary>
        /// True once an uncompleted mission shows some progress: at least one condition achieved or
        /// bought, or at least one delivery achieved.
        /// </summary>
        public bool isInProgress
        {
            get
            {
                if (this.m_model.completed)
                {
                    return false;
                }

                return this.conditions.Any(cond => cond.achieved || cond.AlreadyBought()) ||
                    this.deliveries.Any(deli => deli.achieved);
            }
        }

        public bool isSpeeching { get; set; }

        public bool isSpecial
        {
            get { return false; }
        }

        public bool isCompleted
        {
            // Ready-to-finish counts as completed here, so the completed description and the
            // delivery jingle apply before the mission is formally finished.
            get { return m_model != null && (m_model.isReadyForFinish || m_model.completed); }
        }

        public bool isReadyForFinish
        {
            get { return m_model != null && m_model.isReadyForFinish; }
        }

        public SpriteRepresentation icon
        {
            get { return def.GetIcon(); }
        }

        public string name
        {
            get { return def.name; }
        }

        public string description
        {
            get { return isCompleted ? def.completedDescription : def.description; }
        }

        public TimeSpan timeLimit
        {
            get { return new TimeSpan(); }
        }

        public bool isPush { get; set; }

        /// <summary>
        /// Opening a mission that is ready to finish clears its new flag, asks the user's missions
        /// to finish it and plays the clear jingle; any other mission just plays the tap sound.
        /// Both paths mark the user dirty and then raise OnSelect.
        /// </summary>
        public void Open()
        {
            if (model.isReadyForFinish)
            {
                isNew = false;
                m_user.missions.TryFinish();
                SoundManager.Instance.PlaySEFadeBGM("007_jingle_quest_clear", 3.0f);
            }
            else
            {
                SoundManager.Instance.PlaySE("108_tap_quest_detail");
            }
            m_user.SetDirty();

            OnSelect();
        }

        /// <summary>
        /// Condition and delivery slots follow the reward slot pattern, with three slots each and
        /// null past the end of the list.
        /// </summary>
        public ViewModel condition1
        {
            get { return this.conditions.Any() ? this.conditions[0] : null; }
        }
        public ViewModel condition2
        {
            get { return this.conditions.Count() > 1 ? this.conditions[1] : null; }
        }
        public ViewModel condition3
        {
            get { return this.conditions.Count() > 2 ? this.conditions[2] : null; }
        }

        public ViewModel delivery1
        {
            get { return this.deliveries.Any() ? this.deliveries[0] : null; }
        }
        public ViewModel delivery2
        {
            get { return this.deliveries.Count() > 1 ? this.deliveries[1] : null; }
        }
        public ViewModel delivery3
        {
            get { return this.deliveries.Count() > 2 ? this.deliveries[2] : null; }
        }

        void Accept()
        {
            // Dummy missions can be shown but are never started.
            if (this.m_model is DummyMissionModel) return;

            StartMissionExtensions.StartMission(m_user, m_model);

            // Conditions carry their own dirty flags, so they are refreshed separately after
            // starting the mission changes their state.
            this.SetDirty();
            this.SetDirtyConditions();
        }

        /// <summary>
        /// Collecting only refreshes the display; no model change happens here.
        /// </summary>
        void Collect()
        {
            this.SetDirty();
            this.SetDirtyConditions();
        }

        public void SetDirtyConditions()
        {
            foreach (var cond in this.conditions)
            {
                cond.SetDirty();
            }
        }

        public bool isAccepted
        {
            get { return m_model != null && m_model.isAccepted; }
        }

        public bool hasDeadLine
        {
            get { return m_model != null && m_model.HasDeadLine; }
        }

        public TimeSpan remainingTime
        {
            get {
                // A missing or expired mission reports zero remaining time.
                if (this.m_model == null || this.m_model.Expired)
                {
                    return TimeSpan.Zero;
                }
                return this.m_model.RemainingTime;
            }
        }

        /// <summary>
        /// Subscribed to OnSpeechFinished in the constructor; clears the speech flag and redraws.
        /// </summary>
        void FinishSpeech()
        {
            this.isSpeeching = false;
            SetDirty();
        }
    }
}
