/*
 * Turns building events into feedback. On completion it shows coin stars and spawns circle mobs,
 * on rank-up it shows a completion effect, and when a happening completes it plays an fx, a sound
 * and a logo. Random rewards produce item stars at staggered times. Stars are handed to the
 * ExpStarController singleton with an offset from GetOffset. Rare item stars share one time slot
 * field so that consecutive ones are spaced apart. DispatchMultiple returns true.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using President.Models;
using President.Models.Defs;
using UserModel = President.Models.UserModel;
using Ref = President.Models.Users.Ref;
using EventType = President.Models.BuildingModel.EventType;
using RewardEventArgs = President.Models.BuildingModel.RewardEventArgs;
using HappeningDef = President.Models.Defs.HappeningDef;
using FireHappeningDef = President.Models.Defs.FireHappeningDef;
using DiseaseHappeningDef = President.Models.Defs.DiseaseHappeningDef;
using CrimeHappeningDef = President.Models.Defs.CrimeHappeningDef;
using GraffitiHappeningDef = President.Models.Defs.GraffitiHappeningDef;
using DisruptionHappeningDef = President.Models.Defs.DisruptionHappeningDef;

namespace President.Grid
{
    public class RewardEffectController : BuildingHandler
    {
        [Serializable]
        public class Params
        {
            [SerializeField]
            public GameObject rescueCompleteTextPrefab;

            [SerializeField]
            public GameObject rescueCompleteFxPrefab;
        }


        /// <summary>
        /// Minimum spacing, in seconds, between rare item emissions.
        /// </summary>
        const float RareEmitInterval = 0.5f;


        /// <summary>
        /// Time slot of the latest scheduled rare emission; MinValue lets the first one fire at
        /// once.
        /// </summary>
        DateTime m_rareEmitTime = DateTime.MinValue;

        public override bool DispatchMultiple()
        {
            return true;
        }

        /// <summary>
        /// The offset is the sprite centre, raised by 75 for collect events and moved 100 toward
        /// the camera; e.g. a 100x60 sprite with collect gives (50, 105, -100), and without collect
        /// (50, 30, -100).
        /// </summary>
        private Vector3 GetOffset(bool collect)
        {
            var rect = this.building.spriteRect;
            return new Vector3(
                rect.width / 2f,
                rect.height / 2f + (collect ? 75 : 0),
                -100f);
        }

        /// <summary>
        /// Destroys the given effect once the delay has passed.
        /// </summary>
        System.Collections.IEnumerator _Destroy(UnityEngine.Object target, float delay)
        {
            yield return new WaitForSeconds(delay);
            Destroy(target);
        }

        public void ShotDevelopmentPoint(int numEffects)
        {
            Singleton<ExpStarController>.Instance.AddDevelopmentPoint(this.transform.position, numEffects);
        }

        public void ShotCoinEffect(bool isCollectEvent, int numEffects, bool toHome=false)
        {
            Vector3 offset = this.GetOffset(isCollectEvent);
            // Both branches start the stars at this building's transform plus the offset; toHome
            // selects the home-bound variant.
            if (toHome)
            {
                Singleton<ExpStarController>.I.AddCoinStarToHome(this.transform, offset, numEffects);
            }
            else
            {
                Singleton<ExpStarController>.I.AddCoinStar(this.transform, offset, numEffects);
            }
        }

        public void ShotItemEffect(ItemDef item, int count, bool rare)
        {
            var offset = GetOffset(true);
            if (rare)
            {
                var time = SingletonBehaviour<TimeProvider>.Instance.GetTime();
                // The next slot is the last slot plus 0.5 s; if now is later than that, the
                // emission happens now. For example, with the last slot at 10.0 and calls at 10.1
                // and 10.2, the slots become 10.5 and 11.0, so the waits are 0.4 and 0.8 s.
                var m_nextEmitTime = m_rareEmitTime + TimeSpan.FromSeconds(RareEmitInterval);
                m_rareEmitTime = time > m_nextEmitTime ? time : m_nextEmitTime;
                var waiting = m_rareEmitTime - time;
                // The sound and the rare star are deferred together so both happen at the
                // scheduled slot.
                UnityUtils.InvokeAfterSeconds(this, (float)waiting.TotalSeconds, () =>
                {
                    Singleton<SoundManager>.I.PlaySE("035_e_rareitem_drop");
                    Singleton<ExpStarController>.I.AddRareProduceStar(this.transform, offset, count, item.id);
                });
            }
            else
            {
                Singleton<ExpStarController>.I.AddNormalProduceStar(this.transform, offset, count, item.id);
            }
        }

        public override void OnUpdateBuilding(BuildingModel.Event evt)
        {
            bool collect = false;
            if (evt.type == EventType.COMPLETED)
            {
                var reward = evt.param as RewardEventArgs;
                if (reward.coin > 0)
                {
                    // Four coin stars are shown whenever the reward carries any coins.
                    ShotCoinEffect(collect, 4);
                }

                if (evt.type == EventType.COMPLETED)
                {
                    if (building.buildingModel.available)
                    {
                        if (building.buildingModel.IsPeopleSupplier()
                            || building.buildingModel.IsCoinSupplier())
                        {
                            // Three picks from the circle-type mob defs are passed together to
                            // MobController at the event's source building; with no circle defs
                            // nothing is added.
                            var mobs = new List<MobDef>();
                            var defs = Def<MobDef>.GetAll().Where(x => x.type == MobType.CIRCLE).ToList();
                            if (defs.Any())
                            {
                                for (int i = 0; i < 3; i++)
                                {
                                    mobs.Add(defs.Choose());
                                }
                                Singleton<MobController>.I.AddMob(mobs, evt.source as BuildingModel);
                            }
                        }
                    }
                }
            }
            else if (evt.type == EventType.RANKUP)
            {
                // Rank-up uses the CompleteEffectController on the same game object.
                this.GetComponent<CompleteEffectController>().ShotComplete();
            }
            else if (evt.type == EventType.HAPPENING_COMPLETE)
            {
                var happening = evt.param as HappeningModel;
                if (happening != null)
                {
                    var offset = GetOffset(collect);
                    // The fx sits under this building 100 units toward the camera, rotated 270
                    // degrees about x, and _Destroy removes it after 5 s.
                    var effectinst = UnityUtils.Instantiate(parameters.rewardEffectController.rescueCompleteFxPrefab);
                    effectinst.transform.parent = this.transform;
                    effectinst.transform.localPosition = Vector3.back * 100f;
                    effectinst.transform.localRotation = Quaternion.Euler(270f, 0f, 0f);
                    this.StartCoroutine(_Destroy(effectinst, 5.0f));

                    Singleton<SoundManager>.Instance.PlaySE("053_e_build_comp_pop");

                    PlayHappeningCompleteLogo(happening.type);
                }
            }
            else if(evt.type == EventType.GET_RANDOM_REWARD)
            {
                var rewards = evt.param as List<President.Models.Reward>;
                // A null or empty reward list ends handling; only ItemReward entries produce
                // effects.
                if (rewards.IsNullOrEmpty()) return;
                var items = rewards.OfType<ItemReward>();
                var j = 0;
                foreach (var i in items)
                {
                    // Each item is scheduled 0.2 s after the previous one (0, 0.2, 0.4 s, ...),
                    // and each closure captures its own foreach item.
                    UnityUtils.InvokeAfterSeconds(this, 0.2f * j, () =>
                    {
                        Singleton<SoundManager>.Instance.PlaySE("024_tap_item_get");
                        // Random-reward items use the non-rare star, with the amount taken for the
                        // current user.
                        this.ShotItemEffect(i.item, i.GetAmount(facade.currentUser), false);
                    });
                    j++;
                }
            }
        }


        private void PlayHappeningCompleteLogo(HappeningType type)
        {
            GameObject logo = null;
            // Fire and disease each have their own logo, while crime, graffiti and disruption
            // share the crime logo.
            switch (type)
            {
                case HappeningType.FIRE:
                    logo = (GameObject)Instantiate(Resources.Load("Logo/logo_firefight"));
                    break;
                case HappeningType.DISEASE:
                    logo = (GameObject)Instantiate(Resources.Load("Logo/logo_cure"));
                    break;
                case HappeningType.CRIME:
                    logo = (GameObject)Instantiate(Resources.Load("Logo/logo_crime"));
                    break;
                case HappeningType.GRAFFITI:
                    logo = (GameObject)Instantiate(Resources.Load("Logo/logo_crime"));
                    break;
                case HappeningType.DISRUPTION:
                    logo = (GameObject)Instantiate(Resources.Load("Logo/logo_crime"));
                    break;
            }
            // The logo is shown under the balloon root 50 units up, at unit scale, and destroyed
            // after 3 s.
            logo.transform.parent = building.balloonRoot.transform;
            logo.transform.localPosition = new Vector3(0, 50, 0);
            logo.transform.localRotation = Quaternion.identity;
            logo.transform.localScale = Vector3.one;
            GameObject.Destroy(logo, 3f);
        }


        protected override void OnReleaseImpl() { }
    }
}
