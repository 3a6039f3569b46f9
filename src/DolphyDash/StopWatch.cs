/*
 * Animates a radial shield fill that rises from empty to full and falls back, taking _fillTime
 * seconds each way, with an arrow sweeping in step. The fill origin direction flips at each end.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Zalvevex.DolphyDash
{
    public class StopWatch : MonoBehaviour
    {
        [SerializeField]
        Image _shieldFull;

        [SerializeField]
        Transform _arrow;

        [SerializeField]
        float _fillTime;       

        float _currentFill;

        /// <summary>
        /// Starts false with fill 0, so the first Update clamps at 0 and switches to filling
        /// clockwise.
        /// </summary>
        bool _fillClockwise;

        private void Start()
        {
            _currentFill = 0;

            
        }


        private void Update()
        {
          
            if (_fillClockwise)
            {
                _currentFill = _currentFill + Time.deltaTime / _fillTime;

                if (_currentFill >= 1)
                {
                    _currentFill = 1;
                    _fillClockwise = false;

                    _shieldFull.fillClockwise = false;
                }

                _shieldFull.fillAmount = _currentFill;
                // At fill 0 the arrow points at 90 degrees, and at fill 0.25 it points at 0. In
                // the draining half, 1 - fill continues the same sweep; for example, fill 0.75
                // also gives 0.
                _arrow.rotation = Quaternion.Euler(0, 0, 90 - 360 * _currentFill);

            }
            else
            {
                _currentFill = _currentFill - Time.deltaTime / _fillTime;

                if (_currentFill <= 0)
                {
                    _currentFill = 0;
                    _fillClockwise = true;

                    _shieldFull.fillClockwise = true;

                }

                _shieldFull.fillAmount = _currentFill;
                _arrow.rotation = Quaternion.Euler(0, 0, 90 - 360 * (1 - _currentFill));
            }

        }
    }
}
