/*
 * Sits next to the dolphin model's Animator and relays its animation events (parameterless public
 * methods, the shape Unity animation events call) as static events: the growl, acceleration and
 * high-jump sounds, the end of one jump loop and a finished somersault.
 */
using UnityEngine;
using Zalvevex.Common;

namespace Zalvevex.DolphyDash
{
	public class DolphinAnimationEvents : MonoBehaviour
	{
		public static BetterEvent DolphinSoundAnimationEvent = new BetterEvent(10);
		public static BetterEvent AccelerationSoundAnimationEvent = new BetterEvent(10);
		public static BetterEvent HighJumpSoundAnimationEvent = new BetterEvent(10);
		public static BetterEvent JumpLoopEnded = new BetterEvent(10);
		public static BetterEvent SomersaultDone = new BetterEvent(10);

		public void DolphinSound()
		{
			DolphinSoundAnimationEvent.Invoke();
		}

		public void AccelerationSound()
		{
			AccelerationSoundAnimationEvent.Invoke();
		}

		public void HighJumpSound()
		{
			HighJumpSoundAnimationEvent.Invoke();
		}

		public void JumpLoopEnd()
		{
			JumpLoopEnded.Invoke();
		}

		public void Somersault()
		{
			SomersaultDone.Invoke();
		}
	}
}
