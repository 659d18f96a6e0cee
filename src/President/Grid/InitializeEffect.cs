/*
 * Runs the opening camera and screen effect while game UI input is locked. Initialize stores a
 * completion callback, schedules OpenGameUI after 6 seconds and starts Proc. Proc locks UI,
 * filters GUI events, sets the rotator, waits a second, fades in and starts CameraEffect. It then
 * waits each frame until isCompleteScreenEffect is set, discards the news studio and fires the
 * callback. Two iTween value tweens drive the screen effect through by-name callbacks. LeaveImpl
 * fades in, unlocks and fires the callback if Proc has not done so. m_locked, and clearing
 * m_onComplete, keep the unlock and the callback to one run each.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using System.Linq;
using President;
using President.Models;
using President.NewsStudio;
using President.Tweening;
using Core;

namespace President.Grid
{
	/// <summary>
	/// 開始直後の演出。
	/// </summary>
    public class InitializeEffect : GridManipulator
    {
        /// <summary>
        /// Rotator angle set at start; Proc applies it only when UseRotator is true.
        /// </summary>
        private const float StartRot = 45;
        private const float EndRot = 0;

        /// <summary>
        /// True from Proc's Lock until OpenGameUI runs; it makes the unlock and filter removal
        /// happen once.
        /// </summary>
        private bool m_locked = false;
        /// <summary>
        /// Set when Proc fades in, so LeaveImpl does not call In a second time.
        /// </summary>
        private bool m_fadeIn = false;

        public bool IsComplete {
            get { return isComplete; }
        }

        private static readonly bool UseRotator = true;
        /// <summary>
        /// The same level must be used when the filter is set and removed; a different level would
        /// leave the filter in place.
        /// </summary>
        private static readonly FilterLevel permissionLevel = FilterLevel.LEVEL_3;

        protected override void SetupInputMode()
        {
            SingletonBehaviour<LayerManager>.Instance.InitialEffectMode();
            gridInput.SetMode(false, false, false, false, false);
        }

        /// <summary>
        /// Leaving before Proc finishes still fades in, unlocks the UI and runs the callback. Each
        /// step is guarded, so a normal finish is not repeated.
        /// </summary>
        protected override void LeaveImpl()
        {
            //念のためフェイドインさせておく。
            if (SingletonBehaviour<Fade>.Instance.isEnabled && !this.m_fadeIn)
            {
                SingletonBehaviour<Fade>.Instance.In();
            }
            if (m_locked)
            {
                OpenGameUI();
            }
            TryComplete();
        }

        private Action m_onComplete;

        /// <summary>
        /// Invoke calls OpenGameUI by name after 6 seconds. This unlocks the UI even if the effect
        /// has not finished; OpenGameUI does nothing if already unlocked.
        /// </summary>
        public void Initialize(Action onComplete)
        {
            m_onComplete = onComplete;
            Invoke("OpenGameUI", 6.0f);
            this.isComplete = false;
            StartCoroutine(this.Proc());
        }

        /// <summary>
        /// Runs up to its first yield at once, so m_locked is already set before the 6-second
        /// Invoke can fire.
        /// </summary>
        private IEnumerator Proc()
        {
            GameUI.Instance.Lock();
            m_locked = true;
            FilterExtensions.SetFilter(SingletonBehaviour<GUIEventQueue>.Instance, permissionLevel, "default");

            var r = SingletonBehaviour<GridRotator>.Instance;
            if (UseRotator)
            {
                r.active = true;
                r.rot = StartRot;
            }

            yield return new WaitForSeconds(1.0f);

            if (SingletonBehaviour<Fade>.Instance.isEnabled)
            {
                SingletonBehaviour<Fade>.Instance.In();
                m_fadeIn = true;
            }


            this.CameraEffect();
            // isCompleteScreenEffect is set either by the skip branch in CameraEffect or by
            // OnCompleteSceenEffect when the 3-second tween ends.
            while (!this.isCompleteScreenEffect) {
                yield return new WaitForEndOfFrame();
            }

            if (SingletonBehaviour<NewsStudioController>.Instance)
            {
                SingletonBehaviour<NewsStudioController>.Instance.Discard();
            }

            // Waits one more frame after the discard before marking completion.
            yield return 0;

            this.isComplete = true;

            SingletonBehaviour<Fade>.Instance.camera.targetTexture = null;

            // Proc does not unlock the UI itself; the unlock comes from the scheduled OpenGameUI
            // or from LeaveImpl.
            TryComplete();
        }


        /// <summary>
        /// Clears the field before invoking, so a second call from LeaveImpl or Proc finds null and
        /// does nothing.
        /// </summary>
        private void TryComplete()
        {
            if (m_onComplete != null)
            {
                var onComplete = m_onComplete;
                m_onComplete = null;
                onComplete();
            }
        }
        private bool isCompleteScreenEffect;
        private bool isComplete;
        /// <summary>
        /// 地面放射状にズーム、地面から生えてくる
        /// </summary>
        private void CameraEffect()
        {
            var user = SingletonBehaviour<GridFacade>.Instance.currentUser;

            var sec = 3f;

            // Takes the first head building owned by the current user; with none, the camera
            // centres on the origin.
            var building = user.buildings.GetHead().FirstOrDefault(x => x.user.IsSameUser(user));
            var startPos = new Vector2(0.0f, 0.0f);
            if (building != null)
            {
                var b = SingletonBehaviour<GridFacade>.Instance.Retrieve(building);
                // The Vector3 sum is stored in a Vector2, which drops z; the 30 units raise the
                // centre above the balloon root.
                startPos = b.balloonRoot.position + new Vector3(0, 30, 0);

                //遠方の人に逢いに行くために、カメラをはやめにさっさと移動するための対応
                if (Session.current.surpriseObject != null)
                {
                    // A surprise object only moves the start point when the session's own user
                    // differs from the viewed user.
                    if (Session.current.self.id != Session.current.user.id)
                    {
                        startPos = Session.current.surpriseObject.transform.position + new Vector3(0, 30, 0);
                    }
                }
            }

            var startZoom = 230f;
            var targetCamera = SingletonBehaviour<GridCamera>.Instance;
            // Pans from 30 units below startPos up to startPos over 3 seconds.
            this.Tween<Vector2>().Value(startPos + new Vector2(0.0f, -30.0f), startPos + new Vector2(0.0f, 0.0f)) //カメラ移動
                .Duration(sec)
                .Curve(facade.initialCameraPositionCurve)
                .OnUpdate(targetCamera.MoveTo)
                .Invoke();
            // Zooms from 300 down to 230 over the same 3 seconds.
            this.Tween<float>().Value(startZoom + 70.0f, startZoom) //画面ズーム
                .Duration(sec)
                .Curve(facade.initialCameraZoomCurve)
                .OnUpdate(targetCamera.ZoomTo)
                .Invoke();

            //エフェクトが始まるタイミングの呼び出し処理
            targetCamera.ScreenEffect.SetValid(true);

            //SpotWarの場合はすっとばしておく
            if (SingletonBehaviour<GridFacade>.Instance.session.isMulti || 
                SingletonBehaviour<Fade>.Instance.IsPlaneValid ) 
            {
                targetCamera.ScreenEffect.MonitorFramePlane.SetActive(false);
                isCompleteScreenEffect = true;
                return;
            }

            targetCamera.ScreenEffect.MonitorFramePlane.SetActive(true);
            // The iTween callbacks are named by string, so renaming any of these methods stops it
            // being called without a compile error.
            iTween.ValueTo(this.gameObject, iTween.Hash("from", 0.0f, "to", 1.0f,
                "time", sec,
                "onstart", "OnStartScreenEffect",
                "onupdate", "OnUpdateScreenEffect",
                "oncomplete", "OnCompleteSceenEffect"));
            // Scales the rendering plane up over 0.25 s, starting 0.2 s in.
            iTween.ValueTo(this.gameObject, iTween.Hash("from", 0.0f, "to", 1.0f,
                "time", 0.25f,
                "delay", 0.2f,
                "easetype", iTween.EaseType.easeInQuad,
                "onupdate", "OnUpdateScreenScale"));
            // Tilt-shift starts as transparent white, and OnUpdateScreenEffect raises its alpha.
            targetCamera.ScreenEffect.TiltShift.MainColor = new Color(1, 1, 1, 0);
        }

        private  void OnStartScreenEffect()
        {
            SingletonBehaviour<GridCamera>.Instance.ScreenEffect.RenderingPlane.renderer.material.shader = Shader.Find("Custom/ScreenEffect/StartTVNoise");

            SingletonBehaviour<GridCamera>.Instance.ScreenEffect.IsStretchDisplay = false;
            // The plane starts at zero scale; OnUpdateScreenScale grows it.
            SingletonBehaviour<GridCamera>.Instance.ScreenEffect.RenderingPlane.transform.localScale = Vector3.zero;
        }

        private void OnUpdateScreenEffect(float value)
        {
            var targetPlane = SingletonBehaviour<GridCamera>.Instance.ScreenEffect.RenderingPlane;

            // The add colour goes from white to black over the first quarter of the tween; at
            // value 0.125 it is halfway.
            var defColor = Color.Lerp(new Color(1, 1, 1, 0), new Color(0, 0, 0, 0), Mathf.Clamp01(value * 4));
            targetPlane.renderer.material.SetColor("_AddColor", defColor);

            // Noise fades out over the first half; at value 0.25 the power is 0.075.
            SingletonBehaviour<GridCamera>.Instance.ScreenEffect.SetNoisePower(Mathf.Lerp(0.15f, 0.0f, Mathf.Min(1, value * 2.0f)));
            targetPlane.renderer.material.SetFloat("_NoiseWaveSize", Mathf.Lerp(40, 0.5f, Mathf.Min(1, value * 2.0f)));
            targetPlane.renderer.material.SetFloat("_NoiseSpeed", Mathf.Lerp(0.15f, 0.0f, Mathf.Min(1, value * 2.0f)));


            // Tilt-shift alpha rises between values 0.25 and 0.5; at 0.375 it is 0.5.
            SingletonBehaviour<GridCamera>.Instance.ScreenEffect.TiltShift.MainColor = Color.Lerp(new Color(1, 1, 1, 0), new Color(1, 1, 1, 1), Mathf.Clamp01(value * 4 - 1.0f));

            var targetMonitorPlane = SingletonBehaviour<GridCamera>.Instance.ScreenEffect.MonitorFramePlane;
            var orgScale = SingletonBehaviour<GridCamera>.Instance.ScreenEffect.GetPlaneScale();
            // The monitor frame grows up to 0.5 past its base scale while its alpha falls from 0.5
            // to 0.
            targetMonitorPlane.transform.localScale = new Vector3(orgScale.x + value * 0.5f, orgScale.y + value * 0.5f, 1.0f);
            targetMonitorPlane.renderer.material.SetColor("_TintColor", new Color(0.5f, 0.5f, 0.5f, 0.5f * (1 - value)));
        }

        /// <summary>
        /// Restores the capture shader and stretch display, then sets the flag that ends Proc's
        /// wait.
        /// </summary>
        private void OnCompleteSceenEffect()
        {
            SingletonBehaviour<GridCamera>.Instance.ScreenEffect.RenderingPlane.renderer.material.shader = Shader.Find("Custom/ScreenEffect/CapturedRendering");

            SingletonBehaviour<GridCamera>.Instance.ScreenEffect.MonitorFramePlane.SetActive(false);

            SingletonBehaviour<GridCamera>.Instance.ScreenEffect.IsStretchDisplay = true;
            this.isCompleteScreenEffect = true;
        }

        private void OnUpdateScreenScale(float value)
        {
            var targetPlane = SingletonBehaviour<GridCamera>.Instance.ScreenEffect.RenderingPlane.transform;
            var orgScale = targetPlane.localScale;

            var wOrgScale = SingletonBehaviour<GridCamera>.Instance.ScreenEffect.GetPlaneScale();

            // Width reaches full at value 0.5 and height at 1; at 0.25 the plane is half its width
            // and a quarter of its height.
            var mW = Mathf.Lerp(0.0f, wOrgScale.x, Mathf.Min(1, value * 2.0f));
            var mH = Mathf.Lerp(0.0f, wOrgScale.y, Mathf.Min(1, value));

            targetPlane.localScale = new Vector3(mW, mH, orgScale.z);

        }

        /// <summary>
        /// Reached from the 6-second Invoke and from LeaveImpl; whichever runs first unlocks, and
        /// the other finds m_locked false.
        /// </summary>
        void OpenGameUI()
        {
            if (m_locked)
            {
                m_locked = false;
                FilterExtensions.RemoveFilter(SingletonBehaviour<GUIEventQueue>.Instance, permissionLevel, "default");

                GameUI.Instance.Unlock();
            }
        }

    }
}
