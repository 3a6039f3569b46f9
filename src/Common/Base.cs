/*
 * MonoBehaviour base that caches its Transform and GameObject on first use, so that hot paths
 * do not go through the engine's property lookups; it works before Awake too, for objects that
 * are initialized while inactive.
 */
using UnityEngine;

namespace Zalvevex.Common
{
	public class Base : MonoBehaviour
	{
		private Transform _transformCached;
		private GameObject _gameObjectCached;

		public Transform transformCached
		{
			get { return _transformCached ?? (_transformCached = transform); }
		}

		public GameObject gameObjectCached
		{
			get { return _gameObjectCached ?? (_gameObjectCached = gameObject); }
		}

		protected virtual void Awake()
		{ }

		protected virtual void Start()
		{ }
	}
}
