/*
 * Moves a rocket toward the player and shows a pooled warning icon on the UI before it arrives.
 * Each frame, Update measures how far the rocket is past the view range, scaled by the player's
 * current acceleration. Within that distance band it shows the icon at the screen's right edge,
 * where the icon grows and blinks. Closer in, it removes the icon and flies the rocket left.
 * OnDisable returns the icon to the pool.
 */
using Zalvevex.Common;
using UnityEngine;
using UnityEngine.UI;

namespace Zalvevex.DolphyDash
{
	public class RocketObstacle : SceneObject
	{
		[SerializeField] protected float _velocity = 10;
		[SerializeField] protected GameObject _warningIconPrefab;
		[SerializeField] protected bool _clampWarningToCorner;

		private Vector3 _localPosition;
		private GameObject _warningIcon;
		private bool _isWarningVisible;
		private float _blinkMultiplier;
		private float _cornerPosition;

		public override void OnEnable()
		{
			base.OnEnable();
			_localPosition = transformCached.localPosition;
			// Picks the blink factor so the cosine argument reaches 5π at dist 3. With
			// _additionalViewDistance 10 the half is 5, giving 5π/4, and at dist 3 that is 5π/4 ·
			// 2² = 5π, so alpha is 0.
			_blinkMultiplier = 5 * Mathf.PI / ((0.5f*_additionalViewDistance - 3) * (0.5f*_additionalViewDistance - 3));
			// World y of the top of the UI camera's view, inset by 75, which serves as the ceiling
			// for a corner-clamped icon.
			_cornerPosition = Manager<CameraManager>.Instance.UICamera.ViewportToWorldPoint(Vector3.up).y - 75;
		}

		public void OnDisable()
		{
			if (_warningIcon != null)
			{
				ObjectPoolManager.DestroyPooled(_warningIcon);
				_warningIcon = null;
			}
			_isWarningVisible = true;
		}

		private void Update()
		{
			// Outside gameplay the icon fades toward transparent, and the pause check is skipped.
			if (Manager<GameMaster>.Instance.gameState != eGameState.eGameState_Gameplay && _warningIcon != null)
			{
				var color = Manager<DelfinekComponentCache>.Instance.ImageCache.Get(_warningIcon, false).color;
				color = Color.Lerp(color, new Color(1f, 1f, 1f, 0), 4 * Time.deltaTime);
				Manager<DelfinekComponentCache>.Instance.ImageCache.Get(_warningIcon, false).color = color;
				return;
			}
			if (_isPaused)
			{
				return;
			}
			// How far the rocket is beyond the view range, divided by the player's current
			// acceleration.
			float dist = (_localPosition.x - PlayerMovementComponent.Instance.positionCached.x - Consts.GameplayParameters.viewRange) / PlayerMovementComponent.Instance.currentAcceleration;

			if (dist < 3)
			{
				if (_warningIcon != null)
				{
					ObjectPoolManager.DestroyPooled(_warningIcon);
					_warningIcon = null;
				}
				// Moves the cached x left at _velocity units per second.
				_localPosition.x -= _velocity * Time.deltaTime;
				transformCached.position = _localPosition;
			}
			else if (dist < _additionalViewDistance)
			{
				// Keeps the rocket's on-screen height, pins it to the right edge, converts it to
				// UI space and insets it by 75.
				var viewPosition = Camera.main.WorldToViewportPoint(transformCached.position);
				viewPosition.x = 1;
				var newPosition = Manager<CameraManager>.Instance.UICamera.ViewportToWorldPoint(viewPosition);
				newPosition.x -= 75;
				if (_clampWarningToCorner)
				{
					newPosition.y = Mathf.Min(newPosition.y, _cornerPosition);
				}

				if (_warningIcon == null)
				{
					_warningIcon = ObjectPoolManager.CreatePooled(_warningIconPrefab, Vector3.zero, Quaternion.identity);
					Manager<DelfinekComponentCache>.Instance.TransformCache.Get(_warningIcon, false).SetParent(Manager<DelfinekComponentCache>.Instance.TransformCache.Get(Manager<UIManager>.Instance.gameObject, false));
					Manager<DelfinekComponentCache>.Instance.ImageCache.Get(_warningIcon, false).color = new Color(1f, 1f, 1f, 1);
				}
				float scale = 1;
				if (dist > 0.5f*_additionalViewDistance)
				{
					// Grows from 0 at the far limit to 1 at the halfway point. For example, with a
					// limit of 10 and dist 8, (10−8)/5 gives 0.4.
					scale = (_additionalViewDistance - dist) / (0.5f*_additionalViewDistance);
				}
				if (!_isWarningVisible)
				{
					_isWarningVisible = true;
					_warningIcon.SetActive(true);
				}

				var warningIconTransform = Manager<DelfinekComponentCache>.Instance.TransformCache.Get(_warningIcon, false);
				warningIconTransform.localScale = Vector3.one * scale;
				Manager<DelfinekComponentCache>.Instance.TransformCache.Get(_warningIcon, false).position = newPosition;

				if (dist <= 0.5f*_additionalViewDistance)
				{
					// Alpha swings between 0 and 1, and the swings come faster as dist falls
					// toward 3.
					Manager<DelfinekComponentCache>.Instance.ImageCache.Get(_warningIcon, false).color = new Color(1f, 1f, 1f, 0.5f + 0.5f*Mathf.Cos(_blinkMultiplier* (0.5f*_additionalViewDistance-dist)* (0.5f*_additionalViewDistance-dist)));
				}
			}
		}
	}
}
