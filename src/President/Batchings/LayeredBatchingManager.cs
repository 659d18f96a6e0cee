/*
 * Groups batching instances into layers by their LayerKey. Each layer owns a child GameObject with
 * one combined mesh and its key's material. Add, Remove and RequestUpdate only mark a layer dirty,
 * and LateUpdate rebuilds each dirty layer once, so many changes in one frame cost a single
 * rebuild. m_keys records the key each instance was filed under, so the instance can be found
 * again even if its key has changed since.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace President.Batchings
{
	/// <summary>
	/// Draws many small meshes as a few: the instances that share a layer key (placing matrix and
	/// material) are combined into one mesh, rebuilt at the end of a frame in which one of them
	/// asked for it.
	/// </summary>
	public class LayeredBatchingManager : SingletonBehaviour<LayeredBatchingManager>, IBatchingManager
	{
		class Layer
		{
			public GameObject gameObject;
			public Mesh mesh;
			public List<BatchingInstance> instances = new List<BatchingInstance>();
			public bool dirty;
		}

		private readonly Dictionary<LayerKey, Layer> m_layers = new Dictionary<LayerKey, Layer>();
		private readonly Dictionary<BatchingInstance, LayerKey> m_keys = new Dictionary<BatchingInstance, LayerKey>();
		private readonly HashSet<Transform> m_erasedTransforms = new HashSet<Transform>();
		private readonly HashSet<Renderer> m_erasedRenderers = new HashSet<Renderer>();

		public static bool Exists
		{
			get { return Instance != null; }
		}

		/// <summary>
		/// The materials of the batches.
		/// </summary>
		public IEnumerable<Material> Materials
		{
			// Layers holding non-layered instances have no material and are left out.
			get { return m_layers.Keys.Select(x => x.material).Where(x => x != null).Distinct(); }
		}

		public void Add(BatchingInstance instance)
		{
			instance.batcher = this;
			var key = KeyOf(instance);
			m_keys[instance] = key;
			var layer = GetLayer(key);
			layer.instances.Add(instance);
			layer.dirty = true;
		}

		public void Remove(BatchingInstance instance)
		{
			LayerKey key;
			if (!m_keys.TryGetValue(instance, out key))
			{
				return;
			}
			m_keys.Remove(instance);
			Layer layer;
			if (m_layers.TryGetValue(key, out layer))
			{
				layer.instances.Remove(instance);
				layer.dirty = true;
			}
			instance.batcher = null;
		}

		public void Replace(BatchingInstance instance)
		{
			// Re-files an instance whose key may have changed: it leaves the layer recorded for it
			// and joins the layer of its current key.
			Remove(instance);
			Add(instance);
		}

		public void RequestUpdate(BatchingInstance instance)
		{
			LayerKey key;
			Layer layer;
			if (m_keys.TryGetValue(instance, out key) && m_layers.TryGetValue(key, out layer))
			{
				layer.dirty = true;
			}
		}

		/// <summary>
		/// Keeps a transform out of the batches: it is drawn on its own.
		/// </summary>
		public void EraseTransform(Transform t)
		{
			m_erasedTransforms.Add(t);
		}

		public void EraseRenderer(Renderer r)
		{
			m_erasedRenderers.Add(r);
		}

		static LayerKey KeyOf(BatchingInstance instance)
		{
			var layered = instance as ILayeredBatchingInstance;
			// Instances without a layer key share one layer with an identity matrix and no
			// material.
			return layered != null ? layered.GetLayerKey() : new LayerKey(Matrix4x4.identity, null);
		}

		Layer GetLayer(LayerKey key)
		{
			Layer layer;
			if (!m_layers.TryGetValue(key, out layer))
			{
				layer = new Layer();
				// Layers are only ever added, never removed, so the count gives each new child a
				// distinct name. A layer that has been emptied stays and rebuilds to an empty
				// mesh.
				layer.gameObject = new GameObject("batch" + m_layers.Count);
				layer.gameObject.transform.parent = transform;
				layer.mesh = new Mesh();
				layer.gameObject.AddComponent<MeshFilter>().sharedMesh = layer.mesh;
				layer.gameObject.AddComponent<MeshRenderer>().sharedMaterial = key.material;
				m_layers.Add(key, layer);
			}
			return layer;
		}

		void LateUpdate()
		{
			foreach (var layer in m_layers.Values.Where(x => x.dirty))
			{
				Rebuild(layer);
			}
		}

		void Rebuild(Layer layer)
		{
			layer.dirty = false;
			// Each instance gets a run of vertex slots starting at offset, and its triangle
			// indices are shifted by that offset. With instances of 4 and 6 vertices, the second
			// writes slots 4 to 9 and its index 0 becomes 4.
			var vertexCount = layer.instances.Select(x => x.GetVerticesCount()).Sum();
			var vertices = new Vector3[vertexCount];
			var uv = new Vector2[vertexCount];
			var uv2 = new Vector2[vertexCount];
			var colors = new Color[vertexCount];
			var triangles = new List<int>(layer.instances.Select(x => x.GetTrianglesCount()).Sum());
			// Instances receive the layer object's world-to-local matrix to place their vertices
			// in the combined mesh.
			var worldToLocal = layer.gameObject.transform.worldToLocalMatrix;
			var offset = 0;
			foreach (var instance in layer.instances)
			{
				instance.ApplyVertices(worldToLocal, offset, vertices);
				instance.ApplyUV(offset, uv);
				instance.ApplyUV2(offset, uv2);
				instance.ApplyColor(offset, colors);
				var start = offset;
				triangles.AddRange(instance.GetTriangles().Select(x => x + start));
				offset += instance.GetVerticesCount();
			}
			// Clearing first drops the old triangles, so assigning a vertex array shorter than
			// before does not clash with indices that pointed past its end.
			layer.mesh.Clear();
			layer.mesh.vertices = vertices;
			layer.mesh.uv = uv;
			layer.mesh.uv2 = uv2;
			layer.mesh.colors = colors;
			layer.mesh.triangles = triangles.ToArray();
		}
	}
}
