namespace Zalvevex.DolphyDash
{
    /// <summary>
    /// Provides final in-game score accroding to distance, coins and skin secret perk (score multipliers)
    /// </summary>
    public static class ScoreCalculator
    {
        /// <summary>
        /// Total score calculation
        /// </summary>
        /// <returns>Final score structure with partial calculations</returns>
        public static CumulativeScore CalculateFinalScore()
        {
            // 0) Calculate resulting multipiler (GetSkinsLevelScoreMultiplier * skins owned)
            int skinsOwned = Common.Manager<SkinManager>.Instance.SkinsBoughtCount;
            float resultingMultiplier = 1f + (skinsOwned - 1) *
                Common.Manager<GameConfigManager>.Instance.SkinsConfig.ScoreMultiplierPercentForSkin * 0.01f;
            
            if (resultingMultiplier < 1f)  // first dolphin is free, so min multiplier is 1
            {
                resultingMultiplier = 1f;
            }
            
            // 1) Coins
            CumulativeScore score = new CumulativeScore
            {
                Coins = Common.Manager<PlayerScoreComponent>.Instance.FishTaken,
                CoinsFromQuests = DolphyDashQuestManager.Instance.CoinsFromQuestsInLastRun,
                Distance = Common.Manager<PlayerScoreComponent>.Instance.Distance,
                // 2) Score multiplier from the skins
                LevelMultiplier = (skinsOwned - 1) *
                    Common.Manager<GameConfigManager>.Instance.SkinsConfig.ScoreMultiplierPercentForSkin,
                HighestJump = (int)Common.Manager<PlayerScoreComponent>.Instance.HighestJump,
            };

            // 3) Distance
            score.TotalScore = (int)(score.Distance * 1 * resultingMultiplier);
            return score;
        }
    }
}
