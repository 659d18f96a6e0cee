/*
 * Keeps every collider under this object disabled while its Animation plays and enabled otherwise,
 * checking once per frame.
 */
using UnityEngine;

namespace President.UI
{
	/// <summary>
	/// Animationが動作中かどうかでColliderを切り替えるスクリプト.
	/// </summary>
	public class ColliderCheck : MonoBehaviour {

		private Animation   m_anim;
		/// <summary>
		/// Last applied state. Starting at true means an idle first frame changes nothing, and the
		/// collider search only runs when the state flips.
		/// </summary>
		private bool        m_activeCollider = true;

        protected void Awake()
        {
            this.m_anim = this.GetComponent<Animation>();
        }

		protected void Update () {
			this.SetCollider(!this.m_anim.isPlaying);
		}

		/// <summary>
		/// Colliderのenableを変更.
		/// </summary>
        private void SetCollider(bool flag)
        {
            if (this.m_activeCollider == flag) {
                return;
            }

            this.m_activeCollider = flag;

            var arr = this.GetComponentsInChildren<Collider>();

            foreach(var collider in arr) {
                collider.enabled = flag;
            }
        }
	}
}
