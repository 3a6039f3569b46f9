/*
 * Holds per-type booster values for a run in a static float array indexed by BoosterType.
 * ApplySkinBonusesAndBoosters fills it from the equipped skin's effects, then from equipped
 * boosters, reports the active consumables to analytics and raises BoostersApplied. ResetBoosters
 * zeroes every entry.
 */
using System.Collections.Generic;

using Zalvevex.Common;

using UnityEngine;

namespace Zalvevex.DolphyDash
{
	public static class BoostersManager
	{
		public static BetterEvent BoostersApplied = new BetterEvent(10);
		public static BetterEvent<List<Booster>> GameStartedWithBoosters	= new BetterEvent<List<Booster>>(10);

		private static int					   boostersCount			 = System.Enum.GetValues(typeof(BoosterType)).Length;
		/// <summary>
		/// The array is sized by the number of enum values, so indexing by (int)type relies on
		/// BoosterType values running from 0 to count minus 1.
		/// </summary>
		private static float[]				   currentlyUsedBoosters	 = new float[boostersCount];

		public static void ApplySkinBonusesAndBoosters()
		{
			ApplySkinBonuses();
			ApplyBoosters();
			SendAnalyticsEvents();

			BoostersApplied.Invoke();
		}

		public static void ResetBoosters()
		{
			for (int i = 0; i < currentlyUsedBoosters.Length; ++i)
			{
				currentlyUsedBoosters[i] = 0;
			}
		}

		public static bool IsBoosterActive(BoosterType aBoosterEffectType)
		{
			// Only a value above zero counts as active, so a zero or negative entry reads as
			// inactive.
			return currentlyUsedBoosters[(int)aBoosterEffectType] > 0;
		}

		public static float GetCurrentlyAppliedValue(BoosterType type)
		{
			return currentlyUsedBoosters[(int)type];
		}

		private static void ApplySkinBonuses()
		{
			// This loop writes only the skin's listed types; other entries keep earlier values
			// unless ResetBoosters has cleared them.
			Booster[] skinBonuses = Manager<SkinManager>.Instance.CurrentlyEquippedSkin.Effects;

			for (int i = 0; i < skinBonuses.Length; ++i)
			{
				currentlyUsedBoosters[(int)skinBonuses[i].Type] = skinBonuses[i].Value;
			}
		}

		private static void ApplyBoosters()
		{
			List<Booster> boosters = Manager<BoosterInventoryManager>.Instance.UseEquipped();

			foreach (var booster in boosters)
			{
				// This runs after the skin pass, so an equipped booster overwrites a skin value of
				// the same type: a skin value of 2 and a booster value of 5 leave 5.
				currentlyUsedBoosters[(int)booster.Type] = booster.Value;
			}

			// The event is raised only when at least one booster was equipped.
			if (boosters.Count > 0)
			{
				GameStartedWithBoosters.Invoke(boosters);
			}
		}

		private static void SendAnalyticsEvents()
		{
			if (IsBoosterActive(BoosterType.BoosterDoubleDash))
			{
				Manager<AnalyticsManager>.Instance.ConsumableSpent("double dash", 1, 0);
			}

			if (IsBoosterActive(BoosterType.BoosterHeadStart))
			{
				Manager<AnalyticsManager>.Instance.ConsumableSpent("head start", 1, 0);
			}

			if (IsBoosterActive(BoosterType.BoosterFishMagnet))
			{
				Manager<AnalyticsManager>.Instance.ConsumableSpent("fish magnet", 1, 0);
			}
		}
	}
}
