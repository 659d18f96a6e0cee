/*
 * Singleton that owns the atlases, a cache of finished sprites keyed by location, and the packing
 * pipeline. Add returns a cached sprite immediately, joins a context already handling the same
 * location, or queues a new context. LateUpdate ticks the pipeline 40 times per frame. Each tick
 * advances the waiting contexts, moves one into the processing set when there is room, and
 * completes the contexts that have finished. The static size getters read the flags set by Setup
 * every time they are called.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace President.SpritePacker {
	public class SlabPacker : SingletonBehaviour<SlabPacker> {
		public readonly static int SlabMargin = 2;

		const int MAX_PROCESSING = 5;

		static bool s_useLqAtlasScale = false; 
		static bool s_useLqAtlasSize = false;
		static bool s_useLqAssets = false;

		/// <summary>
		/// 2048, or 1024 when the low-quality atlas size is on.
		/// </summary>
		public static int AtlasSize {
			get { 
				int baseValue = 0;
				baseValue = 2048;

				if (s_useLqAtlasSize) {
					baseValue >>= 1;
				}
				return baseValue;
			}
		}
		
		public static int SlabWidth {
			get { 
                return s_useLqAssets ? 50 : 100;
			}
		}

		public static int SlabWidthWithMargin {
			get {
				return SlabWidth + SlabMargin * 2;
			}
		}

		/// <summary>
		/// How many margin-padded columns fit across the atlas, using integer division. For
		/// example, 2048 / 104 = 19, or with low-quality assets 2048 / 54 = 37.
		/// </summary>
		public static int UnitSize {
			get {
				return AtlasSize / SlabWidthWithMargin;
			}
		}

		public List<SlabAtlas> m_atlases = new List<SlabAtlas>();
		Dictionary<AssetLocation, SlabbedSpriteHolder> m_sprites = new Dictionary<AssetLocation, SlabbedSpriteHolder>();
		Queue<PackingContext> m_packings = new Queue<PackingContext>();
		HashSet<PackingContext> m_processings = new HashSet<PackingContext>();

		public List<SlabAtlas> atlases {
			get {
				return m_atlases;
			}
		}

		public static bool useLqAtlasScale {
			get {
				return s_useLqAtlasScale;
			}
		}

        public static bool useLqAssets {
            get {
                return s_useLqAssets;
            }
        }

        public static void Setup(bool useLqAtlasScale, bool useLqAtlasSize, bool useLqAssets)
        {
			s_useLqAtlasScale = useLqAtlasScale;
			s_useLqAtlasSize = useLqAtlasSize;
            s_useLqAssets = useLqAssets;
        }

        /// <summary>
        /// Rounds up. For example, a width of 250 with SlabWidth 100 needs 3 units.
        /// </summary>
        public static int GetRequiredUnits(int width) {
			return Mathf.CeilToInt((float)width / (float)SlabWidth);
		}

		public bool Contains(AssetLocation key) {
			return m_sprites.ContainsKey(key);
		}

		public void Add(AssetLocation key, AssetHolder baseAsset, AssetHolder materialAsset, Action<SlabbedSpriteHolder> callback) {
			if (m_sprites.ContainsKey(key)) {
				var spriteHolder = m_sprites[key];
				callback(spriteHolder);
				return;
			}

			// Checks both running and waiting contexts, so a location is never packed twice
			// concurrently. Later requesters just attach their callback.
			var context = m_processings.Concat(m_packings).FirstOrDefault(x=>x.location.Equals(key));
			if(context != null) {
				context.Add(callback);
				return;
			}

			m_packings.Enqueue(new PackingContext(this, key, baseAsset, materialAsset, callback));
		}

		/// <summary>
		/// Only drops the cache entry and does not free any slabs.
		/// </summary>
		public void Remove(AssetLocation key) {
			bool success = m_sprites.Remove(key);
        }

		public void OnEmpty(SlabAtlas atlas) {
			m_atlases.Remove(atlas);
			atlas.Discard();
		}

		void LateUpdate() {
			for (int i = 0; i < 40; ++i) {
				Tick();
			}
		}

		void Tick() {
			if(m_packings.Count > 0) {
				// Waiting contexts are ticked too, so their Process coroutines start and advance
				// before they enter the processing set.
				foreach(var context in m_packings) {
					context.Tick();
				}
			}

			// Because the check is <=, up to MAX_PROCESSING + 1 contexts, which is 6, can be
			// processing at once.
			if (m_processings.Count <= MAX_PROCESSING && m_packings.Count > 0) {
				m_processings.Add(m_packings.Dequeue());
			}

			if (m_processings.Count == 0) {
				return;
			}

			// Iterates over a copy, so finished contexts can be removed from the set during the
			// loop.
			foreach(var context in m_processings.ToArray()) {
				context.Tick();
				if (context.isFinished) {
					m_processings.Remove(context);
					OnCompletePack(context);
				}
			}
		}

		/// <summary>
		/// Caches the sprite and passes it, or null on failure, to every callback. It then drops
		/// the reference the holder was created with. If no callback acquired it, the count reaches
		/// zero, the slabs are freed and the cache entry is removed. Finally it releases the
		/// holders the context acquired.
		/// </summary>
		void OnCompletePack(PackingContext context) {
			if(context.sprite != null) {
				m_sprites[context.location] = context.sprite;
			}

			foreach(var callback in context.callbacks) {
				callback(context.sprite);
			}

			if (context.sprite != null) {
				context.sprite.Release();
			}
			context.Finish();

			AssetLoader.RequestCleanup();
		}

		void OnDestroy() {
			foreach(var atlas in m_atlases) {
				atlas.Discard();
			}
		}

		/// <summary>
		/// Always adds a new empty atlas and returns true.
		/// </summary>
		public bool Expand() {
			m_atlases.Add(new SlabAtlas(this));
			return true;
		}

		public void DestroyAfter(UnityEngine.Object obj) {
			StartCoroutine(_DestroyAfter(obj, 3f));
		}

		IEnumerator _DestroyAfter(UnityEngine.Object obj, float time) {
			yield return new WaitForSeconds(time);
			Destroy(obj);
		}
	}
}
