/*
 * Displays the player's soft or hard currency and animates the number toward each new value. Awake
 * stores its icon's world position in a static field that currency particles fly to. Start
 * subscribes to the matching CurrencyManager change event, sets the current amount directly, and
 * builds one reusable int tween, which SetScoreWithTweening then retargets.
 */
using UnityEngine;
using TMPro;
using DG.Tweening;
using Zalvevex.Common;

namespace Zalvevex.DolphyDash
{
    public class CurrencyLabel : MonoBehaviour
    {
        private TextMeshProUGUI _scoreText;

        private Tweener _tweenTo;

        private int _coinsTween;

        [SerializeField]
        protected AnalyticsManager.CurrencyType currencyType;

        public static Vector3 HCPosition;
        public static Vector3 SCPosition;

        public const float TweenDuration = 1f;

        /// <summary>
        /// Setting the value also writes the text, so every tween step updates the label.
        /// </summary>
        private int Coins
        {
            get
            {
                return _coinsTween;
            }
            set
            {
                _scoreText.SetText("{0}", value);
                _coinsTween = value;
            }
        }

        private void Awake()
        {
            if (currencyType == AnalyticsManager.CurrencyType.Premium)
            {
                // This needs a child named Image; if several labels share a currency type, the
                // last one to wake owns the static position.
                HCPosition = transform.Find("Image").transform.position;
            }
            else
            {
                SCPosition = transform.Find("Image").transform.position;
            }

            _scoreText = GetComponentInChildren<TextMeshProUGUI>();
        }

        private void Start()
        {
            if (currencyType == AnalyticsManager.CurrencyType.Soft)
            {
                CurrencyManager.SoftCurrencyChanged.Add(SetScoreWithTweening);
                SetCoins(Manager<CurrencyManager>.Instance.SoftCurrencyValue);
            }
            else
            {
                CurrencyManager.HardCurrencyChanged.Add(SetScoreWithTweening);
                SetCoins(Manager<CurrencyManager>.Instance.HardCurrencyValue);
            }

            // The tween is created after the initial SetCoins so it starts from the current
            // amount, and auto-kill is off so it can be restarted many times.
            _tweenTo = DOTween.To(GetCoins, SetCoins, Coins, TweenDuration).SetAutoKill(false).Pause();
        }

        private void OnDestroy()
        {
            CurrencyManager.SoftCurrencyChanged.Remove(SetScoreWithTweening);
            CurrencyManager.HardCurrencyChanged.Remove(SetScoreWithTweening);
        }

        private int GetCoins()
        {
            return Coins;
        }

        private void SetCoins(int newValue)
        {
            Coins = newValue;
        }

        public void SetScoreWithTweening(int value)
        {
            // Animates from the value shown now, even mid-tween, to the new value over
            // TweenDuration; for example, with 120 shown and 200 received, it counts up to 200 in
            // 1 s.
            _tweenTo.ChangeStartValue(Coins).ChangeEndValue(value).Restart();
        }
    }
}
