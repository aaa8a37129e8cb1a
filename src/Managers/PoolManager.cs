using UnityEngine;
using System.Collections.Generic;

namespace Managers
{
	public class PoolManager : MonoBehaviour
	{
		/// <summary>
		/// Static, so pools are shared by every PoolManager instance and outlive the object itself.
		/// </summary>
		private static Dictionary<string, PrefabPool> pools = new Dictionary<string, PrefabPool>();

		// Clear all pools after a new scene is loaded
		void OnLevelWasLoaded()
		{
			// Pool entries are dropped on each scene load; objects created for them are not
			// despawned here.
			pools.Clear();
		}

		// Creates a Prefab pool at Awake
		public void AddPrefabPool( GameObject go )
		{
			PrefabPool pool = new PrefabPool();
			pool.prefab = go.GetComponent<PoolObject>();
			pool.Awake();
			// Keyed by PrefabName; adding a second pool with the same name throws.
			pools.Add(pool.prefab.PrefabName, pool);
		}

		// Creates a Prefab pool at a given time
		public void AddPrefabPool( PrefabPool pp, GameObject go )
		{
			pp.parent = go;
			pp.Awake();
			pools.Add(pp.prefab.PrefabName, pp);
		}	
		
		// Check if Prefab Pool exists
		public static bool PoolExists( string name )
		{
			return pools.ContainsKey(name);
		}
		
		public static bool PoolExists( GameObject go )
		{
			PoolObject po = go.GetComponent<PoolObject>();
			return (po != null) && pools.ContainsKey(po.PrefabName);
		}
		
		public GameObject Spawn( string name )
		{
			PrefabPool SpawnPool;
			if (pools.TryGetValue(name, out SpawnPool))
			{
				return SpawnPool.Spawn();
			}
			
			return null;
		}
  	
		public GameObject Spawn( string name, float timer )
		{
			PrefabPool SpawnPool;
			if (pools.TryGetValue(name, out SpawnPool))
			{
				return SpawnPool.Spawn( timer );
			}
			
			return null;
		}

		public GameObject Spawn( GameObject go )
		{
			PoolObject po = go.GetComponent<PoolObject>();
			
			// Unpooled prefabs fall back to a fresh Instantiate, so callers always get an object.
			if (po != null && PoolExists( po.PrefabName ))
			{
				return pools[po.PrefabName].Spawn();			
			}
			else
				return Object.Instantiate(go);
		}
  	
		// Send a gameobject back to its pool
		public void Despawn( GameObject go )
		{
			if (go == null) return;
			PoolObject po = go.GetComponent<PoolObject>();

			// Not a pooled object - destroy it
			if (po == null || !PoolExists(po.PrefabName))
			{
				// Objects without a registered pool are destroyed instead of reused.
				Destroy(go);
			}
			else
				pools[po.PrefabName].Despawn(go);
		}

		public void Despawn( GameObject go, float timer )
		{
			if (go == null) return;
			PoolObject po = go.GetComponent<PoolObject>();

			if (po == null || !PoolExists(po.PrefabName))
				Destroy(go);
			else
				pools[po.PrefabName].Despawn(go, timer);
		}
	}
}
