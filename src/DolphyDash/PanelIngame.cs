/*
 * Displays the in-game score, highest jump and energy as text, and pulses the jump label when that
 * value changes.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;

namespace Zalvevex.DolphyDash
{
    public class PanelIngame : MonoBehaviour
    {
        [SerializeField] protected TextMeshProUGUI _scoreValue;
        [SerializeField] protected TextMeshProUGUI _jumpValue;
        [SerializeField] protected TextMeshProUGUI _energyValue;
        private Tween _jumpTween;

        public void SetActive(bool aNewActive)
        {
            this.gameObject.SetActive(aNewActive);
        }

        public void SetHighJump(float value, bool doTween = true)
        {
            _jumpValue.SetText("{0:0.0}M", value);

            if (doTween)
            {
                // Completing the previous pulse first puts the label back at its end state, which
                // is the starting scale, so pulses never stack. The new pulse grows to 1.25 over
                // 0.5 s and yoyos back, taking 1 s in total.
                _jumpTween.Kill(true);
                _jumpTween = _jumpValue.DOScale(1.25f, 0.5f).SetEase(Ease.InOutSine).SetLoops(2, LoopType.Yoyo).SetAutoKill(true);
            }
        }

        public void SetScore(int value)
        {
            _scoreValue.SetText(value.ToString() + "M");
        }

        public void SetEnergy(float value)
        {
            // Converts the fraction to a whole percent by truncation, so 0.456 becomes "45%".
            _energyValue.SetText(((int) (100f * value)).ToString() + "%");
        }
    }
}
