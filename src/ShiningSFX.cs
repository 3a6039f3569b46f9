/*
 * Provides static Play and Stop for a shimmer sound with 0.2 s volume fades. Both use the
 * AudioSource from the most recent Awake.
 */
using DG.Tweening;
using UnityEngine;

public class ShiningSFX : MonoBehaviour 
{
	private static AudioSource _audioSource;
	private static Tween _fadeOut;

	void Awake () 
	{
		_audioSource = GetComponent<AudioSource>();
	}
	
	public static void Play()
	{
		// The pending fade-out is killed first so its completion Stop can't silence the sound that
		// is starting.
		_fadeOut.Kill();
		_audioSource.Play();
		DOTween.To(() => _audioSource.volume, x => _audioSource.volume = x, 1, 0.2f);
	}

	public static void Stop()
	{
		// The fade is kept so a later Play can cancel it; the source stops only once the volume
		// reaches 0.
		_fadeOut = DOTween.To(() => _audioSource.volume, x => _audioSource.volume = x, 0, 0.2f).OnComplete(() => _audioSource.Stop());
	}
}
