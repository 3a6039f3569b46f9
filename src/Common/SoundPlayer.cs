/*
 * Plays randomly chosen clips through the inherited Audio source, with optional pitch jitter.
 * Every PlayClip overload funnels into the four-argument one, which sets pitch and loudness before
 * playing. Repeat arms a scheduler that Update advances on the DSP clock. End queues a closing
 * clip, and destroyOnEnd returns the object to the pool once the clip's length has passed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Zalvevex.Common
{
    public class SoundPlayer : Sound
    {
        public float pitch = 1f;
        public AudioClip [] sounds, alternativeSounds, endSounds;
        public float pitchVariation;
        
		public int bufferSize = 1;

		public bool playOnStart;

		public bool destroyOnEnd;

        bool _ending;

		float _elapsed;

		float _waitTime;

		protected override void Awake()
		{
			base.Awake();

			// Runs bufferSize - 1 times, so a value of 1 or less adds no sources.
			for ( int i = 1; i < bufferSize; i++ )
				AddAudioSource();
		}

		protected override void Start()
		{
			base.Start();

			_ending = false;

			_isRepeating = false;

			if ( playOnStart )
				Play();
		}
		
		void Update()
		{
			// Waits until Audio has stopped, so the closing clip follows the current sound instead
			// of cutting it off.
			if ( _ending && !Audio.isPlaying )
			{
				PlayClip( endSounds[ UnityEngine.Random.Range( 0, endSounds.Length) ] );
				_ending = false;
			}
            
			RepeatingUpdate();

			_elapsed += Time.deltaTime;

			if ( _elapsed > _waitTime && destroyOnEnd )
				ObjectPoolManager.DestroyPooled(gameObject);
		}

        bool _isRepeating;
        double _nextClipTime, _lastClipTime, _repeatDelay;

		public void RepeatingUpdate()
		{
			if ( !_isRepeating )
				return;

			var dspTime = AudioSettings.dspTime;

			// Schedules each clip about half a delay ahead: with delay 0.4 and next time 10.0, it
			// fires once dspTime passes 9.8, and the next time moves to 10.4.
			if ( dspTime + _repeatDelay * 0.5f > _nextClipTime )
			{
				Audio.clip = RandomClip;
				Audio.pitch = RandomPitch;
				Audio.PlayScheduled( _nextClipTime );
                _lastClipTime = _nextClipTime;
				_nextClipTime += _repeatDelay;
                MoveToNextAudio();
			}
		}

		/// <summary>
		/// Remembered so that avoidRepeats can compare against it; direct PlayClip calls leave it
		/// unchanged.
		/// </summary>
		AudioClip lastClip;

		public void End()
		{
			if ( endSounds.Length > 0 )
				_ending = true;
		}

		public void Play( bool oneShot = true, bool avoidRepeats = false )
		{
			// Rerolls until the clip differs from the previous one, which needs at least two clips
			// or the loop could never end.
			if ( avoidRepeats && sounds.Length > 1 )
			{
				AudioClip clip;
				do
				{
					clip = RandomClip;

				}
				while ( clip == lastClip );

				lastClip = clip;

			}
			else
				lastClip = RandomClip;

			PlayClip( lastClip, oneShot );

			if ( destroyOnEnd )
			{
				_elapsed = 0;
				// Timer for destroyOnEnd: the clip length plus one frame.
				_waitTime = lastClip.length + Time.deltaTime;
			}
		}

		public void PlayDelayed( float delay )
		{
			var clip = RandomClip;

			Audio.clip = clip;
			Audio.PlayDelayed(delay );

			if ( destroyOnEnd )
			{
				_elapsed = 0;
				_waitTime = clip.length + Time.deltaTime + delay;
			}


		}

		public void Repeat( double delay, double startDelay = 0 )
		{
			if ( _isRepeating )
				return;

			_isRepeating = true;
			_repeatDelay = delay;
			_nextClipTime = AudioSettings.dspTime + startDelay;

			ApplyVolume();

			// Keeps a full delay after the last scheduled clip: last 10.0, delay 0.5 and start
			// 10.2 give 10.7.
			if ( _nextClipTime - _lastClipTime < _repeatDelay )
				_nextClipTime += _repeatDelay;
		}

		public void StopRepeating()
		{

			_isRepeating = false;
		}

		public void PlayAlternative()
		{
			PlayClip( alternativeSounds[ UnityEngine.Random.Range( 0, alternativeSounds.Length ) ] );
		}

		public void PlayRandomClip( List<AudioClip> audioList, bool oneShot = true)
		{
			PlayClip( audioList[UnityEngine.Random.Range( 0, audioList.Count )], oneShot);
		}

        public void PlayClip( AudioClip clip, bool oneShot = true )
		{
			PlayClip( clip, _currentVolume , oneShot );
		}

		public void PlayClip( int num , bool oneShot = true)
		{
			PlayClip( sounds[ num ], _currentVolume, oneShot );
		}

		public void PlayClip( AudioClip clip, float volume, bool oneShot = true )
		{
			PlayClip( clip, volume, RandomPitch, oneShot );
		}

		public void PlayClip( AudioClip clip, float volume, float pitch, bool oneShot = true )
		{
			Audio.pitch = pitch;

			Loudness.SetLoudness( Audio, volume );

			if ( oneShot )
				Audio.PlayOneShot( clip );
			else
			{
				Audio.clip = clip;
				Audio.Play();
			}
		}

		public void Stop()
		{
			// Leaves _isRepeating set, so scheduling continues until StopRepeating is called.
			Audio.Stop();
		}

		public bool IsPlaying => Audio.isPlaying;
	    
		protected AudioClip RandomClip => sounds[ UnityEngine.Random.Range( 0, sounds.Length ) ];

        /// <summary>
        /// Uniform in pitch ± pitchVariation; pitch 1 with variation 0.1 gives 0.9 to 1.1.
        /// </summary>
        protected float RandomPitch => pitch - pitchVariation + 2 * pitchVariation * UnityEngine.Random.value;
    }
}
