/*
 * Starts loading a building sprite holder from a base location and a material location as soon as
 * it is constructed, and passes each accepted holder to OnUpdateHolder subscribers. A counter tags
 * each load so that only the newest callback is kept. A holder that arrives after Dispose is
 * released at once. Generator stores the constructor arguments, so each Generate call returns a
 * new requester that is already loading.
 */
using UnityEngine;
using System;
using President.SpritePacker;

namespace President.Grid {
	public class BuildingSpriteRequester : IRequester
    {
		/// <summary>
		/// Raised by every load request and by Dispose. A callback whose captured value no longer
		/// matches is stale.
		/// </summary>
		int m_context;
		BuildingSpriteHolder m_holder;

        AssetLocation m_baseLocation;
        AssetLocation m_materialLocation;
        bool isForcedUnusePacker;

        /// <summary>
        /// Starts with an empty handler so it can be invoked without a null check.
        /// </summary>
        private Action<BuildingSpriteHolder> OnUpdateHolderInternal = (x)=>{};
        public event Action<BuildingSpriteHolder> OnUpdateHolder
		{
			add
			{
				OnUpdateHolderInternal += value;
			}

			remove
			{
				OnUpdateHolderInternal -= value;
			}
		}

        public AssetLocation asset{get{return m_baseLocation;}}

		public BuildingSpriteRequester(AssetLocation baseLocation, AssetLocation materialLocation, bool isForcedUnusePacker)
		{
            m_baseLocation = baseLocation;
            m_materialLocation = materialLocation;
            this.isForcedUnusePacker = isForcedUnusePacker;
			RequestLoad();
		}

		void RequestLoad()
		{
			m_context ++;
			var currentContext = m_context;
            SingletonBehaviour<BuildingSpriteLoader>.Instance.Load(m_baseLocation, m_materialLocation, holder => 
			{
				if(currentContext == m_context)
				{
					if(m_holder != null)
					{
						// Releases the replaced holder before storing the new one, so at most one
						// holder is held.
						m_holder.Release();
					}

					m_holder = holder;
					OnUpdateHolderInternal(m_holder);
                }
                else
                {
                    // The result is stale, for example when the load captured context 1 but
                    // Dispose raised it to 2. It is released here instead of being kept.
                    holder.Release();
                }
			}, isForcedUnusePacker);
		}

		public void Dispose()
		{
			m_context ++;
			if(m_holder != null)
			{
				m_holder.Release();
			}
            m_baseLocation = null;
            m_materialLocation = null;
            m_holder = null;
		}

		public class Generator : IRequesterGenerator
		{
            AssetLocation m_baseLoc;
            AssetLocation m_materialLoc;
            bool isForcedUnusePacker;

			public Generator(AssetLocation baseLoc, AssetLocation materialLoc, bool isForcedUnusePacker){
				m_baseLoc = baseLoc;
                m_materialLoc = materialLoc;
                this.isForcedUnusePacker = isForcedUnusePacker;
            }

			public IRequester Generate()
			{
                return new BuildingSpriteRequester(m_baseLoc, m_materialLoc, isForcedUnusePacker);
			}
		}
	}
}
