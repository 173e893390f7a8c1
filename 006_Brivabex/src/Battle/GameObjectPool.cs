/*
 * Recycles GameObject instances per prefab. Prefabs are loaded by asset path once and cached; each
 * prefab gets a queue of spare instances keyed by its instance ID, and every handed-out instance
 * is recorded against its prefab's ID so ReleaseInstance can return it to the right queue. Spares
 * sit under an inactive Cache child, a queue holds at most m_poolSize of them, and surplus
 * releases are destroyed. The character and battle asset bundles stay locked from Awake until
 * disposal.
 */
using Brivabex.App;
using Dvm;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Brivabex.Battle
{
    internal class GameObjectPool : CmBehaviour
    {
        /// <summary>
        /// One prefab's spare instances, oldest first.
        /// </summary>
        class Pool
        {
            public readonly GameObject Prefab;
            public readonly Queue<GameObject> Instances;

            public Pool(GameObject prefab)
            {
                Prefab = prefab;
                Instances = new Queue<GameObject>();
            }
        }

        /// <summary>
        /// Cap on spares per prefab, applied both when pre-creating and when releasing; it does not
        /// limit how many live instances exist.
        /// </summary>
        [SerializeField]
        private int m_poolSize = 10;

        /// <summary>
        /// Bundle locks held for this object's lifetime and released in OnDispose.
        /// </summary>
        private IDisposable m_characterAbLocker;
        private IDisposable m_battleAbLocker;

        private Transform m_cacheRoot;

        /// <summary>
        /// Pools keyed by prefab instance ID.
        /// </summary>
        private Dictionary<int, Pool> m_pools = new Dictionary<int, Pool>();
        /// <summary>
        /// Live instance ID to prefab instance ID; an entry exists only between CreateInstance and
        /// ReleaseInstance.
        /// </summary>
        private Dictionary<int, int> m_objectPoolKeys = new Dictionary<int, int>();
        /// <summary>
        /// Loaded prefabs by asset path, so each path is loaded only once.
        /// </summary>
        private Dictionary<string, GameObject> m_prefabsByPath = new Dictionary<string, GameObject>();

        #region MonoBehaviour

        private void Awake()
        {
            m_characterAbLocker = AppRuntime.AssetDepot.LockBundle("characters");
            m_battleAbLocker = AppRuntime.AssetDepot.LockBundle("battle");

            var cacheGo = new GameObject("Cache");
            cacheGo.transform.parent = transform;
            m_cacheRoot = cacheGo.transform;

            // Spares parked under this inactive child neither render nor update, and a reused one
            // comes back to life just by being reparented, without touching its own active flag.
            cacheGo.SetActive(false);
        }

        #endregion

        #region CmBehaviour

        protected override void OnDispose()
        {
            DisposableObject.SafeDispose(ref m_characterAbLocker);
            DisposableObject.SafeDispose(ref m_battleAbLocker);

            base.OnDispose();
        }

        #endregion

        #region Create instance

        /// <summary>
        /// Create an instance from exists pool with specified prefab's path.
        /// Then recreate a pool if it is missing.
        /// </summary>
        public GameObject CreateInstance(string assetPath, Vector3 position, Quaternion rotation, Transform parent)
        {
            // Get prefab
            var prefab = EnsurePrefab(assetPath);

            // Create instance.
            return CreateInstance(prefab, position, rotation, parent);
        }

        /// <summary>
        /// Create an instance from exists pool with specified prefab's path.
        /// </summary>
        public GameObject CreateInstance(string assetPath, Vector3 position, Transform parent)
        {
            // These shortcuts read position or rotation from parent, so parent must not be null.
            return CreateInstance(assetPath, position, parent.rotation, parent);
        }

        /// <summary>
        /// Create an instance from exists pool with specified prefab's path.
        /// </summary>
        public GameObject CreateInstance(string assetPath, Transform parent)
        {
            return CreateInstance(assetPath, parent.position, parent.rotation, parent);
        }

        /// <summary>
        /// Create an instance from exists pool with specified prefab.
        /// Then recreate a pool if it is missing.
        /// </summary>
        public GameObject CreateInstance(GameObject prefab, Vector3 position, Quaternion rotation, Transform parent)
        {
            // Get or create pool from exists pool.
            var pool = EnsurePool(prefab);

            // Create instance.
            return CreateInstance(pool, position, rotation, parent);
        }

        /// <summary>
        /// Create an instance from exists pool with specified prefab.
        /// </summary>
        public GameObject CreateInstance(GameObject prefab, Vector3 position, Transform parent)
        {
            return CreateInstance(prefab, position, parent.rotation, parent);
        }

        /// <summary>
        /// Create an instance from exists pool with specified prefab.
        /// </summary>
        public GameObject CreateInstance(GameObject prefab, Transform parent)
        {
            return CreateInstance(prefab, parent.position, parent.rotation, parent);
        }

        #endregion

        #region Pre-create instance

        /// <summary>
        /// Pre-create an instance and put it into the pool.
        /// </summary>
        public void PreCreateInstance(string assetPath)
        {
            var prefab = EnsurePrefab(assetPath);

            PreCreateInstance(prefab);
        }

        /// <summary>
        /// Pre-create an instance and put it into the pool.
        /// </summary>
        public void PreCreateInstance(GameObject prefab)
        {
            var pool = EnsurePool(prefab);

            // Adds at most one spare per call and none once the queue is full, so warming N
            // instances takes N calls.
            if (pool.Instances.Count < m_poolSize)
            {
                // Instantiated straight under the inactive cache root.
                var instance = Instantiate(pool.Prefab, m_cacheRoot);
                pool.Instances.Enqueue(instance);
            }
        }

        #endregion

        #region Ensure pool & prefab

        public GameObject EnsurePrefab(string assetPath)
        {
            GameObject prefab;

            if (!m_prefabsByPath.TryGetValue(assetPath, out prefab))
            {
                // On a cache miss the prefab is loaded through the asset depot; the load reference
                // is disposed as soon as the prefab is read, and the prefab object itself stays in
                // the dictionary.
                using (var prefabRef = AppRuntime.AssetDepot.Load<GameObject>(assetPath))
                {
                    prefab = prefabRef.Asset;

                    m_prefabsByPath.Add(assetPath, prefab);
                }
            }

            return prefab;
        }

        Pool EnsurePool(GameObject prefab)
        {
            // The prefab's instance ID is the key, so one prefab reached by path or passed
            // directly shares one pool.
            var prefabId = prefab.GetInstanceID();

            Pool pool;
            if (!m_pools.TryGetValue(prefabId, out pool))
            {
                pool = new Pool(prefab);
                m_pools.Add(prefabId, pool);
            }

            return pool;
        }

        #endregion

        #region Internal

        private GameObject CreateInstance(Pool pool, Vector3 position, Quaternion rotation, Transform parent)
        {
            GameObject instance;

            // Unity's bool conversion is false for a destroyed object, so only a still-existing
            // head of the queue is reused; otherwise a new instance is made.
            if (pool.Instances.Count > 0 && pool.Instances.Peek())
            {
                instance = pool.Instances.Dequeue();
                instance.transform.position = position;
                instance.transform.rotation = rotation;
                // Assigning parent through this property keeps the world pose, so the position and
                // rotation set above survive; leaving the inactive cache root makes the instance
                // active in the hierarchy if its new parent is.
                instance.transform.parent = parent;
            }
            else
            {
                instance = Instantiate(pool.Prefab, position, rotation, parent);
            }

            // Records the owning pool; ReleaseInstance depends on this entry.
            m_objectPoolKeys.Add(instance.GetInstanceID(), pool.Prefab.GetInstanceID());

            return instance;
        }

        #endregion

        #region Release instance

        public void ReleaseInstance(GameObject go)
        {
            int prefabId;

            // The entry is removed on release, so an unknown or already released instance reaches
            // the throw below.
            if (m_objectPoolKeys.TryGetValue(go.GetInstanceID(), out prefabId))
            {
                // Invoke IRecyclable
                foreach (var recyclable in go.GetComponents<IRecyclable>())
                {
                    recyclable.OnRelease();
                }

                var pool = m_pools[prefabId];

                // Spares beyond m_poolSize are destroyed instead of queued.
                if (pool.Instances.Count < m_poolSize)
                {
                    go.transform.parent = m_cacheRoot;
                    pool.Instances.Enqueue(go);
                }
                else
                {
                    Destroy(go);
                }

                m_objectPoolKeys.Remove(go.GetInstanceID());
            }
            else
            {
                throw new InvalidOperationException($"Instance '{go.name}' is not allocated from pool");
            }
        }

        /// <summary>
        /// For components that reset when their object goes back to the pool; OnRelease runs before
        /// the object is parked or destroyed.
        /// </summary>
        public interface IRecyclable
        {
            void OnRelease();
        }

        #endregion
    }
}
