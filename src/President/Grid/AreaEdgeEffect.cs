/*
 * Animated edge effect for a grid area. It has a scrolling two-layer mesh and a sprite that is
 * placed according to rotation and a reverse flag. Awake gives the base renderer a mesh copy whose
 * uv2 is zeroed. The copy is cached in a static map keyed by the original shared mesh, so later
 * instances reuse the same copy. Awake also gathers the other renderers' materials so SetColor can
 * tint them. Update scrolls both renderers' shared materials each frame. SetReverse reapplies the
 * last rotation.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

namespace President.Grid
{
	public class AreaEdgeEffect : GridEffect
	{
		[SerializeField]
		GameObject m_sprite;
		[SerializeField]
		MeshRenderer m_baseRenderer;
		[SerializeField]
		MeshRenderer m_addRenderer;
		[SerializeField]
		Material m_baseCoverMaterial;
		[SerializeField]
		Material m_GraffitiMaterial;
		[SerializeField]
		bool m_reversedMesh;

		/// <summary>
		/// Added after the per-rotation position. For example, X_PLUS ends at (25, 33, 5).
		/// </summary>
		private static readonly Vector3 offset = new Vector3(0f, 8f, 0f);
		/// <summary>
		/// Static, so it is shared by every AreaEdgeEffect. Keys are the prefab's original meshes,
		/// and values are the prepared copies.
		/// </summary>
		private static Dictionary<Mesh, Mesh> s_sharedMeshes = new Dictionary<Mesh, Mesh>();
		/// <summary>
		/// Holds the shared materials of all child renderers except the base renderer, with each
		/// material stored once.
		/// </summary>
		List<Material> childSharedMaterials = new List<Material>();
		bool isReverse = false;
		GridEffect.Rotation rotationType;

		Vector2 scrollSpeed = new Vector2(0, -0.5f);
		Vector2 scrollOffset = Vector2.zero;

		public bool IsReverse {
			set { isReverse = value; }
			get { return isReverse; }
		}

		// Use this for initialization
		void Awake()
		{
			var mf = m_baseRenderer.GetComponent<MeshFilter>();
			var sharedMesh = mf.sharedMesh;

			// A mesh that was already prepared is reused here rather than copied again.
			if (s_sharedMeshes.ContainsKey(sharedMesh)) {
				mf.sharedMesh = s_sharedMeshes [sharedMesh];
			}
			else {
				// Reading mf.mesh makes a per-renderer copy of the shared mesh. That copy gets one
				// zero uv2 per vertex and is cached for later instances.
				var mesh = mf.mesh;
				mesh.uv2 = mesh.vertices.Select(x => new Vector2(0, 0)).ToArray();
				s_sharedMeshes [sharedMesh] = mesh;
			}

			var renderers = base.gameObject.GetComponentsInChildren<Renderer>();
			foreach(var r in renderers)
			{
				if(r == m_baseRenderer)
					continue;

				foreach(var m in r.sharedMaterials) {
					if(!childSharedMaterials.Contains(m))
						childSharedMaterials.Add(m);
				}
			}
		}

		public override void SetColor(Color col)
		{
			// This edits shared materials, so every renderer using them changes colour too.
			m_baseRenderer.sharedMaterial.SetColor("_Color", col);
			childSharedMaterials.ForEach(m => m.color = col);
		}

		public void SetTexScroll(Vector2 speed, Vector2 offset)
		{
			this.scrollSpeed = speed;
			this.scrollOffset = offset;
		}

		public void SetCover(bool hasGraffiti)
		{
			var renderers = base.GetComponentsInChildren<Renderer>();
			foreach(var r in renderers)
			{
				// StartsWith still matches after r.material gives the renderer its own material
				// instance.
				if(r.material.name.StartsWith("CB_bl_StillCover"))
				{
					r.material = hasGraffiti ? m_GraffitiMaterial : m_baseCoverMaterial;
				}
			}
		}

		public void Manage(AreaEdgeEffect other)
		{
			// The other effect is made to share this effect's material instances. Colour and
			// scrolling set on either effect then show on both.
			other.SetMaterials(m_baseRenderer.material, m_addRenderer.material);
		}

		public void SetMaterials(Material baseMat, Material addMat)
		{
			m_baseRenderer.sharedMaterial = baseMat;
			m_addRenderer.sharedMaterial = addMat;
		}

		protected override void SetRotation (GridEffect.Rotation rot)
		{
			this.rotationType = rot;
			// For X rotations, the sprite is turned 180 degrees unless reversed. For Y rotations,
			// it is turned only when reversed.
			if(rot == GridEffect.Rotation.X_PLUS || rot == GridEffect.Rotation.X_MINUS)
			{
				if(!isReverse) {
					m_sprite.transform.localRotation = Quaternion.AngleAxis(180f, Vector3.up);
				}
				else {
					m_sprite.transform.localRotation = Quaternion.identity;
				}
			}
			else {
				if(!isReverse) {
					m_sprite.transform.localRotation = Quaternion.identity;
				}
				else {
					m_sprite.transform.localRotation = Quaternion.AngleAxis(180f, Vector3.up);
				}
			}

			// Mathf.Abs makes the sign of y depend only on isReverse, so calling this repeatedly
			// does not flip the sprite back and forth.
			if(isReverse) {
				m_sprite.transform.localScale = new Vector3(m_sprite.transform.localScale.x, -Mathf.Abs(m_sprite.transform.localScale.y), m_sprite.transform.localScale.z);
			}
			else {
				m_sprite.transform.localScale = new Vector3(m_sprite.transform.localScale.x, Mathf.Abs(m_sprite.transform.localScale.y), m_sprite.transform.localScale.z);
			}

			switch(rot)
			{
				case GridEffect.Rotation.X_PLUS:
					m_sprite.transform.localPosition = new Vector3(25f, 25f, 5f);
					break;
				case GridEffect.Rotation.Y_PLUS:
					m_sprite.transform.localPosition = new Vector3(25f, 0f, -50f);
					break;
				case GridEffect.Rotation.X_MINUS:
					m_sprite.transform.localPosition = new Vector3(-25f, 0f, -50f);
					break;
				case GridEffect.Rotation.Y_MINUS:
					m_sprite.transform.localPosition = new Vector3(-25f, 25f, 5f);
					break;
			}
			m_sprite.transform.localPosition += offset;
		}

		void Update()
		{
			// For example, the default speed (0, -0.5) with a zero offset gives (0, -2) at 4
			// seconds.
			var offset = (scrollSpeed * Time.time) + scrollOffset;
			m_baseRenderer.sharedMaterial.mainTextureOffset = offset;
			m_addRenderer.sharedMaterial.mainTextureOffset = offset;
		}

		public override void SetReverse(bool isReverse)
		{
			this.isReverse = isReverse;
			// Reapplies the stored rotation. Before any SetRotation call, this is the enum's
			// default value.
			this.SetRotation(rotationType);
		}
	}
}
