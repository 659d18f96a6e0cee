/*
 * Shows the building for the BuildingDef at the target path. Refresh replaces any previous display
 * building with one from GridFacade and runs Process on it. Process waits for the sprite's
 * collider, then fits and centres the building inside m_size under this object on the GameUI layer
 * and plays its drop animation. After half a second it adds a three-second smoke effect and
 * restarts m_playAnimation.
 */
using System.Collections;
using UnityEngine;
using President.Grid;
using President.Models.Defs;
using System.Collections.Generic;

namespace President.Binders
{
	public class GachaItemBinder : Binder {

		[SerializeField]
		protected string 		m_targetPath;
		[SerializeField]
		protected GameObject 	m_smoke;
		[SerializeField]
		protected Animation		m_playAnimation;
		[SerializeField]
		protected Vector2		m_size = new Vector2(10, 10);

		private BuildingDef		m_def;
		private Building			m_temp;

		public override IEnumerable<string> GetTargets () {
			yield return m_targetPath;
		}

		public override void Refresh () {
			BuildingDef	def		= GetValue<BuildingDef>(m_targetPath);
			// Once a def is shown, a null value or the same id keeps the current building; with
			// none shown, a null value only hides the animation.
			if (m_def != null) {
				if (def == null || def.id == m_def.id) {
					return;
				}
			}

			m_playAnimation.gameObject.SetActive(false);
			if (m_temp) {
				Destroy(m_temp.gameObject);
			}
			m_def	= def;
			if (def == null)	return;

			m_temp	= GridFacade.Instance.CreateBuildingForDisplay(def);
			m_temp.StartCoroutine(Process());
		}

		public IEnumerator Process () {
			while (m_temp.sprite.Collider == null) yield return 0;
			MeshCollider	mesh	= m_temp.sprite.Collider;

			mesh.sharedMesh.RecalculateBounds();
			Bounds	bounds	= mesh.sharedMesh.bounds;

			// Uses the smaller ratio so the whole building fits: bounds of 20x5 in a 10x10 box
			// give min(2, 0.5) = 0.5.
			float		sizeY	= m_size.y / bounds.size.y;
			float		sizeX	= m_size.x / bounds.size.x;
			float		scale	= Mathf.Min(sizeY, sizeX);
			
			m_temp.transform.parent	= transform;
			m_temp.transform.localScale	= new Vector3(scale, scale, 1);
			m_temp.transform.localPosition	 = new Vector3(-bounds.center.x * scale, -bounds.center.y * scale, 0);
			m_temp.gameObject.SetLayer(LayerManager.GameUI, true);

			m_temp.animationPlayer.PlayDropOnStoreAnimation();

			yield return new WaitForSeconds(0.5f);

			GameObject	smoke	= Instantiate(m_smoke) as GameObject;
			smoke.transform.parent	= transform;
			smoke.transform.localPosition	= new Vector3(0, -m_size.y / 2,100);
			smoke.transform.localScale		= Vector3.one;
			Destroy(smoke, 3);

			m_playAnimation.gameObject.SetActive(true);
			m_playAnimation[m_playAnimation.clip.name].time = 0;
			m_playAnimation.Play();
		}

		protected void OnDrawGizmos () {
			Gizmos.matrix	= transform.localToWorldMatrix;
			Gizmos.DrawWireCube(Vector3.zero, m_size);
		}
	}
}
