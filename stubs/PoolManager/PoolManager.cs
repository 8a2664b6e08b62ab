// Stand-in for PoolManager (PathologicalGames): named pools that reuse despawned instances of Resources prefabs.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public static class PoolManager
    {
        public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
    }

    public class SpawnPoolsDict
    {
        readonly Dictionary<string, SpawnPool> pools = new Dictionary<string, SpawnPool>();

        /// <summary>
        /// An unknown pool name creates an empty pool here, whereas PoolManager's SpawnPoolsDict
        /// throws KeyNotFoundException for a pool that was not made with Pools.Create.
        /// </summary>
        public SpawnPool this[string poolName] => pools.TryGetValue(poolName, out SpawnPool p) ? p : pools[poolName] = new SpawnPool();
    }

    public class SpawnPool
    {
        readonly Dictionary<Transform, string> prefabOf = new Dictionary<Transform, string>();
        readonly List<Transform> despawned = new List<Transform>();

        public Transform Spawn(string prefabName)
        {
            despawned.RemoveAll(t => t == null);
            Transform inst = despawned.Find(t => prefabOf[t] == prefabName);
            if (inst != null)
            {
                despawned.Remove(inst);
                inst.gameObject.SetActive(true);
                return inst;
            }
            // Each miss loads the prefab by its Resources path, whereas a SpawnPool spawns only
            // prefabs registered with that pool.
            inst = Object.Instantiate(Resources.Load<GameObject>(prefabName)).transform;
            prefabOf[inst] = prefabName;
            return inst;
        }

        public void Despawn(Transform instance)
        {
            instance.gameObject.SetActive(false);
            if (prefabOf.ContainsKey(instance) && !despawned.Contains(instance)) despawned.Add(instance);
        }
    }
}
