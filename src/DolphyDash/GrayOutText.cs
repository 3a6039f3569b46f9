/*
 * Holds a normal and a grayed-out font material for the sibling TextMeshProUGUI and switches
 * between them; SetMaterial supplies the pair and applies the normal one.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Zalvevex.DolphyDash
{
    public class GrayOutText : MonoBehaviour
    {
        TextMeshProUGUI _text;

        Material _normal;

        Material _grayedOut;
        
        /// <summary>
        /// Needs Awake to have fetched _text first. Until this runs, both materials are null.
        /// </summary>
        public void SetMaterial(MaterialWithGrayOut material)
        {
            _normal = material.normal;
            _grayedOut = material.grayedOut;

            _text.fontMaterial = _normal;

        }

        public void SetGrayOut(bool doGrayOut)
        {
            _text.fontMaterial = doGrayOut ? _grayedOut : _normal;
        }

        private void Awake()
        {
            _text = GetComponent<TextMeshProUGUI>();

         
        }
    }
}
