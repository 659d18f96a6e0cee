/*
 * Builds one child view model for each shipping order of a building and relays each child's ship,
 * close and boost commands to the list's own events, passing along that order's model. The list is
 * rebuilt every time the building's shipping collection raises OnUpdate. On construction it either
 * requests a fresh list, when the building has none, or builds from the existing entries. Shiped
 * marks a finished order as completed, stores its rewards for a one-time effect read, fires its
 * close command and spawns a truck mob at the building. Dispose must be called to unhook the
 * update handler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using President.Models;
using President.Models.Defs;
using President.Models.Skills;

namespace President.ViewModels
{
    public class ShippingListViewModel : BasicViewModel
    {
        private UserModel m_user;
        private BuildingModel m_building;
        private ShippingPassiveSkill m_skill;
        private List<ShippingViewModel> m_shippings;

        public ShippingListViewModel(UserModel user, BuildingModel building)
        {
            m_user = user;
            m_building = building;
            m_building.shippings.OnUpdate += ResetShipping;
            // Takes the building's shipping passive skill if there is one. The as cast yields null
            // when the first match is not a ShippingPassiveSkill, and Shiped then falls back to
            // the default truck.
            m_skill = m_building.availablePassiveSkills.FirstOrDefault(x => x.descDef.identifier == PassiveSkillType.SHIPPING) as ShippingPassiveSkill;

            if (!building.shippings.Any())
            {
                // With no entries yet, the rebuild happens in the request's callback instead of
                // now, so shippings stays empty until that callback runs.
                RequestShipping();
            }
            else
            {
                ResetShipping();
            }
        }

        public override void Dispose()
        {
            // Removes the handler added in the constructor; without this the building's collection
            // keeps calling ResetShipping on this list.
            m_building.shippings.OnUpdate -= ResetShipping;
        }

        public void RequestShipping()
        {
            m_building.shippings.RequestShippingList(ResetShipping);
        }

        public void ResetShipping()
        {
            // Replaces every child with a new one, so per-child state such as completed, canceled,
            // pending reward effects and mob animation is lost on each update.
            m_shippings = m_building.shippings
                .Select(x => new ShippingViewModel(m_user, x, this))
                .ToList();

            //イベントを登録する
            foreach (var s in m_shippings)
            {
                // Each lambda captures the foreach variable s, which C# 5 and later makes a fresh
                // variable per iteration, so each command reports its own order.
                s.OnShip += () => OnShip(s.model);
                s.OnClose += () =>
                {
                    // A close fired by Shiped is a completion, not a cancel, so it neither sets
                    // canceled nor raises OnCancel.
                    if (s.completed)
                    {
                        return;
                    }

                    s.canceled = true;
                    OnCancel(s.model);
                };
                s.OnBoost += () => OnBoost(s.model);
            }
            SetDirty();
        }

        public IEnumerable<ViewModel> shippings
        {
            // Before the first rebuild, for example while the initial request is pending, this
            // yields an empty sequence rather than null.
            get { return m_shippings == null ? Enumerable.Empty<ViewModel>() : m_shippings.Cast<ViewModel>(); }
        }

        public void Shiped(ShippingModel s)
        {
            // First throws if s is not among the current children, for example after a rebuild
            // replaced them.
            var model = m_shippings.First(x => x.model == s);

            // Stored for the child's rewardEffect getter, which hands it out once and then clears
            // it.
            model.m_rewardEffect = model.model.rewards.ToList();
            // completed must be set before OnClose is invoked so that the close handler skips the
            // cancel path.
            model.completed = true;
            model.OnClose.Invoke();
            model.SetDirty();

            // Uses the default truck unless the shipping skill configures its own truck mob.
            var mobDef = MobDef.GetTruck();
            if (m_skill != null && m_skill.shippingParam.truckMob != null)
            {
                mobDef = m_skill.shippingParam.truckMob;
            }
            MobController.Instance.AddMob(new List<MobDef>() { mobDef }, m_building, null);
        }

        /// <summary>
        /// Each event starts with an empty handler, so it can be invoked without a null check.
        /// </summary>
        public event Action<ShippingModel> OnShip = (ShippingModel s) =>
        {

        };

        public event Action<ShippingModel> OnCancel = (ShippingModel s) =>
        {

        };

        public event Action<ShippingModel> OnBoost = (ShippingModel s) =>
        {

        };

    }

    public class ShippingViewModel : ViewModel
    {
        private UserModel m_user;
        private ShippingModel m_model;

        public Command OnShip;
        public Command OnBoost;
        public Command OnClose;
        public Command OnOpen;
        /// <summary>
        /// Set by the parent's Shiped; it makes isPayable false and turns a later close into a
        /// no-op.
        /// </summary>
        public bool completed;

        /// <summary>
        /// Set by the parent when the order is closed before completion; it forces both isActive
        /// and isWaiting to false.
        /// </summary>
        public bool canceled;
        public List<Reward> m_rewardEffect;

        private string m_mobAnimation;
        private float m_changeTime;

        public ShippingViewModel(UserModel user, ShippingModel model, ViewModel parent)
            : base(parent)
        {
            m_user = user;
            m_model = model;

            // The integer overload of Range excludes 2, so this is an even pick between the two
            // starting animations.
            m_mobAnimation = UnityEngine.Random.Range(0, 2) != 0 ? "thinking" : "idle";
        }

        public ShippingModel model
        {
            get { return m_model; }
        }

        public void OnTime()
        {
            OnOpen.Invoke();
            SetDirty();
        }

        public bool isPayable
        {
            get { return !completed && m_user.IsPayable(m_model); }
        }

        public bool isActive
        {
            // Active once the start time has passed. For example, startedAt 10:05 and now 10:00
            // gives a five-minute wait, so isWaiting is true and isActive is false until 10:05.
            get { return !canceled && waitingSpan.Ticks <= 0; }
        }

        public bool isWaiting
        {
            get { return !canceled && waitingSpan.Ticks > 0; }
        }

        public bool isCanceled
        {
            get { return canceled; }
        }

        public bool isDaily
        {
            get { return m_model.isDaily; }
        }

        public TimeSpan waitingSpan
        {
            get
            {
                var span = m_model.startedAt - TimeProvider.Instance.GetTime();
                // Negative spans are clamped to zero, so Ticks is never below 0 and isActive is
                // exactly the zero case.
                return span.Ticks > 0 ? span : TimeSpan.Zero;
            }
        }

        public List<Reward> rewardEffect
        {
            get
            {
                // The first read returns the rewards set by Shiped and clears them; later reads
                // return null until the next Shiped.
                var reward = m_rewardEffect;
                m_rewardEffect = null;
                return reward;
            }
        }

        public IEnumerable<ViewModel> reward
        {
            // New child view models are created on every enumeration.
            get { return m_model.rewards.Select(x => new MissionRewardViewModel(x)).Cast<ViewModel>(); }
        }

        public IEnumerable<ViewModel> item
        {
            get { return m_model.items.Select(x => new DeliveryItemViewModel(x, m_user)).Cast<ViewModel>(); }
        }

        public MobDef mob
        {
            get { return model.mob; }
        }

        public string mobAnimation
        {
            get { return m_mobAnimation; }
        }

        public string title
        {
            get { return model.description; }
        }

        public void OnMobTap()
        {
            m_mobAnimation = "waveHand";
            // Holds the wave for 2 seconds of real time, which does not depend on Unity's time
            // scale.
            m_changeTime = Time.realtimeSinceStartup + 2f;
            SetDirty();
        }

        public TimeSpan mobAnimationChangeTime
        {
            // Remaining real time before the next animation change, never negative. For example,
            // 1.5 s left gives 1.5 seconds, and a past deadline gives zero.
            get { return TimeSpan.FromSeconds(Mathf.Max(0f, m_changeTime - Time.realtimeSinceStartup)); }
        }

        public void ChangeMobAnimation(string name, float time)
        {
            m_mobAnimation = name;
            m_changeTime = Time.realtimeSinceStartup + time;
            SetDirty();
        }

        public void OnChangeMobAnimation()
        {
            // Idle switches to thinking, and any other animation, including waveHand, switches to
            // idle; the new one is held for 3 to 4 seconds.
            var name = m_mobAnimation == "idle" ? "thinking" : "idle";
            ChangeMobAnimation(name, UnityEngine.Random.Range(3f, 4f));
        }
    }
}
