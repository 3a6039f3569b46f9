// Rules of a run: the boosters applied before the run starts, the dash cooldown, lives and
// immortality.
using System;
using System.Reflection;
using UnityEngine;
using Xunit;
using Zalvevex.Common;
using Zalvevex.DolphyDash;
using Zalvevex.DolphyDash.Config;

namespace Game.Tests
{
    public class GameRuleTests
    {
        /// <summary>
        /// The constructor rebuilds these for every Fact, so no state carries over between tests.
        /// </summary>
        private readonly GameMaster _gameMaster;
        private readonly PlayerHealthComponent _health;
        private readonly DashManager _dash;

        public GameRuleTests()
        {
            // Resetting the engine and deleting prefs keeps boosters, lives and currency from one
            // test from reaching the next.
            Engine.Reset();
            PlayerPrefs.DeleteAll();

            // The game config manager with the shipped config, set before it awakens.
            var configObject = new GameObject("GameConfigManager");
            configObject.SetActive(false);
            var configManager = configObject.AddComponent<GameConfigManager>();
            // As in EconomyRuleTests, the config is injected into the private field while the
            // object is inactive. A renamed field makes GetField return null, and SetValue then
            // throws.
            SetField(configManager, "_gameConfig", GameConfig.Load());
            configObject.SetActive(true);

            new GameObject("AnalyticsManager").AddComponent<AnalyticsManager>();
            new GameObject("FirstRunManager").AddComponent<FirstRunManager>();
            new GameObject("InAppManager").AddComponent<InAppManager>();
            new GameObject("SkinManager").AddComponent<SkinManager>();
            new GameObject("BoosterInventoryManager").AddComponent<BoosterInventoryManager>();

            _gameMaster = new GameObject("GameMaster").AddComponent<GameMaster>();
            _health = new GameObject("Player").AddComponent<PlayerHealthComponent>();
            _dash = new GameObject("DashManager").AddComponent<DashManager>();
        }

        private static void SetField(object target, string name, object value)
        {
            target.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(target, value);
        }

        /// <summary>
        /// Durations and cooldowns come from the loaded config, so the timings in these tests
        /// follow the shipped values.
        /// </summary>
        private static GameplayConfig Gameplay => GameConfigManager.Instance.GameplayConfig;

        /// <summary>
        /// StartGame is called only after OpenBoosterScreen. ARunStartsAfterTheBoostersAreApplied
        /// shows that GameStarted is raised while the state is still BoosterScreen.
        /// </summary>
        private void StartRun()
        {
            _gameMaster.OpenBoosterScreen();
            _gameMaster.StartGame();
        }

        [Fact]
        public void ARunStartsAfterTheBoostersAreApplied()
        {
            var inventory = BoosterInventoryManager.Instance;
            var headStart = new Booster(BoosterType.BoosterHeadStart);
            inventory.AddToInventory(headStart);
            inventory.Equip(headStart);
            // The defaults are the opposite of the expected values, so passing proves the handler
            // actually ran during StartGame.
            bool headStartKnownAtStart = false;
            eGameState stateAtStart = eGameState.eGameState_MainMenu;
            Action started = () =>
            {
                headStartKnownAtStart = _dash.IsHeadStart;
                stateAtStart = _gameMaster.gameState;
            };
            GameMaster.GameStarted.Add(started);

            _gameMaster.OpenBoosterScreen();
            _gameMaster.StartGame();
            GameMaster.GameStarted.Remove(started);

            Assert.True(headStartKnownAtStart);
            Assert.Equal(eGameState.eGameState_BoosterScreen, stateAtStart);
            Assert.Equal(eGameState.eGameState_Gameplay, _gameMaster.gameState);
            // The one equipped head start is used up by starting the run, leaving none in the
            // inventory.
            Assert.Equal(0, inventory.GetPossesedBoostersCount(headStart));
        }

        [Fact]
        public void ADashIsRefusedUntilTheCooldownHasPassed()
        {
            StartRun();

            Assert.True(_dash.UseDash());
            Assert.True(_dash.IsDashing);
            // Waiting dashDuration + 0.1 ends the dash, but the cooldown is still running, so the
            // next dash is refused.
            Engine.Run(Gameplay.dashDuration + 0.1f);
            Assert.False(_dash.IsDashing);
            Assert.False(_dash.UseDash());

            // Total time since the dash is now (dashDuration + 0.1) + (dashCooldown −
            // dashDuration) = dashCooldown + 0.1. For example, with 0.5 and 3 that is 0.6 + 2.5 =
            // 3.1 s, so the dash is allowed.
            Engine.Run(Gameplay.dashCooldown - Gameplay.dashDuration);
            Assert.True(_dash.UseDash());
        }

        [Fact]
        public void TheDoubleDashBoosterGivesASecondDashBeforeTheCooldown()
        {
            var inventory = BoosterInventoryManager.Instance;
            var doubleDash = new Booster(BoosterType.BoosterDoubleDash);
            inventory.AddToInventory(doubleDash);
            inventory.Equip(doubleDash);
            StartRun();

            Assert.True(_dash.UseDash());
            Engine.Run(Gameplay.dashDuration + 0.1f);
            // The booster allows a second dash right after the first ends. The third, 2 ×
            // (dashDuration + 0.1) s after the first, is expected to fall inside the cooldown.
            Assert.True(_dash.UseDash());
            Engine.Run(Gameplay.dashDuration + 0.1f);
            Assert.False(_dash.UseDash());
        }

        [Fact]
        public void AHitCostsALifeAndTheRunStartsWithFullLives()
        {
            StartRun();
            // Full lives are read after the run starts. One hit must drop that count by one, raise
            // LifeLost once and leave the player alive.
            int full = _health.LifesCount;
            int lost = 0;
            Action onLost = () => lost++;
            PlayerHealthComponent.LifeLost.Add(onLost);

            _health.LoseLife();
            PlayerHealthComponent.LifeLost.Remove(onLost);

            Assert.Equal(full - 1, _health.LifesCount);
            Assert.Equal(1, lost);
            Assert.True(_health.IsAlive);

            // Ending the run and reopening the booster screen is expected to restore the full
            // count.
            _gameMaster.GameOver();
            _gameMaster.OpenBoosterScreen();
            Assert.Equal(full, _health.LifesCount);
        }

        [Fact]
        public void GoldRushImmortalityLastsUntilTheGoldRushEnds()
        {
            StartRun();

            _health.IsImmortal = true;
            // No GoldRushManager is created here. The test raises the static GoldRushEnded event
            // directly to clear the immortality.
            GoldRushManager.GoldRushEnded.Invoke();

            Assert.False(_health.IsImmortal);
        }
    }
}
