/*
 * Drives the wheel's sounds from its spin events. On start it fades the music out and plays the
 * looping spin sound. On ending it swaps that for the child's cheer sound, and when the spin ends
 * the music fades back in.
 */
using Zalvevex.Common;
using UnityEngine;

namespace Zalvevex.DolphyDash
{
	public class WheelOfFortuneSpinningSound : MonoBehaviour
	{
		AudioSource _spinning;
		AudioSource _yuhuu;

		void Awake()
		{
			_spinning = GetComponent<AudioSource>();
			// The cheer AudioSource must sit on the first child.
			_yuhuu = transform.GetChild(0).GetComponent<AudioSource>();

			WheelOfFortune.SpinStarted.Add(OnSpinStarted);
			WheelOfFortune.SpinEnding.Add(OnSpinEnding);
			WheelOfFortune.SpinEnded.Add(OnSpinEnded);
		}

		void OnSpinStarted()
		{
			Manager<SoundManager>.Instance.FadeOutMusic(.35f);

			_spinning.Play();
		}

		void OnSpinEnding()
		{
			_spinning.Stop();
			_yuhuu.Play();

		}

		void OnSpinEnded()
		{
			Manager<SoundManager>.Instance.FadeInMusic(.35f);
		}

		void Update() { }
	}
}
