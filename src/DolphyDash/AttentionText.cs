/*
 * Pulses this TextMeshPro label's transform with an endlessly looping punch-scale tween to draw
 * attention. The tween is built once in Awake, and On and Off resume or pause it.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;

namespace Zalvevex.DolphyDash
{
    [RequireComponent(typeof(TextMeshProUGUI))]
    public class AttentionText : MonoBehaviour
    {
        private TextMeshProUGUI _text;
        private Tweener _sequence;

        private void Awake()
        {
            _text = GetComponent<TextMeshProUGUI>();
            TweenSetup();
        }

        private void TweenSetup()
        {
            // The punch is 0.1 on each axis over 0.5 s, with 5 vibrations and 0.2 elasticity; -1
            // loops forever, and Yoyo alternates direction on each loop.
            _sequence = _text.transform.DOPunchScale(new Vector3(0.1f, 0.1f, 0.1f), 0.5f, 5, 0.2f).SetLoops(-1, LoopType.Yoyo);
        }

        public void On()
        {
            _sequence.Play();
        }

        public void Off()
        {
            _sequence.Pause();
        }
    }
}
