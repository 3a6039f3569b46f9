/*
 * Drives an Image fill from the BootStrapper on the root object, tweening fillAmount to each
 * reported progress over 0.15 s with the configured ease.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Zalvevex.GUI
{
    public class LoadingProgressBar : MonoBehaviour
    {
        [SerializeField]
        protected Ease _ease;

        protected Image _fill;
        protected BootStrapper _bootstraper;

        private void Start()
        {
            _fill = GetComponent<Image>();
            _bootstraper = transform.root.GetComponent<BootStrapper>();
            // The BootStrapper must sit on this object's root transform, or Start fails.
            _bootstraper.OnProgressChanged += HandleProgressChanged;
        }

        private void HandleProgressChanged(float newProgress)
        {
            DOTween.To(() => _fill.fillAmount, x => _fill.fillAmount = x, newProgress, 0.15f).SetEase(_ease);
        }
    }
}
