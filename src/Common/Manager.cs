/*
 * Gives each derived manager type T one static instance. Instance lazily searches the scene and
 * caches a hit. Awake destroys any second copy's GameObject, then registers itself and calls
 * Initialize, and quitting clears the instance.
 */
using UnityEngine;

namespace Zalvevex.Common
{
	public abstract class Manager<T> : MonoBehaviour where T : Manager<T>
	{
		#region Instance Handling
		private static T _instance;
		private static bool _isInstanceCached;

		/// <summary>
		/// Singleton instance. 
		/// </summary>
		/// <value>
		/// The instance.
		/// </value>
		public static T Instance
		{
			get
			{
				if (!_isInstanceCached)
				{
					_instance = FindObjectOfType(typeof(T)) as T;

					// A miss is not cached, so the next access searches again.
					_isInstanceCached = _instance != null;
				}

				return _instance;
			}

			protected set
			{
				_instance = value;
				_isInstanceCached = _instance != null;
			}
		}

		public static bool HasInstance
		{
			get
			{
				// Equals(null) also catches a Unity object that has been destroyed but is still
				// referenced, which the plain null test misses.
				return _instance != null && !_instance.Equals(null);
			}
		}
		#endregion

		#region Unity methods
		protected virtual void Awake()
		{
			if (Instance != null && Instance != this)
			{
				Destroy(gameObject);
				return;
			}

			Instance = this as T;
			Initialize();
		}

		protected virtual void OnApplicationQuit()
		{
			Instance = null;
		}
		#endregion

		protected virtual void Initialize()
		{ }
	}
}
