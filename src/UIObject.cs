/*
 * Opens or closes a UI object by playing OpenAnimation or CloseAnimation after Delay. It also
 * switches every BoxCollider beneath it on or off, and tracks the state in m_isOpened. Open
 * disables and greys ModifyButton in multiplayer sessions.
 */
using UnityEngine;
using President.Models;

public class UIObject : MonoBehaviour {
		public UIAnimationParameter		OpenAnimation;
		public UIAnimationParameter		CloseAnimation;
		public float					Delay;
		public Button					ModifyButton;
		
		[SerializeField]
		private bool					m_isOpened = true;
		public bool isOpened {
				get {
						return m_isOpened;	
				}

		}
	
		public void Open (bool immediate = false)
		{
				// A repeat call in the same state does nothing unless immediate is set; immediate
				// replays the animation with zero delay.
				if (m_isOpened && !immediate)
						return;
		
				m_isOpened = true;
		
				if (OpenAnimation != null) {
						if (ModifyButton != null) {
							 if(Session.current.isMulti) {
									ModifyButton.SetEnable(false);
									ModifyButton.SetColor(Color.gray);
							} else {
									ModifyButton.SetEnable(true);
									ModifyButton.SetColor(Color.white);
							}
						}
						// Stopping first restarts an open animation that is already running.
						OpenAnimation.Stop (gameObject);
						OpenAnimation.Play (gameObject, immediate ? 0.0f : Delay, immediate, false, this);
				}
				// Colliders are switched even when no animation is assigned, so a closed object
				// takes no clicks.
				SetColider (true);
		}

		public virtual void Close (bool immediate = false)
		{
				if (!m_isOpened && !immediate)
						return;
		
				m_isOpened = false;
		
				if (CloseAnimation != null) {
						CloseAnimation.Stop (gameObject);
						CloseAnimation.Play (gameObject, immediate ? 0.0f : Delay, immediate, false, this);
				}
				SetColider (false);
		}
	
		/// <summary>
		/// Does nothing when ModifyButton is unassigned.
		/// </summary>
		protected void SetColor(Color color){
				if (ModifyButton != null) {
						ModifyButton.SetColor (color);
				}

		}
	
		private void SetColider (bool enable)
		{
				// Passing true includes inactive children, so they stay consistent when they are
				// later activated.
				BoxCollider[] cols = gameObject.GetComponentsInChildren<BoxCollider> (true);
				foreach (BoxCollider c in cols) {
						c.enabled = enable;
				}
		}
		
		// OnAwake시에 스타트 에니메이션
		public virtual void ReAnimation (bool open, bool immediate = false) {
			
				// Unlike Open and Close, ReAnimation always replays. It stops the current state's
				// animation and plays the requested one. It leaves colliders alone, and it needs
				// both animations assigned.
				if(m_isOpened) {
						OpenAnimation.Stop(gameObject);
				} else {
						CloseAnimation.Stop(gameObject);
						
				}
		
				m_isOpened = open;
			
				if(open) {
					OpenAnimation.Play(gameObject, immediate ? 0.0f : Delay, immediate, false, this);
				} else {
					CloseAnimation.Play(gameObject, immediate ? 0.0f : Delay, immediate, false, this);
				}
			
		}
}
