/*
 * Builds a flat mask mesh for the MeshFilter on this object. It copies a serialized source mesh
 * and moves it along z by depth. This happens once on Awake, and also in the editor because of
 * ExecuteInEditMode.
 */
using UnityEngine;
using System;

/// <summary>
/// Mask for just dirty hack.
/// テクスチャの無いメッシュによる矩形マスク
/// RenderTextureがうまく動作しないハードへの妥協
/// </summary>
[ExecuteInEditMode]
public class MeshMask : MonoBehaviour {
	[SerializeField]
	private Mesh maskMesh;
	[SerializeField]
	private float depth;
	[SerializeField]
	private	float boundSize;

	/// <summary>
	/// Calculates the bounds.
	/// </summary>
	/// <returns>The bounds.</returns>
	/// <param name="vertices">Vertices.</param>
	private Bounds CalculateBounds(Vector3[] vertices){
		// An empty vertex array keeps the default zero-size bounds at the origin.
		Bounds bounds = new Bounds();
		if (vertices.Length > 0) {
			float xmax = float.MinValue, ymax = float.MinValue;
			float xmin = float.MaxValue, ymin = float.MaxValue;
			
			for (int i = 0; i < vertices.Length; i++) {
				Vector3 v = vertices[i];
				float x = v.x;
				float y = v.y;
				xmin = Mathf.Min(xmin, x);
				ymin = Mathf.Min(ymin, y);
				
				xmax = Mathf.Max(xmax, x);
				ymax = Mathf.Max(ymax, y);
			}
			// Only x and y are measured, so the bounds lie flat at z 0; vertices (-5,2) and (3,8)
			// give bounds from (-5,2,0) to (3,8,0).
			bounds.SetMinMax(new Vector3(xmin, ymin, 0), new Vector3(xmax, ymax, 0));
		}
		return bounds;
	}

	private void SetMesh() {
		var mesh = new Mesh();
		mesh.hideFlags = HideFlags.DontSave;
		// With depth 10, every vertex is shifted by (0,0,-10).
		var offset = new Vector3(0, 0, -depth);
		mesh.vertices = Array.ConvertAll(maskMesh.vertices, p => p + offset);
		mesh.triangles = maskMesh.triangles;
		mesh.uv = maskMesh.uv;
		mesh.bounds = CalculateBounds(maskMesh.vertices);

		var meshFilter = GetComponent<MeshFilter>();
		if (meshFilter != null) {
			// In edit mode the mesh already on the filter is destroyed at once before the new one
			// is assigned; the new mesh is flagged DontSave, so it is not saved with the scene.
			if (!Application.isPlaying) {
				DestroyImmediate(meshFilter.sharedMesh);
			}
			meshFilter.mesh = mesh;
		}
	}

	void Awake() {
		SetMesh();
	}
}
