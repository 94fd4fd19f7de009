using System.Collections.Generic;
using UnityEngine;

namespace Continue.Utilities.Pools {
    /// <summary>
    /// Manages the lifecycle of each instanced prefab pool. You should not need to reference this static class
    /// directly.
    /// </summary>
    public static class PoolManager {
        private static List<IPool> allPools;

        /// <summary>
        /// The pools by the name of their GameObject.
        /// </summary>
        public static readonly Dictionary<string, IPool> Pools = new Dictionary<string, IPool>();

        /// <summary>
        /// Proxies despawning to the corresponding object pool that owns the instance.
        /// </summary>
        /// <param name="instance">The instance to be despawned.</param>
        public static void DespawnInstance(Component instance) {
            IPool owningPool = GetPoolForInstance(instance);
            if (owningPool != null) {
                owningPool.Despawn(instance);
            }
        }
        
        /// <summary>
        /// Gets the object pool that owns the specified instance.
        /// </summary>
        /// <param name="instance">The instance to search pool ownership for.</param>
        public static IPool GetPoolForInstance(Component instance) {
            if (allPools != null) {
                foreach (IPool pool in allPools) {
                    if (pool.OwnsInstance(instance)) {
                        return pool;
                    }
                }
            }

            return null;
        }

        internal static void AddPool(IPool poolToAdd) {
            Pools[((Component)poolToAdd).name] = poolToAdd;
            if (allPools == null) {
                allPools = new List<IPool>();
            } else if (allPools.Contains(poolToAdd)) {
                return;
            }
            allPools.Add(poolToAdd);
        }

        internal static void RemovePool(IPool poolToRemove) {
            Pools.Remove(((Component)poolToRemove).name);
            if (allPools == null) return;
            allPools.Remove(poolToRemove);
        }
    }
}
