/*
 * A serializable holder for a mesh's vertex, UV, triangle, normal, colour, second UV, bone weight
 * and bind pose arrays. It can be filled from a Mesh and written back into one, so geometry can be
 * stored as plain serialized data.
 */
using System.Linq;
using UnityEngine;

namespace President
{

	[System.Serializable]
	public class VirtualMesh
	{
		[SerializeField] protected Vector3[] m_vertices;
		[SerializeField] protected Vector2[] m_uv;
		[SerializeField] protected int[] m_triangles;
		[SerializeField] protected Vector3[] m_normals;
		[SerializeField] protected Color[] m_colorBuffer;
		[SerializeField] protected Vector2[] m_uv2;
		[SerializeField] protected BoneWeight[] m_boneWeights;
		[SerializeField] protected Matrix4x4[] m_bindposes;

		public Vector3[] vertices { get { return m_vertices; } }
		public Vector2[] uv { get { return m_uv; } }
		public int[] triangles { get { return m_triangles; } }
		public Vector3[] normals { get { return m_normals; } }
		public Color[] colorBuffer { get { return m_colorBuffer; } }
		public Vector2[] uv2 { get { return m_uv2; } }
		public BoneWeight[] boneWeights { get { return m_boneWeights; } }
		public Matrix4x4[] bindposes { get { return m_bindposes; } }


		public VirtualMesh() { }

		public VirtualMesh(Mesh mesh)
		{
			// The constructor keeps whatever arrays the Mesh properties return.
			m_vertices = mesh.vertices;
			m_colorBuffer = mesh.colors;
			m_uv = mesh.uv;
			m_uv2 = mesh.uv2;
			m_normals = mesh.normals;
			m_boneWeights = mesh.boneWeights;
			m_bindposes = mesh.bindposes;
			m_triangles = mesh.triangles;
		}

		/// <summary>
		/// Writes back only vertices, uv, colours, uv2 and triangles; normals, bone weights and
		/// bind poses are not written.
		/// </summary>
		public void CopyTo(Mesh mesh)
		{
			// Clearing first and setting vertices before triangles keeps the triangle indices
			// checked against the new vertex count.
			mesh.Clear();
			mesh.vertices = m_vertices;
			mesh.uv = m_uv;
			mesh.colors = m_colorBuffer;
			mesh.uv2 = m_uv2;
			mesh.triangles = m_triangles;
		}

		/// <summary>
		/// Replaces the colour and uv2 buffers with one white colour and one zero UV per vertex, so
		/// their lengths match the vertex count. m_vertices must already be set.
		/// </summary>
		public void Prewarm()
		{
			m_colorBuffer = m_vertices.Select(x => Color.white).ToArray();
			m_uv2 = m_vertices.Select(x => new Vector2(0f, 0f)).ToArray();
		}

	}

}
