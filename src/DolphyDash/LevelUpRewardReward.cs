/*
 * Shows one level-up reward card. For soft currency, hard currency, boosters and spins, it turns
 * on the matching view, hides the others, fills in the amount or the booster image and name, and
 * replays that view's pop-in tween, which plays sparks when it completes. Other reward types leave
 * the views as they were. After 0.7 s, a delayed call starts CurrencyAnimation from the shown
 * value for currency rewards only.
 */
using DG.Tweening;
using Zalvevex.Common;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Zalvevex.DolphyDash
{
    public class LevelUpRewardReward : MonoBehaviour
    {
        [SerializeField]
        private GameObject _softCurrency = null;
        [SerializeField]
        private GameObject _hardCurrency = null;
        [SerializeField]
        private GameObject _booster = null;

        [SerializeField]
        private TextMeshProUGUI _softCurrencyValue = null;
        [SerializeField]
        private TextMeshProUGUI _hardCurrencyValue = null;

        [SerializeField]
        private TextMeshProUGUI _boosterName = null;
        [SerializeField]
        private Image _boosterImage = null;
        [SerializeField]
        private TextMeshProUGUI _boosterCount = null;

        [SerializeField]
        private ParticleSystem _sparks = null;

        /// <summary>
        /// Built once in Awake, paused and kept alive, so that ShowReward can Restart them on every
        /// call.
        /// </summary>
        private Tween _hardCurrencyTween = null;
        private Tween _softCurrencyTween = null;
        private Tween _boosterTween = null;
        private Tween _boosterCountTween = null;

        private Reward _currentReward;

        void Awake()
        {
            _hardCurrencyTween = _hardCurrency.transform.DOScale(0, 0.5f).From().SetEase(Ease.OutQuad).
            SetAutoKill(false).Pause().
            OnComplete(PlaySparks);

            _softCurrencyTween = _softCurrency.transform.DOScale(0, 0.5f).From().SetEase(Ease.OutQuad).
            SetAutoKill(false).Pause().
            OnComplete(PlaySparks);

            _boosterTween = _booster.transform.DOScale(0, 0.5f).From().SetEase(Ease.OutQuad).
            SetAutoKill(false).Pause().
            OnComplete(PlaySparks);

            // The count badge waits 0.5 s, so it pops in after the 0.5 s booster scale has
            // finished.
            _boosterCountTween = _boosterCount.DOScale(0, 0.5f).From().SetEase(Ease.OutBack).SetDelay(0.5f).
            SetAutoKill(false).Pause();
        }


        void PlaySparks()
        {
            _sparks.Play();
        }

        public void ShowReward(Reward aReward)
        {
            switch (aReward.type)
            {
                case RewardType.SoftCurrency:
                    _softCurrency.SetActive(true);
                    _softCurrencyValue.SetText(aReward.value);

                    _softCurrencyTween.Restart();

                    _hardCurrency.SetActive(false);
                    _booster.SetActive(false);

                    break;
                case RewardType.HardCurrency:
                    _hardCurrency.SetActive(true);
                    _hardCurrencyValue.SetText(aReward.value);

                    _hardCurrencyTween.Restart();

                    _softCurrency.SetActive(false);
                    _booster.SetActive(false);
                    break;

                case RewardType.Booster1:
                case RewardType.Booster2:
                case RewardType.Booster3:
				// Spins share the booster view and its count badge.
				case RewardType.Spin:
                    // value is a string, and for these types it must parse as an integer, or
                    // int.Parse throws. For example, "3" shows a "3x" badge, while "1" hides the
                    // badge.
                    int count = int.Parse(aReward.value);

                    if (count > 1)
                    {
                        _boosterCount.gameObject.SetActive(true);

                        _boosterCount.SetText(aReward.value + "x");
                        _boosterCountTween.Restart();
                    }
                    else
                    {
                        _boosterCount.gameObject.SetActive(false);
                    }
                    _booster.SetActive(true);
                    _boosterImage.sprite = Manager<RewardManager>.Instance.GetRewardImage(aReward.type);
                    _boosterName.SetText(Manager<RewardManager>.Instance.GetRewardName(aReward.type));

                    _boosterTween.Restart();

                    _softCurrency.SetActive(false);
                    _hardCurrency.SetActive(false);

                    break;
            }
            // Stored because the delayed callback reads it 0.7 s later, not the argument.
            _currentReward = aReward;
            // The 0.7 s delay is longer than the 0.5 s pop-in, so the currency animation starts
            // after the card has scaled in.
            Timer.InvokeDelayed(0.7f, AddCurrencyAnimation);
            gameObject.SetActive(true);
        }

        private void AddCurrencyAnimation()
        {
            
            // Booster-type rewards get no currency animation.
            if (_currentReward.type == RewardType.SoftCurrency || _currentReward.type == RewardType.HardCurrency)
            {
                // Hard currency is reported as Premium and everything else as Soft. The start
                // point is the parent of the matching value label.
                CurrencyAnimation.Instance.CurrencyAdded(int.Parse(_currentReward.value), (_currentReward.type != RewardType.HardCurrency ? _softCurrencyValue.transform.parent.position : _hardCurrencyValue.transform.parent.position), _currentReward.type != RewardType.HardCurrency ? AnalyticsManager.CurrencyType.Soft : AnalyticsManager.CurrencyType.Premium);
            }
        }

        public void Close()
        {
            gameObject.SetActive(false);
        }
    }
}
