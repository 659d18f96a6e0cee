/*
 * Drives the Animator's "active" flag from touches. It is set on at start and turned off by the
 * first touch. It comes back on after three real-time seconds without a touch.
 */
using UnityEngine;

namespace President.Grid {

	public class PrepareInfoController : MonoBehaviour {

		Animator m_animator;
		bool m_isActive;
		float m_activeTime;

		protected void Start () {
			m_animator = GetComponentInChildren<Animator> ();
			m_animator.SetBool ("active", true);
			m_isActive = true;
		}

		protected void Update () {
			if(m_isActive){
				if(InputManager.touches.Length <= 0){
					return;
				}
				m_animator.SetBool ("active", false);
				m_isActive = false;
				m_activeTime = Time.realtimeSinceStartup;
			}else{
				float time = Time.realtimeSinceStartup;
				float sub = time - m_activeTime;
				// For example, after a touch at 10.0s, another touch at 12.5s moves the mark to
				// 12.5s, so the flag comes back on only at 15.5s.
				if(sub < 3){
					if(InputManager.touches.Length > 0){
						m_activeTime = time;
					}
				}else{
					m_animator.SetBool ("active", true);
					m_isActive = true;
					m_activeTime = Time.realtimeSinceStartup;
				}
			}
		}

	}

}
