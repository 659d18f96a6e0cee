/*
 * Flips a card between m_front and m_back by squashing its X scale to zero and back over a 0.5
 * tween. OnUpdate swaps which side is active once the value passes 0.5, where the card is edge-on.
 * At value 1 it records the new side and clears the context so Flip can run again.
 */
using UnityEngine;
using President.Tweening;

namespace President.UI
{
	public class FlipView : MonoBehaviour
	{
	    private enum FlipSide
	    {
	        FRONT,
	        BACK,
	    }

		#region serialize variable

	    [SerializeField] private GameObject m_front;
	    [SerializeField] private GameObject m_back;
		#endregion serialize variable

		#region private variable
		/// <summary>
		/// Set once the sides are swapped, so the swap happens only once per flip.
		/// </summary>
		private bool m_finishing;
		private FlipSide m_state;
		private TweeningContext m_currentContext;
        #endregion private variable

		#region callback method
        private void Awake()
        {
            this.m_back.SetActive(false);
        }

        public void Flip()
        {
            // A flip that is already running makes this call do nothing.
            if (this.m_currentContext != null) {
                return;
            }

            this.m_finishing = false;
            this.m_currentContext = this.Tween01(0.5f, this.OnUpdate, Methods.easeInQuad);
        }

        private void OnUpdate(float val)
        {
            // The scale is 1 - sin(val·π): 1 at 0, 0 at 0.5 and back to 1 at 1.
            this.transform.ScaleX(1 - Mathf.Sin(val * Mathf.PI));

            if (val == 1f) {
                // If no context is stored, the side is not recorded as changed.
                if (this.m_currentContext == null) {
                    return;
                }

                if (this.m_state == FlipSide.FRONT) {
                    this.m_state = FlipSide.BACK;
                }
                else {
                    this.m_state = FlipSide.FRONT;
                }
                this.m_currentContext = null;
            }
            else if (val > 0.5f && !this.m_finishing) {
                if (this.m_state == FlipSide.FRONT) {
                    this.m_front.SetActive(false);
                    this.m_back.SetActive(true);
                }
                else {
                    this.m_front.SetActive(true);
                    this.m_back.SetActive(false);
                }

                this.m_finishing = true;
            }
        }
		#endregion callback method
	}
}
