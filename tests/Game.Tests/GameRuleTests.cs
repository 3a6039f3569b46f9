// Rules of a run: the state flow from the booster screen through death and the continue offer to
// game over, the dash cooldown, lives and immortality, and the continue offer's countdown.
using System;
using System.Reflection;
using UnityEngine;
using Xunit;
using Zalvevex.Common;
using Zalvevex.Common.GUI;
using Zalvevex.DolphyDash;
using Zalvevex.DolphyDash.Config;

namespace Game.Tests
{
    public class GameRuleTests
    {
        private readonly GameMaster _gameMaster;
        private readonly PlayerHealthComponent _health;
        private readonly DashManager _dash;
        private readonly ContinueManager _continue;
        private readonly Panel _continuePanel;
        private readonly Panel _gameOverPanel;

        public GameRuleTests()
        {
            Engine.Reset();
            PlayerPrefs.DeleteAll();

            // The game config manager with the shipped config, set before it awakens.
            var configObject = new GameObject("GameConfigManager");
            configObject.SetActive(false);
            var configManager = configObject.AddComponent<GameConfigManager>();
            SetField(configManager, "_gameConfig", GameConfig.Load());
            configObject.SetActive(true);

            new GameObject("AnalyticsManager").AddComponent<AnalyticsManager>();
            new GameObject("FirstRunManager").AddComponent<FirstRunManager>();
            new GameObject("InAppManager").AddComponent<InAppManager>();
            new GameObject("SkinManager").AddComponent<SkinManager>();
            new GameObject("BoosterInventoryManager").AddComponent<BoosterInventoryManager>();

            // The continue and game-over screens under one panel manager.
            var ui = new GameObject("UI");
            ui.SetActive(false);
            _continuePanel = AddPanel(ui, "ContinuePanel");
            _gameOverPanel = AddPanel(ui, "GameOverPanel");
            ui.AddComponent<PanelManager>();
            ui.SetActive(true);

            _gameMaster = new GameObject("GameMaster").AddComponent<GameMaster>();
            _health = new GameObject("Player").AddComponent<PlayerHealthComponent>();
            _dash = new GameObject("DashManager").AddComponent<DashManager>();

            var continueObject = new GameObject("ContinueManager");
            continueObject.SetActive(false);
            _continue = continueObject.AddComponent<ContinueManager>();
            SetField(_continue, "_continuePanel", _continuePanel);
            SetField(_continue, "_gameOverPanel", _gameOverPanel);
            continueObject.SetActive(true);
        }

        private static Panel AddPanel(GameObject parent, string name)
        {
            var panelObject = new GameObject(name);
            panelObject.transform.SetParent(parent.transform);
            panelObject.SetActive(false);
            return panelObject.AddComponent<Panel>();
        }

        private static void SetField(object target, string name, object value)
        {
            target.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(target, value);
        }

        private static GameplayConfig Gameplay => GameConfigManager.Instance.GameplayConfig;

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
            Assert.Equal(0, inventory.GetPossesedBoostersCount(headStart));
        }

        [Fact]
        public void ADashIsRefusedUntilTheCooldownHasPassed()
        {
            StartRun();

            Assert.True(_dash.UseDash());
            Assert.True(_dash.IsDashing);
            Engine.Run(Gameplay.dashDuration + 0.1f);
            Assert.False(_dash.IsDashing);
            Assert.False(_dash.UseDash());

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
            Assert.True(_dash.UseDash());
            Engine.Run(Gameplay.dashDuration + 0.1f);
            Assert.False(_dash.UseDash());
        }

        [Fact]
        public void AHitCostsALifeAndTheRunStartsWithFullLives()
        {
            StartRun();
            int full = _health.LifesCount;
            int lost = 0;
            Action onLost = () => lost++;
            PlayerHealthComponent.LifeLost.Add(onLost);

            _health.LooseLife();
            PlayerHealthComponent.LifeLost.Remove(onLost);

            Assert.Equal(full - 1, _health.LifesCount);
            Assert.Equal(1, lost);
            Assert.True(_health.IsAlive);

            _gameMaster.GameOver();
            _gameMaster.OpenBoosterScreen();
            Assert.Equal(full, _health.LifesCount);
        }

        [Fact]
        public void GoldRushImmortalityLastsUntilTheGoldRushEnds()
        {
            StartRun();

            _health.IsImmortal = true;
            GoldRushManager.GoldRushEnded.Invoke();

            Assert.False(_health.IsImmortal);
        }

        [Fact]
        public void NoAnswerBeforeTheOfferRunsOutEndsTheGame()
        {
            StartRun();
            _health.Die();

            Engine.Run(4f);
            Assert.Equal(eGameState.eGameState_Continue, _gameMaster.gameState);

            Engine.Run(1.5f);
            Assert.Equal(eGameState.eGameState_MainMenu, _gameMaster.gameState);
            Assert.Same(_gameOverPanel, PanelManager.Current.CurrentPanel);
        }

        [Fact]
        public void AWatchedVideoRevivesThePlayerAfterTheCountdown()
        {
            StartRun();
            _health.Die();
            PlayerPrefs.SetString("GAMETYPE", "TEST");
            int started = 0, ended = 0;
            Action onStarted = () => started++;
            Action onEnded = () => ended++;
            ContinueManager.ContinueCountdownStarted.Add(onStarted);
            ContinueManager.ContinueCountdownEnded.Add(onEnded);

            _continue.WatchVideo();
            Assert.Equal(1, started);
            Assert.True(_health.continued);
            Assert.False(_health.IsAlive);

            Engine.Run(3.1f);
            ContinueManager.ContinueCountdownStarted.Remove(onStarted);
            ContinueManager.ContinueCountdownEnded.Remove(onEnded);

            Assert.Equal(1, ended);
            Assert.True(_health.IsAlive);
            Assert.True(_continue.ContinueAdWatched);
            Assert.Equal(eGameState.eGameState_Gameplay, _gameMaster.gameState);
        }
    }
}
