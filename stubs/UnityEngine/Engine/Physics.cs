// Stand-in for the Unity engine (physics): colliders and Physics ray casts, computed against each collider's world bounds
// (a mesh collider's ray, against its triangles).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		internal static readonly List<Collider> s_all = new List<Collider>();

		public Collider() { s_all.Add(this); }

		public bool enabled { get; set; } = true;

		// The world box around the collider's local box.
		public virtual Bounds bounds => WorldBounds(new Bounds(Vector3.zero, Vector3.zero));

		protected Bounds WorldBounds(Bounds local) => Renderer.WorldBounds(transform, local);
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
		public override Bounds bounds => WorldBounds(new Bounds(center, size));
	}

	public class SphereCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
		/// <summary>
		/// Rays test this collider as a box with side 2 × radius, so they can hit near its corners,
		/// outside the sphere, where Unity's sphere test would miss.
		/// </summary>
		public override Bounds bounds => WorldBounds(new Bounds(center, Vector3.one * (radius * 2f)));
	}

	public class MeshCollider : Collider
	{
		public Mesh sharedMesh { get; set; }
		public override Bounds bounds => sharedMesh != null ? WorldBounds(sharedMesh.bounds) : base.bounds;

		// The nearest of the mesh's triangles, in world space, that the ray meets (Moller-Trumbore).
		internal bool IntersectRay(Ray ray, out float distance)
		{
			distance = float.PositiveInfinity;
			Vector3[] v = sharedMesh.vertices;
			for (int i = 0; i < v.Length; i++) v[i] = transform.TransformPoint(v[i]);
			int[] t = sharedMesh.triangles;
			for (int i = 0; i + 2 < t.Length; i += 3)
			{
				Vector3 e1 = v[t[i + 1]] - v[t[i]], e2 = v[t[i + 2]] - v[t[i]];
				Vector3 p = Vector3.Cross(ray.direction, e2);
				float det = Vector3.Dot(e1, p);
				// Only the size of det is checked, so triangles are met from either side, unlike
				// Unity's mesh raycasts, which by default skip triangles seen from behind.
				if (Mathf.Abs(det) < 1e-8f) continue;
				Vector3 s = ray.origin - v[t[i]];
				float u = Vector3.Dot(s, p) / det;
				Vector3 q = Vector3.Cross(s, e1);
				float w = Vector3.Dot(ray.direction, q) / det;
				float d = Vector3.Dot(e2, q) / det;
				if (u >= 0f && w >= 0f && u + w <= 1f && d >= 0f && d < distance) distance = d;
			}
			return distance < float.PositiveInfinity;
		}
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public float distance { get; internal set; }
		public Vector3 point { get; internal set; }
		public Transform transform => collider != null ? collider.transform : null;
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~(1 << 2); // all but "Ignore Raycast"

		public static bool Raycast(Ray ray, out RaycastHit hitInfo) => Raycast(ray, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers);
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			RaycastHit[] hits = RaycastAll(ray, maxDistance, layerMask);
			hitInfo = default(RaycastHit);
			if (hits.Length == 0) return false;
			hitInfo = hits[0];
			foreach (var h in hits) if (h.distance < hitInfo.distance) hitInfo = h;
			return true;
		}

		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask) => SphereCastAll(ray, 0f, maxDistance, layerMask);

		// The sphere cast widens each collider's box by the radius; a thin ray meets a mesh collider's triangles.
		public static RaycastHit[] SphereCastAll(Ray ray, float radius, float maxDistance, int layerMask)
		{
			var hits = new List<RaycastHit>();
			Collider.s_all.RemoveAll(c => c == null);
			foreach (Collider c in Collider.s_all)
			{
				if (!c.enabled || c.gameObject == null || c.gameObject.m_isAsset || !c.gameObject.activeInHierarchy || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
				Bounds b = c.bounds;
				if (radius > 0f) b.extents += Vector3.one * radius;
				float d;
				var mesh = c as MeshCollider;
				// If a ray starts inside a collider's box, the stub reports a hit at distance 0,
				// whereas Unity's Raycast does not detect colliders that contain its origin.
				bool met = radius == 0f && mesh?.sharedMesh != null ? mesh.IntersectRay(ray, out d) : b.IntersectRay(ray, out d);
				if (met && d <= maxDistance)
					hits.Add(new RaycastHit { collider = c, distance = d, point = ray.GetPoint(d) });
			}
			return hits.ToArray();
		}
	}
}
