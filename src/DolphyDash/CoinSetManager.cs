/*
 * Groups coin GameObjects into sets keyed by an integer id. An unknown id gets a new set on first
 * lookup, and a set is dropped once its DestroyCoin call returns true. A one-entry cache speeds
 * repeated lookups of the same id. When ObjectManager reports removed objects, all sets, the cache
 * and the id counter are reset.
 */
using System.Collections.Generic;
using UnityEngine;
using Zalvevex.Common;

namespace Zalvevex.DolphyDash
{
	public class CoinSetManager : Manager<CoinSetManager>
	{
		private int _currentSetId;

		private CoinSet _coinSetCached;
		private List<CoinSet> _coinSets = new List<CoinSet>();

		/// <summary>
		/// Each read increments first, so after a reset reads yield 1, then 2, and so on.
		/// </summary>
		public int CurrentSetId => ++_currentSetId;
		
		protected override void Awake()
		{
			base.Awake();
			
			ObjectManager.ObjectsRemoved.Add(OnObjectsRemoved);
		}
		
		private void OnObjectsRemoved()
		{
			_coinSets.Clear();
			_currentSetId = 0;
			_coinSetCached = null;
		}

		public void DeleteCoin(int setId, GameObject aObject, bool isCollected)
		{
			var set = GetSet(setId);
			
			if (set == null)
				return;

			if (set.DestroyCoin(aObject, isCollected))
				RemoveSet(set);
		}

		public void AddToSet(int setId, GameObject aObject)
		{
			var set = GetSet(setId);
			
			if (set == null)
				return;
			
			set.AddCoin(aObject);
		}

		private void RemoveSet(CoinSet set)
		{
			_coinSets.Remove(set);
			// Clearing the cache stops a later lookup of this id from returning the removed set.
			if (_coinSetCached == set)
				_coinSetCached = null;
		}

		private CoinSet GetSet(int id)
		{
			if (_coinSetCached != null && _coinSetCached.id == id)
				return _coinSetCached;

			foreach (CoinSet aSet in _coinSets)
			{
				if (aSet.id == id)
				{
					_coinSetCached = aSet;
					return _coinSetCached;
				}
			}
			
			// An unknown id gets a new, empty set, which is also cached.
			_coinSetCached = new CoinSet(id);
			
			_coinSets.Add(_coinSetCached);

			return _coinSetCached;
		}
	}
}
