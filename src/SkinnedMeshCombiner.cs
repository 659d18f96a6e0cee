using System.Collections.Generic;
using UnityEngine;

using System;
/// <summary>
/// SkinnedMeshCombiner
/// A simple Runtime Script for Combining Mesh Skins
/// References: http://wiki.unity3d.com/index.php?title=AnimationCulling#Single_Gameobject_with_Animation_Component
/// </summary>
public class SkinnedMeshCombiner : MonoBehaviour
{
	// Note: Combined References are public so they are accessible to the Animation Component
	[SerializeField]
	public GameObject[] CombinedMeshes;
	[SerializeField] public SkinnedMeshRenderer[] CombinedRenderers;
	private Dictionary<Material, List<SkinnedMeshRenderer>> materials = new Dictionary<Material, List<SkinnedMeshRenderer>>();
	/// <summary>
	/// Acquire all separate Renderers as a single Gameobject [STATIC]
	/// </summary>
	/// <param name="go">The root gameobject that contains the Skinned Mesh Renderers</param>
	public static SkinnedMeshCombiner Acquire(GameObject go) {
		// The component is added only when at least one skinned renderer exists under go;
		// otherwise null is returned.
		var renderers = go.GetComponentsInChildren<SkinnedMeshRenderer>();
		if(renderers.Length > 0) {
			return go.AddComponent<SkinnedMeshCombiner>();
		}
		return null;
	}
	/// <summary>
	/// Combine Skinned Meshes [Method]
	/// </summary>
	public void Combine() {
		// Find Renderers Underneath gameObject
		var renderers = this.GetComponentsInChildren<SkinnedMeshRenderer>();
		// Group Meshes by Shared Material
		var count = 0;
		// Renderers sharing one material are merged into a single mesh, one combined object per
		// material.
		for(var i = 0; i < renderers.Length; i++) {
			var rend = renderers[i];
			if(!this.materials.ContainsKey(rend.sharedMaterial))
				this.materials.Add(rend.sharedMaterial, new List<SkinnedMeshRenderer>());
			this.materials[rend.sharedMaterial].Add(rend);
		}
		// Create Arrays
		this.CombinedMeshes = new GameObject[this.materials.Count];
		this.CombinedRenderers = new SkinnedMeshRenderer[this.materials.Count];
		// Create Meshes
		foreach(var mat in this.materials) {
			var combine = new CombineInstance[mat.Value.Count];
			// Bones are appended in renderer order, matching the order the meshes are combined in,
			// so each sub-mesh's bone indices stay aligned with its bones.
			var bones = new List<Transform>();
			var objs = new List<GameObject>();
			// Collect our Combined Meshes
			for(var i = 0; i < mat.Value.Count; i++) {
				var rend = mat.Value[i];
				var tbones = rend.bones;
				for(var x = 0; x < tbones.Length; x++)
					bones.Add(tbones[x]);
				combine[i] = new CombineInstance() {
					mesh = rend.sharedMesh,
				};
				objs.Add(rend.gameObject);
			}
			// Destroy is deferred to the end of the frame, so the source meshes and bones gathered
			// above are still readable during this call.
			foreach(var obj in objs)
				UnityEngine.Object.Destroy(obj);
			// Create GameObject
			this.CombinedMeshes[count] = new GameObject();
			var s = this.CombinedMeshes[count].AddComponent<SkinnedMeshRenderer>();
			s.sharedMesh = new Mesh();
			// Merged into one submesh, and transforms are not applied because useMatrices is
			// false.
			s.sharedMesh.CombineMeshes(combine, true, false);
			s.sharedMaterial = mat.Key;
			s.bones = bones.ToArray();
			this.CombinedMeshes[count].transform.parent = this.gameObject.transform;
			this.CombinedMeshes[count].name = "CombinedSkinnedMesh";
			// Add to our tracking array
			this.CombinedRenderers[count] = s;
			count++;
		}
		// Now Need to replace Animation Component
		var anim = this.GetComponentsInChildren<Animation>();
		// Switches culling to clip bounds so animation keeps playing when the original renderers
		// are gone.
		foreach(var a in anim) {
			a.gameObject.AddComponent<MeshRenderer>();
			a.cullingType = AnimationCullingType.BasedOnClipBounds;
		}
	}
}
