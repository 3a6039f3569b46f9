/*
 * The wheel's pointer: follows the wheel's turn and raises ContactWithPole each time one of the
 * poles between two segments passes it.
 */
using Zalvevex.Common;
using UnityEngine;

namespace Zalvevex.DolphyDash
{
	public class WheelOfFortuneIndicator : MonoBehaviour
	{
		public static BetterEvent ContactWithPole = new BetterEvent(10);

		[SerializeField]
		private Transform _wheel;

		private float _lastAngle;
		private float _turned;
		private int _pole;

		private void OnEnable()
		{
			_lastAngle = _wheel.localEulerAngles.z;
		}

		private void Update()
		{
			float angle = _wheel.localEulerAngles.z;
			// The shorter way between the two angles, in (-180, 180].
			_turned += Mathf.Repeat(angle - _lastAngle + 180f, 360f) - 180f;
			_lastAngle = angle;

			// The poles stand where the wheel's angle is a multiple of the segment angle.
			int pole = Mathf.FloorToInt(_turned / (360f / Manager<GameConfigManager>.Instance.WheelOfFortuneConfig.segments.Length));
			int passed = Mathf.Abs(pole - _pole);
			_pole = pole;
			for (int i = 0; i < passed; i++)
			{
				ContactWithPole.Invoke();
			}
		}
	}
}
