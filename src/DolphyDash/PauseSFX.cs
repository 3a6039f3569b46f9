/*
 * Keeps an AudioSource in step with the pause panel: it pauses on game pause and resumes from the
 * same point on resume. Subscriptions are made once, in Awake.
 */
using Zalvevex.Common;
using UnityEngine;

namespace Zalvevex.DolphyDash
{
	[RequireComponent(typeof(AudioSource))]
	public class PauseSFX : MonoBehaviour
	{
		private AudioSource _source;

		private void Awake()
		{
			_source = GetComponent<AudioSource>();

			PausePanel.GamePaused.Add(GamePaused);
			PausePanel.GameResumed.Add(GameResumed);

		}

		private void GameResumed()
		{
			_source.UnPause();
		}

		private void GamePaused()
		{
			_source.Pause();
		}

	}
}
