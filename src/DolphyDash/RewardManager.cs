/*
 * Applies rewards to the player's inventory and supplies the icon, amount text and localized name
 * used to display them. Each method switches on the reward type. A Reward carries its amount or
 * identifier as a string, which AddReward parses and hands to the matching manager or store, and
 * which GetRewardText mostly shows unchanged.
 */
using Zalvevex.Common;
using UnityEngine;

namespace Zalvevex.DolphyDash
{
    public class RewardManager : Manager<RewardManager>
    {
        private const string WheelProductId = "wheel_reward";
        private const string LevelProductId = "level_reward";
        

        /// <summary>
        /// Adds the reward to the inventory.
        /// </summary>
        public void AddReward(Reward aReward, RewardOrigin origin)
        {
            // Parsing happens inside each case, so a non-numeric value makes int.Parse throw
            // FormatException and nothing is added. Each booster case adds the parsed count of a
            // new Booster of its own type.
            switch (aReward.type)
            {
                case RewardType.HardCurrency:
                    int hardCurrency = int.Parse(aReward.value);
                    CurrencyManager.Instance.AddHardCurrency(hardCurrency);
                    break;
                
                case RewardType.SoftCurrency:
                    int lCoinValue = int.Parse(aReward.value);
                    CurrencyManager.Instance.AddSoftCurrency(lCoinValue);
                    break;

                case RewardType.Booster1:
                    BoosterStore.Instance.AddBooster(new Booster(BoosterType.BoosterDoubleDash), int.Parse(aReward.value));
                    break;

                case RewardType.Booster2:
                    BoosterStore.Instance.AddBooster(new Booster(BoosterType.BoosterFishMagnet), int.Parse(aReward.value));
                    break;

                case RewardType.Booster3:
                    BoosterStore.Instance.AddBooster(new Booster(BoosterType.BoosterHeadStart), int.Parse(aReward.value));
                    break;

                case RewardType.Skin:
                    // The value must exactly match the name of a Skin member, because Enum.Parse
                    // is case-sensitive here; otherwise it throws ArgumentException.
                    SkinManager.Instance.UnlockSkin((Skin)System.Enum.Parse(typeof(Skin), aReward.value));
                    break;

                case RewardType.Spin:
                    int spinValue = int.Parse(aReward.value);
                    WheelOfFortuneManager.Instance.AddSpin(spinValue);
                    break;

                // A BoostersPack reward, or any type without a case, changes nothing.
                case RewardType.BoostersPack:
                        break;
            }
        }

        /// <summary>
        /// Returns the sprite that represents a certain reward.
        /// </summary>
        /// <returns>The sprite.</returns>
        /// <param name="aRewardType">A reward type.</param>
        public Sprite GetRewardImage(RewardType aRewardType)
        {
            // Types without a case, such as BoostersPack, fall through to null, so callers have to
            // handle a missing icon.
            switch (aRewardType)
            {
                case RewardType.SoftCurrency:
                    return SpriteDictionary.GetById("Icon_Coin"); 

                case RewardType.HardCurrency:
                    return SpriteDictionary.GetById("Icon_Gem");

                case RewardType.Booster1:
                    return SpriteDictionary.GetById("Icon_DoubleDash");

                case RewardType.Booster2:
                    return SpriteDictionary.GetById("Icon_Magnet");

                case RewardType.Booster3:
                    return SpriteDictionary.GetById("Icon_HeadStart");

                case RewardType.Skin:
                    return SpriteDictionary.GetById("Icon_Skin");

                case RewardType.Spin:
                    return SpriteDictionary.GetById("Icon_Spin");
            }

            return null;
        }

        public string GetRewardText(Reward aReward)
        {
            // Currencies and skins show the raw value, and boosters append "x", so "3" becomes
            // "3x". Spin and BoostersPack return null.
            switch (aReward.type)
            {
                case RewardType.HardCurrency:
                    return aReward.value;

                case RewardType.SoftCurrency:
                    return aReward.value;

                case RewardType.Booster1:
                case RewardType.Booster2:
                case RewardType.Booster3:
                    return aReward.value + "x";
              
                case RewardType.Skin:
                     return aReward.value;
            }
            return null;
        }

        public string GetRewardName(RewardType aRewardType)
        {
            // Only boosters and spins have a localized name. Every other type yields an empty
            // string, rather than the null that the two methods above return.
            switch (aRewardType)
            {
                case RewardType.Booster1:
                    return LocalizationManager.GetLocalizedText("BoosterDoubleDash_desc");

                case RewardType.Booster2:
                    return LocalizationManager.GetLocalizedText("BoosterFishMagnet_desc");

                case RewardType.Booster3:
                    return LocalizationManager.GetLocalizedText("BoosterHeadStart_desc");

                case RewardType.Spin:
                    return LocalizationManager.GetLocalizedText("SpinReward");
            }
            return string.Empty;
        }
    }
}
