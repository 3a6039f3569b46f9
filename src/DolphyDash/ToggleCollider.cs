/*
 * Makes this Button a click area for the Toggle on this object or its nearest parent, flipping
 * isOn on each click; such a Toggle must exist.
 */
using UnityEngine;
using UnityEngine.UI;


namespace Zalvevex.DolphyDash
{
	[RequireComponent(typeof(Button))]
	public class ToggleCollider : MonoBehaviour
	{
		Toggle _toggle;
		Button _button;

		private void Awake()
		{
			_toggle = GetComponentInParent<Toggle>();
			_button = GetComponent<Button>();
			ToggleSetup();
		}

		private void ToggleSetup()
		{
			_button.onClick.RemoveAllListeners();
			_button.onClick.AddListener(() => _toggle.isOn = !_toggle.isOn);
		}
	}
}
