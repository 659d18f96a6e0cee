/*
 * Central singleton that turns asset requests into cached asset holders. LoadAsset answers from
 * the cache at once, joins a load already pending for the same hash, or queues a new loading
 * context in one of five priority queues. LoadFromQueue starts up to five ProcessLoad coroutines,
 * lower priority numbers first; each downloads if no valid cache exists and then loads through the
 * holder. Finished holders stay in m_loadeds by hash until their reference count reaches zero and
 * Unload removes them, and Update also drains deferred unloads and runs the periodic cleanup.
 */
namespace President
{
    using UnityEngine;
    using Views;

    using System;
    using System.IO;
    using System.Linq;
    using System.Collections;
    using System.Collections.Generic;


    public partial class AssetLoader : SingletonBehaviour<AssetLoader>
    {
        /// <summary>
        /// Bundle creation requests still in flight, added by SingleAssetBundleHolder and removed
        /// when each completes; being static, the list lets a later AssetLoader instance find
        /// requests a destroyed one left behind.
        /// </summary>
        public static List<AssetBundleCreateRequest> createRequests = new List<AssetBundleCreateRequest>();

        public const string defaultLabel = "default";
        /// <summary>
        /// Number of ProcessLoad runs that passed the duplicate check and have not yet reached
        /// their finally block.
        /// </summary>
        public int numProcessing { get; private set; }
        public int count { get { return this.m_loadeds.Count; } }
        public bool IsLoading { get { return this.numProcessing > 0; } }
        public AssetVersionManager versionManager { get { return Singleton<AssetVersionManager>.Instance; } }

        private int MAX_PROCESSING { get { return 5; } }

        private const float cleanupInterval = 1.0f;
        /// <summary>
        /// RequestAutoRelease(false) adds 1 per call, so 61 ordinary requests are needed before the
        /// counter exceeds 60 and ProcessCleanup unloads unused assets; a full request adds 61 and
        /// triggers it on the next Update.
        /// </summary>
        private const int maximumRequestAutoRelease = 60;
        private static Logger logger = new Logger("assets");
        private bool m_toBeDestroyed;

        private bool m_requestCleanup;
        private float m_lastCleanup;
        /// <summary>
        /// One queue per priority level, keyed by the enum's int value and created on first use by
        /// AcquireQueue.
        /// </summary>
        private Dictionary<int, BetterQueue<AssetLoadingContext>> m_queue = new Dictionary<int, BetterQueue<AssetLoadingContext>>();
        private Dictionary<string, AssetLoadingContext> m_loadings = new Dictionary<string, AssetLoadingContext>(); // 로딩 중인 번들
        private Dictionary<string, AssetHolder> m_loadeds = new Dictionary<string, AssetHolder>(); // 로드 완료된 번들
        /// <summary>
        /// Pairs of label and holder whose Release is deferred to the next Update.
        /// </summary>
        private Queue<CTuple<string, AssetHolder>> m_unloadings = new Queue<CTuple<string, AssetHolder>>(); // 곧 언로드될 번들
        private int m_numRequestAutoRelease;
        /// <summary>
        /// Hashes whose ProcessLoad is running, used to stop a second run for the same hash.
        /// </summary>
        private Dictionary<string, LoadingPriority> m_processings = new Dictionary<string, LoadingPriority>();

        void Awake()
        {
            if(createRequests.Count > 0)
            {
                // A new loader waits out and unloads bundles from requests a previous instance
                // left unfinished; the list is copied before being cleared so the coroutine still
                // has them.
                StartCoroutine(ReleasePreviousRequests(createRequests.ToList()));
                createRequests.Clear();
            }
        }

        private IEnumerator ReleasePreviousRequests(List<AssetBundleCreateRequest> requests)
        {
            foreach (var request in requests)
            {
                while (!request.isDone)
                    yield return null;

                if(request.assetBundle != null)
                {
                    request.assetBundle.Unload(true);
                }
            }
        }

        public IEnumerable<AssetHolder> GetAll()
        {
            return this.m_loadeds.Values;
        }

        /// <summary>
        /// 에셋을 로드한다.
        /// </summary>
        /// <param name="location"> 주소 </param>
        /// <param name="callback"> 로드 완료 후 호출되는 콜백 </param>
        /// <param name="timeout"> 시간 초과시 취소해준다. </param>
        public AssetLoadingContext LoadAsset(AssetLocation location, Action<AssetHolder> callback, string label = AssetLoader.defaultLabel, int timeout = 0)
        {
            // Once OnDestroy has begun teardown no loads are accepted, and callers get null rather
            // than a context.
            if (this.m_toBeDestroyed == true)
                return null;

            // 우선순위가 전보다 낮으면 전의 로딩 정보가 사용된다.
            if(m_loadings.ContainsKey(location.hash) && m_loadings[location.hash].location.priority <= location.priority)
            {
                // Lower LoadingPriority values are served first, so an existing load that is at
                // least as urgent is shared and the callback becomes one more observer.
                var context = m_loadings[location.hash];
                context.AddObserver(callback, timeout, label);
                return context;
            }

            // 이미 로딩된 캐시가 있으면 즉시 호출한다.
            if(m_loadeds.ContainsKey(location.hash))
            {
                // The cached holder gets one more reference for this caller, and the callback runs
                // before LoadAsset returns, so the returned nullContext carries no callbacks.
                AssetHolder holder = m_loadeds[location.hash];
                holder.Acquire(label);
                callback(holder);
                return AssetLoadingContext.nullContext;
            }

            AssetLoadingContext loadingContext = null;

            // 기존에 로딩이 되었는데 우선순위가 높으면 큐에서 지우고 다시 넣어준다.
            if(m_loadings.ContainsKey(location.hash))
            {
                loadingContext = m_loadings[location.hash];
                // The pending context moves to the more urgent queue; if it was already dequeued
                // and running, Remove finds nothing and the new queue entry meets ProcessLoad's
                // early exit.
                this.AcquireQueue(loadingContext.location.priority).Remove(loadingContext);
                loadingContext.location.ChangePriority(location.priority);
                loadingContext.AddObserver(callback, timeout, label);
            }
            // 없으면 새로 생성한다.
            else
            {
                // The caller's label doubles as the context's own label, under which Finish gives
                // back the holder's initial reference.
                loadingContext = new AssetLoadingContext(location, label);
                loadingContext.AddObserver(callback, timeout, label);
            }

            m_loadings[location.hash] = loadingContext;
            AcquireQueue(location.priority).Enqueue(loadingContext);
            // Starts the load at once when fewer than five are running; otherwise a later Update
            // picks it up.
            LoadFromQueue();
            return loadingContext;
        }

        private BetterQueue<AssetLoadingContext> AcquireQueue(LoadingPriority priority)
        {
            BetterQueue<AssetLoadingContext> queue = null;
            if(!m_queue.TryGetValue((int)priority, out queue))
            {
                m_queue[(int)priority] = queue = new BetterQueue<AssetLoadingContext>();
            }

            return queue;
        }

        void Update()
        {
            // Queued loads start first, then deferred releases run, which may unload holders
            // through Release, then the cleanup check.
            LoadFromQueue();
            while(m_unloadings.Count > 0)
            {
                var unload = m_unloadings.Dequeue();
                unload.second.Release(unload.first);
            }

            ProcessCleanup();
        }

        private void LoadFromQueue()
        {
            // Keeps starting loads until the cap is reached or all queues are empty; an entry that
            // exits early never raises numProcessing, so the loop moves straight on.
            while (TryDequeue()) {}
        }

        private bool TryDequeue()
        {
            // StartCoroutine runs ProcessLoad up to its first yield immediately, so numProcessing
            // is already raised when this check runs again.
            if (numProcessing < MAX_PROCESSING)
            {
                // Levels 0 to 4 are scanned in order and only the first non-empty queue is served,
                // so a level waits while any lower-numbered queue has entries.
                for (int i = 0; i < 5; i++)
                {
                    LoadingPriority priority = (LoadingPriority) i;
                    var queue = this.AcquireQueue(priority);
                    if (queue.Count > 0)
                    {
                        var context = queue.Dequeue();
                        StartCoroutine(ProcessLoad(context, priority));
                        return true;
                    }
                }
            }
            
            return false;
        }

        /// <summary>
        /// Loads one queued bundle: downloads it first unless a valid cache has it, then loads it
        /// into a holder that is cached when it holds an asset, and hands it to the observers.
        /// The finally block balances numProcessing, m_processings and m_loadings and finishes
        /// the context even if the load fails on the way.
        /// </summary>
        private IEnumerator ProcessLoad(AssetLoadingContext context, LoadingPriority priority)
        {
            var location = context.location;
            var hash = location.hash;

            // 読んでる途中に時間が掛かるともう一回読み込みが走る可能性も
            // A context queued again at a more urgent level while it loads is served by the run
            // already going, or was finished by it.
            if (m_processings.ContainsKey(hash) || m_loadeds.ContainsKey(hash))
                yield break;

            ++numProcessing;
            m_processings[hash] = priority;
            var holder = AssetHolder.Create(location, context.label);

            try
            {
                if (!HasValidCache(context))
                {
                    bool? downloaded = null;
                    // The download callback sets the nullable flag; the loop polls it each frame,
                    // feeding progress to the context and expiring observers whose timeout has
                    // passed.
                    var download = SingletonBehaviour<AssetDownloader>.Instance.RequestDownload(location, succeeded => downloaded = succeeded);
                    while (!downloaded.HasValue)
                    {
                        context.downloadProgress = download.progress;
                        context.ProcessTimeouts();
                        yield return null;
                    }

                    // A failed download is only logged; the holder still tries to load, and if it
                    // ends without an asset the finally block reports failure to the observers.
                    if (!downloaded.Value)
                    {
                        logger.Error("download failed: {0}", location);
                    }
                }

                yield return StartCoroutine(holder.Load(location, context));
            }
            finally
            {
                --numProcessing;
                m_processings.Remove(hash);
                m_loadings.Remove(hash);

                // Only holders that hold a valid asset are cached, so later requests don't reuse
                // an empty bundle.
                if (holder.HasValidAsset())
                {
                    m_loadeds[hash] = holder;
                    context.Finish(holder);
                }
                else
                {
                    logger.Warning("Could not create asset: {0}", location);
                    context.Finish(null);
                }
            }
        }

        public static void RequestAutoRelease(bool full = false)
        {
            if (SingletonBehaviour<AssetLoader>.Instance)
                SingletonBehaviour<AssetLoader>.Instance._RequestAutoRelease(full ? maximumRequestAutoRelease + 1 : 1);
        }

        private void _RequestAutoRelease(int cnt = 1)
        {
            m_numRequestAutoRelease += cnt;
        }

        public static void RequestCleanup()
        {
            if (SingletonBehaviour<AssetLoader>.Instance)
                SingletonBehaviour<AssetLoader>.Instance._RequestCleanup();
        }

        private void _RequestCleanup()
        {
            m_requestCleanup = true;
        }

        private void ProcessCleanup()
        {
            // A cleanup request is consumed only when more than a second has passed since the last
            // one and no panel is showing; otherwise the flag stays set and is checked again next
            // Update.
            if(this.m_requestCleanup && (Time.time - this.m_lastCleanup > cleanupInterval))
            {
                if(!SingletonBehaviour<PanelManager>.Instance.IsShowing)
                {
                    m_requestCleanup = false;
                    m_lastCleanup = Time.time;
                }
            }

            if(this.m_numRequestAutoRelease > maximumRequestAutoRelease)
            {
                Resources.UnloadUnusedAssets();
                m_numRequestAutoRelease = 0;
            }
        }

        private bool HasValidCache(AssetLoadingContext context)
        {
            bool hasCache = false;

            // 메모리 또는 파일 캐시의 번들이 있다
            hasCache |= context.location.isCached;
            hasCache |= context.location.isExistStreamingAssets;

            // 파일 시스템이 활성화 되어 있고 최신 버전이 서버에 있다
            if(hasCache && PlatformConstants.useFileSystem)
            {
                // Only with the file system enabled is the cache checked against the server
                // version; an outdated cache is deleted so ProcessLoad downloads afresh.
                bool updateAvailable = versionManager.UpdateAvailable(context.location);
                if(updateAvailable)
                {
                    versionManager.DeleteCache(context.location);
                    hasCache = false;
                }
            }

            return hasCache;
        }

        /// <summary>
        /// 에셋 번들을 언로드해준다.
        /// </summary>
        public void Unload(AssetHolder asset)
        {
            // Holders that AssetHolderExtensions.IsEmpty reports as empty are ignored.
            if (Core.AssetHolderExtensions.IsEmpty(asset))
                return;

            asset.Unload();
            // Removing the hash makes the next LoadAsset for it load again instead of reusing the
            // unloaded holder.
            m_loadeds.Remove(asset.hash);
        }

        /// <summary>
        /// 다음 프레임에 에셋 번들 언로드를 요청합니다.
        /// </summary>
        public void RequestUnload(AssetHolder asset, string label = AssetLoader.defaultLabel)
        {
            if (Core.AssetHolderExtensions.IsEmpty(asset))
                return;

            // The release runs in the next Update, and Release calls Unload only when it takes the
            // count to zero.
            m_unloadings.Enqueue(CTuple.Create(label, asset));
        }

        void OnDestroy()
        {
            this.m_toBeDestroyed = true;
            // 언로드 하나씩 하면서 의존성 있는 애들도 언로드해준다.
            foreach(var holder in this.m_loadeds.Values.ToList())
            {
                // Iterates a copy, because Unload removes each holder from m_loadeds.
                this.Unload(holder);
            }

            foreach(var processing in m_loadings.Values)
            {
                try
                {
                    // Loads caught between bundle creation and the end of the holder's Load still
                    // hold their bundle in the context, so it is unloaded here.
                    if(processing.temporaryBundle != null)
                        processing.temporaryBundle.Unload(true);
                }
                catch(Exception e)
                {
                    ExceptionDebugger.DetectUnsupportedException(e);
                    logger.Error("failed to unload: {0}", processing);
                }
            }
        }
    }
}
