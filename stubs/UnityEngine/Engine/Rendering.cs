// Stand-in for the Unity engine (rendering): renderers, MeshFilter, Material, Shader, Mesh, Graphics, GL and Gizmos; they keep what is set on them and draw nothing.
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Renderer : Component
	{
		// The renderers that hold their own copies (kept outside the fields, so that a clone makes its own copies again).
		private static readonly ConditionalWeakTable<Renderer, object> s_instanced = new ConditionalWeakTable<Renderer, object>();
		private Material[] m_shared = new Material[1];

		public bool enabled { get; set; } = true;
		/// <summary>
		/// Follows enabled alone in this stub, unlike Unity, where a renderer counts as visible
		/// only while some camera, the scene view included, shows it.
		/// </summary>
		public bool isVisible => enabled;

		// The world box around the mesh drawn (none: an empty box at the object's position).
		public Bounds bounds
		{
			get
			{
				Mesh m = this is SkinnedMeshRenderer s ? s.sharedMesh : GetComponent<MeshFilter>()?.sharedMesh;
				return m != null ? WorldBounds(transform, m.bounds) : new Bounds(transform.position, Vector3.zero);
			}
		}

		// The world box around a local box of t.
		internal static Bounds WorldBounds(Transform t, Bounds local)
		{
			Vector3 min = local.min, max = local.max;
			var b = new Bounds(t.TransformPoint(min), Vector3.zero);
			for (int i = 1; i < 8; i++)
				b.Encapsulate(t.TransformPoint(new Vector3((i & 1) != 0 ? max.x : min.x, (i & 2) != 0 ? max.y : min.y, (i & 4) != 0 ? max.z : min.z)));
			return b;
		}
		public string sortingLayerName { get; set; } = "Default";
		public int sortingOrder { get; set; }

		public Material sharedMaterial
		{
			get { return m_shared.Length > 0 ? m_shared[0] : null; }
			set { if (m_shared.Length == 0) m_shared = new Material[1]; m_shared[0] = value; s_instanced.Remove(this); }
		}

		public Material[] sharedMaterials
		{
			get { return (Material[])m_shared.Clone(); }
			set { m_shared = value != null ? (Material[])value.Clone() : new Material[0]; s_instanced.Remove(this); }
		}

		// As in the engine, reading material(s) gives this renderer its own copies of the shared ones; a slot the
		// scene left empty (the art is not here) gets a blank material.
		public Material material
		{
			get { Instance(); return sharedMaterial; }
			set { sharedMaterial = value; s_instanced.AddOrUpdate(this, null); }
		}

		public Material[] materials
		{
			get { Instance(); return sharedMaterials; }
			set { sharedMaterials = value; s_instanced.AddOrUpdate(this, null); }
		}

		private void Instance()
		{
			if (s_instanced.TryGetValue(this, out _)) return;
			for (int i = 0; i < m_shared.Length; i++)
				m_shared[i] = m_shared[i] != null ? new Material(m_shared[i]) : new Material((Shader)null);
			s_instanced.AddOrUpdate(this, null);
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SkinnedMeshRenderer : Renderer
	{
		private ImmutableDictionary<int, float> m_blendShapeWeights = ImmutableDictionary<int, float>.Empty;

		public Mesh sharedMesh { get; set; }
		public Transform[] bones { get; set; } = new Transform[0];
		public void SetBlendShapeWeight(int index, float value) { m_blendShapeWeights = m_blendShapeWeights.SetItem(index, value); }
	}

	// The legacy particle renderer.
	public class ParticleRenderer : Renderer
	{
	}

	public class MeshFilter : Component
	{
		private static readonly ConditionalWeakTable<MeshFilter, object> s_instanced = new ConditionalWeakTable<MeshFilter, object>();
		private Mesh m_mesh;

		public Mesh sharedMesh
		{
			get { return m_mesh; }
			set { m_mesh = value; s_instanced.Remove(this); }
		}

		// As in the engine, reading mesh gives this filter its own copy of the shared mesh.
		public Mesh mesh
		{
			get
			{
				if (!s_instanced.TryGetValue(this, out _))
				{
					m_mesh = m_mesh != null ? Mesh.Copy(m_mesh) : new Mesh();
					s_instanced.AddOrUpdate(this, null);
				}
				return m_mesh;
			}
			set { m_mesh = value; s_instanced.AddOrUpdate(this, null); }
		}
	}

	public class Shader : Object
	{
		private static readonly Dictionary<string, Shader> s_shaders = new Dictionary<string, Shader>();
		internal static readonly Dictionary<string, object> s_globals = new Dictionary<string, object>();
		private static readonly HashSet<string> s_keywords = new HashSet<string>();

		// Every shader the game names is there; each name gives one Shader object.
		public static Shader Find(string name)
		{
			if (name == null) return null;
			Shader s;
			if (!s_shaders.TryGetValue(name, out s))
				s_shaders[name] = s = new Shader { name = name };
			return s;
		}

		/// <summary>
		/// Always true in this stub, unlike Unity, where it is false for a shader that cannot run
		/// on the graphics hardware in use.
		/// </summary>
		public bool isSupported => true;
		public static int globalMaximumLOD { get; set; } = int.MaxValue;

		public static void SetGlobalFloat(string propertyName, float value) { s_globals[propertyName] = value; }
		public static void SetGlobalColor(string propertyName, Color value) { s_globals[propertyName] = value; }
		public static void SetGlobalVector(string propertyName, Vector4 value) { s_globals[propertyName] = value; }
		public static void EnableKeyword(string keyword) { s_keywords.Add(keyword); }
		public static void DisableKeyword(string keyword) { s_keywords.Remove(keyword); }
	}

	// A bag of the properties set on it; the engine's own names _Color and _MainTex stand behind color and mainTexture.
	// The bags are immutable and replaced on each change, so a copy (new Material(m), Instantiate) never shares changes.
	public class Material : Object
	{
		private ImmutableDictionary<string, object> m_props = ImmutableDictionary<string, object>.Empty;
		private ImmutableHashSet<string> m_keywords = ImmutableHashSet<string>.Empty;

		public Material(Shader shader)
		{
			this.shader = shader;
		}

		public Material(Material source)
		{
			shader = source.shader;
			name = source.name;
			renderQueue = source.renderQueue;
			m_props = source.m_props;
			m_keywords = source.m_keywords;
		}

		public Shader shader { get; set; }
		public int renderQueue { get; set; } = 2000;

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
		public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }

		private T Get<T>(string name, T fallback)
		{
			object v;
			return m_props.TryGetValue(name, out v) && v is T t ? t : fallback;
		}

		public void SetFloat(string name, float value) { m_props = m_props.SetItem(name, value); }
		public float GetFloat(string name) => Get(name, 0f);
		public void SetInt(string name, int value) { m_props = m_props.SetItem(name, (float)value); }
		public int GetInt(string name) => (int)Get(name, 0f);
		public void SetColor(string name, Color value) { m_props = m_props.SetItem(name, value); }
		public Color GetColor(string name) => Get(name, Color.white);
		public void SetVector(string name, Vector4 value) { m_props = m_props.SetItem(name, value); }
		public Vector4 GetVector(string name) => Get(name, Vector4.zero);
		public void SetTexture(string name, Texture value) { m_props = m_props.SetItem(name, value); }
		public Texture GetTexture(string name) => Get<Texture>(name, null);
		public void SetTextureOffset(string name, Vector2 value) { m_props = m_props.SetItem(name + "_ST.offset", value); }
		public Vector2 GetTextureOffset(string name) => Get(name + "_ST.offset", Vector2.zero);
		public void SetTextureScale(string name, Vector2 value) { m_props = m_props.SetItem(name + "_ST.scale", value); }
		public Vector2 GetTextureScale(string name) => Get(name + "_ST.scale", Vector2.one);
		public void EnableKeyword(string keyword) { m_keywords = m_keywords.Add(keyword); }
		public void DisableKeyword(string keyword) { m_keywords = m_keywords.Remove(keyword); }
	}

	public struct BoneWeight
	{
		public int boneIndex0, boneIndex1, boneIndex2, boneIndex3;
		public float weight0, weight1, weight2, weight3;
	}

	public struct CombineInstance
	{
		public Mesh mesh { get; set; }
		public int subMeshIndex { get; set; }
		public Matrix4x4 transform { get; set; }
	}

	// Arrays go in and out as copies, as in the engine, so a copied mesh (Instantiate) never shares changes.
	public class Mesh : Object
	{
		private Vector3[] m_vertices = new Vector3[0], m_normals = new Vector3[0];
		private Vector2[] m_uv = new Vector2[0], m_uv2 = new Vector2[0];
		private Color[] m_colors = new Color[0];
		private BoneWeight[] m_boneWeights = new BoneWeight[0];
		private Matrix4x4[] m_bindposes = new Matrix4x4[0];
		private int[][] m_subMeshes = { new int[0] };

		private static T[] Copy<T>(T[] a) => a != null ? (T[])a.Clone() : new T[0];

		public Vector3[] vertices { get { return Copy(m_vertices); } set { m_vertices = Copy(value); } }
		public Vector3[] normals { get { return Copy(m_normals); } set { m_normals = Copy(value); } }
		public Vector2[] uv { get { return Copy(m_uv); } set { m_uv = Copy(value); } }
		public Vector2[] uv2 { get { return Copy(m_uv2); } set { m_uv2 = Copy(value); } }
		public Color[] colors { get { return Copy(m_colors); } set { m_colors = Copy(value); } }
		public BoneWeight[] boneWeights { get { return Copy(m_boneWeights); } set { m_boneWeights = Copy(value); } }
		public Matrix4x4[] bindposes { get { return Copy(m_bindposes); } set { m_bindposes = Copy(value); } }
		public Bounds bounds { get; set; }
		// No blend shape data exists here.
		public int blendShapeCount => 0;

		public Color32[] colors32
		{
			get { return Array.ConvertAll(m_colors, c => (Color32)c); }
			set { m_colors = Array.ConvertAll(value, c => (Color)c); }
		}

		public int subMeshCount
		{
			get { return m_subMeshes.Length; }
			set
			{
				var s = new int[Math.Max(value, 0)][];
				for (int i = 0; i < s.Length; i++) s[i] = i < m_subMeshes.Length ? m_subMeshes[i] : new int[0];
				m_subMeshes = s;
			}
		}

		// All sub-meshes' triangles; setting it leaves a single sub-mesh.
		public int[] triangles
		{
			get
			{
				var all = new List<int>();
				foreach (var s in m_subMeshes) all.AddRange(s);
				return all.ToArray();
			}
			set { m_subMeshes = new[] { Copy(value) }; }
		}

		public void SetTriangles(int[] triangles, int submesh)
		{
			// An index past the last sub-mesh grows subMeshCount to fit, leaving empty sub-meshes
			// in between; Unity instead reports an error and sets nothing unless subMeshCount was
			// raised first.
			if (submesh >= m_subMeshes.Length) subMeshCount = submesh + 1;
			var s = (int[][])m_subMeshes.Clone();
			s[submesh] = Copy(triangles);
			m_subMeshes = s;
		}

		public void Clear()
		{
			m_vertices = new Vector3[0]; m_normals = new Vector3[0]; m_uv = new Vector2[0]; m_uv2 = new Vector2[0];
			m_colors = new Color[0]; m_boneWeights = new BoneWeight[0];
			m_subMeshes = new[] { new int[0] };
			bounds = new Bounds();
		}

		public void MarkDynamic() { }

		public void RecalculateBounds()
		{
			if (m_vertices.Length == 0) { bounds = new Bounds(); return; }
			var b = new Bounds(m_vertices[0], Vector3.zero);
			foreach (var v in m_vertices) b.Encapsulate(v);
			bounds = b;
		}

		// Each vertex normal is the normalized sum of the normals of the triangles around it.
		public void RecalculateNormals()
		{
			var n = new Vector3[m_vertices.Length];
			var t = triangles;
			for (int i = 0; i + 2 < t.Length; i += 3)
			{
				Vector3 a = m_vertices[t[i]], b = m_vertices[t[i + 1]], c = m_vertices[t[i + 2]];
				Vector3 f = Vector3.Cross(b - a, c - a);
				n[t[i]] += f; n[t[i + 1]] += f; n[t[i + 2]] += f;
			}
			for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
			m_normals = n;
		}

		// Appends the meshes' vertices and their attributes; bone indices move past the bind poses
		// of the meshes before them. useMatrices applies each instance's transform to its points.
		public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes, bool useMatrices)
		{
			var verts = new List<Vector3>(); var norms = new List<Vector3>();
			var uvs = new List<Vector2>(); var uvs2 = new List<Vector2>(); var cols = new List<Color>();
			var weights = new List<BoneWeight>(); var poses = new List<Matrix4x4>();
			var subs = new List<int[]>();
			foreach (var ci in combine)
			{
				Mesh m = ci.mesh;
				if (m == null) continue;
				int baseVertex = verts.Count, baseBone = poses.Count;
				foreach (var v in m.m_vertices) verts.Add(useMatrices ? ci.transform.MultiplyPoint3x4(v) : v);
				foreach (var v in m.m_normals) norms.Add(useMatrices ? ci.transform.MultiplyVector(v).normalized : v);
				uvs.AddRange(m.m_uv); uvs2.AddRange(m.m_uv2); cols.AddRange(m.m_colors);
				foreach (var w in m.m_boneWeights)
				{
					var s = w;
					s.boneIndex0 += baseBone; s.boneIndex1 += baseBone; s.boneIndex2 += baseBone; s.boneIndex3 += baseBone;
					weights.Add(s);
				}
				poses.AddRange(m.m_bindposes);
				int[] tris = m.m_subMeshes[Math.Min(ci.subMeshIndex, m.m_subMeshes.Length - 1)];
				subs.Add(Array.ConvertAll(tris, i => i + baseVertex));
			}
			Clear();
			m_vertices = verts.ToArray(); m_normals = norms.ToArray(); m_uv = uvs.ToArray(); m_uv2 = uvs2.ToArray();
			m_colors = cols.ToArray(); m_boneWeights = weights.ToArray(); m_bindposes = poses.ToArray();
			if (mergeSubMeshes)
			{
				var all = new List<int>();
				foreach (var s in subs) all.AddRange(s);
				m_subMeshes = new[] { all.ToArray() };
			}
			else
			{
				m_subMeshes = subs.Count > 0 ? subs.ToArray() : new[] { new int[0] };
			}
			RecalculateBounds();
		}

		// Arrays are only ever replaced, never changed in place, so the copy may share them.
		internal static Mesh Copy(Mesh m)
		{
			return new Mesh
			{
				name = m.name, m_vertices = m.m_vertices, m_normals = m.m_normals, m_uv = m.m_uv, m_uv2 = m.m_uv2,
				m_colors = m.m_colors, m_boneWeights = m.m_boneWeights, m_bindposes = m.m_bindposes,
				m_subMeshes = m.m_subMeshes, bounds = m.bounds,
			};
		}
	}

	public static class Graphics
	{
		public static void DrawTexture(Rect screenRect, Texture texture, Rect sourceRect, int leftBorder, int rightBorder, int topBorder, int bottomBorder, Material mat = null) { }
	}

	public static class GL
	{
		private static readonly Stack<Matrix4x4> s_stack = new Stack<Matrix4x4>();
		private static Matrix4x4 s_projection = Matrix4x4.identity;

		public static void PushMatrix() { s_stack.Push(s_projection); }
		public static void PopMatrix() { if (s_stack.Count > 0) s_projection = s_stack.Pop(); }
		public static void LoadProjectionMatrix(Matrix4x4 mat) { s_projection = mat; }
	}

	public static class Gizmos
	{
		public static Color color { get; set; } = Color.white;
		public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawCube(Vector3 center, Vector3 size) { }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
		public static void DrawSphere(Vector3 center, float radius) { }
	}
}
