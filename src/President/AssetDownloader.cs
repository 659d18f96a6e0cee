/*
 * Downloads assets into a local cache. RequestDownload merges requests by location hash and queues
 * contexts by priority. Update starts one queued download per frame while fewer than 15 run,
 * choosing the lowest priority number from 0 to 4. ProcessDownload fetches with WWW, writes the
 * bytes through a RetryController task, records the cache state and finishes the context. Cache
 * existence and cache paths are remembered per location.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace President
{
	using Networking;

	public class AssetDownloader : SingletonBehaviour<AssetDownloader>, IAssetCachePathProvider
	{
		private static Logger logger = new Logger("assets");
		
		/// <summary>
		/// Keyed by priority number, and lower numbers are taken first. Update scans only keys 0 to
		/// 4.
		/// </summary>
		private Dictionary<int, BetterQueue<AssetDownloadingContext>> m_queue = new Dictionary<int, BetterQueue<AssetDownloadingContext>>();

		/// <summary>
		/// Keyed by location.hash. It holds queued and running contexts until ProcessDownload
		/// removes them.
		/// </summary>
		private Dictionary<string, AssetDownloadingContext> m_downloadings
			= new Dictionary<string,AssetDownloadingContext>();

		Dictionary<AssetLocation, bool> m_cached = new Dictionary<AssetLocation, bool>();
		Dictionary<AssetLocation, string> m_cachePath = new Dictionary<AssetLocation, string>();
		string IAssetCachePathProvider.GetCachePath(AssetLocation location)
		{
			string path = null;
			// The path is computed once per location and then served from m_cachePath.
			if(!m_cachePath.TryGetValue(location, out path))
			{
				var read = _GetCachePath(location);
				m_cachePath[location] = read;
				path = read;
			}
			return path;
		}

		string temporaryCachePath;

		private int MAX_PROCESSING { get { return 15; } }
		public int numProcessing{ get; private set; }

		StringBuilder m_builder = new StringBuilder(512);


		void Awake()
		{
			temporaryCachePath = Application.temporaryCachePath;
		}

		public List<AssetDownloadingContext> RequestDownload(IEnumerable<AssetLocation> locations, Action<bool> callback)
		{
			var retContexts = new List<AssetDownloadingContext>();
			
			bool succeeded = true;
			// The counter starts at 1 as a guard, so callbacks that fire synchronously inside the
			// loop cannot reach 0 early. Example: two cached locations give 1→2→1→2→1, and the
			// final decrement reaches 0 and calls back once. An empty input calls back with true
			// right away.
			int loading = 0;
			loading++;
			foreach(var location in locations)
			{
				loading++;
				var more = RequestDownload(location, s=>
				{
					succeeded &= s;
					loading--;
					if(loading <= 0)
					{
						callback(succeeded);
					}
				});
				retContexts.Add(more);
			}
			loading--;
			
			if(loading <= 0) callback(succeeded);
			return retContexts;
		}
		
		public AssetDownloadingContext RequestDownload(AssetLocation location, Action<bool> callback)
		{
			if(m_downloadings.ContainsKey(location.hash))
			{
				// An existing context is reused if it is already as urgent or more urgent (a lower
				// or equal number), or if it has started. Example: queued at 3 and requested at 1,
				// and not started, it falls through and is moved to queue 1.
				if(m_downloadings[location.hash].priority <= (int)location.priority
					|| m_downloadings[location.hash].started)
				{
					var context = m_downloadings[location.hash];
					context.OnFinish += callback;
					return context;
				}
			}

			if(IsCached(location))
			{
				// Cached assets get the callback at once, and the shared nullContext is returned.
				callback(true);
				return AssetDownloadingContext.nullContext;
			}
			
			AssetDownloadingContext ctx;
			
			if(m_downloadings.ContainsKey(location.hash))
			{
				ctx = m_downloadings[location.hash];
				// ctx.priority still holds the old value here, so the context leaves its old queue
				// before ChangePriority. This stops it from being dequeued twice.
				m_queue[ctx.priority].Remove(ctx);
				
				ctx.ChangePriority((int)location.priority);
			}
			else
			{
				ctx = new AssetDownloadingContext(location, (int)location.priority);
			}
			
			ctx.OnFinish += callback;
			
			if(!m_queue.ContainsKey((int)location.priority))
			{
				m_queue.Add((int)location.priority, new BetterQueue<AssetDownloadingContext>());
			}
			
			m_queue[(int)location.priority].Enqueue(ctx);
			
			m_downloadings[location.hash] = ctx;
			return ctx;
		}

		public bool IsCached(AssetLocation location)
		{
			if(PlatformConstants.useFileSystem)
			{
				// The answer is remembered. Only DeleteCache or a successful download changes it.
				// Without a file system, everything counts as cached.
				bool cached = false;
				if(!m_cached.TryGetValue(location, out cached))
				{
					var read = _IsCached(location);
					m_cached[location] = read;
					cached = read;
				}
				return cached;
			}

			return true;
		}
		private bool _IsCached(AssetLocation location)
		{
			string path = location.cachePath;
			// An empty file counts as not cached.
			return File.Exists(path) && new FileInfo(path).Length > 0;
		}

		public void DeleteCache(AssetLocation location)
		{
			if(location != null)
			{
				m_cached.Remove(location);
			}
		}
		
		public string GetURL(AssetLocation location)
		{
			return "http://" + SingletonBehaviour<Credentials>.Instance.assetHost + "/assets/4.5/" + PlatformConstants.platformDirectory + "/" + location.partialPath;
		}


		static string ASSET_CACHE_ROOT
		{
			get{ return Path.Combine(Application.dataPath, "assets"); }
		}

		string _GetCachePath(AssetLocation location)
		{
			var url = location.url;
			bool isLocal = url.StartsWith("file://");
			// m_builder is shared, so it is cleared before each use.
			m_builder.Length = 0;
			m_builder.Append(temporaryCachePath);
			m_builder.Append("/");
			int idx;
			if(isLocal)
			{
				idx = url.IndexOf("://")+4;
				m_builder.Append(url, idx, url.Length-idx);
			}
			else
			{
				// Other URLs drop the scheme, the host and the slash after it, so only the path is
				// kept under the cache root.
				idx = url.IndexOf('/', url.IndexOf("://")+3)+1;
				m_builder.Append(url, idx, url.Length-idx);
			}
			return m_builder.ToString();
		}
		
		void Update()
		{
			if(numProcessing < MAX_PROCESSING)
			{
				AssetDownloadingContext ctx = null;
				// A single context starts per frame even when many slots are free.
				for(int i = 0; i < 5; i++)
				{
					if(m_queue.ContainsKey(i))
					{
						var q = m_queue[i];
						if(q.Count > 0)
						{
							ctx = q.Dequeue();
							break;
						}
					}
				}
				if(ctx == null) return;
				
				StartCoroutine(ProcessDownload(ctx));
			}
		}
		
		string GetURLParameter(AssetLocation location)
		{
		    bool forced = false;
		    if(forced || !PlatformConstants.useFileSystem)
			{
				return string.Empty;
			}
			// The location's latest version is appended as a query parameter. Without a file
			// system no parameter is added.
			return "?v="+location.GetLatestVersion();
		}
		
		public Exception WriteToCache(string cachePath, byte[] bytes, int version)
		{
			// Each file is written to a _tmp sibling first, then any old file is deleted and the
			// temp file moved into place. Only errors from the version file are returned. Errors
			// from the asset file are thrown.
			string tmpPath = cachePath+"_tmp";

			Directory.CreateDirectory(Path.GetDirectoryName(cachePath));
			File.WriteAllBytes(tmpPath, bytes);
			bytes = null;
			if(File.Exists(cachePath)) File.Delete(cachePath);
			File.Move(tmpPath, cachePath);

			try
			{
				string verPath = cachePath+AssetVersionManager.VERSION_FILE_EXTENTION;
				tmpPath = verPath+"_tmp";
				using(BinaryWriter binaryWriter = new BinaryWriter(File.OpenWrite(tmpPath)))
				{
					// The version file holds a single int written by BinaryWriter.
					binaryWriter.Write(version);
				}
				if(File.Exists(verPath)) File.Delete(verPath);
				File.Move(tmpPath, verPath);
			}
			catch(Exception e)
			{
				return e;
			}
			return null;
		}
		
		IEnumerator ProcessDownload(AssetDownloadingContext context)
		{
			var location = context.location;
			context.Start();
			
			string url = location.url+GetURLParameter(location);
			
			var www = new WWW(url);
			// Every increment is matched by the decrement in the finally block, so a slot is freed
			// however the coroutine ends.
			numProcessing++;
			bool Succeeded = false;
			try
			{
				while (!www.isDone)
				{
					context.progress = www.progress;
					yield return null;
				}
				context.progress = 1.0f;
				
				string cachePath = location.cachePath;
				
				bool downloadOk = www.error == null;
				bool cacheWritten = false;
				bool writeDone = false;
				byte[] bytes = www.bytes;
				Exception writeError = null;
				int version = location.GetLatestVersion();

				RetryController.instance.RegisterTask(param=>{
					try
					{
						if(downloadOk) WriteToCache(cachePath, bytes, version);
						cacheWritten = downloadOk;
					}
					catch(Exception e)
					{
						writeError = e;
					}
					finally
					{
						writeDone = true;
						Succeeded = downloadOk && cacheWritten;
					}
				});
				
				// Succeeded is set only in the task's finally block, so it is final once writeDone
				// is true.
				yield return new WaitUntil(()=> writeDone);
				// IsCached keeps its first answer, which was false for a file fetched here.
				if(Succeeded) m_cached[location] = true;
				if(writeError != null)
				{
					// The retry callback puts the context back into m_downloadings under its hash.
					RetryController.instance.from(writeError).retry(()=> m_downloadings[location.hash] = context);
				}
				else if(www.error != null)
				{
					RetryController.instance.from(new SystemException(www.error)).retry(()=> m_downloadings[location.hash] = context);
				}
			}
			finally
			{
				// This runs on completion, and also on the coroutine's early disposal. It removes
				// the entry, frees the slot and passes the result to context.Finish.
				m_downloadings.Remove(location.hash);
				numProcessing--;
				context.Finish(Succeeded);
			}
			yield return null;
		}//end func
	}//end class
}//end namespace
