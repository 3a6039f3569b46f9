using DG.Tweening;
using UnityEngine;

public class ShiningSFX : MonoBehaviour 
{
	private static AudioSource _audioSource;

	void Awake () 
	{
		_audioSource = GetComponent<AudioSource>();
	}
	
	public static void Play()
	{
		_audioSource.Play();
		DOTween.To(() => _audioSource.volume, x => _audioSource.volume = x, 1, 0.2f);
	}

	public static void Stop()
	{
		DOTween.To(() => _audioSource.volume, x => _audioSource.volume = x, 0, 0.2f).OnComplete(() => _audioSource.Stop());
	}
}
