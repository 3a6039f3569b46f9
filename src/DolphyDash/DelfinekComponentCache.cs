/*
 * Holds the shared per-type component caches for the gameplay scene, plus a map from collider to
 * the SceneObject it belongs to. Start creates every cache, so all of them are null until Start
 * has run. Calls such as the coin spawner's RectTransform lookup rely on them existing.
 */
using System.Collections.Generic;
using UnityEngine;
using Zalvevex.Common;

namespace Zalvevex.DolphyDash
{
	internal class DelfinekComponentCache : Manager<DelfinekComponentCache>
	{
		public ComponentCache<Transform> TransformCache { get; private set; }

		public ComponentCache<RectTransform> RectTransformCache { get; private set; }

		public ComponentCache<ParticleScalledBurst> ParticleScalledBurstCache { get; private set; }

		public ComponentCache<RocketObstacle> RocketObstacleCache { get; private set; }
		
		public ComponentCache<SceneObject> SceneObjectCache { get; private set; }
		
		public ComponentCache<Coin> CoinCache { get; private set; }
		
		public ComponentCache<UnityEngine.UI.Image> ImageCache { get; private set; }
		
		public ComponentCache<ParticleSystem> ParticleSystemCache { get; private set; }
		
		public ComponentCache<Pickup> PickupCache { get; private set; }
		
		private Dictionary<Collider, SceneObject> colliderToSceneObjectCache;

		/// <summary>
		/// Overwrites any earlier entry for the same collider.
		/// </summary>
		public void AddCollider(Collider aCol, SceneObject aSceneObject)
		{
			colliderToSceneObjectCache[aCol] = aSceneObject;
		}
		
		/// <summary>
		/// Looks on the collider first, then on its parents. The result is cached even when null,
		/// so later calls for that collider never search again.
		/// </summary>
		public SceneObject GetSceneObject(Collider aCol)
		{
			SceneObject aSceneObject;
			if (!colliderToSceneObjectCache.TryGetValue(aCol, out aSceneObject))
			{
				aSceneObject = aCol.GetComponent<SceneObject>();

				if (aSceneObject == null)
					aSceneObject = aCol.GetComponentInParent<SceneObject>();
					
				colliderToSceneObjectCache[aCol] = aSceneObject;
			}

			return aSceneObject;
		}
		
		public void Start()
		{
			// AddCollider and GetSceneObject would throw if called before this runs.
			colliderToSceneObjectCache = new Dictionary<Collider, SceneObject>();
			
			TransformCache = new ComponentCache<Transform>();

			RectTransformCache = new ComponentCache<RectTransform>();
			
			ParticleScalledBurstCache = new ComponentCache<ParticleScalledBurst>();

			RocketObstacleCache = new ComponentCache<RocketObstacle>();
			
			SceneObjectCache = new ComponentCache<SceneObject>();
			
			ImageCache = new ComponentCache<UnityEngine.UI.Image>();
			
			ParticleSystemCache = new ComponentCache<ParticleSystem>();
			
			PickupCache = new ComponentCache<Pickup>();
			
			CoinCache = new ComponentCache<Coin>();
		}
	}
}
