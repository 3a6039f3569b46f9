/*
 * A button that switches the game to its configured language and reports the change to the server.
 * Its hover highlight stays on while that language is current. Pressing it also locks panel input
 * through PanelInputManager.
 */
using UnityEngine;
using UnityEngine.UI;
using Zalvevex.Common;
using UnityEngine.EventSystems;

namespace Zalvevex.DolphyDash
{
    public class LanguageButton : MonoBehaviour, IPointerDownHandler
    {
        private const string KEY_LANGUAGE_CHANGED = "language_changed";

        [SerializeField]
        protected LocalizationManager.Language _language;

        [SerializeField]
        protected GameObject _hover;

        private void Start()
        {
            LocalizationManager.OnLanguageChange += OnLanguageChange;
            GetComponent<Button>().onClick.AddListener(ChangeLanguage);
            // Sets the highlight once for the language active at start; after that it follows
            // language change events.
            OnLanguageChange();
        }

        private void OnDestroy()
        {
            LocalizationManager.OnLanguageChange -= OnLanguageChange;
        }

        private void ChangeLanguage()
        {
            LocalizationManager.CurrentLanguage = _language;
            // The language is sent as its integer enum value.
            NetworkLink.SendClientToServer(KEY_LANGUAGE_CHANGED, (int)_language);
        }

        private void OnLanguageChange()
        {
            _hover.SetActive(LocalizationManager.CurrentLanguage == _language);
        }
        public void OnPointerDown(PointerEventData eventData)
        {
            Manager<PanelInputManager>.Instance.inputLocked = true;
        }
    }
}
