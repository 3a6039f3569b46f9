/*
 * Pairs a booster type with its effect value. The constructor, Price and GetEffectOf all read the
 * BoostersConfig caches, so those caches must be built before any of them is used.
 */
using System;
using UnityEngine;

namespace Zalvevex.DolphyDash
{
    [Serializable]
    public class Booster
    {
        public BoosterType Type;
        public float Value;

        public Booster() { }

        public Booster(BoosterType boosterType)
        {
            Type = boosterType;
            // The float is copied once here, so later cache changes leave this Value as it was.
            Value = GameConfigManager.Instance.BoostersConfig.BoostersValueCache[Type];
        }

        public int Price => GameConfigManager.Instance.BoostersConfig.BoostersPriceCache[Type];

        public string Codename => Type.ToString();

        public static float GetEffectOf(BoosterType type) => GameConfigManager.Instance.BoostersConfig.BoostersValueCache[type];
    }
}
