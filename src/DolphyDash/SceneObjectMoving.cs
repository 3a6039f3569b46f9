/*
 * Moves a scene object by a constant velocity each frame, once it has been seen and while it is
 * not paused. Horizontal speed can be scaled by the player's current acceleration.
 */
using UnityEngine;
using Zalvevex.Common;

namespace Zalvevex.DolphyDash
{
	public class SceneObjectMoving : SceneObject 
	{
		[SerializeField]
		protected Vector2 _velocity;

		[SerializeField]
		protected bool _affectedByAcceleration;

		public virtual void Update()
		{
			if(_isPaused || !wasSeen)
				return;
			
			var pos = transformCached.localPosition;
			float time = Time.deltaTime;
			// The movement is frame-rate independent. E.g. velocity.x = -2, acceleration 1.5 and a
			// 0.02 s frame move the object by -0.06 in x.
			pos.x += _velocity.x * time * (_affectedByAcceleration ? PlayerMovementComponent.Instance.currentAcceleration : 1);
			pos.y += _velocity.y * time;
			transformCached.localPosition = pos;
		}
	}
}
