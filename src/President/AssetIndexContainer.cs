/*
 * Wraps a deserialized AssetIndex in a ScriptableObject so it can be held as a Unity asset.
 */
using UnityEngine;
using President.Assets;

namespace President
{
	public class AssetIndexContainer : ScriptableObject
	{
		public AssetIndexContainer()
		{
		}

		public AssetIndex assetIndex { get; set; }
	}
}
