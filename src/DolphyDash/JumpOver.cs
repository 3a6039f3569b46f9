/*
 * A tall trigger under the player. An obstacle that enters it while the player is in the air and
 * leaves it while the player is still in the air has been jumped over: JumpedOver is raised with it.
 */
using System.Collections.Generic;
using UnityEngine;
using Zalvevex.Common;

namespace Zalvevex.DolphyDash
{
	public class JumpOver : MonoBehaviour
	{
		public static BetterEvent<SceneObject> JumpedOver = new BetterEvent<SceneObject>(10);

		private readonly List<SceneObject> _passing = new List<SceneObject>();

		private void OnTriggerEnter(Collider other)
		{
			if (other.gameObject.layer != Consts.Layer.deadlyCollider || PlayerMovementComponent.Instance.isSwimming)
				return;

			_passing.Add(Manager<DelfinekComponentCache>.Instance.GetSceneObject(other));
		}

		private void OnTriggerExit(Collider other)
		{
			if (other.gameObject.layer != Consts.Layer.deadlyCollider)
				return;

			SceneObject sceneObject = Manager<DelfinekComponentCache>.Instance.GetSceneObject(other);
			if (_passing.Remove(sceneObject) && !PlayerMovementComponent.Instance.isSwimming &&
				Manager<GameMaster>.Instance.gameState == eGameState.eGameState_Gameplay)
			{
				JumpedOver.Invoke(sceneObject);
			}
		}

		private void OnDisable()
		{
			_passing.Clear();
		}
	}
}
