/*
 * Landing state. It waits for the character prefab, then drops the attacker from high above its
 * grid cell onto the cell in a short flight. After holding briefly, it switches to idle facing a
 * fixed direction.
 */
namespace President.Grid
{
    using President.Models;
    using System.Collections;
    using System;
    using TimeProvider = President.TimeProvider;
    using UnityEngine;

    public class AttackerAppear : AttackerState
    {
        /// <summary>
        /// The flight lasts 0.15 s and starts 25 units above the target; a further 0.2 s passes
        /// before idle.
        /// </summary>
        private const float flyTime = 0.15f;
        private const float upperY = 25f;

        protected override void EnterImpl()
        {
            StartCoroutine(Appear());
            base.EnterImpl();
        }

        /// <summary>
        /// Stops the coroutine, so leaving mid-flight does not keep moving the object.
        /// </summary>
        protected override void LeaveImpl()
        {
            StopAllCoroutines();
        }

        protected IEnumerator Appear()
        {
            while(manager.m_modelObject == null)
            {
                yield return null;
            }
            Singleton<SoundManager>.I.PlaySE("177_e_at_set");
            var target = GridFacade.GridToWorld(manager.currentGridPos);
            var appear = target + Vector3.up * upperY;
            transform.position = appear;
            transform.localScale = Vector3.one;
            manager.Animate("landing_02");
            var enterTime = TimeProvider.time;
            var elapsed = 0f;
            // Elapsed time is accumulated from TimeProvider deltas each frame. The last step can
            // push elapsed/flyTime past 1, which Vector3.Lerp clamps, so the attacker lands
            // exactly on the target.
            while(elapsed <= flyTime)
            {
                elapsed += (float)(TimeProvider.time - enterTime).TotalSeconds;
                enterTime = TimeProvider.time;

                var position = Vector3.Lerp(appear, target, elapsed/flyTime);
                transform.position = position;
                yield return null;
            }
            while(elapsed <= flyTime+0.2f)
            {
                elapsed += (float)(TimeProvider.time - enterTime).TotalSeconds;
                enterTime = TimeProvider.time;
                yield return 0;
            }
            manager.Animate("idle");
            manager.rotation = 180f;
        }
    }
}
