/*
 * Swaps every child Image to a shared gray-out material and passes the same flag to each child
 * GrayOutText. Both component lists are collected on first use.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Zalvevex.DolphyDash
{
    public class GrayOut : MonoBehaviour
    {
        private Image[] _images;
        private GrayOutText[] _texts;

        [SerializeField]
        private Material _grayOutMaterial;

        public void SetGrayOut(bool doGrayOut)
        {
            Initialize();

           
            for (int i = 0; i < _images.Length; i++)
            {
               _images[i].material = (doGrayOut ? _grayOutMaterial : null);
            }

            for (int i = 0; i < _texts.Length; i++)
            {
                _texts[i].SetGrayOut(doGrayOut);
            }


        }

        /// <summary>
        /// Children are cached once, inactive ones included, so components added after the first
        /// SetGrayOut are not covered.
        /// </summary>
        private void Initialize()
        {
            if (_images == null)
                _images = GetComponentsInChildren<Image>(true);
            if (_texts == null)
                _texts = GetComponentsInChildren<GrayOutText>(true);
        }
    }
}
