/*
 * Enables the spin button only while the player has spins, and dims its label to half opacity when
 * there are none. Awake subscribes to count changes, and OnEnable re-reads the current count.
 */
using Zalvevex.Common;
using UnityEngine;
using UnityEngine.UI;

namespace Zalvevex.DolphyDash
{
	public class WheelOfFortuneSpinButton : MonoBehaviour
    {
        Button _button;
        TMPro.TextMeshProUGUI _text;

        void Awake()
        {
            _button = GetComponent<Button>();
            _text = GetComponentInChildren<TMPro.TextMeshProUGUI>();

            WheelOfFortuneManager.SpinCountChanged.Add(SpinCountChanged);
        }

        void OnEnable()
        {
            EnableButton(Manager<WheelOfFortuneManager>.Instance.SpinCount > 0);
        }

        private void SpinCountChanged(int count) =>
            EnableButton(count > 0);

        /// <summary>
        /// Only the label's alpha is changed, so its colour is kept.
        /// </summary>
        void EnableButton(bool isEnabled)
        {
            _button.interactable = isEnabled;

            Color color = _text.color;
            color.a = isEnabled ? 1 : .5f;
            _text.color = color;
        }
    }
}
