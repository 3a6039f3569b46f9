// Rules of the economy: purchases are refused when the wallet is short, free wheel spins build up
// to the stack size, and new quests come every minute for starters and once a day after that.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using Zalvevex.Common;
using Zalvevex.DolphyDash;
using Zalvevex.DolphyDash.Config;

namespace Game.Tests
{
    public class EconomyRuleTests
    {
        /// <summary>
        /// xUnit builds a new instance for each Fact, so this runs before every test: an engine
        /// reset, empty prefs, the config manager and an analytics manager.
        /// </summary>
        public EconomyRuleTests()
        {
            Engine.Reset();
            PlayerPrefs.DeleteAll();

            // The game config manager with the shipped config, set before it awakens.
            var configObject = new GameObject("GameConfigManager");
            configObject.SetActive(false);
            var configManager = configObject.AddComponent<GameConfigManager>();
            // _gameConfig is private, so reflection is used to reach it. If the field were
            // renamed, GetField would return null and SetValue would throw NullReferenceException
            // before any test ran.
            typeof(GameConfigManager).GetField("_gameConfig", BindingFlags.NonPublic | BindingFlags.Instance)
                .SetValue(configManager, GameConfig.Load());
            configObject.SetActive(true);
            new GameObject("AnalyticsManager").AddComponent<AnalyticsManager>();
        }

        /// <summary>
        /// The interval comes from the loaded config, not from a fixed number, so these tests
        /// follow whatever the shipped config sets.
        /// </summary>
        private static TimeSpan FreeSpinInterval =>
            TimeSpan.FromMinutes(GameConfigManager.Instance.WheelOfFortuneConfig.freeSpinIntervalMinutes);

        /// <summary>
        /// Stores the start of the free-spin count as DateTime ticks written as decimal text. Each
        /// test calls this before adding the WheelOfFortuneManager.
        /// </summary>
        private static void SetFreeSpinsStart(DateTime start) =>
            PersistentStorage.SetString("tbs.delfinek.wheelFreeSpinsStart", start.Ticks.ToString());

        [Fact]
        public void PurchaseIsRefusedWhenTheWalletIsShort()
        {
            var wallet = new GameObject("CurrencyManager").AddComponent<CurrencyManager>();
            // 99 against a price of 100 is exactly one short, which is the boundary case for a
            // refusal.
            wallet.AddSoftCurrency(99);
            int purchases = 0;
            Action counter = () => purchases++;
            // PurchaseMade is reached through the class, not the wallet, so the counter is removed
            // right after the purchase. Otherwise it would stay subscribed into later tests.
            CurrencyManager.PurchaseMade.Add(counter);

            bool bought = wallet.PurchaseWithSoftCurrency(100, CurrencySpentFor.Skin);
            CurrencyManager.PurchaseMade.Remove(counter);

            Assert.False(bought);
            // A refused purchase must leave the balance at 99 and must not raise PurchaseMade.
            Assert.Equal(99, wallet.SoftCurrencyValue);
            Assert.Equal(0, purchases);
        }

        [Fact]
        public void PurchasePaysWhenTheWalletHoldsThePrice()
        {
            var wallet = new GameObject("CurrencyManager").AddComponent<CurrencyManager>();
            // The wallet holds exactly the price, 30 against 30. That equal case must pay and
            // leave 0.
            wallet.AddHardCurrency(30);
            // shown starts at -1, so finishing at 0 proves HardCurrencyChanged fired with the new
            // balance.
            int shown = -1;
            Action<int> label = value => shown = value;
            CurrencyManager.HardCurrencyChanged.Add(label);

            bool bought = wallet.PurchaseWithHardCurrency(30, CurrencySpentFor.Skin);
            CurrencyManager.HardCurrencyChanged.Remove(label);

            Assert.True(bought);
            Assert.Equal(0, wallet.HardCurrencyValue);
            Assert.Equal(0, shown);
        }

        [Fact]
        public void FirstStartHasOneFreeSpinWaiting()
        {
            var wheel = new GameObject("WheelOfFortuneManager").AddComponent<WheelOfFortuneManager>();

            // The constructor emptied the prefs, so this is a first start with no stored spin
            // start.
            Assert.Equal(1, wheel.GetFreeSpinsCount());
        }

        [Fact]
        public void FreeSpinsBuildUpOnlyToTheStackSize()
        {
            // Ten intervals have passed, far more than the stack can hold. The count is expected
            // to stop at freeSpinStackSize, and claiming moves exactly that many into SpinCount
            // and leaves none waiting.
            SetFreeSpinsStart(UnbiasedTime.Instance.Now() - 10 * FreeSpinInterval);
            var wheel = new GameObject("WheelOfFortuneManager").AddComponent<WheelOfFortuneManager>();

            Assert.Equal(wheel.freeSpinStackSize, wheel.GetFreeSpinsCount());
            wheel.ClaimFreeSpins();
            Assert.Equal(wheel.freeSpinStackSize, wheel.SpinCount);
            Assert.Equal(0, wheel.GetFreeSpinsCount());
        }

        [Fact]
        public void ClaimingKeepsTheTimeTowardTheNextFreeSpin()
        {
            // At 1.5 intervals back, one spin is earned and half an interval is already counted
            // toward the next. The next spin must fall at start plus two intervals, not a full
            // interval after the claim. For example, with 60 minutes per spin the start is 90
            // minutes ago and the next spin is 30 minutes from now.
            var start = UnbiasedTime.Instance.Now() - 1.5 * FreeSpinInterval;
            SetFreeSpinsStart(start);
            var wheel = new GameObject("WheelOfFortuneManager").AddComponent<WheelOfFortuneManager>();

            wheel.ClaimFreeSpins();

            Assert.Equal(1, wheel.SpinCount);
            Assert.Equal(0, wheel.GetFreeSpinsCount());
            Assert.Equal(start + 2 * FreeSpinInterval, wheel.NextFreeSpinTime);
        }

        [Fact]
        public void FreeSpinReadyIsRaisedWhenAnotherFreeSpinWaits()
        {
            // Half an interval back, no spin waits. Moving the start to 1.5 intervals back between
            // steps makes one spin wait. Over the two steps that follow, FreeSpinReady must fire
            // exactly once, not once per frame.
            SetFreeSpinsStart(UnbiasedTime.Instance.Now() - 0.5 * FreeSpinInterval);
            new GameObject("WheelOfFortuneManager").AddComponent<WheelOfFortuneManager>();
            int readySignals = 0;
            Action ready = () => readySignals++;
            WheelOfFortuneManager.FreeSpinReady.Add(ready);

            Engine.Step();
            SetFreeSpinsStart(UnbiasedTime.Instance.Now() - 1.5 * FreeSpinInterval);
            Engine.Step();
            Engine.Step();
            WheelOfFortuneManager.FreeSpinReady.Remove(ready);

            Assert.Equal(1, readySignals);
        }

        [Fact]
        public void StarterQuestsComeEveryMinute()
        {
            // The last random quest was two minutes ago. That passes the one-minute starter
            // cadence but is well short of a day.
            PersistentStorage.SetString("tbs.delfinek.questsLastRandomTime", (UnbiasedTime.Instance.Now() - TimeSpan.FromMinutes(2)).Ticks.ToString());
            var quests = new GameObject("QuestManager").AddComponent<QuestManager>();

            Assert.True(quests.TimeForNewQuest());
        }

        [Fact]
        public void AfterTenQuestsTheNextComesADayLater()
        {
            var last = UnbiasedTime.Instance.Now() - TimeSpan.FromMinutes(2);
            PersistentStorage.SetString("tbs.delfinek.questsLastRandomTime", last.Ticks.ToString());
            var quests = new GameObject("QuestManager").AddComponent<QuestManager>();
            // _questsData is private and is reached by reflection. Ten completed entries,
            // duplicates allowed, are enough to switch from the per-minute cadence to one quest a
            // day.
            var data = (QuestsPersistentData)typeof(QuestManager).GetField("_questsData", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(quests);
            data.Completed.AddRange(Enumerable.Repeat("done", 10));

            Assert.False(quests.TimeForNewQuest());
            // With the same two-minute-old stamp, the next quest is expected exactly one day after
            // that stamp.
            Assert.Equal(new DateTime(last.Ticks) + TimeSpan.FromDays(1), quests.NextRandomQuestTime());
        }
    }
}
