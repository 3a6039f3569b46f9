/*
 * Game config section: the fish coin packs sold for gems (coins given, gems asked).
 */
using UnityEngine;

namespace Zalvevex.DolphyDash
{
	[System.Serializable, CreateAssetMenu]
	public class FishCoinsPacksConfig : ScriptableObject
	{
		[System.Serializable]
		public struct Pack
		{
			public int amount;
			public int priceHard;
		}

		public Pack[] packs = new Pack[0];
	}
}
