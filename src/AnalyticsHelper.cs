/*
 * Forwards economy and gameplay events to the AnalyticsManager singleton. Currency gains go
 * through CurrencyAcquired with a fixed currency name and type. Other events go through LogEvent,
 * with a SpecificEvents key and a dictionary of named parameters. The class holds no state, and
 * each call builds its own payload.
 */
using System.Collections.Generic;
using Zalvevex.Common;
using Zalvevex.DolphyDash;

namespace Zalvevex
{
    public static class AnalyticsHelper
    {
        /// <summary>
        /// Tags the gain as soft "fishcoin" and also sends CurrencyManager's SoftCurrencyValue as
        /// read at call time, so that value depends on whether the caller has already credited the
        /// coins.
        /// </summary>
        public static void LogSoftCurrency(int count, AnalyticsManager.AcquisitionSource source, string productId)
        {
            Manager<AnalyticsManager>.Instance.CurrencyAcquired("fishcoin", 
                AnalyticsManager.CurrencyType.Soft, source, count, 
                Manager<CurrencyManager>.Instance.SoftCurrencyValue, 
                productId);
        }

        /// <summary>
        /// Does the same as LogSoftCurrency for the premium "fishgem" currency, sending
        /// HardCurrencyValue instead.
        /// </summary>
        public static void LogHardCurrency(int count, AnalyticsManager.AcquisitionSource source, string productId)
        {
            Manager<AnalyticsManager>.Instance.CurrencyAcquired("fishgem", 
                AnalyticsManager.CurrencyType.Premium, source, count,
                Manager<CurrencyManager>.Instance.HardCurrencyValue, 
                productId);
        }

        /// <summary>
        /// Rewards and purchases share the BOOSTER_GAINED event, and only how_gained ("reward"
        /// here) tells them apart; the enum goes in as its name via ToString.
        /// </summary>
        public static void LogBoosterGained(BoosterType type)
        {
            Manager<AnalyticsManager>.Instance.LogEvent(
                SpecificEvents.BOOSTER_GAINED,
                new Dictionary<string, object>
                {
                    {"booster_type", type.ToString() },
                    {"how_gained", "reward" }
                });
        }

        /// <summary>
        /// Sends the same event as LogBoosterGained, with how_gained set to "bought".
        /// </summary>
        public static void LogBoosterBought(BoosterType type)
        {
            Manager<AnalyticsManager>.Instance.LogEvent(
                SpecificEvents.BOOSTER_GAINED,
                new Dictionary<string, object>
                {
                    {"booster_type", type.ToString() },
                    {"how_gained", "bought" }
                });
        }

        /// <summary>
        /// Packs five fields of the score into a single FINAL_SCORE event.
        /// </summary>
        public static void LogScore(CumulativeScore score)
        {
            Manager<AnalyticsManager>.Instance.LogEvent(
                SpecificEvents.FINAL_SCORE,
                new Dictionary<string, object>
                {
                    {"coins_gained", score.Coins },
                    {"coins_quest_gained", score.CoinsFromQuests},
                    { "distance", score.Distance },
                    { "level_multiplier", score.LevelMultiplier },
                    { "total_score", score.TotalScore}
                });
        }

        /// <summary>
        /// Logged under SHOULD_SHOW_AD, with the ad type's enum name as the only parameter.
        /// </summary>
        public static void LogAdShown(AdProvider.AdType type)
        {
            Manager<AnalyticsManager>.Instance.LogEvent(SpecificEvents.SHOULD_SHOW_AD,
                new Dictionary<string, object>
                {
                    { "ad_type", type.ToString() }
                });
        }

        /// <summary>
        /// The two spend loggers share CURRENCY_SPENT and differ only in currency_type: the
        /// CurrencyType member name, Premium here and Soft below.
        /// </summary>
        public static void LogHardCurrencySpent(CurrencySpentFor spentFor, int amount)
        {
            Manager<AnalyticsManager>.Instance.LogEvent(SpecificEvents.CURRENCY_SPENT,
                new Dictionary<string, object>
                {
                    { "item", spentFor.ToString() },
                    { "amount", amount },
                    { "currency_type", AnalyticsManager.CurrencyType.Premium.ToString() }
                });
        }

        public static void LogSoftCurrencySpent(CurrencySpentFor spentFor, int amount)
        {
            Manager<AnalyticsManager>.Instance.LogEvent(SpecificEvents.CURRENCY_SPENT,
                new Dictionary<string, object>
                {
                    { "item", spentFor.ToString() },
                    { "amount", amount },
                    { "currency_type", AnalyticsManager.CurrencyType.Soft.ToString() }
                });
        }
    }
}
