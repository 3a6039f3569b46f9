/*
 * Animates a wheel icon turning at _angluarVelocity degrees per second and ticks the pointer each
 * time the wheel turns another 45 degrees. Play and Pause control only the wheel rotation, and
 * each completed rotation step restarts the pointer swing.
 */
using UnityEngine;
using DG.Tweening;

public class WheelOfFortuneAnimatedButton : MonoBehaviour
{
    [SerializeField] private Transform _wheel;
    [SerializeField] private Transform _pointer;

    private Tween _rotationTween;
    private Tween _pointerTween;

    [SerializeField] private float _angluarVelocity = 90;

    private void Awake()
    {
        // The pointer swings 25 degrees and back. At 90 degrees per second, each leg lasts 1/6 s.
        _pointerTween = _pointer.DORotate(Vector3.forward * 25, 15f / _angluarVelocity).SetEase(Ease.InOutSine).SetLoops(2, LoopType.Yoyo).SetAutoKill(false).Pause();
        // Each loop turns a further 45 degrees clockwise over 45/velocity seconds, which is 0.5 s
        // at 90. Incremental looping keeps the wheel turning instead of snapping back to its
        // start.
        _rotationTween = _wheel.DORotate(Vector3.back * 45, 45 / _angluarVelocity, RotateMode.FastBeyond360).SetRelative().SetEase(Ease.Linear).SetLoops(-1, LoopType.Incremental).SetAutoKill(false).OnStepComplete(DoPointerTick);
    }

    private void OnDestroy()
    {
        _rotationTween.Kill();
        _pointerTween.Kill();
    }

    void DoPointerTick()
    {
        _pointerTween.Restart(true);
    }

    public void Play()
    {
        _rotationTween.Play();
    }

    public void Pause()
    {
        _rotationTween.Pause();
    }
}
