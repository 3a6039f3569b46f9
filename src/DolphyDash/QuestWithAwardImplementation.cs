/*
 * Credits the player with fish coins equal to the quest specification's reward string parsed as an
 * integer.
 */
using Zalvevex.Common;
using UnityEngine;

namespace Zalvevex.DolphyDash
{
	/// <summary>
	/// Describes a Quest with an implementation based on receiving a regular award when completing it
	/// </summary>
	public class QuestWithAwardImplementation : QuestImplementation
	{
		/// <summary>
		/// Create an Alert with the message specified for this Quest
		/// </summary>
		public override Alert GetAlert()
		{
			return null; // No Alert, as we proceed immediately to the next quest after unlocking multiplier
		}

		/// <summary>
		/// Get the numeric value of the Quest's award
		/// </summary>
		public int GetAwardAmount()
		{
			string s = Specification.reward;
			int amount;
			// -1 marks a reward that is not an integer; for example, "25" gives 25 and "free"
			// gives -1.
			return int.TryParse(s, out amount) ? amount : -1;
		}

		/// <summary>
		/// Give the player the award specified for the Quest
		/// </summary>
		public void GiveAward()
		{
			int amount = GetAwardAmount();

			// Skips the -1 marker and any other negative amount; zero still calls AddFishCoin.
			if (amount > -1)
			{
				CurrencyManager.AddFishCoin(amount);
			}
		}
	}
}
