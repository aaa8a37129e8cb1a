using System.Collections;
using UnityEngine;

namespace Managers
{
	/// <summary>Marks a prefab as pooled under PrefabName; its instances run their own timed despawn.</summary>
	public class PoolObject : MonoBehaviour
	{
		[SerializeField]
		private string prefabName;

		public string PrefabName
		{
			get { return prefabName; }
			set { prefabName = value; }
		}

		public void DespawnAfter(PrefabPool pool, float t)
		{
			StartCoroutine(DelayForDespawn(pool, t));
		}

		private IEnumerator DelayForDespawn(PrefabPool pool, float t)
		{
			yield return new WaitForSeconds(t);
			pool.Despawn(gameObject);
		}
	}
}
