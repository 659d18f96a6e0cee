/*
 * Draws one piece of a divided building mesh, either as its own GameObject with a MeshRenderer or
 * as an instance in the layered batcher. Create picks the batched form only when
 * SpriteController.UseBatcher and batched are both true. Initialize stores parent, mesh, material
 * and slab, then calls OnInitialized, where each subclass builds its rendering. When a slab is
 * set, its material replaces the asset's, and UVs are mapped from the mesh's uvRectInSprite into
 * the slab rect. SetActive, SetColor and Discard are forwarded to the renderer or to the batch
 * instance.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using President.Assets;
using President.Batchings;
using President.Models;
using President.SpritePacker;

namespace President.Grid
{

	public abstract class SpriteSegment
	{
		public static SpriteSegment Create(Transform parent, DevidedMesh mesh, BuildingMaterialAsset material, Slab slab, bool batched)
		{
			if (SpriteController.UseBatcher)
			{
				if (batched)
				{
					var bundle = new BatchedSpriteSegment();
					return bundle.Initialize (parent, mesh, material, slab);
				}
			}

			var non = new NonBatchedSpriteSegment ();
			return non.Initialize (parent, mesh, material, slab);
		}
		
		/// <summary>
		/// Reuses the stored fields, so it only gives a usable segment after this one has been
		/// initialized.
		/// </summary>
		public NonBatchedSpriteSegment CreateNonBatched()
		{
			var s = new NonBatchedSpriteSegment ();
			s.Initialize(this.m_parent,this.m_mesh,this.m_material,this.m_slab);
			return s;
		}

		protected SpriteSegment() {}
		
		protected BuildingMaterialAsset m_material;
		protected Slab m_slab;
		protected DevidedMesh m_mesh;
		protected Transform m_parent;
		
		public SpriteSegment Initialize(Transform parent, DevidedMesh mesh, BuildingMaterialAsset material, Slab slab)
		{
			m_parent = parent;
			m_mesh = mesh;
			m_material = material;
			m_slab = slab;
		
			this.OnInitialized();

			return this;
		}
		
		protected bool isSlabbed 
		{ 
			get 
			{ 
				return m_slab != null;
			}
		}
		/// <summary>
		/// A slab's material takes precedence over the building material asset.
		/// </summary>
		protected Material material
		{ 
			get
			{
				if(isSlabbed)
				{
					return m_slab.material;
				}
				return m_material.material;
			}
		}
		
		public virtual void SetDirty() 
		{
		}
		public virtual void Replace() 
		{
		}
		protected virtual void OnInitialized()
		{
		}
		public abstract void SetColor(Color color ,ColorEffect effect);
		
		protected bool m_active = true;
		
		/// <summary>
		/// The flag is stored first, so the OnActive and OnDeactive hooks already see the new
		/// state.
		/// </summary>
		public void SetActive(bool flag)
		{
			m_active = flag;
			if(flag)
			{
				OnActive();
			}
			else
			{
				OnDeactive();
			}
		}
		
		protected virtual void OnActive()
		{
		}
		
		protected virtual void OnDeactive()
		{
		}
		
		public float GetZOffset()
		{
			return m_mesh.zOffset;
		}
		public virtual void Discard() 
		{
		}
	}
	
	public class NonBatchedSpriteSegment : SpriteSegment
	{
		public GameObject gameObject;
		public MeshRenderer renderer;
		public MeshFilter filter;
		
		public NonBatchedSpriteSegment() {}
		protected override void OnInitialized()
		{
			// A repeated Initialize reuses the existing object and only re-applies transform,
			// material and mesh data.
			if(!gameObject)
			{
				gameObject = new GameObject("_sprite");
				renderer = gameObject.AddComponent<MeshRenderer>();
				filter = gameObject.AddComponent<MeshFilter>();
				
				// Marks the mesh dynamic because SetColor keeps rewriting its colors and UV2.
				filter.mesh.MarkDynamic();
			}
			
			gameObject.transform.parent = m_parent;
			// The z offset places this segment in depth relative to the other segments under the
			// same parent.
			gameObject.transform.localPosition = Vector3.forward * m_mesh.zOffset;
			gameObject.transform.localRotation = Quaternion.identity;
			gameObject.transform.localScale = Vector3.one;
			gameObject.SetLayer(m_parent.gameObject.layer);
			
			renderer.sharedMaterial = this.material;
			
			m_mesh.CopyTo(filter.sharedMesh);
			
			if(isSlabbed)
			{
				// Each UV is taken out of the sprite rect (Normalize) and placed into the slab
				// rect (Denormalize).
				filter.sharedMesh.uv = m_mesh.uv.Select(x=> m_slab.rect.Denormalize(m_mesh.uvRectInSprite.Normalize(x))).ToArray();
			}
			
		}
		
		protected override void OnActive()
		{
			renderer.enabled = true;
		}
		
		protected override void OnDeactive()
		{
			renderer.enabled = false;
		}
		
		public override void SetColor(Color color ,ColorEffect effect)
		{
			// Fills the mesh's own color buffer in place and then assigns it, so the buffer's
			// contents change as well.
			var c = m_mesh.colorBuffer;
			
			for(var i = 0; i < c.Length; i++)
			{
				c[i] = color;
			}
			
			filter.sharedMesh.colors = c;
			
			var uv2 = m_mesh.uv2;
			for(var i = 0; i < uv2.Length; i++)
			{
				uv2[i] = new Vector2(effect.whiteAdd,effect.gray);
			}
			
			filter.sharedMesh.uv2 = uv2;
		}

		public override void Discard()
		{
			if (filter)
			{
				// The mesh is destroyed separately because destroying a GameObject does not
				// destroy the mesh it uses.
				GameObject.Destroy (filter.sharedMesh);
			}
			GameObject.Destroy (gameObject);
		}
	}
	
	public class BatchedSpriteSegment : SpriteSegment
	{
		public BatchedSpriteSegment() {}
		
		DevidedBatchingInstance m_instance;
		Vector2[] m_convertedUV;
		
		public override void SetColor(Color color ,ColorEffect effect)
		{
			// Each setter requests its own batcher update.
			m_instance.color = color;
			m_instance.addColor = effect.whiteAdd;
			m_instance.gray = effect.gray;
		}
		
		public override void Discard()
		{
			m_instance.Remove();
			// Once cleared, any later SetColor, SetDirty or SetActive call on this segment throws.
			m_instance = null;
		}
		
		public override void SetDirty()
		{
			this.m_instance.SetDirty();
		}

		public override void Replace ()
		{
			this.m_instance.Replace();
		}
		
		protected override void OnInitialized()
		{
			if(isSlabbed)
			{
				// The UVs are converted once, here, so a later change to the slab rect is not
				// picked up without re-initializing.
				var originalUV = m_mesh.uv;
				m_convertedUV = new  Vector2[originalUV.Length];
				for(int i = 0; i < m_convertedUV.Length; i++)
				{
					m_convertedUV[i] = m_slab.rect.Denormalize(m_mesh.uvRectInSprite.Normalize(originalUV[i]));
				}
			}
			else
			{
				// Without a slab, the mesh's UV array is shared rather than copied.
				m_convertedUV = m_mesh.uv;
			}
			var batcher = SingletonBehaviour<LayeredBatchingManager>.Instance;
			
			// This is the same z shift that the non-batched path applies through localPosition.
			var matrix =Matrix4x4.TRS(Vector3.forward * m_mesh.zOffset,Quaternion.identity,Vector3.one);
			m_instance = new DevidedBatchingInstance(m_convertedUV,m_mesh,matrix,m_parent,material);
			batcher.Add(m_instance);
		}
		
		protected override void OnActive()
		{
			m_instance.visible = true;
			// The visible setter has already requested an update, so this call repeats that
			// request.
			this.SetDirty();
		}
		
		protected override void OnDeactive()
		{
			m_instance.visible = false;
			this.SetDirty();
		}
	}
}
