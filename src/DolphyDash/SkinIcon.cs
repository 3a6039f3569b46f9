/*
 * Shows a skin's sprite, looked up in the sprite dictionary by the name of the Skin enum member.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Zalvevex.DolphyDash
{
	public class SkinIcon : MonoBehaviour
	{
		private Image _image;

		private void Awake ()
		{
			_image = GetComponent<Image> ();
		}

		public void SetSkin (Skin aSkin)
		{
			_image.sprite = Common.SpriteDictionary.GetById (Enum.GetName(typeof(Skin), aSkin));
		}
	}
}
