/*
 * Tracks which skins are owned in a bool array indexed by the Skin enum value, and mirrors it to
 * persistent storage under one key per skin name; the worn skin is stored as its enum name.
 * Initialize loads this state, registers console commands, subscribes to store purchases and
 * storage reloads, then grants the default skin on first run. Every ownership change goes through
 * MarkAsBought, which writes storage, updates the array and raises AllSkinsGained once no entry is
 * false. Prices and models come from the game config's skins list, looked up by name.
 */
using UnityEngine;
using Zalvevex.Common;
using Opencoding.CommandHandlerSystem;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zalvevex.DolphyDash
{
    public class SkinManager : Manager<SkinManager>
    {
        private const string SKIN_POSSESED_STORAGE_KEY = "tbs.delfinek.skinPossesed";
        private const string SKIN_EQUIPPED_STORAGE_KEY = "tbs.delfinek.skinEquiped";

        /// <summary>
        /// _isBought is indexed by casting a Skin to int, so index i stands for the enum value
        /// numbered i.
        /// </summary>
        public static readonly int SkinsCount = Enum.GetValues(typeof(Skin)).Length;

        public static BetterEvent<GameObject> SkinPicked = new BetterEvent<GameObject>(10);

        public static BetterEvent SkinPurchased = new BetterEvent(10);
        public static BetterEvent NewSkinGained = new BetterEvent(10);
        public static BetterEvent AllSkinsGained = new BetterEvent(10);

        public Skin EquippedSkin { get; private set; }

        private bool[] _isBought = new bool[SkinsCount];

        #region Properties

        /// <summary>
        /// Counts true entries; with Default and one other skin owned out of five, this returns 2.
        /// </summary>
        public int SkinsBoughtCount {
            get {
                int count = 0;

                for (int i = 0; i < SkinsCount; i++) {
                    if (_isBought[i])
                        ++count;
                }

                return count;
            }
        }

        #endregion

        #region Protected methods

        protected override void Initialize()
        {
            base.Initialize();

            Load();

            CommandHandlers.RegisterCommandHandlers(typeof(SkinManager));

            InAppManager.Instance.OnPurchase += this.HandlePurchase;
            // Load re-runs whenever storage reports Loaded, so ownership and the announced model
            // follow reloaded data.
            PersistentStorage.Loaded.Add(Load);

            // On first run this marks Default as owned, which saves it and raises AllSkinsGained
            // if Default is the only skin.
            UnlockDefaultSkin();
        }
            
        #endregion

        private void Load()
        {
            // A missing key falls back to "Default"; Enum.Parse here is case-sensitive and throws
            // if the stored text is not a Skin name.
            string skinName = PersistentStorage.GetString(SKIN_EQUIPPED_STORAGE_KEY, "Default");
            Skin currentSkin = (Skin)Enum.Parse(typeof(Skin), skinName);
            EquippedSkin = currentSkin;

            GameObject model = GetSkinModel(currentSkin);

            // Each flag is read from the possessed key with the skin's enum name appended,
            // defaulting to not owned.
            for (int i = 0; i < SkinsCount; i++)
                _isBought[i] = PersistentStorage.GetBool(SKIN_POSSESED_STORAGE_KEY + Enum.GetName(typeof(Skin), (Skin)i), false);

            SkinPicked.Invoke(model);
        }


        /// <summary>
        /// Gives the player the default skin on the first run of the game.
        /// </summary>
        private void UnlockDefaultSkin()
        {
            if (FirstRunManager.Instance.IsFirstRun)
                MarkAsBought(Skin.Default);
        }

        private void HandlePurchase(string productId)
        {
            SkinData skinConfigByProductId = GetSkinConfigByProductId(productId);
            // A product with no matching skin yields a new SkinData whose Name is the enum
            // default, so this comparison skips it.
            if(skinConfigByProductId.Name != default(SkinData).Name) {                
                AnalyticsManager.Instance.ItemAcquired(skinConfigByProductId.Name.ToString(), AnalyticsManager.CurrencyType.Premium, AnalyticsManager.AcquisitionSource.Store, null, null);
                MarkAsBought(skinConfigByProductId.Name);
                // Store purchases raise both SkinPurchased and NewSkinGained, while UnlockSkin
                // raises only NewSkinGained.
                SkinPurchased.Invoke();
                NewSkinGained.Invoke();
            }
        }

        public void EquipSkin(Skin aSkinName)
        {
            EquippedSkin = aSkinName;
            GameObject model = GetSkinModel(aSkinName);

            PersistentStorage.SetString(SKIN_EQUIPPED_STORAGE_KEY, Enum.GetName(typeof(Skin), aSkinName));
            SkinPicked.Invoke(model);
        }

        public bool IsSkinEquipped(Skin aSkinName)
        {
            // Reads the stored name rather than EquippedSkin and compares it as exact,
            // case-sensitive text.
            string currentSkin = PersistentStorage.GetString(SKIN_EQUIPPED_STORAGE_KEY, "Default");

            return currentSkin == aSkinName.ToString();
        }

        public SkinData CurrentlyEquippedSkin {
            get {
                // Parses ignoring case, unlike Load and the console command.
                Skin currentSkin = (Skin)Enum.Parse(typeof(Skin), PersistentStorage.GetString(SKIN_EQUIPPED_STORAGE_KEY, "Default"), true);

                return GetSkinConfig(currentSkin);
            }
        }

        /// <summary>
        /// True only when the skin was not owned and the chosen currency purchase succeeded; an
        /// owned skin returns false without charging.
        /// </summary>
        public bool BuySkin(Skin aSkinName, bool usingHardCurrency)
        {
            bool canPurhcase = true;

            if (IsSkinBought(aSkinName))
                canPurhcase = false;
            else if (usingHardCurrency && !CurrencyManager.Instance.PurchaseWithHardCurrency(GetSkinConfig(aSkinName).PriceHard, CurrencySpentFor.Skin))
                canPurhcase = false;
            else if (!usingHardCurrency && !CurrencyManager.Instance.PurchaseWithSoftCurrency(GetSkinConfig(aSkinName).PriceSoft, CurrencySpentFor.Skin))
                canPurhcase = false;

            if (canPurhcase)
                UnlockSkin(aSkinName);

            return canPurhcase;
        }

        public void UnlockSkin(Skin aSkinName)
        {
            MarkAsBought(aSkinName);

            NewSkinGained.Invoke();
        }

        private void MarkAsBought(Skin aSkinName)
        {
            PersistentStorage.SetBool(SKIN_POSSESED_STORAGE_KEY + Enum.GetName(typeof(Skin), aSkinName), true);
            _isBought[(int)aSkinName] = true;

            // Returns at the first unowned skin, so AllSkinsGained fires on every call made while
            // all skins are owned, even when re-marking one.
            foreach (var item in _isBought) {
                if (!item)
                    return;
            }
            AllSkinsGained.Invoke();
        }

        public bool IsSkinBought(Skin aSkinName)
        {
            return _isBought[(int)aSkinName];
        }

        public SkinData GetSkinConfig(Skin aSkinName)
        {
            foreach (var item in GameConfigManager.Instance.SkinsConfig.skins) {
                if (item.Name == aSkinName)
                    return item;
            }

            // With no match, an empty SkinData comes back, so its Model is null.
            return new SkinData();
        }

        public SkinData GetSkinConfigByProductId(string productId) {
            // The in-app entry is matched to a skin config by comparing both names as text.
            var inApp = DolphyInAppHandler.Instance.GetByProductId(productId);

            foreach (var item in GameConfigManager.Instance.SkinsConfig.skins) {
                if (item.Name.ToString() == inApp.name.ToString())
                    return item;
            }

            return new SkinData();
        }

        /// <summary>
        /// Returns the skin's index in the config list, e.g. 2 for the third entry, or -1 when
        /// absent.
        /// </summary>
        public int GetSkinPosition(Skin aSkinName)
        {
            int i = 0;
            for (; i < GameConfigManager.Instance.SkinsConfig.skins.Length; i++) {
                if (GameConfigManager.Instance.SkinsConfig.skins[i].Name == aSkinName)
                    break;
            }

            if (i < GameConfigManager.Instance.SkinsConfig.skins.Length)
                return i;

            return -1;
        }

        public List<GameObject> GetAllSkins()
        {
            // Models come in config order, so list indices match GetSkinPosition.
            return GameConfigManager.Instance.SkinsConfig.skins.Select(x => x.Model).ToList();
        }

        private GameObject GetSkinModel(Skin aSkinName)
        {
            return GetSkinConfig(aSkinName).Model;
        }

        /// <summary>
        /// Console command: parses the text case-sensitively as a Skin name and equips it through
        /// the singleton; an unknown name makes Enum.Parse throw.
        /// </summary>
        [CommandHandler]
        public static void EquipSkin(string name)
        {
            Skin skinName = (Skin)Enum.Parse(typeof(Skin), name);

            SkinManager.Instance.EquipSkin(skinName);
        }
    }
}
