/*
 * Wraps one divided mesh as an instance inside a shared batcher. The batcher reads its vertex and
 * triangle counts, then has it write positions, UVs, a per-vertex effect pair in UV2 and a color
 * into shared buffers at a given offset. Each setter below stores its value and calls
 * RequestUpdate so the batcher rebuilds. The layer key pairs the mesh's world matrix with its
 * material.
 */
using System;
using UnityEngine;

namespace President.Batchings
{
	public class DevidedBatchingInstance : BatchingInstance,ILayeredBatchingInstance
	{
		private VirtualMesh m_mesh;
		private Matrix4x4 m_offsetMatrix;
		private Transform m_parentMatrix;
		
		private Vector2[] m_convertedUV;
		
		private bool m_visible = true;
		
		private Material m_material;
		
		private Color m_color = Color.white;
		public DevidedBatchingInstance(Vector2[] convertedUV,VirtualMesh mesh, Matrix4x4 matrix, Transform parent, Material material)
		{
			m_convertedUV = convertedUV;
			m_mesh=mesh;
			m_offsetMatrix=matrix;
			m_parentMatrix=parent;
			m_material=material;
		}
		
		public bool visible
		{
			get { return m_visible; }
			set
			{
				m_visible = value;
				this.batcher.RequestUpdate(this);
			}
		}
		
		public Color color
		{
			get { return m_color; }
			set
			{
				m_color = value;
				this.batcher.RequestUpdate(this);
			}
		}
		
		private float m_addColor;
		public float addColor
		{
			get { return m_addColor; }
			set
			{
				m_addColor = value;
				this.batcher.RequestUpdate(this);
			}
		}
		
		private float m_gray;
		public float gray
		{
			get { return m_gray; }
			set
			{
				m_gray = value;
				this.batcher.RequestUpdate(this);
			}
	}
		
		public override int GetVerticesCount()
		{
			return this.m_mesh.vertices.Length;
		}
		public override int GetTrianglesCount()
		{
			return this.m_mesh.triangles.Length;
		}
		
		public override void ApplyVertices(Matrix4x4 worldToBatcherLocal, int offset, Vector3[] buffer)
		{
			// Matrices apply right to left: the offset matrix first, then the parent's
			// local-to-world, then the result goes into batcher-local space.
			var matrix = worldToBatcherLocal * m_parentMatrix.localToWorldMatrix * m_offsetMatrix ;
			if(m_visible){
				for( var i = 0; i < m_mesh.vertices.Length; i++ ) {
					buffer[i + offset] = matrix.MultiplyPoint( m_mesh.vertices[i] );
				}
			}else{
				for( var i = 0; i < m_mesh.vertices.Length; i++ ) {
					buffer[i + offset] = Vector3.zero;
				}
			}
		}
		
		public override void ApplyUV(int offset, Vector2[] buffer)
		{
			// Copies GetVerticesCount() entries, so the converted UV array must be at least as
			// long as the mesh's vertex array.
			Array.Copy(m_convertedUV, 0, buffer, offset, this.GetVerticesCount());
		}
		
		public override void ApplyUV2(int offset, Vector2[] buffer)
		{
			for(var i = 0; i < this.m_mesh.vertices.Length; ++i)
			{
				// UV2 carries the effect values, with x holding addColor and y holding gray,
				// identical for every vertex.
				buffer[i + offset] = new Vector2(m_addColor,m_gray);
			}
		}
		public override void ApplyColor(int offset, Color[] buffer)
		{
			for(var i = 0; i < this.m_mesh.vertices.Length; ++i)
			{
				buffer[i + offset] = color;
			}
		}
		
		
		public void SetDirty()
		{
			this.batcher.RequestUpdate(this);
		}
		
		public override int[] GetTriangles()
		{
			return m_mesh.triangles;
		}
		
		public LayerKey GetLayerKey()
		{
			// Built from the same world matrix as ApplyVertices, but without the batcher-space
			// factor.
			return new LayerKey(m_parentMatrix.localToWorldMatrix * m_offsetMatrix,m_material);
		}
	}
}
