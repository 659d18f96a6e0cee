/*
 * Plays a single fade-in and fade-out pulse of the edge effect on the same object's
 * AreaEffectController. OneShot cancels any running pulse, switches the effect on, tweens its
 * alpha from 0 to 1 and back, then switches it off. A shared m_playing flag records whether a
 * pulse is running, so OnDisable can turn the effect off in the middle of a pulse.
 */
using System.Collections;
using President.Tweening;
using UnityEngine;

namespace President.Grid
{
    public class AreaEffectAnimator : MonoBehaviour
    {
        private bool m_playing = false;
        
        public AreaEffectAnimator()
        {
        }

        #region properties

        private AreaEffectController controller
        {
            get
            {
                return GetComponent<AreaEffectController>();
            }
        }

        #endregion

        #region callbacks

        /// <summary>
        /// Half of duration goes to each fade; e.g. duration 1.0 gives a 0.5 s ease-in to 1 and a
        /// 0.5 s ease-out to 0. When obj is given, the coroutine runs on obj, so Stop on this
        /// component cannot cancel it.
        /// </summary>
        public void OneShot(float duration, MonoBehaviour obj = null)
        {
            Stop();
            // GameObjectごとオブジェクトプールに戻るようなケースでデイレイをかけたもので対応できないので、基本もう未使用
            if (obj != null)
            {
                // やめられるかもしれないのでstateに管理させてない
                obj.StartCoroutine(_OneShot(duration, obj));
            }
            else
            {
                StartCoroutine(_OneShot(duration, this));
            }
        }

        private void Stop()
        {
            m_playing = false;
            controller.enableEffect = false;
            StopAllCoroutines();
        }

        private void UpdateAlpha(float alpha)
        {
            if (this)
            {
                GetComponent<AreaEffectController>().alpha = alpha;
            }
        }

        private void OnDisable()
        {
            if (m_playing)
            {
                controller.enableEffect = false;
                m_playing = false;
            }
        }

        #endregion

        #region misc
		#pragma warning disable 219
        private IEnumerator _OneShot(float duration, MonoBehaviour obj)
        {
            m_playing = true;
            controller.enableEffect = true;
            yield return obj.Tween(0.0f, 1.0f, duration * 0.5f, UpdateAlpha, Methods.easeInSine).instruction;
            yield return obj.Tween(1.0f, 0.0f, duration * 0.5f, UpdateAlpha, Methods.easeOutSine).instruction;

            if (this)
            {
                controller.enableEffect = false;
            }
            m_playing = false;
        }
        #pragma warning restore 219

        #endregion
    }
}
