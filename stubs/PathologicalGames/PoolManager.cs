// Stand-in for PoolManager: a SpawnPool component registers itself under its name; Spawn reuses a despawned instance of
// the prefab or instantiates one; Despawn deactivates it.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
	public static class PoolManager
	{
		public static Dictionary<string, SpawnPool> Pools = new Dictionary<string, SpawnPool>();
	}

	public class SpawnPool : MonoBehaviour
	{
		public string poolName = string.Empty;
		Dictionary<Transform, Transform> prefabOf = new Dictionary<Transform, Transform>();
		List<Transform> despawned = new List<Transform>();

		/// <summary>
		/// An empty poolName is registered under the empty name here, while PoolManager names such
		/// a pool after its GameObject.
		/// </summary>
		void Awake() { PoolManager.Pools[poolName] = this; }

		void OnDestroy()
		{
			SpawnPool registered;
			if (PoolManager.Pools.TryGetValue(poolName, out registered) && registered == this) PoolManager.Pools.Remove(poolName);
		}

		public Transform Spawn(Transform prefab)
		{
			Transform instance = despawned.Find(t => t != null && prefabOf[t] == prefab);
			if (instance != null)
			{
				despawned.Remove(instance);
			}
			else
			{
				instance = Instantiate(prefab);
				prefabOf[instance] = prefab;
				instance.parent = transform;
			}
			instance.gameObject.SetActive(true);
			return instance;
		}

		public void Despawn(Transform instance)
		{
			instance.gameObject.SetActive(false);
			instance.parent = transform;
			if (!despawned.Contains(instance)) despawned.Add(instance);
		}
	}
}
