/*
 * Pairs a base and a material asset holder for one building sprite. It acquires both under the
 * "sprite holder" tag when built with them, releases both under that tag, and passes both to a
 * SpriteController to present.
 */
using UnityEngine;

namespace President.Grid {
	public class BuildingSpriteHolder {

		protected AssetHolder m_baseHolder;
		AssetHolder m_materialHolder;

		public BuildingSpriteHolder () {
		}

		public BuildingSpriteHolder (AssetHolder baseHolder, AssetHolder materialHolder) {
			m_baseHolder = baseHolder;
			m_materialHolder = materialHolder;
			// Each Acquire here is balanced by one Release with the same tag in Release.
			m_baseHolder.Acquire ("sprite holder");
			m_materialHolder.Acquire ("sprite holder");
		}

		public AssetHolder baseHolder {
			get {
				return m_baseHolder;
			}
		}

		public virtual void Release () {
			m_baseHolder.Release ("sprite holder");
			m_materialHolder.Release ("sprite holder");
		}

		public virtual void Present (SpriteController controller) {
			controller.Present (m_baseHolder, m_materialHolder);
		}

	}

}
