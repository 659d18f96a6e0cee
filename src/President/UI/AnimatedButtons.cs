/*
 * Lays out a row of child buttons and fades them in and out with a staggered vertical tween. Set
 * picks which buttons appear by GameObject tag, and Reposition centres them. Show, Hide and
 * AfterHide only record the requested state; Update starts ShowAnimation or HideAnimation once no
 * tween is running. iTween then calls SetAnimation or SetBackAnimation by name on each step, and
 * CompleteShow or CompleteHide at the end. Those fix the final positions and alpha, settle the
 * state and raise the matching events, so the method names in the hashes must match.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using Core;

namespace President.UI
{
	public class AnimatedButtons : MonoBehaviour
	{
        /// <summary>
        /// START states mark a requested or running transition; COMPLETE states mark a finished
        /// one.
        /// </summary>
        public enum State
        {
            START_SHOW      = 0,
            COMPLETE_SHOW   = 1,
            START_HIDE      = 2,
            COMPLETE_HIDE   = 3,
        }

        public event Action OnStartShow;
        public event Action OnCompleteShow;
        public event Action OnStartHide;
        public event Action OnCompleteHide;

        #region serialize
        /// <summary>
        /// Horizontal spacing per button, used by Reposition.
        /// </summary>
        [SerializeField] private float m_size;
        /// <summary>
        /// Stagger between neighbouring buttons; on show the tween value counts seconds, while on
        /// hide it runs from 0 to 1.
        /// </summary>
        [SerializeField] private float m_delay;
        [SerializeField] private float m_showTime;
        /// <summary>
        /// m_curve maps normalized show progress to a rate, while m_curveback is sampled directly
        /// with the staggered hide value.
        /// </summary>
        [SerializeField] private AnimationCurve m_curve;
        [SerializeField] private AnimationCurve m_curveback;
        /// <summary>
        /// Start heights relative to endY of 0: m_yOffset is where a show starts, and m_yOffsetBack
        /// is where a hide ends.
        /// </summary>
        [SerializeField] private float m_yOffset;
        [SerializeField] private float m_yOffsetBack;
        #endregion serialize

        /// <summary>
        /// Holds every child button, ordered in Awake; m_visibleButtons is rebuilt by each Set and
        /// drives layout and animation.
        /// </summary>
        private List<AnimatedButton> m_buttons;
        private List<AnimatedButton> m_visibleButtons	= new List<AnimatedButton>();
        private List<AnimatedButton> m_invisibleButtons	= new List<AnimatedButton>();

        private State m_state       	= State.COMPLETE_HIDE;
        /// <summary>
        /// Run once by CompleteHide; Show and Hide both drop it.
        /// </summary>
        private Action AfterHideAction  = null;
        /// <summary>
        /// True from the start of a tween until its Complete method runs, and Update starts no new
        /// tween meanwhile.
        /// </summary>
        private bool m_isAnimating  	= false;

        /// <summary>
        /// 出現オフセット.
        /// </summary>
        private float yOffset {
		    get {
				// Zero once fully shown. CompleteHide reads startY after the state became
				// COMPLETE_HIDE, so hidden buttons rest at m_yOffset, ready for the next show.
				return this.state != State.COMPLETE_SHOW ? this.m_yOffset : 0;
		    }
		}
		/// <summary>
        /// 消える時のオフセット.
        /// </summary>
		private float yOffsetBack {
		    get {
				return this.state != State.COMPLETE_SHOW ? this.m_yOffsetBack : 0;
		    }
		}
		
        /// <summary>
        /// 現在の状態.
        /// </summary>
		public State state {
		    get {
				return this.m_state;
		    }
		}
		/// <summary>
        /// アニメーション中かどうか.
        /// </summary>
		protected bool isAnimating {
		    get {
				return this.m_isAnimating;
		    }
		}
		
		protected float endY {
		    get {
				return 0;
		    }
		}
		protected float startY {
		    get {
				return this.yOffset;
		    }
		}
		protected float startYback {
		    get {
				return this.yOffsetBack;
		    }
		}

        protected void Awake()
        {
            // Children are ordered by their order value and given this as parent; Set with no
            // names then hides them all.
            this.m_buttons = this.GetComponentsInChildren<AnimatedButton>().Sorted(
                (x, y) => x.order.CompareTo(y.order)
            ).ToList();

            foreach (var v in this.m_buttons) {
                v.SetParent(this);
            }

            Set(new string[] {});
            Reposition();
        }

        protected void Update()
        {
            // A request made during a tween waits here until that tween's Complete method clears
            // isAnimating.
            if (this.state == State.START_SHOW && !this.isAnimating) {
                this.ShowAnimation();
            }
            else if (this.state == State.START_HIDE && !this.isAnimating) {
                this.HideAnimation();
            }
        }

        /// <summary>
        /// Hide all buttons.
        /// </summary>
        public void Set()
        {
            this.Set(new string[] { });
        }

        /// <summary>
        /// Display to set it to display also as the name specified.
        /// </summary>
        public void Set(string[] visibles)
        {
            this.Set(visibles, new string[] { });
        }

        /// <summary>
        /// Display the buttons whose tag is specified and hide the rest.
        /// Disable it to set it to be display as the name specified.
        /// </summary>
        public void Set(string[] visibles, string[] disables)
        {
            this.m_visibleButtons.Clear();
            this.m_invisibleButtons.Clear();

            foreach(var v in this.m_buttons) {
                // Matching is by GameObject tag. A disabled button still counts as visible and
                // takes a slot in the row, while a tag only in disables stays invisible.
                if (Array.IndexOf(visibles, v.tag) >= 0) {
                    this.m_visibleButtons.Add(v);

                    if (Array.IndexOf(disables, v.tag) >= 0) {
                        v.SetAsDisabled();
                    }
                    else {
                        v.SetAsVisible();
                    }
                }
                else {
                    v.SetAsInvisible();
                }
            }

            this.Reposition();
        }

        /// <summary>
        /// (visible)Rearrange the button displayed now.
        /// </summary>
        public void Reposition()
        {
            // With m_size 100 and three visible buttons, max_width is 300 and x becomes -100, 0
            // and 100, centred on zero.
            var max_width = this.m_size * this.m_visibleButtons.Count;

            for (int i = 0; i < this.m_visibleButtons.Count; i++) {
                // The Y set here is replaced by the animation's SetLocalY calls.
                this.m_visibleButtons[i].transform.localPosition = new Vector3(
                    -this.m_size * 0.5f - max_width * 0.5f + this.m_size * (1+i),
                    -2000,
                    0
                );
            }
        }

        /// <summary>
        /// When it is not displayed, it display it.
        /// </summary>
        public void Show()
        {
            // Clears any pending AfterHide callback even when already shown. A Show during
            // START_HIDE becomes START_SHOW, which Update runs once the current hide completes.
            this.AfterHideAction = null;

            if (this.m_state == State.START_SHOW || this.m_state == State.COMPLETE_SHOW) {
                return;
            }

            this.m_state = State.START_SHOW;
        }

        //Enable or disable the collider.
        public void SetColider(bool enable)
        {
            foreach(var v in this.m_buttons) {
                // Covers every child button, including invisible ones, and every BoxCollider below
                // each.
                foreach(var coll in v.GetComponentsInChildren<BoxCollider>()) {
                    coll.enabled = enable;
                }
            }
        }

        private void ShowAnimation()
        {
            this.m_isAnimating = true;

            this.OnStartShow.SafeInvoke();

            // With nothing visible, the show completes at once, so the completion event still
            // fires.
            if (this.m_visibleButtons.Count == 0) {
                this.CompleteShow();
                return;
            }

            // The value goes from 0 to the total in the same number of seconds, so it counts
            // elapsed time; for showTime 0.5, delay 0.1 and three buttons, the total is 0.7.
            iTween.ValueTo(this.gameObject, iTween.Hash(
                "from",         0,
                "to",           this.m_showTime + this.m_delay * (this.m_visibleButtons.Count-1),
                "onupdate",     "SetAnimation",
                "oncomplete",   "CompleteShow",
                "time",         this.m_showTime + this.m_delay * (this.m_visibleButtons.Count-1)
            ));
        }

        /// <summary>
        /// When displaying, hide it.
        /// </summary>
        public void Hide()
        {
            // Colliders go off immediately, before any tween starts; only CompleteShow turns them
            // back on.
            this.SetColider(false);
            this.AfterHideAction = null;

            if (this.m_state == State.START_HIDE || this.m_state == State.COMPLETE_HIDE) {
                return;
            }

            this.m_state = State.START_HIDE;
        }

        /// <summary>
        /// After hiding is finished, run the callback.
        /// </summary>
        public void AfterHide(Action callback)
        {
            // When already hidden, the callback runs at once. Otherwise a hide is requested, even
            // from a shown state, and the callback waits for CompleteHide.
            if (this.m_state == State.COMPLETE_HIDE) {
                callback();
                AfterHideAction = null;
            }
            else {
                this.m_state = State.START_HIDE;
                AfterHideAction = callback;
            }
        }

        private void HideAnimation()
        {
            this.m_isAnimating = true;

            this.OnStartHide.SafeInvoke();

            if (this.m_visibleButtons.Count == 0) {
                this.CompleteHide();
                return;
            }

            // Unlike show, the value runs from 0 to 1 over m_showTime whatever the button count,
            // and SetBackAnimation subtracts the stagger from it.
            iTween.ValueTo(this.gameObject, iTween.Hash(
                "from",         0,
                "to",           1,
                "onupdate",     "SetBackAnimation",
                "oncomplete",   "CompleteHide",
                "time",         this.m_showTime
            ));
        }

        protected void CompleteShow()
        {
            this.SetColider(true);

            // The state only advances while still START_SHOW; if Hide was requested meanwhile, it
            // stays START_HIDE and Update starts the hide next frame.
            if (this.m_state == State.START_SHOW) {
                this.m_state = State.COMPLETE_SHOW;
            }

            foreach(var v in this.m_visibleButtons) {
                v.transform.SetLocalY(this.endY);
                this.SetAlpha(v, 1);

            }

            this.m_isAnimating = false;
            this.OnCompleteShow.SafeInvoke();
        }

        protected void CompleteHide()
        {
            if (this.m_state == State.START_HIDE) {
                this.m_state = State.COMPLETE_HIDE;
            }

            this.m_isAnimating = false;
            this.OnCompleteHide.SafeInvoke();

            // Done after the state change, so startY is m_yOffset here, and alpha 0 deactivates
            // each button.
            foreach(var v in this.m_visibleButtons) {
                v.transform.SetLocalY(this.startY);
                SetAlpha(v, 0);
            }

            // Runs after the buttons are reset, so the callback sees them hidden.
            if (this.AfterHideAction != null) {
                this.AfterHideAction();
            }

            this.AfterHideAction = null;
        }

        protected void SetAnimation(float value)
        {
            var i = 0;

            foreach(var v in this.m_visibleButtons) {
                // At value 0.3 with delay 0.1 and showTime 0.5, buttons 0, 1 and 2 get 0.3, 0.2
                // and 0.1, so the curve inputs are 0.6, 0.4 and 0.2. The clamp holds each button
                // at 0 before its turn and at showTime after it.
                var my_value = Mathf.Clamp(value - this.m_delay * i, 0, this.m_showTime);
                var rate = this.m_curve.Evaluate(my_value / this.m_showTime);
                var y = this.startY + (this.endY - this.startY) * rate;
                v.transform.SetLocalY(y);
                this.SetAlpha(v, Mathf.Clamp01(rate));

                ++i;
            }
        }

        protected void SetBackAnimation(float value)
        {
            // Walks from the last button back, subtracting m_delay at each step, so the rightmost
            // leaves first; at value 0.5 with delay 0.1, three buttons sample the curve at 0.5,
            // 0.4 and 0.3, from last to first.
            for (int i = this.m_visibleButtons.Count-1; i >= 0; --i) {
                var v = this.m_visibleButtons[i];
                var rate = this.m_curveback.Evaluate(Mathf.Max(0, value));
                var y = this.endY + (this.startYback - this.endY) * rate;
                v.transform.SetLocalY(y);
                value -= this.m_delay;
                this.SetAlpha(v, Mathf.Clamp01(1 - rate));
            }
        }

        private void SetAlpha(AnimatedButton b, float alpha)
        {
            var button = b.GetComponent<Button>();

            if (button) {
                var color = button.GetColor();
                button.SetColor(new Color(color.r, color.g, color.b, alpha));
            }

            var textMesh = b.GetComponent<TextMesh>();

            if (textMesh) {
                textMesh.color = new Color(textMesh.color.r, textMesh.color.g, textMesh.color.b, alpha);
            }

            // An alpha of 0 or less deactivates the whole button GameObject, so fully faded
            // buttons stop rendering and their colliders stop working.
            b.gameObject.SetActive(alpha > 0);
        }
    }
}
