/*
 * Handles the player's trigger contacts during gameplay only. Deadly objects cost a life, kill the
 * player or get dashed, pickups are collected, and the water and air layers toggle swimming and
 * splashing on the parent PlayerMovementComponent.
 */
using UnityEngine;
using Zalvevex.Common;

namespace Zalvevex.DolphyDash
{
	public class PlayerCollisionComponent : MonoBehaviour
	{
		public static BetterEvent<SceneObject> ObjectDashed = new BetterEvent<SceneObject>(10);

		private PlayerMovementComponent _player;

		void OnEnable()
		{
			// Found when the component is enabled; the water and air branches depend on it.
			_player = GetComponentInParent<PlayerMovementComponent>();
		}

		public void OnTriggerEnter(Collider other)
		{
			if (Manager<GameMaster>.Instance.gameState == eGameState.eGameState_Gameplay)
			{
				SceneObject sceneObject = Manager<DelfinekComponentCache>.Instance.GetSceneObject(other);
				int layer = other.gameObject.layer;
				if (layer == Consts.Layer.deadlyCollider)
				{
					// A dash counts for dashable objects, and for armored ones only while the
					// SkinBonusDashPower booster is active.
					bool dashed = Manager<DashManager>.Instance.IsDashing &&
										(sceneObject.isDashable == Dashable.Yes
											|| sceneObject.isDashable == Dashable.WithBooster && BoostersManager.IsBoosterActive(BoosterType.SkinBonusDashPower));

					if (!Manager<PlayerHealthComponent>.Instance.IsImmortal && !Manager<DashManager>.Instance.IsHeadStart && !dashed)
					{
						// With lives left, the object is passed true, as it would be for a dash,
						// and then a life is lost. With no lives left, it gets false and the
						// player dies.
						if (Manager<PlayerHealthComponent>.Instance.LifesCount > 0)
						{
							sceneObject.Dashed(true);

							Manager<PlayerHealthComponent>.Instance.LoseLife();
						}
						else
						{
							sceneObject.Dashed(false);
							Manager<PlayerHealthComponent>.Instance.Die();
						}
					}
					else
					{
						// Immortality or a head start alone protects the player without raising
						// ObjectDashed, so only real dashes reach achievement counting.
						if (dashed)
						{
							ObjectDashed.Invoke(sceneObject);
						}
						sceneObject.Dashed(dashed);
					}
				}
				else if (layer == Consts.Layer.pickup)
				{
					(sceneObject as Pickup).Collect();
				}
				else if (layer == Consts.Layer.water)
				{
					_player.SetSwimming(true);
				}
				else if (layer == Consts.Layer.air)
				{
					_player.SetSplashing(true);
				}
			}
		}

		public void OnTriggerExit(Collider other)
		{
			// if restarting level -> skip everything
			if (Manager<GameMaster>.Instance.gameState == eGameState.eGameState_Gameplay)
			{
				int layer = other.gameObject.layer;
				if (layer == Consts.Layer.water)
				{
					_player.SetSwimming(false);
				}
				else if (layer == Consts.Layer.air)
				{
					_player.SetSplashing(false);
				}
			}
		}
	}
}
