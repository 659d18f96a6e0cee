/*
 * Button that the player drags upward and that snaps back. While pressed it raises GameUI's hold
 * range to a huge value and restores the saved value on release. A drag past 50 units releases it
 * at once; if the knob's toggle was on, OnReleased fires one frame later and the toggle is turned
 * off.
 */
using UnityEngine;
using Core;

namespace President.Game
{
    public class AttackerButton : Button
    {
        public event System.Action OnReleased = delegate { };
        [SerializeField]
        public ButtonToggle m_knob;

        int m_gameUISqr;

        public override void OnPressed(Vector2 pos)
        {
            base.OnPressed(pos);
            // Saves the hold range so OnRelease can restore it.
            m_gameUISqr = GameUI.Instance.HoldRangeSqr;
            GameUI.Instance.HoldRangeSqr = 1000000000;
        }

        public override void OnMove(Vector2 beginPosition, Vector2 position)
        {
            base.OnMove(beginPosition, position);
            if (!SingletonBehaviour<Grid.GridFacade>.Instance.features[Models.FeatureType.GRID_INPUT].isAvailable)
            {
                return;
            }
            Vector3 pos = transform.localPosition;
            // Follows only the upward part of the drag; dragging down keeps it at 0.
            pos.y = Mathf.Max(0f, position.y - beginPosition.y);
            transform.localPosition = pos;
            if (pos.y > 50f)
            {
                OnRelease(position);
            }
        }

        public override void OnRelease(Vector2 pos)
        {
            base.OnRelease(pos);
            GameUI.Instance.HoldRangeSqr = m_gameUISqr;
            var vt = transform.localPosition;
            if (vt.y > 0)
            {
                if (transform.localPosition.y > 50)
                {
                    if (m_knob)
                    {
                        if (m_knob.Toggle)
                        {
                            // OnReleased is raised one frame later, not inside the release call.
                            UnityUtils.InvokeAfterFrame(this, () =>
                            {
                                OnReleased.SafeInvoke();
                            });
                        }
                        m_knob.Toggle = false;
                    }
                }
                // Any button lifted above 0 slides back to local y 0 over half a second.
                iTween.MoveTo(gameObject, iTween.Hash("y", 0, "time", 0.5f, "islocal", true));
            }
        }
    }
}
