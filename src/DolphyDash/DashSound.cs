/*
 * Plays a dash sound whenever a dash starts, choosing one of two clips by the player's height;
 * listening follows the component's enable state.
 */
using UnityEngine;
using Zalvevex.Common;

namespace Zalvevex.DolphyDash
{
	public class DashSound : MonoBehaviour
	{
		private SoundPlayer _audioPlayer;

		private void Awake()
		{
			_audioPlayer = GetComponent<SoundPlayer>();
		}

		private void OnEnable()
		{
			DashManager.DashStarted.Add(DashStarted);
		}

		private void OnDisable()
		{
			DashManager.DashStarted.Remove(DashStarted);
		}

		private void DashStarted()
		{
			// A cached y above 0 picks clip 0, and y of 0 or below picks clip 1, e.g. y = 2.5
			// gives clip 0.
			_audioPlayer.PlayClip(PlayerMovementComponent.Instance.positionCached.y > 0 ? 0 : 1, true);
		}
	}
}
