/*
 * Loads a base asset and a material asset through two asset requesters. Whenever a holder update
 * leaves both holders present, it asks the packer to pack them, keyed by the base location.
 * Repeated updates call Add again, which returns the cached sprite or joins the context already in
 * progress. The resulting sprite holder is kept until Dispose releases it.
 */
using UnityEngine;


namespace President.SpritePacker {
	public class SlabRequester {
		private AssetHolder m_baseHolder;
		private AssetHolder m_materialHolder;
		private SlabbedSpriteHolder m_spriteHolder;
		private AssetLocation m_baseLocation;

		private AssetRequester m_baseRequester = new AssetRequester(0);
		private AssetRequester m_materialRequester = new AssetRequester(0);

		public SlabRequester(AssetLocation baseLocation, AssetLocation materialLocation) {
			m_baseLocation = baseLocation;
			m_baseRequester.OnUpdateHolder += OnUpdateBase;
			m_materialRequester.OnUpdateHolder += OnUpdateMaterial;

			// Handlers are attached before the locations are assigned, so any update raised in
			// response reaches them.
			m_baseRequester.asset = baseLocation;
			m_materialRequester.asset = materialLocation;
		}

		public SlabbedSpriteHolder spriteHolder { 
			get {
				return m_spriteHolder;
			}
		}

		private void OnUpdateBase(AssetHolder baseHolder) {
			m_baseHolder = baseHolder;
			PackIfNeeded();
		}

		private void OnUpdateMaterial(AssetHolder materialHolder) {
			m_materialHolder = materialHolder;
			PackIfNeeded();
		}

		private void PackIfNeeded() {
			if(m_materialHolder != null && m_baseHolder != null) {
				SlabPacker.Instance.Add(m_baseLocation, m_baseHolder, m_materialHolder, OnCompletePack);
			}
		}

		private void OnCompletePack(SlabbedSpriteHolder holder) {
			// This is null when packing failed.
			m_spriteHolder = holder;
		}

		public void Dispose() {
			if (m_materialRequester != null) {
				m_materialRequester.Dispose();
				m_materialRequester = null;
			}

			if (m_baseRequester != null) {
				m_baseRequester.Dispose();
				m_baseRequester = null;
			}

			// Drops this requester's reference to the packed sprite, which may free its slabs.
			if (m_spriteHolder != null) {
				m_spriteHolder.Release();
				m_spriteHolder = null;
			}
		}
	}
}
