/*
 * Plays a tick each time the wheel indicator touches a pole, using the attached SoundPlayer.
 */
using Zalvevex.Common;
using UnityEngine;

namespace Zalvevex.DolphyDash
{
	public class WheelOfFortuneTickSound : MonoBehaviour
	{
		SoundPlayer _player;

		void Awake()
		{
			_player = GetComponent<SoundPlayer>();
			WheelOfFortuneIndicator.ContactWithPole.Add(PlaySound);
		}

		void PlaySound()
		{
			_player.Play(true, false);
		}
	}
}
