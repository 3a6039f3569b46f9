/*
 * Binds a UI toggle inversely to the sound manager's effects setting: on means effects are muted,
 * both when read in Awake and when written back on change.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Zalvevex.DolphyDash
{
	[RequireComponent(typeof(Toggle))]
	public class SfxToggle : MonoBehaviour
	{
		Toggle _toggle;

		void Awake()
		{
			_toggle = GetComponent<Toggle>();
			_toggle.isOn = !Common.Manager<SoundManager>.Instance.SfxIsEnabled;
			_toggle.onValueChanged.AddListener(ValueChanged);
		}

		void ValueChanged(bool isEnabled)
		{
			Common.Manager<SoundManager>.Instance.SfxIsEnabled = !isEnabled;
		}
	}
}
