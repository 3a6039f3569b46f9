/*
 * Base of the sound players: the AudioSources of its object and their volume. Audio is the source
 * that plays next; AddAudioSource adds another one so that sounds can overlap, MoveToNextAudio
 * takes turns over them, and ApplyVolume sets the current volume on all of them.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Zalvevex.Common
{
	public class Sound : MonoBehaviour
	{
		[SerializeField]
		[Range(0f, 1f)]
		protected float _volume = 1f;

		protected AudioSource Audio;
		protected float _currentVolume;

		private readonly List<AudioSource> _sources = new List<AudioSource>();
		private int _index;

		protected virtual void Awake()
		{
			Audio = GetComponent<AudioSource>();
			if (Audio == null)
			{
				Audio = gameObject.AddComponent<AudioSource>();
			}

			_sources.Add(Audio);
			_currentVolume = _volume;
		}

		protected virtual void Start()
		{
			ApplyVolume();
		}

		protected void AddAudioSource()
		{
			var source = gameObject.AddComponent<AudioSource>();
			Loudness.SetLoudness(source, _currentVolume);
			_sources.Add(source);
		}

		protected void ApplyVolume()
		{
			foreach (var source in _sources)
			{
				Loudness.SetLoudness(source, _currentVolume);
			}
		}

		protected void MoveToNextAudio()
		{
			_index = (_index + 1) % _sources.Count;
			Audio = _sources[_index];
		}
	}
}
