/*
 * Binds a settings toggle to the quality manager's low-power mode: on means low quality at 30 fps,
 * read from the stored setting in Awake and applied through SetLowPower on change.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Zalvevex
{
	[RequireComponent(typeof(Toggle))]
	public class LowPowerToggle : MonoBehaviour
	{
		Toggle _toggle;

		void Awake()
		{
			_toggle = GetComponent<Toggle>();
			_toggle.isOn = QualityManager.IsLowQuality;
			_toggle.onValueChanged.AddListener(QualityManager.SetLowPower);
		}
	}
}
