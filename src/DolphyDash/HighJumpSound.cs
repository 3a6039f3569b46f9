/*
 * Plays the high-jump sound on each matching dolphin animation event, listening only while
 * enabled.
 */
using UnityEngine;

using Zalvevex.Common;

namespace Zalvevex.DolphyDash
{
	public class HighJumpSound : MonoBehaviour
	{
		private SoundPlayer _soundPlayer;

		private void Awake()
		{
			_soundPlayer = GetComponent<SoundPlayer>();
		}

		private void OnEnable()
		{
			DolphinAnimationEvents.HighJumpSoundAnimationEvent.Add(PlaySound);
		}

		private void OnDisable()
		{
			DolphinAnimationEvents.HighJumpSoundAnimationEvent.Remove(PlaySound);
		}

		private void PlaySound()
		{
			_soundPlayer.Play(true);
		}
	}
}
