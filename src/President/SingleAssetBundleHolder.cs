/*
 * Loads one asset bundle and exposes its main asset. Load gets the bundle bytes from a WWW request
 * or by decompressing the cached file on a thread pool worker, creates the bundle from memory
 * while registering the request with AssetLoader, and sets asset from the bundle's main asset.
 * Auto-release holders drop the bundle data right after loading, keeping only the asset, and count
 * toward AssetLoader's periodic unloading of unused assets. LoadImmediate does the same from the
 * cached file in a single call, and Unload frees the bundle and asks AssetLoader for cleanup.
 */
namespace President
{
    using BestHTTP.Decompression.Zlib;
    using UnityEngine;

    using System;
    using System.IO;
    using System.Collections;
    using System.Collections.Generic;
    using System.Threading;
    using Object = UnityEngine.Object;


    public class SingleAssetBundleHolder : AssetHolder
    {
        private static Logger logger = new Logger("assets");

        protected AssetBundle m_bundle;
        public AssetBundle assetBundle { get { return m_bundle; } }
        private bool m_autoRelease; // 다 쓰면 번들은 자동으로 release.
        private bool m_dontCleanup;
        /// <summary>
        /// When set, unloading this holder makes a full auto-release request, so the next Update
        /// unloads unused assets.
        /// </summary>
        private bool m_unloadUnusedAssets;

        public SingleAssetBundleHolder(Type assetType, bool autoRelease, bool unloadUnusedAssets = false)
        {
            this.m_autoRelease = autoRelease;
            m_unloadUnusedAssets = unloadUnusedAssets;
        }

        public SingleAssetBundleHolder(AssetBundle bundle)
        {
            this.m_bundle = bundle;
            this.m_autoRelease = false;

            // A bundle passed in is already loaded, so the main asset is taken at once.
            this.SetAsset();
        }

        public static byte[] Decompress(string path, bool encryption)
        {
            // Encrypted files are read whole, decrypted with Cipher and zlib-decompressed as a
            // buffer; plain files are decompressed straight from the file stream.
            if(encryption)
            {
                var fileLength = new FileInfo(path).Length;

                using(var reader = new BinaryReader(File.OpenRead(path)))
                {
                    var data = reader.ReadBytes((int)fileLength);

                    if (encryption)
                        data = Cipher.DecryptRJ128Byte(Cipher.ASSET_HASH, Cipher.ASSET_IV_128, data);

                    data = ZlibStreamUtil.UncompressBuffer(data);
                    return data;
                }
            }
            else
            {
                using (FileStream assetbundleFile = File.OpenRead(path))
                {
                    return ZlibStreamUtil.UncompressStream(assetbundleFile);
                }
            }
        }

        //-----------------------------------------
        // 시작!
        //-----------------------------------------

        public override IEnumerator Load(AssetLocation location, AssetLoadingContext context)
        {
            bool decompressionDone = false;

            this.m_dontCleanup = location.dontCleanup;

            var path = location.cachePath;
            byte[] decompressed = null;

            // Without a file system the bytes come from the URL for the latest version and are
            // used without decompression.
            if(!PlatformConstants.useFileSystem)
            {
                WWW www = WWWHelper.Create(location.url, AssetLocationExtensions.GetLatestVersion(location));
                yield return www;
                decompressed = www.bytes;
                decompressionDone = true;
            }

            // Decompression runs on a worker thread; the flag it sets in finally is polled once
            // per frame below, and a failure leaves the bytes null so no bundle is created.
            if(!decompressionDone)
            ThreadPoolWrapper.QueueUserWorkItem(new WaitCallback(state =>
            {
                try
                {
                    decompressed = Decompress(path, location.encryption);
                }
                catch(Exception e)
                {
                    ExceptionDebugger.DetectUnsupportedException(e);
                    decompressed = null;
                }
                finally
                {
                    decompressionDone = true;
                }
            }));

            while(!decompressionDone)
                yield return 0;

            if(decompressed != null)
            {
                var createRequest = AssetBundle.CreateFromMemory(decompressed);
                // While creation is pending the request sits in AssetLoader.createRequests, so a
                // new AssetLoader can unload the bundle if this coroutine never finishes.
                AssetLoader.createRequests.Add(createRequest);

                while(!createRequest.isDone)
                    yield return 0;

                AssetLoader.createRequests.Remove(createRequest);
                // The context holds the bundle until Load ends, so AssetLoader.OnDestroy can
                // unload it if teardown happens mid-load.
                context.temporaryBundle = this.m_bundle = createRequest.assetBundle;
            }

            SetAsset();
            // A yielded value that is not one of Unity's special instructions waits one frame,
            // after the asset has already been taken from the bundle.
            yield return 3;

            if(m_autoRelease && this.m_bundle != null)
            {
                // Unload(false) frees the bundle data but keeps objects already loaded from it, so
                // asset stays usable.
                this.m_bundle.Unload(false);
                AssetLoader.RequestAutoRelease(false);
            }

            context.temporaryBundle = null;

            if(!this.m_dontCleanup)
            {
                AssetLoader.RequestCleanup();
            }
        }

        /// <summary>
        /// Synchronous form of Load: it always reads the cached file, creates the bundle with
        /// CreateFromMemoryImmediate, and registers neither a create request nor a temporary
        /// bundle.
        /// </summary>
        public void LoadImmediate(AssetLocation location)
        {
            m_dontCleanup = location.dontCleanup;

            var path = location.cachePath;
            byte[] decompressed = null;

            try
            {
                decompressed = Decompress(path, location.encryption);
            }
            catch (Exception e)
            {
                ExceptionDebugger.DetectUnsupportedException(e);
                decompressed = null;
            }

            if (decompressed != null)
            {
                m_bundle = AssetBundle.CreateFromMemoryImmediate(decompressed);
                decompressed = null;
            }

            SetAsset();

            if (m_autoRelease && m_bundle != null)
            {
                m_bundle.Unload(false);
                AssetLoader.RequestAutoRelease(false);
            }

            if (!location.dontCleanup)
            {
                AssetLoader.RequestCleanup();
            }
        }

        private void SetAsset()
        {
            if(this.m_bundle != null)
            {
                this.asset = m_bundle.mainAsset;
            }
        }

        //-----------------------------------------
        // 언로드 (오버라이딩)
        //-----------------------------------------

        public override void Unload()
        {
            base.Unload();

            // Auto-release bundles already dropped their data after loading, so only other bundles
            // are unloaded here, together with their loaded objects.
            if(m_bundle != null && !this.m_autoRelease)
            {
                this.m_bundle.Unload(true);
            }

            if(this.m_autoRelease || m_unloadUnusedAssets)
            {
                // A holder with m_unloadUnusedAssets makes a full request; a plain auto-release
                // holder adds one to the count.
                AssetLoader.RequestAutoRelease(m_unloadUnusedAssets);
            }

            if(!m_dontCleanup)
            {
                AssetLoader.RequestCleanup();
            }
        }
    }
}
