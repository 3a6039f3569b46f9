/*
 * One highscore row: a rank, a value with an M suffix shown with one or no decimals, and a pulsing
 * background for highlighting. SetHighscore either writes the value at once or tweens it up from
 * zero. Update rewrites the text every frame so the tweened value stays visible.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;

namespace Zalvevex.DolphyDash
{
    public class Highscore: MonoBehaviour
    {
        [SerializeField]
        protected TextMeshProUGUI _order;

        [SerializeField]
        protected TextMeshProUGUI _value;

        [SerializeField]
        protected GameObject _background;

        private Tweener _tween;

        private float _currentValue;
        private bool _decimals;

        private float _velocity;

        public void Awake()
        {
            // The pulse is built paused; Animate restarts it and Clear rewinds it.
            _tween = _background.transform.DOScaleY(1.2f, 0.5f).SetEase(Ease.InOutSine).SetLoops(-1, LoopType.Yoyo).Pause();
        }

        public void SetHighscore(int order, float value, bool decimals, bool animate = false)
        {
            _decimals = decimals;
            _order.SetText(order.ToString() + ".");

            if (animate)
            {
                _currentValue = 0f;
                // Counts _currentValue from 0 to value over 1 s; Update shows each step.
                DOTween.To(() => _currentValue, x => _currentValue = x, value, 1f).SetEase(Ease.InOutSine);
            }
            else
            {
                _currentValue = value;
                if (_decimals)
                    _value.SetText("{0:0.0}M", _currentValue);
                else
                    _value.SetText("{0:0}M", _currentValue);
            }
            gameObject.SetActive(true);
        }

        private void Update()
        {
            if (_decimals)
                _value.SetText("{0:0.0}M", _currentValue);
            else
                _value.SetText("{0:0}M", _currentValue);
        }

        public void Clear()
        {
            _background.SetActive(false);
            // Rewind returns the background to its starting scale so the next Animate begins from
            // rest.
            _tween.Rewind();
            gameObject.SetActive(false);
        }

        public void Animate()
        {
            _background.SetActive(true);
            _tween.Restart();
        }
    }
}
