/*
 * Keeps a lazily created map from each GameObject to its component of type T, so repeated lookups
 * skip GetComponent. A lookup result is stored once per object, even a null one.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Zalvevex.Common
{
	public class ComponentCache<T>
	{
		private Dictionary<GameObject, T> _cache;

		public T Get(GameObject go, bool dontCache = false)
		{
			Init();
			
			if (dontCache)
				return go.GetComponent<T>();
			
			T component;
			if (!_cache.TryGetValue(go, out component))
			{
				component = go.GetComponent<T>();
				// Stored even when GetComponent found nothing, so a later Get returns that same
				// stored value.
				_cache[go] = component;
			}

			return component;
		}

		public bool IsCached(GameObject go)
		{
			Init();
			return _cache.ContainsKey(go);
		}
		
		private void Init()
		{
			if (_cache == null)
				_cache = new Dictionary<GameObject, T>();
		}
	}
}
