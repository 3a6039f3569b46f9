/*
 * Raises NearMissed with the scene object of each collider that leaves this trigger, and
 * AchievementManager counts these.
 */
using UnityEngine;
using Zalvevex.Common;

namespace Zalvevex.DolphyDash
{
	public class NearMiss : MonoBehaviour
	{
		public static BetterEvent<SceneObject> NearMissed = new BetterEvent<SceneObject>(10);

		void OnTriggerExit(Collider aOther)
		{
			NearMissed.Invoke(Manager<DelfinekComponentCache>.Instance.GetSceneObject(aOther));
		}
	}
}
