/*
 * Shows a reward's image with an "Nx" count label, and sizes its width to keep the sprite's aspect
 * ratio.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Zalvevex.DolphyDash
{
	public class RewardIcon : MonoBehaviour
	{
		private Image _image;
		private TextMeshProUGUI _text;

		private void Awake ()
		{
			_image = GetComponent<Image> ();
			_text = GetComponentInChildren<TextMeshProUGUI> ();
		}

		public void SetReward(Reward aReward)
		{
			int iValue;
			// A value that is not a number parses to 0, and a value of 0 or 1 hides the label.
			int.TryParse (aReward.value, out iValue);
			if (iValue > 1) {
				_text.gameObject.SetActive (true);
				_text.SetText(aReward.value + "x");
			} else {
				_text.gameObject.SetActive (false);
			}
			_image.sprite = Common.Manager<RewardManager>.Instance.GetRewardImage(aReward.type);

			var rectTransformSize = GetComponent<RectTransform> ().sizeDelta;
			var parentSize = transform.parent.GetComponent<RectTransform> ().rect;
			// Width follows the sprite's aspect ratio at the parent's height: a 200x100 sprite in
			// a parent 50 high gets width 100.
			rectTransformSize.x = (parentSize.height * _image.sprite.rect.width) / _image.sprite.rect.height;
			GetComponent<RectTransform> ().sizeDelta = rectTransformSize;
		}

	}
}
