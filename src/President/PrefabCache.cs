/*
 * Pools prefab copies so that released copies are reused instead of being instantiated again.
 * Acquire resolves the prefab to its GameObject, takes a live pooled copy or instantiates a new
 * one, positions it and remembers which prefab it came from. Release looks up that mapping and
 * puts the GameObject back in that prefab's queue. Neither method activates, deactivates or
 * reparents objects; PrefabHolder and Prewarming do that themselves.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace President
{
    public class PrefabCache : Singleton<PrefabCache>
    {
        /// <summary>
        /// プレハブに含まれないが、未登録のオブジェクトをぶら下げるためのルートオブジェクト。
        /// 基本的にHolderを作るのは今のところ面倒臭いので直でインスタンス作ってるのがあるのでこれにぶら下げる。
        /// </summary>
        public Transform invalidObjectRoot;

        /// <summary>
        /// Keyed by the GameObject instance ID of a copy that is currently handed out; an entry
        /// exists only between Acquire and Release.
        /// </summary>
        private Dictionary<int, Object> m_instanceToPrefab = new Dictionary<int, Object>(); // instantiated -> prefab のマッピング
        /// <summary>
        /// Keyed by the prefab GameObject's instance ID, and holds released copies that are waiting
        /// for reuse.
        /// </summary>
        private Dictionary<int, Queue<Object>> m_instanceQueues = new Dictionary<int, Queue<Object>>();
        private static Logger logger = new Logger("assets");

        public PrefabCache()
        {
        }

        public Object AcquireAsPrewarm(Object prefab)
        {
            return Acquire(prefab, new Vector3(), new Quaternion(), true);
        }

        private Object Setup(Object obj)
        {
            // Only the root object that is returned gets OnAcquire; child handlers are not
            // notified on acquire.
            var handler = obj as IPrefabCacheHandlerRoot;
            if (handler != null)
            {
                handler.OnAcquire();
            }
            return obj;
        }

        public Object Acquire(Object prefab, Vector3 pos = new Vector3(), Quaternion rot = new Quaternion(), bool prewarm = false)
        {
            // The original argument is kept so that a component prefab is answered with the same
            // component type on the copy.
            var type = prefab;
            if (prefab is GameObject)
            {
                prefab = prefab as GameObject;
            }
            else
            {
                // The prefab must be a GameObject or a Component; anything else fails here.
                prefab = (prefab as Component).gameObject;
            }

            var id = prefab.GetInstanceID();
            Queue<Object> queue = null;
            if(!m_instanceQueues.TryGetValue(id, out queue))
            {
                queue = new Queue<Object>();
                m_instanceQueues[id] = queue;
            }
            // Unity's bool conversion is false for destroyed objects, so copies destroyed while
            // pooled are discarded before one is reused.
            while (queue.Count > 0 && !queue.Peek())
            {
                queue.Dequeue();
            }
            if (queue.Count > 0)
            {
                var instance = SetupObject(queue.Dequeue(), pos, rot);
                m_instanceToPrefab[instance.GetInstanceID()] = prefab;

                if (type is GameObject) return instance;
                else return Setup((instance as GameObject).GetComponent(type.GetType()));
            }
            var new_instance = SetupObject(Object.Instantiate(prefab), pos, rot);
            m_instanceToPrefab[new_instance.GetInstanceID()] = prefab;
            if (type is GameObject) return new_instance;
            else return Setup((new_instance as GameObject).GetComponent(type.GetType()));

        }

        private Object SetupObject(Object obj, Vector3 pos, Quaternion rot)
        {
            Transform transform = null;
            if (obj is GameObject)
            {
                transform = (obj as GameObject).transform;
            }
            else if (obj is Component)
            {
                transform = (obj as Component).transform;
            }
            if (transform)
            {
                transform.position = pos;
                transform.rotation = rot;
            }
            return obj;
        }

        /// <summary>
        /// Prefab再利用の為、無効なGameObjectをキュー
        /// </summary>
        /// <param name="instance">GameObjectClone</param>
        public bool Release(Object instance)
        {   
            var prefab = instance;
            if (instance is Component)
            {
                instance = (instance as Component).gameObject;
            }
            // When the object passed in implements IPrefabCacheHandlerRoot, only it receives
            // OnRelease; otherwise every IPrefabCacheHandler in the hierarchy receives it,
            // including inactive ones.
            var handler = prefab as IPrefabCacheHandlerRoot;
            if (handler != null)
            {
                handler.OnRelease();
            }
            else
            {
                var handlers = (instance as GameObject).GetComponentsInChildren(typeof(IPrefabCacheHandler), true).Cast<IPrefabCacheHandler>();
                foreach (var _handler in handlers)
                {
                    _handler.OnRelease();
                }
            }
            // An object that was not handed out by Acquire, or was already released, returns false
            // and is not pooled, although its handlers have already received OnRelease.
            if (m_instanceToPrefab.ContainsKey(instance.GetInstanceID()))
            {
                var originalPrefab = m_instanceToPrefab[instance.GetInstanceID()];
                m_instanceQueues[originalPrefab.GetInstanceID()].Enqueue(instance);
                m_instanceToPrefab.Remove(instance.GetInstanceID());
                return true;
            }
            return false;
        }
    }
}
