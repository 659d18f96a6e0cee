/*
 * Assigns the collider's shared mesh only when it differs, so passing the mesh already in use
 * leaves the collider untouched.
 */
using UnityEngine;

namespace President
{
	internal static class MeshColliderExtensions
	{
		public static void UpdateSharedMesh(this MeshCollider collider, Mesh mesh)
		{
			if (collider.sharedMesh != mesh) {
				collider.sharedMesh = mesh;
			}
		}
	}
}
