// Stand-in for PathologicalGames' PoolManager (not to be had here): a working object pool. Pools[name] is made
// on first use; Spawn reuses a despawned instance of the prefab or instantiates one, sets its pose, activates
// it and sends OnSpawned; Despawn deactivates it for reuse.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public static class PoolManager
    {
        public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
    }

    public class SpawnPoolsDict : Dictionary<string, SpawnPool>
    {
        public new SpawnPool this[string poolName]
        {
            get
            {
                SpawnPool pool;
                if (!TryGetValue(poolName, out pool)) Add(poolName, pool = new SpawnPool());
                return pool;
            }
        }
    }

    public class SpawnPool
    {
        private readonly Dictionary<Transform, Transform> prefabOf = new Dictionary<Transform, Transform>();

        //The instances spawned and not despawned
        public int Count
        {
            get
            {
                int count = 0;
                foreach (Transform instance in prefabOf.Keys) if (instance.gameObject.activeSelf) count++;
                return count;
            }
        }

        public Transform Spawn(GameObject prefab, Vector3 pos, Quaternion rot) { return Spawn(prefab.transform, pos, rot); }

        public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot)
        {
            Transform instance = null;
            foreach (KeyValuePair<Transform, Transform> pair in prefabOf)
                if (pair.Value == prefab && !pair.Key.gameObject.activeSelf) instance = pair.Key;
            if (instance == null)
            {
                instance = (Transform)Object.Instantiate(prefab, pos, rot);
                prefabOf[instance] = prefab;
            }
            instance.position = pos;
            instance.rotation = rot;
            instance.gameObject.SetActive(true);
            instance.gameObject.SendMessage("OnSpawned", this);
            return instance;
        }

        public void Despawn(Transform instance)
        {
            instance.gameObject.SetActive(false);
        }
    }
}
