/*
 * Pairs a serializable booster-and-quantity record with a singleton manager that fronts a
 * BoosterInventory loaded from persistent storage. The manager swaps in a newly loaded inventory
 * whenever PersistentStorage raises Loaded. Every query and change is then handed on to that
 * inventory object.
 */
using System;
using System.Collections.Generic;
using Zalvevex.Common;
using Zalvevex.DolphyDash;
using UnityEngine;

namespace Zalvevex.DolphyDash
{
    [Serializable]
    public class BoosterInventoryItem
    {
        public Booster Booster;
        public int Quantity;

        public BoosterInventoryItem( )
        {
        }

        public void Add( int count = 1 )
        {
            Quantity += count;
        }

        public void Remove( int count = 1 )
        {
            // Clamps at zero, so Quantity 2 after Remove(5) becomes 0 rather than -3.
            Quantity -= count;
            if (Quantity < 0)
                Quantity = 0;
        }
    }

    public class BoosterInventoryManager : Manager<BoosterInventoryManager>
    {
        public static BetterEvent<BoosterType> ActiveBoosterAdded = new BetterEvent<BoosterType>(10);
        BoosterInventory _inventory;

        protected override void Initialize()
        {
            // Loads once now, then subscribes so that any later storage load replaces _inventory.
            // The other methods rely on Initialize having run first.
            base.Initialize();
            Load();
            PersistentStorage.Loaded.Add(Load);
        }
        void Load()
        {
            _inventory = BoosterInventory.Load();
        }

        public int GetPossesedBoostersCount(Booster booster)
        {
            return _inventory.GetCount(booster);
        }

        public void AddToInventory(Booster booster, int count = 1)
        {
            _inventory.Add(booster, count);
        }

        public bool IsEquipped(Booster booster)
        {
            return _inventory.IsEquipped(booster);
        }

        public bool Equip(Booster booster)
        {
            // The event fires with the booster's type before the inventory is asked to equip, so
            // it fires whatever Equip returns.
            ActiveBoosterAdded.Invoke(booster.Type);
            return _inventory.Equip(booster);
        }

        public void Unequip(Booster boosterConfig)
        {
            _inventory.Unequip(boosterConfig);
        }

        public List<Booster> UseEquipped()
        {
            return _inventory.UseEquipped();
        }
    }
}
