/*
 * Game config section: the gem packs sold in the store (store product id, gems given).
 */
using UnityEngine;

namespace Zalvevex.DolphyDash
{
	[System.Serializable, CreateAssetMenu]
	public class FishGemsInappConfig : ScriptableObject
	{
		[System.Serializable]
		public struct Pack
		{
			public string productId;
			public int amount;
		}

		public Pack[] packs = new Pack[0];
	}
}
