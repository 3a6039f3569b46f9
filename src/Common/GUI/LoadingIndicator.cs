/*
 * A spinner shown while something loads: On shows it, Off hides it; while shown it turns at a
 * steady rate on the unscaled clock, so it keeps turning during a pause.
 */
using UnityEngine;

namespace Zalvevex.Common.GUI
{
	public class LoadingIndicator : MonoBehaviour
	{
		[SerializeField]
		protected float _degreesPerSecond = 360f;

		private float _angle;

		public void On()
		{
			gameObject.SetActive(true);
		}

		public void Off()
		{
			gameObject.SetActive(false);
		}

		private void Update()
		{
			_angle = (_angle - _degreesPerSecond * Time.unscaledDeltaTime) % 360f;
			transform.localRotation = Quaternion.Euler(0f, 0f, _angle);
		}
	}
}
