namespace President
{
	using President.Assets;
	using UnityEngine;
	using System.Collections;
	using System.Collections.Generic;
	
	public partial class AssetLoader : SingletonBehaviour<AssetLoader>
	{
		IEnumerator LoadAssetCoroutine(AssetContext context)
		{
			string assetName = context.name;
			var bundle = default(AssetBundle);
			var error = "";
			
			// 読んでる途中に時間が掛かるともう一回読み込みが走る可能性も
			var loaded = m_loadeds[context.location.hash];
			if (loaded != null)
			{
				if (context.LoadAsset(loaded))
				{
					context.Finish(loaded);
					yield break;
				}
				else
				{
					// The cached bundle could not give the asset, so it is dropped and the bundle
					// is downloaded again.
					m_loadeds.Remove(context.location.hash);
				}
			}
			
			var www = context.Create();
			
			if (www == null)
			{
				logger.Error("create failed({0})", assetName);
				context.Finish(null);
			}
			else 
			{
				++numProcessing;
				m_loadings[context.location.hash] = www;

				// The finally block balances numProcessing and m_loadings even if the coroutine is
				// stopped while waiting on the download.
				try
				{
					// このWWWは新規作成なので参照カウントは必ずゼロ
					while (www.progress < 1f)
					{
						yield return null;
					}

					yield return www;
					
					bundle = www.assetBundle;
					error = www.error;
				}
				finally
				{
					if (bundle != null)
					{
						if (!context.LoadAsset(bundle))
						{
							logger.Warning("Could not create asset: {0}", context);
						}
					}
					
					if (error != null)
					{
						logger.Error("{0}, ({1})", error, context);
					}
					
					--numProcessing;

					m_loadings.Remove(context.location.hash);

					// Only bundles that still hold a valid asset are cached, so later requests
					// don't reuse an empty bundle.
					if (bundle != null && bundle.HasValidAsset())
					{
						m_loadeds[context.location.hash] = bundle;
					}

					context.Finish(bundle);
				} // finally
			}
		} // LoadAssetCoroutine()

	} // AssetLoader
}
