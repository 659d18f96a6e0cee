/*
 * Runs an animal mob's capture: on entry it plays the mob's sound and "caught" animation, turns
 * off its collider and asks MobController for the tap reward. The reward callback starts a
 * coroutine that waits until the animation time has passed. It then plays the drop sound, star and
 * item effects at the mob's position and removes the mob.
 */
using UnityEngine;
using System.Collections;
using President.Grid;
using President.Models;

namespace President.Grid {
    public class AnimalMobCaptureState : WalkMobState {
        bool m_finishMotion;
        public AnimalMobCaptureState() { }

        public override void Enter() {
            Singleton<SoundManager>.Current.PlaySE(mob.def.soundFile);
            mob.anime.CrossFade("caught", 0.5f);
            // The wait comes from the animator's current state on layer 0, read in the same frame
            // as the CrossFade call.
            mob.StartCoroutine(WaitMotion(mob.anime.GetCurrentAnimatorStateInfo(0).length));
            mob.collider.enabled = false;
            Post();
        }

        public override void Move(float delta) {

        }


        public override void Tap() {

        }

        void Post() {
            Singleton<MobController>.Current.GetAnimalTapReward( mob, ShotEffect);
        }

        void ShotEffect(ItemReward reward, AssetHolder asset, bool canGet) {
            // The reward can arrive after the mob is destroyed; Unity's overloaded bool check
            // skips the effects then.
            if (mob) {
                mob.StartCoroutine(_ShotEffect(reward, asset, !canGet));
            }
        }

        IEnumerator _ShotEffect(ItemReward reward, AssetHolder asset, bool isFull) {
            // Polls every frame until WaitMotion sets the flag, so the effects never start before
            // the animation time is over.
            while (!m_finishMotion) {
                yield return 0;
            }

            var scrPos = mob.transform.position;
            Singleton<SoundManager>.Current.PlaySE("035_e_rareitem_drop");

            Singleton<ExpStarController>.Current.AddNormalProduceStar(scrPos, 1, reward.item.id, isFull: isFull);
            Singleton<CollectCoinEffect>.Current.ShotItem(scrPos, new ItemModel(reward.item, (int)reward.value));

            Singleton<MobController>.Current.RemoveMob(this.mob);
        }

        IEnumerator WaitMotion(float wait) {
            yield return new WaitForSeconds(wait);
            m_finishMotion = true;
        }

        void Delete() {
            Singleton<MobController>.Instance.RemoveMob(mob);
        }
    }
}
