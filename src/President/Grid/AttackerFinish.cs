/*
 * Exit state. It plays a defeat or farewell animation and sound, waits the configured delay, and
 * faces the model forward. Once the animation has run, it asks AttackerController to remove the
 * attacker.
 */
namespace President.Grid
{
    using System.Collections;
    using System;
    using TimeProvider = President.TimeProvider;
    using UnityEngine;

    public class AttackerFinish : AttackerState
    {
        private const float scaleTime = 0.2f;
        private float m_delayTime;

        protected override void EnterImpl()
        {
            StartCoroutine(Hide());
            base.EnterImpl();
        }

        public void SetDelay(float delay)
        {
            m_delayTime = delay;
        }

        protected IEnumerator Hide()
        {
            // Without a model or a loaded prefab there is nothing to animate, so removal happens
            // at once.
            if(manager.model == null || manager.m_modelObject == null)
            {
                Singleton<AttackerController>.I.RemoveAttacker(manager);
                yield break;
            }
            // The defeat clip is chosen when hp is zero or below; otherwise the attacker waves
            // goodbye.
            manager.Animate(manager.model.hp<=0 ? "breakDown_01" : "goodbye");
            Singleton<SoundManager>.I.PlaySE("179_e_at_disappear");
            var enterTime = TimeProvider.time;
            while((TimeProvider.time-enterTime).TotalSeconds < m_delayTime)
            {
                yield return null;
            }

            var modelObject = manager.m_modelObject.transform;
            modelObject.localRotation = Quaternion.identity;
            modelObject.Rotate(-30.0f, 0.0f, 0.0f);
            modelObject.Rotate(0.0f, 180.0f, 0.0f);
            // Waits until the current clip has played through twice (normalized time 2), or stops
            // waiting once the Animator is gone.
            while(manager.animator)
            {
                if(manager.animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 2.0f)
                {
                    break;
                }
                yield return null;
            }

            Singleton<AttackerController>.I.RemoveAttacker(manager);

        }
    }
}
