/*
 * The cross-promotion part of the remote config: the address of the advert image that the
 * cross-promo button shows, and the promoted game's link that a click on it opens.
 * ConfigDownloaderBase fills it from the downloaded JSON.
 */
using UnityEngine;

namespace Zalvevex.Common.HttpClient
{
	public class CrossPromoConfig : ScriptableObject
	{
		public string ImageUrl;
		public string GameUrl;
	}
}
