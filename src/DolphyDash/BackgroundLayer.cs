/*
 * One parallax plane of the background. The plane itself stays centred on the camera (TerrainManager
 * places it); MoveBackground slides its repeating content left by the given distance, wrapping
 * after one repeat width, so far layers seem to move slower than the world.
 */
using UnityEngine;
using Zalvevex.Common;

namespace Zalvevex.DolphyDash
{
	public class BackgroundLayer : Base
	{
		[SerializeField]
		protected Transform _content;

		[SerializeField]
		protected float _repeatWidth = 50f;

		private float _offset;

		public void MoveBackground(float x)
		{
			_offset = (_offset + x) % _repeatWidth;

			Vector3 position = _content.localPosition;
			position.x = -_offset;
			_content.localPosition = position;
		}
	}
}
