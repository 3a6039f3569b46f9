/*
 * The skin shop: fills the carousel with the skins of the config and shows the skin it stops on,
 * with its price or whether it is owned or worn. The buttons buy that skin with coins or gems
 * (SkinManager refuses a skin already owned or a price the wallet cannot pay), ask the store for a
 * premium skin, and equip an owned skin.
 */
using System;
using TMPro;
using Stores;
using UnityEngine;
using UnityEngine.UI;
using Zalvevex.Common;
using Zalvevex.DolphyDash;

namespace Zalvevex.Scenes
{
	public class ProgressionSkinShop : MonoBehaviour
	{
		[SerializeField]
		private HorizontalSwiper _swiper;

		[SerializeField]
		private TextMeshProUGUI _name;

		[SerializeField]
		private TextMeshProUGUI _price;

		[SerializeField]
		private Button _buyWithCoins;

		[SerializeField]
		private Button _buyWithGems;

		[SerializeField]
		private Button _buyInApp;

		[SerializeField]
		private Button _equip;

		private bool _populated;
		private SkinData _selected;

		private static SkinManager Skins => Manager<SkinManager>.Instance;

		private void Awake()
		{
			_swiper.GameObjectSelected.Add(Selected);
			_buyWithCoins.onClick.AddListener(() => Buy(false));
			_buyWithGems.onClick.AddListener(() => Buy(true));
			_buyInApp.onClick.AddListener(BuyInApp);
			_equip.onClick.AddListener(Equip);
		}

		private void OnEnable()
		{
			if (!_populated)
			{
				_swiper.PopulateContainer(Skins.GetAllSkins());
				_populated = true;
				_selected = GameConfigManager.Instance.SkinsConfig.skins[0];
			}
			Refresh();
		}

		private void Selected(GameObject model)
		{
			_selected = GameConfigManager.Instance.SkinsConfig.skins[Array.IndexOf(_swiper.GetAllObjects(), model)];
			Refresh();
		}

		private void Buy(bool withGems)
		{
			Skins.BuySkin(_selected.Name, withGems);
			Refresh();
		}

		private void BuyInApp()
		{
			// The purchase is granted only when the store reports it paid (InAppManager.OnPurchase).
			Store.Purchase(Manager<DolphyInAppHandler>.Instance.GetByName(_selected.Name.ToString()).productId);
			Refresh();
		}

		private void Equip()
		{
			Skins.EquipSkin(_selected.Name);
			Refresh();
		}

		private void Refresh()
		{
			bool owned = Skins.IsSkinBought(_selected.Name);
			_name.SetText(LocalizationManager.GetLocalizedText(_selected.Name + "_skinName"));
			if (owned)
			{
				_price.SetText(LocalizationManager.GetLocalizedText(Skins.IsSkinEquipped(_selected.Name) ? "skin_equipped" : "skin_owned"));
			}
			else
			{
				_price.SetText(_selected.IsPremium ? LocalizationManager.GetLocalizedText("skin_inapp")
					: string.Format(LocalizationManager.GetLocalizedText("skin_price"), _selected.PriceSoft, _selected.PriceHard));
			}
			_buyWithCoins.gameObject.SetActive(!_selected.IsPremium);
			_buyWithGems.gameObject.SetActive(!_selected.IsPremium);
			_buyInApp.gameObject.SetActive(_selected.IsPremium && !owned);
			_equip.gameObject.SetActive(owned);
		}
	}
}
