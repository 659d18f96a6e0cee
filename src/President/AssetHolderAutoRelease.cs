/*
 * Keeps an asset holder referenced while the GameObject carrying this component lives, taking one
 * reference in Set and returning it when the object is destroyed.
 */
namespace President
{
    using UnityEngine;

    public class AssetHolderAutoRelease : MonoBehaviour
    {
        private AssetHolder m_holder;

        public void Set(AssetHolder holder)
        {
            this.m_holder = holder;
            holder.Acquire("autorelease");
        }

        void OnDestroy()
        {
            this.m_holder.Release("autorelease");
        }
    }
}
