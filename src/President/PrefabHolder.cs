/*
 * Wraps one pooled prefab copy that exists only while the holder is active. SetActive(true) takes
 * a copy from PrefabCache, activates it and passes it to the initializer. SetActive(false) parks
 * the copy under the cache's invalidObjectRoot, deactivates it, returns it to the cache and then
 * calls the disposer. The non-generic base and SafeSetActive let callers toggle holders without
 * knowing the type and without checking for null.
 */
using UnityEngine;

namespace President
{
    public abstract class PrefabHolder
    {
        public abstract bool isActive { get; }
        public abstract void SetActive(bool flag);
    }

    public static class PrefabHolderExtensions
    {
        /// <summary>
        /// HolderがnullでもエラーなくSetActiveを行う。
        /// </summary>
        /// <param name="holder"></param>
        /// <param name="flag"></param>
        public static void SafeSetActive(this PrefabHolder holder, bool flag)
        {
            if (holder == null)
            {
                return;
            }
            holder.SetActive(flag);
        }
    }
    
    public class PrefabHolder<T> : PrefabHolder where T : Object
    {
        private System.Action<T> m_initializer;
        private System.Action<T> m_disposer;
        /// <summary>
        /// Holds the last requested state; only a change from it does anything, so repeated
        /// SetActive(true) calls keep the same copy.
        /// </summary>
        private bool m_lastFlag;
        private Object m_prefab;
        private Object m_instance;

        public PrefabHolder(Object prefab, System.Action<T> initializer, System.Action<T> disposer = null)
        {
            m_prefab = prefab;
            m_initializer = initializer;
            m_disposer = disposer;
        }

        public T instance
        {
            get
            {
                // Returns null when the holder is inactive, or when T does not match what Acquire
                // returned: a GameObject for a GameObject prefab, otherwise the prefab's component
                // type.
                return m_instance as T;
            }
        }

        public override bool isActive
        {
            get
            {
                return m_instance != null;
            }
        }

        public override void SetActive(bool flag)
        {
            if (flag && !m_lastFlag)
            {
                m_instance = Singleton<PrefabCache>.Instance.Acquire(m_prefab);
                _SetActive(true);
                // The initializer must be non-null, and it runs after the copy has been activated.
                m_initializer((m_instance as T));
            }
            else if (!flag && m_lastFlag)
            {
                // Reparenting happens before deactivation and release, and the disposer still
                // receives the copy even though it is already back in the pool.
                GetGameObject().transform.parent = Singleton<PrefabCache>.Instance.invalidObjectRoot;
                _SetActive(false);
                Singleton<PrefabCache>.Instance.Release(m_instance);
                if(m_disposer != null)
                {
                    m_disposer(m_instance as T);
                }
                m_instance = null;
            }
            m_lastFlag = flag;
        }

        GameObject GetGameObject()
        {
            if (m_instance is GameObject) return m_instance as GameObject;
            if (m_instance is Component) return (m_instance as Component).gameObject;
            return null;
        }

        public Transform FindChild(string path)
        {
            if (m_instance is Component) return ((Component)m_instance).transform.FindChild(path);
            if (m_instance is GameObject) return ((GameObject)m_instance).transform.FindChild(path);
            return null;
        }

        private void _SetActive(bool flag)
        {
            GetGameObject().SetActive(flag);
        }
    }
}
