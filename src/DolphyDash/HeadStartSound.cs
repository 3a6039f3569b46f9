/*
 * Loops a head-start sound while a head start is active, then fades it out. A single reusable fade
 * tween drops volume to 0 over 1 s and stops the source when done.
 */
using DG.Tweening;
using UnityEngine;

namespace Zalvevex.DolphyDash
{
	public class HeadStartSound : MonoBehaviour
	{
		private AudioSource _audioSource;
		private Tween _soundFadeTween;

		private void Awake()
		{
			_audioSource = GetComponent<AudioSource>();

			// Auto-kill is off and the tween is paused, so the same fade can be rewound and
			// replayed for every head start.
			_soundFadeTween = _audioSource.DOFade(0, 1).SetAutoKill(false).OnComplete(DisableSound).Pause();
			DashManager.HeadStartUsed.Add(HeadStartUsed);
			DashManager.HeadStartEnded.Add(HeadStartEnded);
		}

		private void DisableSound()
		{
			_audioSource.Stop();
		}

		private void HeadStartUsed()
		{
			// Rewinding first halts any fade still running, so its completion callback cannot stop
			// the sound that is about to play.
			_soundFadeTween.Rewind();
			_audioSource.Play();
		}

		private void HeadStartEnded()
		{
			_soundFadeTween.Play();
		}
	}
}
