/*
 * Each enable shows the animation object and starts the shared FishBubbleBlowAnimation. When that
 * animation reports it has finished, this instance fires its particles only if it has played since
 * its last enable, then hides the object.
 */
using UnityEngine;
using Zalvevex.Common;

namespace Zalvevex.DolphyDash
{
	public class PickupBlow : MonoBehaviour
	{
		[SerializeField]
		protected GameObject _animationObject;

		[SerializeField]
		protected ParticleSystem _particleSystem;

		private bool _isPlaying;

		private void Start()
		{
			FishBubbleBlowAnimation.AnimationFinished.Add(AnimationFinished);
		}

		private void AnimationFinished()
		{
			// The finish signal is static and heard by every instance, so the flag limits the
			// burst to one per enable.
			if(_isPlaying)
			{
				_particleSystem.Play();
			}
			_isPlaying = false;
			_animationObject.SetActive(false);
		}
		
		private void OnEnable()
		{
			_isPlaying = true;
			_animationObject.SetActive(true);
			Manager<FishBubbleBlowAnimation>.Instance.PlayAnimation();
		}
	}
}
