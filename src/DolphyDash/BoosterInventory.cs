/*
 * The boosters the player owns and the ones equipped for the next run, kept in storage (a count and
 * an equipped flag per booster type). UseEquipped spends one of each equipped booster at the start
 * of a run and unequips it; the spent boosters carry the config's effect values.
 */
using System;
using System.Collections.Generic;
using Zalvevex.Common;

namespace Zalvevex.DolphyDash
{
	public class BoosterInventory
	{
		private const string COUNT_KEY = "tbs.boosters.count.";
		private const string EQUIPPED_KEY = "tbs.boosters.equipped.";

		private readonly Dictionary<BoosterType, BoosterInventoryItem> _items = new Dictionary<BoosterType, BoosterInventoryItem>();
		private readonly List<BoosterType> _equipped = new List<BoosterType>();

		public static BoosterInventory Load()
		{
			var inventory = new BoosterInventory();

			foreach (BoosterType type in Enum.GetValues(typeof(BoosterType)))
			{
				int count = PersistentStorage.GetInt(COUNT_KEY + type);
				if (count > 0)
					inventory._items[type] = new BoosterInventoryItem { Booster = new Booster { Type = type }, Quantity = count };

				if (PersistentStorage.GetBool(EQUIPPED_KEY + type))
					inventory._equipped.Add(type);
			}

			return inventory;
		}

		public int GetCount(Booster booster)
		{
			BoosterInventoryItem item;
			return _items.TryGetValue(booster.Type, out item) ? item.Quantity : 0;
		}

		public void Add(Booster booster, int count)
		{
			BoosterInventoryItem item;
			if (!_items.TryGetValue(booster.Type, out item))
			{
				item = new BoosterInventoryItem { Booster = booster };
				_items[booster.Type] = item;
			}

			item.Add(count);
			Save(booster.Type);
		}

		public bool IsEquipped(Booster booster)
		{
			return _equipped.Contains(booster.Type);
		}

		/// <summary>
		/// Equips an owned booster; false when none is owned.
		/// </summary>
		public bool Equip(Booster booster)
		{
			if (GetCount(booster) == 0)
				return false;

			if (!_equipped.Contains(booster.Type))
				_equipped.Add(booster.Type);

			Save(booster.Type);
			return true;
		}

		public void Unequip(Booster booster)
		{
			_equipped.Remove(booster.Type);
			Save(booster.Type);
		}

		public List<Booster> UseEquipped()
		{
			var used = new List<Booster>();

			foreach (BoosterType type in _equipped)
			{
				_items[type].Remove();
				used.Add(new Booster(type));
			}

			_equipped.Clear();
			foreach (var booster in used)
				Save(booster.Type);

			return used;
		}

		private void Save(BoosterType type)
		{
			BoosterInventoryItem item;
			PersistentStorage.SetInt(COUNT_KEY + type, _items.TryGetValue(type, out item) ? item.Quantity : 0);
			PersistentStorage.SetBool(EQUIPPED_KEY + type, _equipped.Contains(type));
			PersistentStorage.Save();
		}
	}
}
