using UnityEngine;

namespace President.Assets
{
	/// <summary>
	/// The shape of a building's sprite, from its base bundle: the model prefab, the collider's
	/// mesh, where its balloons stand, and the meshes its picture is cut into.
	/// </summary>
	public class BuildingBaseAsset : ScriptableObject
	{
		public Transform prefab;

		public Mesh baseMesh;

		public Vector3 balloonPosition;

		/// <summary>
		/// The lowest y of the model, which sets the depth of its balloons.
		/// </summary>
		public float MinY;

		public DevidedMesh[] devidedMeshes = new DevidedMesh[0];
	}

	/// <summary>
	/// A building's picture, from its material bundle.
	/// </summary>
	public class BuildingMaterialAsset : ScriptableObject
	{
		public Material material;
		public Texture2D texture;
	}
}

namespace President
{
	/// <summary>
	/// One cut of a building's picture: its mesh, how far it stands out in front (zOffset), and the
	/// part of the sprite its uvs cover.
	/// </summary>
	[System.Serializable]
	public class DevidedMesh : VirtualMesh
	{
		[SerializeField] protected float m_zOffset;
		[SerializeField] protected Rect m_uvRectInSprite = new Rect(0, 0, 1, 1);

		public float zOffset { get { return m_zOffset; } }

		public Rect uvRectInSprite { get { return m_uvRectInSprite; } }
	}
}
