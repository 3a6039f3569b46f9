/*
 * Hidden on Awake. Show grows it from half scale to full size over 0.7 s.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Zalvevex.DolphyDash
{
    public class NewHighscoreIndicator : MonoBehaviour
    {
        [SerializeField]
        Image _labelBackground;

        void Awake()
        {
            gameObject.SetActive(false);
        }

        public void Show()
        {
            // The scale is reset on every call, so a repeated Show replays the grow from half
            // size.
            transform.localScale = new Vector3(0.5f, 0.5f);
            gameObject.SetActive(true);

            Sequence seq = DOTween.Sequence();

            seq.Append(transform.DOScale(1.0f, 0.7f).SetEase(Ease.InCubic)).Play();
        }
    }
}
