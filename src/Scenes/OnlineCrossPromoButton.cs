/*
 * The cross-promotion button's face: each time the button shows, it takes the advert sprite that
 * CrossPromoConfigManager downloaded or kept.
 */
using UnityEngine;
using UnityEngine.UI;
using Zalvevex.Common;
using Zalvevex.Common.HttpClient;

namespace Zalvevex.Scenes
{
	public class OnlineCrossPromoButton : MonoBehaviour
	{
		private void OnEnable()
		{
			GetComponent<Image>().sprite = Manager<CrossPromoConfigManager>.Instance.AdImageTexture;
		}
	}
}
