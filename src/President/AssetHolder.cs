namespace President
{
    using System.Collections;
    using System.Collections.Generic;

    using System;
    using System.Diagnostics;
    using UnityEngine;

    public abstract class AssetHolder
    {
        /// <summary>
        /// Shared placeholder handed to observers on timeout or failed load.
        /// </summary>
        public static readonly AssetHolder NULL = new Core.NullAssetHolder();

        public AssetLocation location { get; private set; }
        public string hash { get; private set; }
        public UnityEngine.Object asset { get; protected set; }

        private int m_refCount; // 해당 번들의 레퍼런스 count
        private List<string> m_labels; // 레퍼런스를 가지고 있는 사람들의 목록

        /* NOTE 주의할 점: asset_holder는 로드가 되어 있는데 메모리에는 해제된 bundle이 있을 수 있다. 
         * 이렇게 되면 에셋을 Bundle.Load() 등으로 불러올 수 없기 때문에 여기도 Unload 되었다는 사실을 알려줄 필요가 있다.
         * 이 점 숙지하고 코딩하기 바람. 
         */
        public event Action OnUnload = delegate { };

        protected AssetHolder()
        {
            // Starts at 1. This reference belongs to the loading context, which releases it in
            // Finish after taking one per observer.
            this.m_refCount = 1;
            this.m_labels = new List<string>();
        }

        public abstract IEnumerator Load(AssetLocation location, AssetLoadingContext context);

        /// <summary>
        /// With Conditional, calls to these vanish unless DEBUG_ASSET_LEAK is defined, so labels
        /// are only tracked in that build.
        /// </summary>
        [Conditional("DEBUG_ASSET_LEAK")]
        private void AddLabel(string label)
        {
            this.m_labels.Add(label);
        }

        [Conditional("DEBUG_ASSET_LEAK")]
        private void RemoveLabel(string label)
        {
            this.m_labels.Remove(label);
        }

        public virtual bool HasValidAsset()
        {
            return this.asset != null;
        }

        public override string ToString()
        {
            return string.Format("{0}, {1}", this.asset, m_labels.Dumped());
        }

        //-----------------------------------------
        // shrink, release
        //-----------------------------------------

        /// <summary>
        /// 외부에서 에셋 번들의 레퍼런스 카운트를 늘려줍니다.
        /// </summary>
        public void Acquire(string label)
        {
            // The label is not recorded here; only the count changes.
            ++this.m_refCount;
        }

        /// <summary>
        /// 외부에서 에셋 번들의 레퍼런스 카운트를 줄여줍니다.
        /// 단, 이건 개인적으로 shrink 하는 것이 아니라
        /// 부른 사람이 더이상 해당 번들을 쓰지 않겠다는 뜻과 같습니다.
        /// 레퍼런스 카운트가 0이 되면 언로드 됩니다. (단 해당 번들 의존하는 번들이 없어야 합니다.)
        /// </summary>
        public void Release(string label)
        {
            // At zero the loader unloads the holder and drops it from its cache. With no loader
            // instance, the count just falls.
            --this.m_refCount;

            if (AssetLoader.hasInstance && this.m_refCount == 0 && AssetLoader.Instance)
                AssetLoader.Instance.Unload(this);
        }

        /// <summary>
        /// Release를 요청하되 Update에서 리소스 언로드를 수행하도록 합니다.
        /// </summary>
        public void RequestRelease(string label = AssetLoader.defaultLabel)
        {
            // Defers the Release to the loader's next Update. Nothing happens without a loader
            // instance.
            if (AssetLoader.Instance)
                AssetLoader.Instance.RequestUnload(this, label);
        }

        public virtual void Unload()
        {
            this.OnUnload();
        }

        public void SetLocation(AssetLocation loc)
        {
            this.location = loc;
        }

        public void SetHash(string hash)
        {
            this.hash = hash;
        }

        public static AssetHolder Create(AssetLocation location, string label)
        {
            AssetHolder ret = null;
            // location.type must be one of the four types below; each maps to its own holder
            // class.
            if(location.type == AssetLocation.Type.ASSET_BUNDLE)
            {
                ret = new SingleAssetBundleHolder(location.assetType, false);
            }
            else if(location.type == AssetLocation.Type.ASSET_BUNDLE_AUTORELEASE)
            {
                ret = new SingleAssetBundleHolder(location.assetType, true, location.unloadUnusedAssets);
            }
            else if(location.type == AssetLocation.Type.INDEX)
            {
                ret = new AssetIndexHolder();
            }
            else if(location.type == AssetLocation.Type.MULTI_ASSET_BUNDLE)
            {
                ret = new MultiAssetBundleHolder(location.assetType);
            }
            ret.SetLocation(location);
            ret.SetHash(location.hash);

            return ret;
        }
    }
}

namespace Core
{
    using UnityEngine;
    using System.Collections;
    using System.Security.Cryptography;
    using President;

    class NullAssetHolder : AssetHolder
    {
        public override IEnumerator Load(AssetLocation location, AssetLoadingContext context)
        {
            yield break;
        }

        public override void Unload()
        {
            base.Unload();
        }
    }
}
