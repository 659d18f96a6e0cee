/*
 * Assigns the collider's shared mesh only when it differs from the current one.
 */
using UnityEngine;

namespace Core
{
	static class MeshColliderExtensions
	{
		public static void UpdateSharedMesh(this MeshCollider collider, Mesh mesh)
		{
			if (collider.sharedMesh != mesh)
			{
				collider.sharedMesh = mesh;
			}
		}
	}
}
