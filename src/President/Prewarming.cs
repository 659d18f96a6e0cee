/*
 * Warms caches in Awake: it fills PrefabCache with inactive copies of each listed prefab and
 * starts asynchronous loads of the listed Resources paths.
 */
using UnityEngine;
using System.Collections.Generic;

namespace President
{
    public class Prewarming : MonoBehaviour
    {

        [SerializeField]
        private List<PrewarmingEntry> m_prewarmings;

        [SerializeField]
        private List<string> m_resources;

        public Prewarming()
        {
        }

        void Awake()
        {
            PrewarmPrefab();
            PrewarmResources();
        }

        void PrewarmResources()
        {
            foreach(var resource in m_resources)
            {
                // The load request is not kept; this call only starts the loading.
                Resources.LoadAsync(resource);
            }
        }

        void PrewarmPrefab()
        {
            foreach (var entry in m_prewarmings)
            {
                var instances = new List<Object>();
                // All copies of an entry are acquired before any is released, so each Acquire
                // creates or takes a distinct copy; with a count of 3 and an empty pool, three
                // copies end up queued.
                for (var i = 0; i < entry.count; i++)
                {
                    var instance = PrefabCache.Instance.AcquireAsPrewarm(entry.prefab);
                    instances.Add(instance);
                    (instance as GameObject).SetActive(false);
                }
                foreach (var instance in instances)
                {
                    PrefabCache.Instance.Release(instance);
                    (instance as GameObject).transform.parent = transform;
                }
            }
        }
    }

    [System.Serializable]
    public class PrewarmingEntry
    {
        public GameObject prefab;
        public int count;  
    }
}
