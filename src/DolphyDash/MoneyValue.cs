/*
 * Shows a currency amount with a matching font material and icon: gem for hard currency, coin
 * otherwise.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Zalvevex.DolphyDash
{
	public class MoneyValue : MonoBehaviour
	{
		private TextMeshProUGUI _text;
		private Image _image;

		[SerializeField]
		private Material _coinFontMaterial;

		[SerializeField]
		private Material _gemFontMaterial;


		private void Awake ()
		{
			// Takes the first text and the first image found on this object or its children, so
			// SetValue works only after Awake has run.
			_text = GetComponentInChildren<TextMeshProUGUI> ();
			_image = GetComponentInChildren<Image> ();
		}

		public void SetValue (string value, bool isHardCurrency = false)
		{
			_text.SetText (value);
			_text.fontMaterial = isHardCurrency ? _gemFontMaterial : _coinFontMaterial;
			_image.sprite = Common.SpriteDictionary.GetById(isHardCurrency ? "Icon_Gem" : "Icon_Coin");
		}
	}
}
