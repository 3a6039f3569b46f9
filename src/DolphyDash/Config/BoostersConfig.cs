/*
 * Stores booster entries as a ScriptableObject asset. InitResources prepares each entry, then
 * builds two lookup dictionaries keyed by each entry's effect type: one for price and one for
 * effect value. Both dictionaries stay null until InitResources runs.
 */
using System;
using System.Collections.Generic;
using Zalvevex.Common;
using UnityEngine;

namespace Zalvevex.DolphyDash.Config
{
    [Serializable, CreateAssetMenu]
    public class BoostersConfig : ScriptableObject
    {
        [SerializeField]
        private BoosterConfiguration[] boosterConfigurations;

        public Dictionary<BoosterType, int> BoostersPriceCache { get; private set; }
        public Dictionary<BoosterType, float> BoostersValueCache { get; private set; }

        public void InitResources()
        {
            for (int i = 0; i < boosterConfigurations.Length; i++)
            {
                // Each entry is prepared before its Effect is read below to fill the caches.
                boosterConfigurations[i].InitResources();
            }

            BoostersPriceCache = GetBoosterPriceCache();
            BoostersValueCache = GetBoostersValueCache();
        }

        private Dictionary<BoosterType, float> GetBoostersValueCache()
        {
            var cache = new Dictionary<BoosterType, float>(boosterConfigurations.Length);
            foreach (var configuration in boosterConfigurations)
            {
                // Dictionary.Add throws ArgumentException if two entries share the same effect
                // type.
                cache.Add(configuration.Effect.Type, configuration.Effect.Value);
            }
            return cache;
        }
        private Dictionary<BoosterType, int> GetBoosterPriceCache()
        {
            var cache = new Dictionary<BoosterType, int>(boosterConfigurations.Length);
            foreach (var configuration in boosterConfigurations)
            {
                // Price is keyed by the same effect type as the value cache, so the two
                // dictionaries always hold matching keys.
                cache.Add(configuration.Effect.Type, configuration.Price);
            }
            return cache;
        }
    }
}
