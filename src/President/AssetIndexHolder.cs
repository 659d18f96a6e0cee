/*
 * Loads an asset index bundle and exposes its deserialized AssetIndex as a Unity object. The Load
 * coroutine gets the bundle bytes in one of two ways: it downloads them through WWW, or it
 * decompresses the cache file on a worker thread. It then builds an AssetBundle from memory, reads
 * the bytes of the bundle's main BinaryAsset and deserializes them on another worker thread. The
 * result is wrapped in an AssetIndexContainer and stored in asset, which Unload destroys after the
 * base release.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using President.Assets;

namespace President
{
	public class AssetIndexHolder : AssetHolder
	{
		static Logger logger = new Logger("assets");

		public AssetIndexHolder()
		{
		}
		
		override public IEnumerator Load(AssetLocation location, AssetLoadingContext context)
		{
			var done = false;
			var index = default(AssetIndex);
			var cachePath = location.cachePath;
			var body = default(byte[]);

			// Without file system access the bundle is downloaded at its latest version number;
			// with it, the cached file is read instead.
			if (PlatformConstants.useFileSystem == false)
			{
				WWW www = WWWHelper.Create(location.url, location.GetLatestVersion());
				{
					yield return www;
				}
				if (!string.IsNullOrEmpty(www.error))
				{
					logger.Error("error: {0}, {1}", location.url, www.error);
					yield break;
				}
				body = www.bytes;
			}
			else
			{
				ThreadPoolWrapper.QueueUserWorkItem(delegate (object param) {
					try
					{
						body = SingleAssetBundleHolder.Decompress(cachePath, true);
					}
					catch(Exception e)
					{
						ExceptionDebugger.DetectUnsupportedException(e);
					}
					finally
					{
						done = true;
					}
				});

				// Polls once per frame. done is set in finally, so the loop ends even when
				// decompression throws, leaving body null.
				while(!done)
				{
					yield return 0;
				}

				if (body == null)
				{
					logger.Error("error: {0}", cachePath);
					yield break;
				}
			}

			var request = AssetBundle.CreateFromMemory(body);
			body = null; // Gracefully clean up memory pressure
			AssetLoader.createRequests.Add(request);
			while(!request.isDone)
			{
				yield return 0;
			}
			AssetLoader.createRequests.Remove(request);

			var loadedBundle = request.assetBundle;
			var indexBytes = (loadedBundle.mainAsset as BinaryAsset).bytes;
			loadedBundle.Unload(true);

			var loadedIndex = false;
			ThreadPoolWrapper.QueueUserWorkItem(delegate (object param) {
				try
				{
					index = Serializer.Deserialize<AssetIndex>(indexBytes);
				}
				finally
				{
					loadedIndex = true;
				}
			});

			// loadedIndex is set in finally, so the wait also ends if deserialization throws.
			while(!loadedIndex)
			{
				yield return 0;
			}

			// On devices LODManager marks as lower, a full collection runs after the byte buffers
			// are dropped.
			if (Singleton<LODManager>.Instance.isLowerDevice) 
			{
				GC.Collect ();
			}

			var holder = ScriptableObject.CreateInstance<AssetIndexContainer>();
			holder.assetIndex = index;

			asset = holder;
		}

		public override void Unload()
		{
			base.Unload();

			if (asset != null)
				UnityEngine.Object.Destroy(asset);
		}
	}
}
