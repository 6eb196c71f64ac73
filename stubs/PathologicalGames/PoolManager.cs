// Stand-in for the PathologicalGames PoolManager plug-in: pools by name (a SpawnPool component registers under
// its poolName, or its object's name, when it wakes), prefabs added to a pool, Spawn reusing a despawned
// instance or instantiating one and sending OnSpawned, Despawn (also after a delay) sending OnDespawned and
// deactivating it.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public static class PoolManager
    {
        public static readonly Dictionary<string, SpawnPool> Pools = new Dictionary<string, SpawnPool>();
    }

    public class PrefabPool
    {
        public readonly Transform prefab;
        internal readonly List<Transform> spawned = new List<Transform>();
        internal readonly List<Transform> despawned = new List<Transform>();

        public PrefabPool(Transform prefab) { this.prefab = prefab; }
    }

    public class SpawnPool : MonoBehaviour
    {
        public string poolName = string.Empty;
        private readonly Dictionary<string, PrefabPool> m_prefabPools = new Dictionary<string, PrefabPool>();

        void Awake()
        {
            if (string.IsNullOrEmpty(poolName)) poolName = gameObject.name;
            PoolManager.Pools[poolName] = this;
        }

        void OnDestroy()
        {
            SpawnPool pool;
            if (PoolManager.Pools.TryGetValue(poolName, out pool) && pool == this) PoolManager.Pools.Remove(poolName);
        }

        public void CreatePrefabPool(PrefabPool prefabPool)
        {
            m_prefabPools[prefabPool.prefab.name] = prefabPool;
        }

        public Transform Spawn(string prefabName)
        {
            PrefabPool pool = m_prefabPools[prefabName];
            Transform instance;
            if (pool.despawned.Count > 0)
            {
                instance = pool.despawned[pool.despawned.Count - 1];
                pool.despawned.RemoveAt(pool.despawned.Count - 1);
            }
            else
            {
                // Instances are made only on demand here; the plug-in's per-prefab preloading,
                // instance limits and culling of despawned instances have no counterpart.
                instance = Instantiate(pool.prefab, transform);
                instance.name = prefabName;
            }
            pool.spawned.Add(instance);
            instance.gameObject.SetActive(true);
            instance.gameObject.BroadcastMessage("OnSpawned", SendMessageOptions.DontRequireReceiver);
            return instance;
        }

        public void Despawn(Transform instance)
        {
            foreach (PrefabPool pool in m_prefabPools.Values)
            {
                // An instance that no pool spawned is ignored here without any message, whereas
                // the plug-in reports it as not belonging to the pool.
                if (!pool.spawned.Remove(instance)) continue;
                instance.gameObject.BroadcastMessage("OnDespawned", SendMessageOptions.DontRequireReceiver);
                instance.gameObject.SetActive(false);
                pool.despawned.Add(instance);
                return;
            }
        }

        public void Despawn(Transform instance, float seconds)
        {
            StartCoroutine(DespawnAfter(instance, seconds));
        }

        private IEnumerator DespawnAfter(Transform instance, float seconds)
        {
            yield return new WaitForSeconds(seconds);
            Despawn(instance);
        }
    }
}
