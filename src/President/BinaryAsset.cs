using UnityEngine;

namespace President
{
	/// <summary>
	/// An asset that holds raw bytes (an asset index packed in a bundle).
	/// </summary>
	public class BinaryAsset : ScriptableObject
	{
		public byte[] bytes;
	}
}
