/*
 * Spins the object around its local Y axis in eased half turns forever, running only while the
 * object is enabled.
 */
using DG.Tweening;
using UnityEngine;

public class RotateTween : MonoBehaviour
{
	protected Tween _rotate;

	private void Awake () 
	{
		// The incremental loop adds 180 degrees every second with InOutSine easing; auto-kill is
		// off so the tween can be paused and restarted.
		_rotate = transform.DOLocalRotate(Vector3.up * 180f, 1f, RotateMode.Fast).SetLoops(-1, LoopType.Incremental).SetAutoKill(false).SetEase(Ease.InOutSine).Pause();
	}

	void OnEnable () 
	{
		_rotate.Restart();
	}

	void OnDisable () 
	{
		_rotate.Pause();
	}

	void OnDestroy () 
	{
		// The tween has no auto-kill, so it is killed explicitly here.
		_rotate.Kill();
	}
}
