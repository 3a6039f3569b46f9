/*
 * Tracks the coins of one group. DestroyCoin removes a coin and, when the last one is gone,
 * returns true and raises Collected only if no coin was removed uncollected.
 */
using UnityEngine;
using System.Collections.Generic;
using Zalvevex.Common;

namespace Zalvevex.DolphyDash
{
	class CoinSet
	{
		public static BetterEvent Collected = new BetterEvent(10);

		public int id;
		private List<GameObject> _coins = new List<GameObject>();
		private bool isMissed;

		public CoinSet(int aId)
		{
			id = aId;
			_coins.Clear();
			isMissed = false;
		}

		public void AddCoin(GameObject aObject)
		{
			_coins.Add(aObject);
		}

		public bool DestroyCoin(GameObject aObject, bool bCollected)
		{
			// Once one coin is missed, the flag stays set for the rest of the set.
			isMissed |= !bCollected;

			_coins.Remove(aObject);
			if (_coins.Count == 0)
			{
				if (!isMissed)
				{
					Collected.Invoke();
				}

				return true;
			}

			return false;
		}
	}
}
