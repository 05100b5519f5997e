/*
 * Keeps one SpawnPool under the singleton's object, made on the first GetPool call; after
 * DestroyPool, the next GetPool makes a fresh one.
 */
using UnityEngine;
using PathologicalGames;

namespace Tools
{
    /// <summary>
    /// 对象池管理：一个常驻的 SpawnPool，切换场景时由 DestroyPool 整个销毁
    /// </summary>
    public class HNGamePoolManager : HNBehaviourSingleton<HNGamePoolManager>
    {
        private SpawnPool pool;

        public SpawnPool GetPool()
        {
            if (pool == null)
            {
                GameObject poolObject = new GameObject("HNGamePool");
                // Parenting ties the pool's lifetime to the singleton's object.
                poolObject.transform.SetParent(transform, false);
                pool = poolObject.AddComponent<SpawnPool>();
            }
            return pool;
        }

        /// <summary>
        /// 销毁对象池及其生成的所有对象
        /// </summary>
        public void DestroyPool()
        {
            if (pool != null)
            {
                Destroy(pool.gameObject);
                pool = null;
            }
        }
    }
}
