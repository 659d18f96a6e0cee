/*
 * Loads one texture from Resources, named by the base name plus a suffix, and sets it as the main
 * texture of each given material. The suffix is "1" on a lower device when an SD version exists,
 * and "0" otherwise. Only the last loaded texture is remembered for unloading.
 */
namespace President
{
	using UnityEngine;

	public class MultiResolutionAtlas : MonoBehaviour
	{
		[SerializeField]
		private string m_baseName;
		[SerializeField]
		private bool m_hasHd;
		[SerializeField]
		private bool m_hasSd;
		private Texture2D m_loadedTexture;

		public void OnLoadTexture(Material[] materials)
		{
			if (materials == null)
			{
				return;
			}

			var loadedTexture = LoadTexture();
			m_loadedTexture = loadedTexture;
			foreach (var m in materials)
			{
				m.mainTexture = loadedTexture;
			}
		}
		private string GetTextureName()
		{
			if (Singleton<LODManager>.Instance.isLowerDevice && m_hasSd)
			{
				return "1";
			}
			else
			{
				return "0";
			}
		}
		public void OnUnloadTexture()
		{
			Resources.UnloadAsset(m_loadedTexture);
		}
		private Texture2D LoadTexture()
		{
			var n = GetTextureName();
			// Resources.Load returns null for a missing asset, and the materials then receive a
			// null texture.
			return Resources.Load(m_baseName + n, typeof(Texture2D)) as Texture2D;
		}
	}
}
