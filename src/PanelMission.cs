/*
 * Plays a custom hide animation for the mission panel. The panel's foreground flies toward a named
 * marker while it shrinks and fades out, and the marker then gets a scale bounce driven by an
 * animation curve. The panel is locked and the back sequence is started before the tween, but
 * OnBackComplete runs only on the tween's final value. While the flight runs, the marker's GameUI
 * visibility controller is forced unlocked, and it is released again at the end.
 */
using UnityEngine;
using System;
using President;
using President.Tweening;
using President.ViewModels;
using President.Views;

[IgnoreWhenNotReady, UnselectGrid]
public class PanelMission : Panel
{
    [SerializeField]
    protected string m_containerMarker;

    [SerializeField]
    protected AnimationCurve m_containerAnimation;

    [SerializeField]
    protected float m_hideDuration = 10;

    protected override void StartHide(bool temporary)
    {
        var viewModel = GetComponent<President.Binders.BindingContext>().viewModel as MissionListViewModel;
        // && binds tighter than ||, so the base hide is used when temporary is true, or when the
        // view model exists and has isHideAnim set.
        if (temporary || viewModel != null && viewModel.isHideAnim)
        {
            base.StartHide(temporary);
            return;
        }

        Core.LockExtensions.Lock(this);
        OnStartBack(false);

        var marker = TransformMarker.Retrieve(m_containerMarker);

        var startPos = transform.position;
        var gameui = marker.GetComponent<GameUIElement>();

        if (gameui != null)
        {
            GameUI.Instance.GetVisibilityController(gameui.behaviour).forceUnlocked = true;
        }

        UnityUtils.InvokeAfterSeconds(marker, 0.1f, () =>
        {
            marker.Tween01(m_hideDuration, x =>
            {
                // The tween can outlive the panel, and Unity's null check stops the callback once
                // this component is destroyed.
                if (!this) return;

                // The target is recomputed every frame, from the GameUI camera's screen space into
                // this panel's GUICamera world space.
                var pos = GameUI.Instance.GUICamera.WorldToScreenPoint(marker.transform.position);
                var worldpos = GUICamera.ScreenToWorldPoint(pos);

                var anim = m_containerAnimation;
                Foreground.transform.position = Vector3.Lerp(startPos, worldpos, x);
                Foreground.transform.localScale = Vector3.one * (1f - x);
                SetGlobalColor(transform, new Color(1, 1, 1, 1f - x));

                // Completion work runs only when x equals 1f, the tween's last value.
                if (!x.Equals(1f)) return;

                OnBackComplete(false);

                marker.Tween01(1f, xx =>
                {
                    marker.transform.localScale = Vector3.one * anim.Evaluate(xx);
                });

                if (gameui != null)
                {
                    GameUI.Instance.GetVisibilityController(gameui.behaviour).forceUnlocked = false;
                }
            }, Methods.easeOutCubic);
        });
    }
}
