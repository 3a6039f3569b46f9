/*
 * Binds a settings toggle to the sound manager's music setting, like SfxToggle: on means the music
 * is muted, both when read in Awake and when written back on change.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Zalvevex.DolphyDash
{
	[RequireComponent(typeof(Toggle))]
	public class MusicToggle : MonoBehaviour
	{
		Toggle _toggle;

		void Awake()
		{
			_toggle = GetComponent<Toggle>();
			_toggle.isOn = !Common.Manager<SoundManager>.Instance.MusicIsEnabled;
			_toggle.onValueChanged.AddListener(ValueChanged);
		}

		void ValueChanged(bool isMuted)
		{
			Common.Manager<SoundManager>.Instance.MusicIsEnabled = !isMuted;
		}
	}
}
