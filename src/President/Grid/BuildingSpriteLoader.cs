/*
 * Loads a building's base and material assets and passes a holder for them to a callback, either
 * by loading both directly or by going through the slab packer. Each load path polls one frame at
 * a time until the asynchronous loader callbacks have filled the local holders. The caller's
 * callback runs before the loader releases its own tagged references, so the holder built inside
 * the callback can take its references first. Releasing a holder is deferred through a coroutine
 * on this singleton.
 */
using UnityEngine;
using System.Collections;
using President.SpritePacker;
using Core;

namespace President.Grid
{
    /// <summary>建築スプライト読み込み係</summary>
    public class BuildingSpriteLoader : SingletonBehaviour<BuildingSpriteLoader>
    {
        /// <summary>開放をリクエスト</summary>
        public void RequestRelease(BuildingSpriteHolder holder) {
            // The coroutine runs on the loader, not on the caller, so the delayed release still
            // happens if the requester's object is gone.
            StartCoroutine(_Release(holder));
        }

        /// <summary>開放</summary>
        IEnumerator _Release(BuildingSpriteHolder holder) {
            // The holder stays alive for three seconds after the request before its Release runs.
            yield return new WaitForSeconds(3.0f);
            holder.Release();
        }

        /// <summary>建築スプライト読み込み</summary>
        public void Load(
			AssetLocation baseLoc,
			AssetLocation materialLoc,
			System.Action<BuildingSpriteHolder> callback,
			bool isForcedUnUsePacker = false)
        {
			// Base names starting with "CB_rd" or "CB_rv" go through the direct path, as does
			// everything when the packer is off or the caller forces it. All other names use the
			// slab path.
			if (baseLoc.baseName.StartsWith("CB_rd") ||
				baseLoc.baseName.StartsWith("CB_rv") ||
				!SpriteController.UsePacker ||
				isForcedUnUsePacker) {
            	StartCoroutine(_Load(baseLoc, materialLoc, callback));
			} else {
				StartCoroutine(_LoadSlabbed(baseLoc, materialLoc, callback));
			}
        }
            
		/// <summary>読み込み</summary>
		IEnumerator _Load(AssetLocation baseLoc, AssetLocation materialLoc, System.Action<BuildingSpriteHolder> callback) {
			AssetHolder baseHolder = null;
			AssetHolder materialHolder = null;
			SingletonBehaviour<AssetLoader>.Instance.LoadAsset(baseLoc, (x) => { baseHolder = x; }, "raw sprite loader");
			SingletonBehaviour<AssetLoader>.Instance.LoadAsset(materialLoc, (x) => { materialHolder = x; }, "raw sprite loader");
			// This loop ends only once both loader callbacks have assigned non-null holders.
			while (baseHolder == null || materialHolder == null) { yield return 0; }
			callback(new BuildingSpriteHolder(baseHolder, materialHolder));
			// These releases use the same tag that was passed to LoadAsset, and they come after
			// the callback.
			baseHolder.Release("raw sprite loader");
			materialHolder.Release("raw sprite loader");
		}

		/// <summary>スラブをつかって読み込み</summary>
		IEnumerator _LoadSlabbed(AssetLocation baseLoc, AssetLocation materialLoc, System.Action<BuildingSpriteHolder> callback) {
			AssetHolder baseHolder = null;
			AssetHolder materialHolder = null;
			// When the packer already contains this base location, only the base asset is loaded,
			// the material is skipped, and Add receives null holders.
			if (SlabPacker.Instance.Contains(baseLoc)) {
				SingletonBehaviour<AssetLoader>.Instance.LoadAsset(baseLoc, (x) => { baseHolder = x; }, "slabbed sprite loader(1)");
				while (baseHolder == null) { yield return 0; }
				SlabPacker.Instance.Add(baseLoc, null, null, x => {
					callback(new SlabbedBuildingSpriteHolder(baseHolder, x));
				});
				baseHolder.Release("slabbed sprite loader(1)");
			} else {
				SingletonBehaviour<AssetLoader>.Instance.LoadAsset(baseLoc, (x) => { baseHolder = x; }, "slabbed sprite loader");
				SingletonBehaviour<AssetLoader>.Instance.LoadAsset(materialLoc, (x) => { materialHolder = x; }, "slabbed psirte loader");
				while (baseHolder == null || materialHolder == null) { yield return 0; }
				// The packing flag keeps the loader's base and material references alive until the
				// packer's callback fires, which is also where the caller's callback runs.
				var packing = true;
				SlabPacker.Instance.Add(baseLoc, baseHolder, materialHolder, x => { 
					packing = false;
					callback(new SlabbedBuildingSpriteHolder(baseHolder, x)); 
				});
				while (packing) { yield return 0; }
				baseHolder.Release("slabbed sprite loader");
				materialHolder.Release("slabbed psirte loader");
			}
		}
    }

    /// <summary>スラブを使った建築スプライト</summary>
    public class SlabbedBuildingSpriteHolder : BuildingSpriteHolder
    {
        /// <summary>
        /// This field is acquired in the constructor and released in Release, in both cases only
        /// when it is non-empty.
        /// </summary>
        SlabbedSpriteHolder m_spriteHolder = null;

        /// <summary>コンストラクタ</summary>
        public SlabbedBuildingSpriteHolder(
            AssetHolder baseHolder,
            SlabbedSpriteHolder spriteHolder
            ) {
            // The constructor acquires a non-empty base holder under the tag "slabbed sprite
            // holder", which Release uses to match it. The loader can then drop its own reference
            // safely.
            m_baseHolder = baseHolder;
            m_spriteHolder = spriteHolder;
            if (!m_baseHolder.IsEmpty())
                m_baseHolder.Acquire("slabbed sprite holder");
            if (!m_spriteHolder.IsEmpty())
                m_spriteHolder.Acquire();
        }

        /// <summary>開放</summary>
        public override void Release() {
            if (!m_baseHolder.IsEmpty())
                m_baseHolder.Release("slabbed sprite holder");
            if (!m_spriteHolder.IsEmpty())
                m_spriteHolder.Release();
        }

        /// <summary>スプライトコントローラーに載せる</summary>
        public override void Present(SpriteController controller) {
            // Nothing is presented unless both holders are non-empty.
            if (!m_baseHolder.IsEmpty() && !m_spriteHolder.IsEmpty()) {
                controller.PresentSlab(m_baseHolder, m_spriteHolder);
            }
        }
    }
}
