/*
 * Plays a click sound on pointer click when sound effects are on and the sibling Button or Toggle
 * is interactable. It is skipped while the nearest CanvasGroup found on Awake blocks interaction.
 */
using UnityEngine;
using Zalvevex.Common;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Zalvevex.DolphyDash;

namespace Zalvevex.GUI
{
    public class UISoundButton : MonoBehaviour, IPointerClickHandler
    {
        [SerializeField]
        protected AudioClip _clip;

        private Button _button;
        private Toggle _toggle;
        private CanvasGroup _canvasGroup;

        private void Awake()
        {
            _button = GetComponent<Button>();
            _toggle = GetComponent<Toggle>();
            _canvasGroup = GetComponentInParent<CanvasGroup>();
        }

        public void PlaySound()
        {
            if(UISound.Player != null)
                UISound.Player.PlayClip(_clip, true);
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if(_canvasGroup != null && !_canvasGroup.interactable)
            {
                return;
            }

            // && binds tighter than ||, so one interactable Button or Toggle is enough; with
            // neither component present, no sound plays.
            if (Manager<SoundManager>.Instance.SfxIsEnabled &&
                (_button != null && _button.interactable || _toggle != null && _toggle.interactable))
                PlaySound();
        }
    }
}
