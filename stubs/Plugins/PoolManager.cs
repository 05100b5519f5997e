// Stands in for Path-o-logical Games' PoolManager (PathologicalGames.SpawnPool and PrefabPool):
// instances of a prefab are spawned from a pool, despawned back into it (inactive, under the pool)
// and reused; destroying the pool destroys every instance it made. Called members only.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public class PrefabPool
    {
        public Transform prefab;
        public GameObject prefabGO;
        public readonly List<Transform> spawned = new List<Transform>();
        public readonly List<Transform> despawned = new List<Transform>();

        public PrefabPool() { }

        public PrefabPool(Transform prefab) { this.prefab = prefab; prefabGO = prefab.gameObject; }
    }

    public class SpawnPool : MonoBehaviour
    {
        readonly List<PrefabPool> prefabPools = new List<PrefabPool>();

        public Transform group => transform;

        public void CreatePrefabPool(PrefabPool prefabPool)
        {
            if (prefabPool.prefab is null && prefabPool.prefabGO is not null) prefabPool.prefab = prefabPool.prefabGO.transform;
            if (prefabPool.prefabGO is null && prefabPool.prefab is not null) prefabPool.prefabGO = prefabPool.prefab.gameObject;
            if (GetPrefabPool(prefabPool.prefabGO) is null) prefabPools.Add(prefabPool);
        }

        public PrefabPool GetPrefabPool(GameObject prefab)
        {
            return prefabPools.Find(p => p.prefabGO == prefab);
        }

        public PrefabPool GetPrefabPool(Transform prefab) { return prefab is null ? null : GetPrefabPool(prefab.gameObject); }

        /// <summary>
        /// Unlike the library, which spawns at the world origin with no rotation, this sets no
        /// pose: a reused instance keeps its last local position and rotation, and a new one keeps
        /// the prefab's values as local ones.
        /// </summary>
        public Transform Spawn(Transform prefab) { return Spawn(prefab, group); }

        public Transform Spawn(Transform prefab, Transform parent)
        {
            PrefabPool pool = GetPrefabPool(prefab);
            if (pool is null) { pool = new PrefabPool(prefab); prefabPools.Add(pool); }
            Transform instance = null;
            while (instance is null && pool.despawned.Count > 0)
            {
                instance = pool.despawned[pool.despawned.Count - 1];
                pool.despawned.RemoveAt(pool.despawned.Count - 1);
                if (!instance) instance = null;
            }
            if (instance is null)
            {
                instance = Object.Instantiate(prefab);
                instance.name = prefab.name + (pool.spawned.Count + pool.despawned.Count + 1).ToString("000");
            }
            instance.SetParent(parent, false);
            instance.gameObject.SetActive(true);
            pool.spawned.Add(instance);
            return instance;
        }

        public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot, Transform parent)
        {
            Transform instance = Spawn(prefab, parent);
            instance.position = pos;
            instance.rotation = rot;
            return instance;
        }

        public ParticleSystem Spawn(ParticleSystem prefab, Vector3 pos, Quaternion rot, Transform parent)
        {
            return Spawn(prefab.transform, pos, rot, parent).GetComponent<ParticleSystem>();
        }

        public Transform Spawn(GameObject prefab, Vector3 pos, Quaternion rot, Transform parent)
        {
            return Spawn(prefab.transform, pos, rot, parent);
        }

        public bool IsSpawned(Transform instance)
        {
            return prefabPools.Exists(p => p.spawned.Contains(instance));
        }

        public void Despawn(Transform instance)
        {
            PrefabPool pool = prefabPools.Find(p => p.spawned.Contains(instance));
            if (pool is null)
            {
                Debug.LogWarning("SpawnPool: " + instance.name + " was not spawned by this pool");
                return;
            }
            pool.spawned.Remove(instance);
            pool.despawned.Add(instance);
            instance.gameObject.SetActive(false);
            instance.SetParent(group, false);
        }

        void OnDestroy()
        {
            foreach (PrefabPool pool in prefabPools)
            {
                foreach (Transform t in pool.spawned) if (t) Destroy(t.gameObject);
                foreach (Transform t in pool.despawned) if (t) Destroy(t.gameObject);
                pool.spawned.Clear();
                pool.despawned.Clear();
            }
        }
    }
}
