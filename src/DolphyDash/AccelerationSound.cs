/*
 * Plays an acceleration sound from two triggers: a dolphin animation event, and the start of
 * left-side gameplay input. Input only triggers the sound when the head-start lock is off, the
 * player is swimming, and the game is in the gameplay state. Subscriptions follow the component's
 * enable state.
 */
using UnityEngine;

using Zalvevex.Common;

namespace Zalvevex.DolphyDash
{
	public class AccelerationSound : MonoBehaviour
	{
		private SoundPlayer _soundPlayer;

		private void Awake()
		{
			_soundPlayer = GetComponent<SoundPlayer>();
		}

		private void OnEnable()
		{
			DolphinAnimationEvents.AccelerationSoundAnimationEvent.Add(PlaySound);
			GameplayInput.InputLeftStarted.Add(InputGameplay);
		}

		private void OnDisable()
		{
			DolphinAnimationEvents.AccelerationSoundAnimationEvent.Remove(PlaySound);
			GameplayInput.InputLeftStarted.Remove(InputGameplay);
		}

		private void InputGameplay()
		{
			// All three conditions must hold, so input during a head start, while not swimming, or
			// outside gameplay stays silent.
			if (!DashManager.Instance.HeadStartInputLock && PlayerMovementComponent.Instance.isSwimming && GameMaster.Instance.gameState == eGameState.eGameState_Gameplay)
			{
				PlaySound();
			}
		}

		private void PlaySound()
		{
			_soundPlayer.Play(true);
		}
	}
}
