/*
 * Plays this component's sound on each acceleration-sound animation event, the same event
 * AccelerationSound listens to. It listens only while enabled.
 */
using UnityEngine;

using Zalvevex.Common;

namespace Zalvevex.DolphyDash
{
	public class LowJumpSound : MonoBehaviour
	{
		private SoundPlayer _soundPlayer;

		private void Awake()
		{
			_soundPlayer = GetComponent<SoundPlayer>();
		}
		
		private void OnEnable()
		{
			DolphinAnimationEvents.AccelerationSoundAnimationEvent.Add(PlaySound);
		}

		private void OnDisable()
		{
			DolphinAnimationEvents.AccelerationSoundAnimationEvent.Remove(PlaySound);
		}

		private void PlaySound()
		{
			_soundPlayer.Play(true);
		}
	}
}
