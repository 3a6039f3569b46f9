/*
 * Answers the dolphin sound animation event with a growl, but only on about half of the events and
 * only during gameplay. Subscription follows the component's enable state.
 */
using UnityEngine;

using Zalvevex.Common;

namespace Zalvevex.DolphyDash
{
	public class GrowlSound : MonoBehaviour
	{
		private SoundPlayer _soundPlayer;

		private void Awake()
		{
			_soundPlayer = GetComponent<SoundPlayer>();
		}

		private void OnEnable()
		{
			DolphinAnimationEvents.DolphinSoundAnimationEvent.Add(PlaySound);
		}

		private void OnDisable()
		{
			DolphinAnimationEvents.DolphinSoundAnimationEvent.Remove(PlaySound);
		}

		private void PlaySound()
		{
			// Random.Range over 0 to 1 exceeds 0.5 roughly half the time, so about every second
			// event plays.
			if ((Random.Range(0.0f, 1.0F) > 0.5f) && (GameMaster.Instance.gameState == eGameState.eGameState_Gameplay))
			{
				_soundPlayer.Play(true);
			}
		}
	}
}
