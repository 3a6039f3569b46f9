/*
 * Plays a short scripted hint animation on a UI hand, a text label and a "rays" burst. Awake
 * builds the whole timeline once as a paused, non-auto-killed sequence. PlayTween replays it from
 * the start. The text pops in first, then the hand slides in and repeats three swipes between two
 * points, with a ray burst each time it lands. Finally the hand and text shrink and fade out.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class DashMiniTutorial : MonoBehaviour 
{
	[SerializeField]
	protected Transform _text;

	[SerializeField]
	protected Transform _hand;

	[SerializeField]
	protected Transform _rays;

	private Vector3 pos1, pos2;

	private Sequence _tween;

	private Tween[] _rayMoveTweens;

	private void Awake()
	{
		// pos1 is the hand's resting spot, and pos2 is 20 right and 60 up from it; every swipe
		// travels between these two points.
		pos1 = _hand.transform.localPosition;
		pos2 = pos1 + new Vector3(20, 60);
		// The rays start at half size and hidden, so each burst below can grow them from 0.5 to 1.
		_rays.localScale = 0.5f * Vector3.one;
		_rays.gameObject.SetActive(false);

		_tween = DOTween.Sequence();

		// From() makes each of these tweens run from the given value to the object's current
		// value, so this pops the text in from scale 0 with an overshoot.
		_tween.Insert (0.0f, _text.DOScale (0, 0.4f).SetEase(Ease.OutBack).From ());

		_tween.Insert (0.4f, _hand.DOScale (0.6f, 0.2f).From());

		_tween.Insert (0.4f, _hand.GetComponent<Image> ().DOFade (0, 0.2f).From ());
		// The hand slides in from 30 right and 100 up of its rest position, arriving at pos1 at
		// 0.75 s, exactly when the first ray burst starts.
		_tween.Insert (0.4f, _hand.DOLocalMove (_hand.transform.localPosition + new Vector3 (30f, 100f), 0.35f).From ());

		_tween.InsertCallback (0.75f, () => _rays.gameObject.SetActive (true));
		_tween.Insert (0.75f, _rays.DOScale (1, 0.3f));
		// After 0.3 s of growth, the rays are reset to half scale and hidden so the next burst
		// starts from the same state.
		_tween.InsertCallback (1.05f, () => {_rays.localScale = Vector3.one * 0.5f; _rays.gameObject.SetActive(false);});
		
		// Each swipe cycle is pos1 to pos2 and back, 0.35 s per leg, followed by a burst on
		// arrival at pos1; cycles start about 0.966 s apart (1.017, 1.983, 2.95).
		_tween.Insert (1.017f, _hand.DOLocalMove (pos2, 0.35f));
		_tween.Insert (1.367f, _hand.DOLocalMove (pos1, 0.35f));
		_tween.InsertCallback (1.717f, () => _rays.gameObject.SetActive (true));
		_tween.Insert (1.717f, _rays.DOScale (1, 0.3f));
		_tween.InsertCallback (2.017f, () => {_rays.localScale = Vector3.one * 0.5f; _rays.gameObject.SetActive(false);});
		
		_tween.Insert (1.983f, _hand.DOLocalMove (pos2, 0.35f));
		_tween.Insert (2.333f, _hand.DOLocalMove (pos1, 0.35f));
		_tween.InsertCallback (2.683f, () => _rays.gameObject.SetActive (true));
		_tween.Insert (2.683f, _rays.DOScale (1, 0.3f));
		_tween.InsertCallback (2.983f, () => _rays.gameObject.SetActive (false));
		
		// The exit overlaps the final move: the text shrinks from 2.9 s, and the hand leaves
		// toward pos2 while shrinking to 0.6, then fades from 3.1 s to end at 3.3 s.
		_tween.Insert (2.95f, _hand.DOLocalMove (pos2, 0.35f));

		_tween.Insert (2.95f, _hand.DOScale (0.6f, 0.4f));

		_tween.Insert (3.1f, _hand.GetComponent<Image> ().DOFade (0, 0.2f));

		_tween.Insert (2.9f, _text.DOScale (0, 0.4f));
		
		// Without auto-kill the sequence survives completion, so PlayTween can restart it any
		// number of times.
		_tween.SetAutoKill (false).Pause ();
	}

	public void PlayTween()
	{
		// Restart(true) rewinds to time 0 and replays, including any delay set on the sequence.
		_tween.Restart(true);
	}
}
