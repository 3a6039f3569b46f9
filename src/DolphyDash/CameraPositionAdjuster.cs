/*
 * On the main camera: follows the player. Horizontally the player stays at the gameplay config's
 * distance from the screen's left edge, with the view range ahead of it (CameraPositionChanged
 * gives that offset of the view's centre from the player, where the backgrounds are centred).
 * Vertically the camera follows half of the player's height, smoothed, and raises
 * CameraMovedOverWater / CameraMovedBelowWater when it crosses the water line.
 */
using UnityEngine;
using Zalvevex.Common;

namespace Zalvevex.DolphyDash
{
	public class CameraPositionAdjuster : Base
	{
		public static BetterEvent CameraMovedBelowWater = new BetterEvent(10);
		public static BetterEvent CameraMovedOverWater = new BetterEvent(10);
		public static BetterEvent<float> CameraPositionChanged = new BetterEvent<float>(10);

		[SerializeField]
		protected float _followY = 0.5f;

		[SerializeField]
		protected float _smoothing = 5f;

		private float _baseY;
		private float _offsetX = float.NaN;
		private bool _isOverWater;

		protected override void Awake()
		{
			base.Awake();
			_baseY = transformCached.localPosition.y;
		}

		private void LateUpdate()
		{
			// The view is viewRange wide ahead of the player, who sits at the edge distance.
			float edge = Manager<GameConfigManager>.Instance.GameplayConfig.dolphinDistanceFromEdge;
			float viewWidth = Consts.GameplayParameters.viewRange / (1f - edge);
			float offsetX = viewWidth * (0.5f - edge);

			if (offsetX != _offsetX)
			{
				_offsetX = offsetX;
				CameraPositionChanged.Invoke(_offsetX);
			}

			Vector3 player = PlayerMovementComponent.Instance.positionCached;
			Vector3 position = transformCached.localPosition;
			position.x = player.x + _offsetX;
			position.y = Mathf.Lerp(position.y, _baseY + player.y * _followY, _smoothing * Time.deltaTime);
			transformCached.localPosition = position;

			if (!_isOverWater && position.y > 0)
			{
				_isOverWater = true;
				CameraMovedOverWater.Invoke();
			}
			else if (_isOverWater && position.y <= 0)
			{
				_isOverWater = false;
				CameraMovedBelowWater.Invoke();
			}
		}
	}
}
