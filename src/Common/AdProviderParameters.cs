/*
 * The settings of one ad provider for one kind of ad, as the ad configuration gives them: whether
 * the provider is used, and its bucket (the providers pool takes the lowest bucket first).
 */
namespace Zalvevex.Common
{
	[System.Serializable]
	public class AdProviderParameters
	{
		public bool enabled = true;
		public int bucket;
	}
}
