/*
 * The one shared bubble-blow animation of the fish pickups. PlayAnimation starts it (a call while
 * it plays changes nothing); when its length has passed, AnimationFinished is raised and every
 * PickupBlow that played bursts its particles.
 */
using UnityEngine;
using Zalvevex.Common;

namespace Zalvevex.DolphyDash
{
	public class FishBubbleBlowAnimation : Manager<FishBubbleBlowAnimation>
	{
		public static BetterEvent AnimationFinished = new BetterEvent(10);

		[SerializeField]
		protected float _duration = 1f;

		private bool _isPlaying;

		public void PlayAnimation()
		{
			if (_isPlaying)
				return;

			_isPlaying = true;
			Invoke(nameof(Finished), _duration);
		}

		private void Finished()
		{
			_isPlaying = false;
			AnimationFinished.Invoke();
		}
	}
}
