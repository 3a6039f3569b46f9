/*
 * Makes an object wobble or spin randomly within per-axis limits. Awake picks a random target
 * rotation and builds a paused DOTween tween that is never auto-killed, so it can be replayed.
 * OnEnable plays the tween and OnDisable pauses it.
 */
using DG.Tweening;
using UnityEngine;

namespace Zalvevex.DolphyDash
{
	class ObjectRotating : MonoBehaviour
	{
		[SerializeField]
		protected float _rotationTime = 1;
		
		[SerializeField]
		protected bool _constantRotationSpeed = false;
		
		[SerializeField]
		protected Vector3 _rotationConstrainsMin;
		
		[SerializeField]
		protected Vector3 _rotationConstrainsMax;
		
		[SerializeField]
		protected Transform _objectToRotate;
		
		private Tweener _tweener;
		private Vector3 _value;
		
		private void Awake()
		{
			if(_objectToRotate == null)
			{
				_objectToRotate = transform;
			}
			
			// Each axis is picked independently within its limits: with z limits -10 and 10 and a
			// random value of 0.25, z becomes -5.
			_value = new Vector3(
				Mathf.Lerp(_rotationConstrainsMin.x, _rotationConstrainsMax.x, Random.Range(0f, 1f)), 
				Mathf.Lerp(_rotationConstrainsMin.y, _rotationConstrainsMax.y, Random.Range(0f, 1f)),
				Mathf.Lerp(_rotationConstrainsMin.z, _rotationConstrainsMax.z, Random.Range(0f, 1f))
			);
			
			if(_constantRotationSpeed)
			{
				// Relative incremental loops add the same offset on every cycle: (0,90,0) with a
				// time of 1 turns 90° per second forever, and FastBeyond360 allows full turns past
				// 360.
				_tweener = _objectToRotate.DOLocalRotate(_value, _rotationTime, RotateMode.FastBeyond360).SetRelative().SetAutoKill(false).SetEase(Ease.Linear).SetLoops(-1, LoopType.Incremental).Pause(); 
			}
			else
			{
				// In eased mode, each finished leg calls Rotate, which chains the next random leg.
				_tweener = _objectToRotate.DOLocalRotate(_value, _rotationTime).SetEase(Ease.InOutSine).SetAutoKill(false).OnComplete(Rotate).Pause();
			}
		}

		private void OnEnable()
		{
			_tweener.Play();
		}

		private void OnDisable()
		{
			_tweener.Pause();
		}

		private void OnDestroy()
		{
			_tweener.Kill();
		}

		private void Rotate()
		{
			// The new leg starts from the previous target, so the object continues from where it
			// stopped instead of jumping.
			_tweener.ChangeStartValue(_value);
			_value = new Vector3(
				Mathf.Lerp(_rotationConstrainsMin.x, _rotationConstrainsMax.x, Random.Range(0f, 1f)), 
				Mathf.Lerp(_rotationConstrainsMin.y, _rotationConstrainsMax.y, Random.Range(0f, 1f)),
				Mathf.Lerp(_rotationConstrainsMin.z, _rotationConstrainsMax.z, Random.Range(0f, 1f))
			);
			_tweener.ChangeEndValue(_value);
			_tweener.Restart(true);
		}

		private void Pause()
		{
			_tweener.Pause();
		}
	}
}
