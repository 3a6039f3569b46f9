/*
 * One booster of the booster screen: how many the player owns, its price and a button that buys one
 * with coins (nothing is bought when the coins are too few), and a toggle that equips it for the
 * next run or takes it off. A booster the player does not own cannot be equipped: the inventory
 * refuses it and the toggle goes back off.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zalvevex.Common;
using Zalvevex.DolphyDash;

namespace Zalvevex.Scenes
{
	public class ProgressionBoosterChoice : MonoBehaviour
	{
		[SerializeField]
		private BoosterType _type;

		[SerializeField]
		private TextMeshProUGUI _count;

		[SerializeField]
		private Toggle _equip;

		[SerializeField]
		private TextMeshProUGUI _price;

		[SerializeField]
		private Button _buy;

		private void Awake()
		{
			_equip.onValueChanged.AddListener(EquipChanged);
			_buy.onClick.AddListener(Buy);
		}

		private void OnEnable()
		{
			var inventory = Manager<BoosterInventoryManager>.Instance;
			var booster = new Booster(_type);
			_equip.isOn = inventory.IsEquipped(booster);
			_count.SetText(inventory.GetPossesedBoostersCount(booster).ToString());
			_price.SetText(booster.Price.ToString());
		}

		private void Buy()
		{
			var booster = new Booster(_type);
			if (Manager<CurrencyManager>.Instance.PurchaseWithSoftCurrency(booster.Price, CurrencySpentFor.Booster))
			{
				Manager<BoosterInventoryManager>.Instance.AddToInventory(booster);
				OnEnable();
			}
		}

		private void EquipChanged(bool on)
		{
			var inventory = Manager<BoosterInventoryManager>.Instance;
			if (!on)
			{
				inventory.Unequip(new Booster(_type));
			}
			else if (!inventory.Equip(new Booster(_type)))
			{
				_equip.isOn = false;
			}
		}
	}
}
