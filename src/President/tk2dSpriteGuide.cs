/*
 * Fits a 2D Toolkit sprite inside a fixed-size box. At enable time, the editor-side component
 * inserts a new parent object that takes over its local position, scale and rotation. It then
 * moves itself to identity under that parent, adds the runtime component there with the box size,
 * and removes itself. The runtime component finds the sprite below it and rescales and offsets it
 * whenever the sprite changes.
 */
using System;
using UnityEngine;

namespace President {
	public class tk2dSpriteGuide : MonoBehaviour {

		[SerializeField]
		private Vector2 m_size = new Vector2(10f, 10f);

		private void OnEnable()
		{
			var go = new GameObject("sprite guide");
			go.transform.parent = transform.parent;
			go.transform.localPosition = transform.localPosition;
			go.transform.localScale = transform.localScale;
			go.transform.localRotation = transform.localRotation;
			// Reparenting has to come before AddComponent, because the runtime Awake looks for the
			// sprite among the new object's children.
			transform.parent = go.transform;
			transform.localScale = Vector3.one;
			transform.localPosition = Vector3.zero;
			transform.localRotation = Quaternion.identity;

			var spriteGuide = go.AddComponent<tk2dSpriteGuideRuntime>();
			spriteGuide.SetSize(m_size);

			// Only the generated parent and its runtime component remain after this.
			Destroy(this);
		}

		private void OnDrawGizmos()
		{
			Gizmos.matrix = this.transform.localToWorldMatrix;
			Gizmos.DrawWireCube(Vector3.zero, m_size);
		}
	}
	public class tk2dSpriteGuideRuntime : MonoBehaviour {
		[SerializeField]
		private Vector2 m_size;


		private int						m_lastSpriteId;

		private tk2dSpriteCollectionData m_lastCollection;

		private tk2dBaseSprite m_sprite;

		public void SetSize(Vector2 v)
		{
			m_size = v;
		}

		/// <summary>
		/// Subscribes to sprite changes and does one rescale straight away.
		/// </summary>
		private void Awake()
		{
			// たぶんtk2dSpriteだけ
			m_sprite = GetComponentInChildren<tk2dBaseSprite>();
			m_sprite.SpriteChanged += Rescale;
			Rescale(m_sprite);
		}

		private void Rescale(tk2dBaseSprite sprite)
		{
			try {
				// Skips the work unless the collection or sprite id differs from the last one
				// handled; the first call always passes because the last collection starts null.
				if( m_sprite.Collection != m_lastCollection || m_sprite.spriteId != m_lastSpriteId ) {
					m_lastCollection = m_sprite.Collection;
					m_lastSpriteId = m_sprite.spriteId;

					var def = m_sprite.GetCurrentSpriteDef();
					if(def == null) {
						return;
					}
					var boundMax = def.boundsData[1];
					var boundMin = def.boundsData[0];

					// Uses the smaller ratio so both axes fit; e.g. box (10,10) and boundMax (2,4)
					// gives min(5, 2.5) = 2.5.
					var size = Mathf.Min(m_size.x / boundMax.x, m_size.y / boundMax.y);
					// Detached while the scale is set, so any change event raised by it does not
					// re-enter Rescale.
					m_sprite.SpriteChanged -= Rescale;
					m_sprite.scale = new Vector3(size, size, 1f);
					m_sprite.SpriteChanged += Rescale;
					// Shifts by the scaled boundMin, e.g. boundMin (1,0.5) at 2.5 gives
					// (-2.5,-1.25).
					m_sprite.transform.localPosition = -boundMin * size;
				}
			} catch (Exception e) {
				// Errors are logged and not rethrown, so a bad sprite does not stop the change
				// event.
				Debug.LogError(e);
			}
		}

		private void OnDrawGizmos()
		{
			Gizmos.matrix = this.transform.localToWorldMatrix;
			Gizmos.color = Color.blue;
			Gizmos.DrawWireCube(Vector3.zero, new Vector3(m_size.x, m_size.y, 100f));
		}

		private void OnDestroy()
		{
			// The sprite may already be destroyed, so it is checked before unhooking.
			if( m_sprite ) {
				m_sprite.SpriteChanged -= Rescale;
			}
		}
	}

}
