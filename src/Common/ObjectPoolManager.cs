/*
 * Pools instances per prefab. CreatePooled reuses an inactive instance of the prefab or
 * instantiates a new one; DestroyPooled deactivates a pooled instance, after a delay when one is
 * given, and destroys anything that did not come from a pool. PrewarmPrefab queues instances to
 * create ahead of use; DoPrewarm creates them while the game boots, and later requests are
 * created at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Zalvevex.Common
{
	public class ObjectPoolManager : Manager<ObjectPoolManager>
	{
		private readonly Dictionary<GameObject, List<GameObject>> _pools = new Dictionary<GameObject, List<GameObject>>();
		private readonly Dictionary<GameObject, GameObject> _prefabOfInstance = new Dictionary<GameObject, GameObject>();
		private readonly List<KeyValuePair<GameObject, int>> _prewarmQueue = new List<KeyValuePair<GameObject, int>>();
		private bool _prewarmed;

		public static GameObject CreatePooled(GameObject prefab)
		{
			return Instance.Take(prefab, prefab.transform.position, prefab.transform.rotation);
		}

		public static GameObject CreatePooled(GameObject prefab, Vector3 position, Quaternion rotation)
		{
			return Instance.Take(prefab, position, rotation);
		}

		public static void DestroyPooled(GameObject obj)
		{
			Instance.Release(obj);
		}

		public static void DestroyPooled(GameObject obj, float delay)
		{
			Instance.StartCoroutine(Instance.ReleaseDelayed(obj, delay));
		}

		public static void DoPrewarm()
		{
			var instance = Instance;
			instance._prewarmed = true;
			foreach (var request in instance._prewarmQueue)
				instance.Prewarm(request.Key, request.Value);
			instance._prewarmQueue.Clear();
		}

		public void PrewarmPrefab(GameObject prefab, int count)
		{
			if (_prewarmed)
				Prewarm(prefab, count);
			else
				_prewarmQueue.Add(new KeyValuePair<GameObject, int>(prefab, count));
		}

		private void Prewarm(GameObject prefab, int count)
		{
			var pool = GetPool(prefab);
			for (int i = 0; i < count; i++)
			{
				var obj = Instantiate(prefab, transform);
				obj.SetActive(false);
				_prefabOfInstance[obj] = prefab;
				pool.Add(obj);
			}
		}

		private GameObject Take(GameObject prefab, Vector3 position, Quaternion rotation)
		{
			var pool = GetPool(prefab);
			// Instances destroyed with their parent's scene are dropped.
			pool.RemoveAll(pooled => pooled == null);

			GameObject obj;
			if (pool.Count > 0)
			{
				obj = pool[pool.Count - 1];
				pool.RemoveAt(pool.Count - 1);
				obj.transform.position = position;
				obj.transform.rotation = rotation;
				obj.SetActive(true);
			}
			else
			{
				obj = Instantiate(prefab, position, rotation);
				_prefabOfInstance[obj] = prefab;
			}
			return obj;
		}

		private void Release(GameObject obj)
		{
			GameObject prefab;
			if (obj == null)
				return;
			if (!_prefabOfInstance.TryGetValue(obj, out prefab))
			{
				Destroy(obj);
				return;
			}
			var pool = GetPool(prefab);
			if (pool.Contains(obj))
				return;
			obj.SetActive(false);
			pool.Add(obj);
		}

		private IEnumerator ReleaseDelayed(GameObject obj, float delay)
		{
			yield return new WaitForSeconds(delay);
			Release(obj);
		}

		private List<GameObject> GetPool(GameObject prefab)
		{
			List<GameObject> pool;
			if (!_pools.TryGetValue(prefab, out pool))
			{
				pool = new List<GameObject>();
				_pools[prefab] = pool;
			}
			return pool;
		}
	}
}
