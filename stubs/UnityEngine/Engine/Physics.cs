// Stand-in for the Unity engine (physics): colliders and Physics ray casts, computed against each collider's world bounds.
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
		public override Bounds bounds => WorldBounds(new Bounds(center, Vector3.one * (radius * 2f)));
	}

	public class MeshCollider : Collider
	{
		public Mesh sharedMesh { get; set; }
		public override Bounds bounds => sharedMesh != null ? WorldBounds(sharedMesh.bounds) : base.bounds;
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

		// The sphere cast widens each collider's box by the radius.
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
				if (b.IntersectRay(ray, out d) && d <= maxDistance)
					hits.Add(new RaycastHit { collider = c, distance = d, point = ray.GetPoint(d) });
			}
			return hits.ToArray();
		}
	}
}
