/*
 * Plays a jump hint: the text pops in, and the hand appears and tilts 40 degrees. Three circles
 * then expand and fade in overlapping 0.4 s steps, and everything shrinks away by 3.3 s. Awake
 * builds the sequence once, paused and reusable, and PlayTween restarts it.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class JumpMiniTutorial : MonoBehaviour 
{
	[SerializeField]
	protected Transform _text;

	[SerializeField]
	protected Transform _handPosition;

	[SerializeField]
	protected Transform _handImage;

	[SerializeField]
	protected Transform _circle1;

	[SerializeField]
	protected Transform _circle2;

	[SerializeField]
	protected Transform _circle3;

	private Sequence _tween;

	private void Awake()
	{
		_tween = DOTween.Sequence();
		_tween.Insert (0.0f, _text.DOScale (0, 0.4f).SetEase(Ease.OutBack).From ());

		// The hand image grows from 0.6 to its set scale and fades in, while its parent pivot
		// rotates over 0.6 s.
		_tween.Insert (0.4f, _handImage.DOScale (0.6f, 0.4f).From ());
		_tween.Insert (0.4f, _handImage.GetComponent<Image> ().DOFade (0, 0.2f).From ());
		_tween.Insert (0.4f, _handPosition.DORotate (Vector3.forward * 40, 0.6f, RotateMode.Fast));

		// Circle starts are staggered by 0.4 s (1.1, 1.5, 1.9). Each circle grows from 0 over 0.7
		// s and begins fading 0.5 s in, so its fade ends at its own 0.8 s mark.
		_tween.Insert (1.1f, _circle1.DOScale (0, 0.7f).From ());
		_tween.Insert (1.6f, _circle1.GetComponent<Image> ().DOFade (0, 0.3f));

		_tween.Insert (1.5f, _circle2.DOScale (0, 0.7f).From ());
		_tween.Insert (2, _circle2.GetComponent<Image> ().DOFade (0, 0.3f));

		_tween.Insert (1.9f, _circle3.DOScale (0, 0.7f).From ());
		_tween.Insert (2.4f, _circle3.GetComponent<Image> ().DOFade (0, 0.3f));

		// The pivot rotates back to zero at 2.7 s, just before the exit scale and fade.
		_tween.Insert (2.7f, _handPosition.DORotate (Vector3.zero, 0.6f, RotateMode.Fast));

		_tween.Insert (2.9f, _handImage.DOScale (0.6f, 0.4f));

		_tween.Insert (3.1f, _handImage.GetComponent<Image> ().DOFade (0, 0.2f));

		_tween.Insert (2.9f, _text.DOScale (0, 0.4f));
		
		// The sequence is kept alive and paused so PlayTween can replay it.
		_tween.SetAutoKill (false).Pause ();
	}

	public void PlayTween()
	{
		_tween.Restart(true);
	}
}
