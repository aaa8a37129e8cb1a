/*
 * Pools instances of one PoolObject prefab. Awake must be called before Spawn, because Unity does
 * not call it on a plain serializable class. Spawn drops destroyed entries, reuses the first
 * inactive instance or instantiates a new one under parent, and activates it; the timed forms
 * despawn through the instance's own coroutine.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Managers
{
	/// <summary>Instances of one prefab: Spawn reuses an inactive one or makes a new one, Despawn deactivates it.</summary>
	[System.Serializable]
	public class PrefabPool
	{
		public PoolObject prefab;
		public GameObject parent;

		private List<GameObject> instances;

		public void Awake()
		{
			instances = new List<GameObject>();
		}

		public GameObject Spawn()
		{
			instances.RemoveAll(i => i == null);
			GameObject go = instances.Find(i => !i.activeSelf);
			if (go == null)
			{
				go = Object.Instantiate(prefab.gameObject);
				if (parent != null) go.transform.SetParent(parent.transform);
				instances.Add(go);
			}
			go.SetActive(true);
			return go;
		}

		public GameObject Spawn(float t)
		{
			GameObject go = Spawn();
			Despawn(go, t);
			return go;
		}

		public void Despawn(GameObject go)
		{
			go.SetActive(false);
			if (!instances.Contains(go)) instances.Add(go);
		}

		public void Despawn(GameObject go, float t)
		{
			go.GetComponent<PoolObject>().DespawnAfter(this, t);
		}
	}
}
