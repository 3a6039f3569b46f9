/*
 * Sets its label to the localized "Double" text each time it is enabled.
 */
using Zalvevex.Common;
using TMPro;
using UnityEngine;

namespace Zalvevex.GUI
{
    public class MultipleAwardButton : MonoBehaviour
    {
        [SerializeField] private TextMeshProUGUI _label;

        private void OnEnable()
        {
            _label.SetText(LocalizationManager.GetLocalizedText("Double"));
        }
    }
}
