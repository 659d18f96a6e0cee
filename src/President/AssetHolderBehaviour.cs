/*
 * Owns a set of requesters made from generator objects and disposes them when they are replaced or
 * when the GameObject is destroyed.
 */
namespace President
{
    using UnityEngine;

    using System.Collections.Generic;
    using System.Linq;

    public class AssetHolderBehaviour : MonoBehaviour
    {
        private List<IRequester> m_requesters = new List<IRequester>();

        public void Set<T>(IEnumerable<T> locations) where T : IRequesterGenerator
        {
            // ToList makes Generate run for every location now, before the old requesters are
            // disposed, rather than lazily at a later enumeration.
            List<IRequester> requesters = locations.Select(x => x.Generate()).ToList();
            foreach (var holder in m_requesters)
            {
                holder.Dispose();
            }

            m_requesters = requesters;
        }

        void OnDestroy()
        {
            foreach (var holder in m_requesters)
            {
                holder.Dispose();
            }
            m_requesters.Clear();
        }
    }
}
