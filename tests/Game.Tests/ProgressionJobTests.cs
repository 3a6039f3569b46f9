// Quests, levels and rewards, the wheel of fortune, skins, boosters and the wallet through the
// player (J25-J40). A test may start from saved data (a returning player who finished the dash
// tutorial, owns coins or boosters); everything else is typed as a player would.
using System.Linq;
using System.Text.Json;
using System.Text.RegularExpressions;
using Xunit;
using static Game.Tests.PlayerProcess;

namespace Game.Tests
{
    /// <summary>
    /// Builds most players from saved entries through the statically imported WithSaved and Saved.
    /// It checks the dumps and the saved PlayerPrefs after each run.
    /// </summary>
    public class ProgressionJobTests
    {
        /// <summary>
        /// Without this entry no quests are given (see J25). Most tests start from it.
        /// </summary>
        static readonly string TutorialDone = Saved("tbs.tutorial.finished.TAP_RIGHT_TO_DASH", 1);

        /// <summary>
        /// StartRun waits 2 s after the start, so the run is under way before the next commands.
        /// </summary>
        static readonly string[] StartRun = { "wait 2", "click PlayButton", "wait 0.5", "click StartRunButton", "wait 2" };
        static readonly string[] QuitRun = { "click PauseButton", "wait 0.5", "click QuitButton" };

        static JsonElement Pref(PlayerProcess player, string key)
        {
            // Parses the whole prefs file on each call and returns the entry's "v" element. A
            // missing key gives a default JsonElement, whose ValueKind is Undefined. An empty
            // prefs text makes the parse throw.
            return JsonDocument.Parse(player.Prefs).RootElement.TryGetProperty(key, out var entry) ? entry.GetProperty("v") : default;
        }

        static int SavedInt(PlayerProcess player, string key)
        {
            var value = Pref(player, key);
            // Anything that is not a number, including a missing key, reads as 0. This is how J35
            // checks that the Beluga was never bought.
            return value.ValueKind == JsonValueKind.Number ? value.GetInt32() : 0;
        }

        /// <summary>
        /// How many entries a saved JSON list holds, e.g. the active quests or the completed ones.
        /// </summary>
        static int SavedCount(PlayerProcess player, string key, string list)
        {
            // The saved value is a string holding JSON, so it is parsed a second time. For
            // example, {"codes":["collect_fish","dash_fugu"]} with list "codes" gives 2. A missing
            // key throws, because GetString is called on an Undefined element.
            return JsonDocument.Parse(Pref(player, key).GetString()).RootElement.GetProperty(list).GetArrayLength();
        }

        static int[] Numbers(string screen, string label)
        {
            // Returns every quoted number after the label in order. A label such as " Level", with
            // its leading space, leaves out CurrentLevel and LevelValue.
            return Regex.Matches(screen, label + " \"(\\d+)\"").Select(m => int.Parse(m.Groups[1].Value)).ToArray();
        }

        /// <summary>
        /// What each `screen` command printed of the UI canvas, in order.
        /// </summary>
        static string[] Screens(string output)
        {
            // Splitting on the dump marker and dropping element 0 leaves one element per dump.
            return output.Split("UI\n  Panels").Skip(1).ToArray();
        }

        static int Count(string text, string part)
        {
            // Counts non-overlapping copies by the length removed. The part must not be empty.
            return (text.Length - text.Replace(part, "").Length) / part.Length;
        }

        static string Run(PlayerProcess player, params string[][] steps)
        {
            // Joins the step arrays in order and appends "quit" so the process exits.
            return player.Run(steps.SelectMany(step => step).Append("quit").ToArray());
        }

        [Fact]
        public void J25_ThreeQuestsAreAssignedAndOneIsAddedEachMinuteUntilThree()
        {
            // Before the dash tutorial is done, no quests are given.
            var output = new PlayerProcess().Run("wait 2", "click QuestsButton", "wait 1", "screen", "quit");
            // Count is called on the first dump, so a missing dump throws instead of counting
            // zero.
            Assert.Equal(0, Count(Screens(output)[0], "QuestRow(Clone)"));
            Assert.Contains("NoQuests \"No quests\"", Screens(output)[0]);

            // The tutorial-done player starts with three quests, and a fourth can't be added.
            // After ClearQuests, one quest is added per minute: 1 after 62 s, 2 after 60 s more,
            // and after 120 s more the count reaches 3 instead of 4.
            output = WithSaved(TutorialDone).Run("wait 2", "click QuestsButton", "wait 1", "screen", "AddRandomQuestCmd", "wait 0.5", "screen",
                "ClearQuests", "wait 62", "screen", "wait 60", "screen", "wait 120", "screen", "quit");
            var screens = Screens(output);
            // The five dumps give 3, 3, 1, 2, 3.
            Assert.Equal(new[] { 3, 3, 1, 2, 3 }, screens.Select(screen => Count(screen, "QuestRow(Clone)")));
            // The newest quest starts at zero progress with an empty bar and is marked New.
            Assert.Matches("Progress \"0/\\d+\"\n\\s+ProgressBar \\[fill 0\\]", screens[4]);
            Assert.Contains("Text \"New\"", screens[4]);

            // At level 3 a quest's goal has grown by its factor (a dash quest: 3 + 2 x 0.5), read alike in a locale with a decimal comma.
            var goals = new[] { "C.UTF-8", "de_DE.UTF-8" }.Select(locale =>
                Regex.Matches(new PlayerProcess().RunWith("LC_ALL=" + locale, "wait 3", "SetLevel 3", "AddRandomQuestCmd", "AddRandomQuestCmd", "AddRandomQuestCmd",
                    "click QuestsButton", "wait 1", "screen", "quit"), "Description .*\n\\s+Progress .*").Select(m => m.Value).ToArray()).ToArray();
            // At least one goal is the pufferfish quest at 0/4.
            Assert.Contains(goals[0], goal => Regex.IsMatch(goal, "pufferfish\"\n\\s+Progress \"0/4\""));
            // With the same seed both locales give the same quests, so the sequences must match
            // exactly, decimal comma or not.
            Assert.Equal(goals[0], goals[1]);
        }

        [Fact]
        public void J26_QuestsProgressWithTheRunAndCompleteAtTheirGoal()
        {
            // The quest states are JSON strings nested in the saved JSON: a fish quest that needs
            // 2, and a distance quest of 5000 m.
            var active = """{"quests":[{"questCode":"collect_fish","state":"{\"_collectRequired\":2,\"_initialised\":true}"},""" +
                """{"questCode":"distance","state":"{\"_distanceRequired\":5000,\"_initialised\":true}"}]}""";
            var player = WithSaved(TutorialDone, Saved("tbs.delfinek.questsActive", active),
                Saved("tbs.delfinek.questsLastRandomTime", System.DateTime.Now.Ticks.ToString()));
            // Dumps 13.5 s into the run, dumps again after the quit, waits 8 s and goes on past
            // the quest summary. It then returns to the menu to dump the quests screen.
            var output = Run(player, StartRun, new[] { "wait 13.5", "screen" }, QuitRun, new[] { "wait 1", "screen", "wait 8", "click QuestsNextButton",
                "click PlayAgainButton", "wait 0.5", "click BoosterBackButton", "wait 0.5", "click QuestsButton", "wait 0.5", "screen" });

            var screens = Screens(output);
            Assert.Contains("NotificationText \"Collect 2 fish\"\n          NotificationValue \"Completed\"", screens[0]);
            // The quests button is not on screen during the run.
            Assert.DoesNotContain("QuestsButton", screens[0]);
            Assert.Equal(1, Count(screens[1], "CompletedQuest(Clone)"));
            Assert.Contains("Description \"Collect 2 fish\"", screens[1]);
            // The distance quest has made some progress. The completed fish quest is gone from the
            // list.
            Assert.Matches("Description \"Swim 5000 m\"\n\\s+Progress \"[1-9]\\d*/5000\"", screens[2]);
            Assert.DoesNotContain("Collect 2 fish", screens[2]);

            // A different-dolphins quest saved with a shorter list of dolphins (before skins were added) completes with the second one.
            var skins = WithSaved(TutorialDone, Saved("tbs.delfinek.skinPossesedOrca", 1), Saved("tbs.delfinek.skinEquiped", "Orca"),
                Saved("tbs.delfinek.questsActive", """{"quests":[{"questCode":"different_skins","state":"{\"_skinsRequired\":2,\"_skinsPlayed\":[true],\"_initialised\":true}"}]}"""),
                Saved("tbs.delfinek.questsLastRandomTime", System.DateTime.Now.Ticks.ToString()));
            // The saved list of played dolphins has one entry. Playing with the Orca completes the
            // quest.
            Assert.Matches("CompletedQuest\\(Clone\\)\n\\s+Description \"Play with different dolphins\"", Screens(Run(skins, StartRun, QuitRun, new[] { "wait 3", "screen" }))[0]);
        }

        [Fact]
        public void J27_CompletedQuestsAreRewardedAtGameOverWithAStar()
        {
            // Opening and closing the quests screen first changes nothing.
            var player = WithSaved(TutorialDone);
            // CompleteQuest 1 completes a quest during the run, so the game-over screen begins
            // with the quest summary.
            var output = Run(player, new[] { "wait 2", "click QuestsButton", "wait 1", "click QuestsCloseButton" }, StartRun, new[] { "CompleteQuest 1" }, QuitRun,
                new[] { "wait 1", "screen", "wait 6", "screen", "click QuestsNextButton", "wait 1", "screen" });

            var screens = Screens(output);
            Assert.Equal(1, Count(screens[0], "CompletedQuest(Clone)"));
            // In the first dump the level is 1, with two stars listed. The next dump, 6 s later,
            // shows a StarActive among them.
            Assert.Matches("LevelValue \"1\"\n\\s+Stars\n\\s+Star\\(Clone\\)\n\\s+Star\\(Clone\\)\n", screens[0]);
            Assert.Matches("Stars\n\\s+Star\\(Clone\\)\n\\s+StarActive\n\\s+Star\\(Clone\\)\n", screens[1]);
            Assert.DoesNotContain("QuestsSummary", screens[2]);
            Assert.Contains("ScoreBox", screens[2]);
            // The player had no coins, so the saved wallet equals the single quest reward shown.
            Assert.Equal(Numbers(screens[0], "Reward").Single(), SavedInt(player, "tbs.delfinek.softCurrency"));
            // Of the three quests, two remain active and one is recorded as completed.
            Assert.Equal(2, SavedCount(player, "tbs.delfinek.questsActive", "quests"));
            Assert.Equal(1, SavedCount(player, "tbs.delfinek.questsCompleted", "codes"));

            // A run without completed quests goes straight to the score.
            output = Run(player, StartRun, QuitRun, new[] { "wait 1", "screen" });
            Assert.DoesNotContain("QuestsSummary", Screens(output).Last());
            Assert.Contains("ScoreBox", Screens(output).Last());
        }

        [Fact]
        public void J28_AVideoGivesAnExtraQuestWhenASlotIsFree()
        {
            // After ClearQuests and one added quest, one slot is filled and a timer counts down to
            // the next. The video fills a second slot.
            var output = WithSaved(TutorialDone).Run("wait 2", "click QuestsButton", "wait 1", "ClearQuests", "AddRandomQuestCmd", "wait 0.5", "screen",
                "click QuestAdButton", "wait 0.5", "screen", "quit");

            var screens = Screens(output);
            Assert.Equal(1, Count(screens[0], "QuestRow(Clone)"));
            Assert.Contains("NextQuestTimer", screens[0]);
            Assert.Contains("QuestManager,VideoCallBack,adID", output);
            Assert.Equal(2, Count(screens[1], "QuestRow(Clone)"));
        }

        [Fact]
        public void J29_AVideoSwapsAQuestForAnotherWhenAllSlotsAreFull()
        {
            // All three slots are full. The first ad click shows the swap buttons, the second
            // hides them, and the third shows them again so quest 2 can be swapped.
            var output = WithSaved(TutorialDone).Run("wait 2", "click QuestsButton", "wait 1", "screen", "click QuestAdButton", "wait 0.5", "screen",
                "click QuestAdButton", "wait 0.5", "screen", "click QuestAdButton", "wait 0.5", "click Quest2SwapQuestButton", "wait 1", "screen", "quit");

            var screens = Screens(output);
            var before = Regex.Matches(screens[0], "Description \"([^\"]*)\"").Select(m => m.Groups[1].Value).ToList();
            var after = Regex.Matches(screens[3], "Description \"([^\"]*)\"").Select(m => m.Groups[1].Value).ToList();
            Assert.Contains("Quest2SwapQuestButton", screens[1]);
            Assert.DoesNotContain("SwapQuestButton", screens[2]);
            // The swapped quest is removed from the middle. The other two keep their order and the
            // new quest is listed last.
            Assert.Equal(new[] { before[0], before[2] }, after.Take(2));
            Assert.Equal(3, after.Count);
            // The new quest differs from the one it replaced.
            Assert.NotEqual(before[1], after[2]);
            Assert.DoesNotContain("SwapQuestButton", screens[3]);
        }

        [Fact]
        public void J30_RemovingAQuestAsksFirstAndCountsItAsDone()
        {
            var player = WithSaved(TutorialDone);
            // The first removal is cancelled with No and the second confirmed with Yes.
            var output = player.Run("wait 2", "click QuestsButton", "wait 1", "click Quest1RemoveQuestButton", "wait 0.5", "screen",
                "click No", "wait 0.5", "screen", "click Quest1RemoveQuestButton", "wait 0.5", "click Yes", "wait 0.5", "screen", "quit");

            var screens = Screens(output);
            Assert.Contains("ModalHeader \"Remove mission\"", screens[0]);
            Assert.Equal(3, Count(screens[1], "QuestRow(Clone)"));
            Assert.DoesNotContain("ModalWindow", screens[1]);
            Assert.Equal(2, Count(screens[2], "QuestRow(Clone)"));
            // The removed quest counts as completed but pays no coins.
            Assert.Equal(1, SavedCount(player, "tbs.delfinek.questsCompleted", "codes"));
            Assert.Equal(0, SavedInt(player, "tbs.delfinek.softCurrency"));
        }

        [Fact]
        public void J31_J39_LevelUpShowsTheNewLevelAndGrantsItsRewardsTapByTapEachByItsType()
        {
            var player = WithSaved(TutorialDone);
            // CompleteQuest 2 brings a level-up at game over. Each tap on the reward panel shows
            // the next reward, and the third tap closes it.
            var output = Run(player, StartRun, new[] { "CompleteQuest 2" }, QuitRun, new[] { "wait 1", "screen", "wait 9", "screen",
                "click LevelUpRewardPanel", "wait 1.5", "screen", "click LevelUpRewardPanel", "wait 1.5", "screen", "click LevelUpRewardPanel", "wait 3", "screen" });

            var screens = Screens(output);
            Assert.Contains("LevelValue \"1\"", screens[0]);
            Assert.Contains("NewLevelValue \"2\"", screens[1]);
            // The first reward shown is 200 coins.
            Assert.Contains("SoftValue \"200\"", screens[2]);
            Assert.Contains("BoosterName \"Wheel spin\"", screens[3]);
            Assert.DoesNotContain("LevelUpRewardPanel", screens[4]);
            Assert.Contains("LevelValue \"2\"", screens[4]);
            // The wallet holds the quest rewards plus the 200 coins of the level, and the spin
            // reward is saved as one wheel spin.
            Assert.Equal(Numbers(screens[4], "Reward").Sum() + 200, SavedInt(player, "tbs.delfinek.softCurrency"));
            Assert.Equal(1, SavedInt(player, "tbs.delfinek.wheelSpins"));
        }

        [Fact]
        public void J32_LevelRewardsScreenListsEveryRewardedLevelAndTheCurrentLevel()
        {
            // Dumps the level rewards at level 1, then at level 5 set by command.
            var output = new PlayerProcess().Run("wait 2", "click LevelRewardsButton", "wait 0.5", "screen", "click LevelRewardsCloseButton",
                "SetLevel 5", "click LevelRewardsButton", "wait 0.5", "screen", "quit");

            var screens = Screens(output);
            Assert.Contains("CurrentLevel \"1\"", screens[0]);
            // Levels 2 to 10 are listed. The leading space in the label keeps CurrentLevel out of
            // the list.
            Assert.Equal(new[] { 2, 3, 4, 5, 6, 7, 8, 9, 10 }, Numbers(screens[0], " Level"));
            Assert.Matches("Level \"2\"\n\\s+Rewards\n\\s+RewardIcon\\(Clone\\)\n\\s+Amount \"200x\"", screens[0]);
            // Level 5 lists two reward icons and a skin icon.
            Assert.Matches("Level \"5\"\n\\s+Rewards\n\\s+RewardIcon\\(Clone\\)\n\\s+RewardIcon\\(Clone\\)\n\\s+Amount \"2x\"\n\\s+SkinIcons\n\\s+SkinIcon\\(Clone\\)", screens[0]);
            Assert.Contains("CurrentLevel \"5\"", screens[1]);
        }

        [Fact]
        public void J33_AFreeQuestSlotSchedulesTheQuestReadyNotification()
        {
            var player = WithSaved(TutorialDone);
            // With all three slots full, 30 s schedules no quest notification.
            var output = player.Run("wait 2", "wait 30", "quit");
            Assert.DoesNotContain(": Quests", output);

            // Clearing the quests frees a slot, and within 62 s a "Quests" notification is
            // scheduled with a full date and time.
            output = player.Run("wait 2", "ClearQuests", "wait 62", "quit");
            Assert.Matches("Notification scheduled for \\d{4}-\\d\\d-\\d\\d \\d\\d:\\d\\d:\\d\\d: Quests", output);
        }

        [Fact]
        public void J34_WalletLabelsFollowTheCurrencyAndCoinsFlyIn()
        {
            // The player starts with 3000 coins and 7 gems.
            var player = WithSaved(Saved("tbs.delfinek.softCurrency", 3000), Saved("tbs.delfinek.hardCurrency", 7));
            var output = player.Run("wait 2", "screen", "AddHCAnimation", "wait 0.3", "screen", "click ShopButton", "wait 0.5", "click SkinNextButton",
                "wait 1", "click BuyWithCoinsButton", "wait 0.5", "screen", "wait 1", "screen", "quit");

            var screens = Screens(output);
            Assert.Matches("SoftCurrency\n\\s+Image\n\\s+Value \"3000\"\n\\s+HardCurrency\n\\s+Image\n\\s+Value \"7\"", screens[0]);
            Assert.Contains("SoftCurrencyText \"100\"", output);
            // The first Value in a dump is the soft currency, as the first check's order shows.
            int during = Numbers(screens[2], "Value").First();
            // The dump is taken during the coin animation, so it shows a value strictly between
            // the old 3000 and the final 500.
            Assert.InRange(during, 501, 2999);
            // After the purchase the wallet settles at 500, so the Orca cost 2500 coins.
            Assert.Equal(500, Numbers(screens[3], "Value").First());
        }

        [Fact]
        public void J35_SkinsAreBoughtWithCoinsOrGemsWhenAffordableAndEquipped()
        {
            var player = WithSaved(Saved("tbs.delfinek.softCurrency", 3000), Saved("tbs.delfinek.hardCurrency", 40));
            // BuyWithCoinsButton is clicked twice on the Orca. The Beluga costs more than either
            // wallet holds, 5000 coins against 500 and 60 gems against 40, so neither buy goes
            // through before the Orca is equipped.
            var output = player.Run("wait 2", "click ShopButton", "wait 0.5", "screen", "click SkinNextButton", "wait 1", "click BuyWithCoinsButton",
                "click BuyWithCoinsButton", "wait 0.5", "screen", "click SkinNextButton", "wait 1", "click BuyWithCoinsButton", "click BuyWithGemsButton",
                "wait 0.5", "screen", "click SkinPrevButton", "wait 1", "click EquipSkinButton", "wait 0.5", "screen", "quit");

            var screens = Screens(output);
            Assert.Contains("SkinName \"Dolphin\"\n      SkinPrice \"Equipped\"", screens[0]);
            Assert.Contains("SkinName \"Orca\"\n      SkinPrice \"Owned\"", screens[1]);
            Assert.Contains("SkinName \"Beluga\"\n      SkinPrice \"5000 coins or 60 gems\"", screens[2]);
            Assert.DoesNotContain("EquipSkinButton", screens[2]);
            Assert.Contains("SkinName \"Orca\"\n      SkinPrice \"Equipped\"", screens[3]);
            // 500 coins left shows the Orca was bought only once, despite the second click.
            Assert.Equal(500, SavedInt(player, "tbs.delfinek.softCurrency"));
            Assert.Equal(40, SavedInt(player, "tbs.delfinek.hardCurrency"));
            Assert.Equal(1, SavedInt(player, "tbs.delfinek.skinPossesedDefault"));
            Assert.Equal(1, SavedInt(player, "tbs.delfinek.skinPossesedOrca"));
            Assert.Equal(0, SavedInt(player, "tbs.delfinek.skinPossesedBeluga"));
            Assert.Equal("Orca", Pref(player, "tbs.delfinek.skinEquiped").GetString());
        }

        [Fact]
        public void J36_APremiumSkinIsOnlyGrantedByAPaidStorePurchase()
        {
            var player = WithSaved(Saved("tbs.delfinek.softCurrency", 3000), Saved("tbs.delfinek.hardCurrency", 40));
            var next = new[] { "click SkinNextButton", "wait 1" };
            // Four Next clicks from the default skin reach the golden dolphin.
            var output = Run(player, new[] { "wait 2", "click ShopButton", "wait 0.5" }, next, next, next, next,
                new[] { "screen", "click BuyInAppButton", "wait 1", "screen", "click BuyWithCoinsButton" });

            var screens = Screens(output);
            Assert.Contains("SkinName \"Golden dolphin\"\n      SkinPrice \"In-app purchase\"", screens[0]);
            Assert.Contains("Store: purchase of skin_golden not paid", output);
            Assert.Contains("BuyInAppButton [button]", screens[1]);
            Assert.DoesNotContain("EquipSkinButton", screens[1]);
            // The golden dolphin has no active coin button, so the click prints an error.
            Assert.Contains("Error: no active BuyWithCoinsButton", output);
            Assert.Equal(0, SavedInt(player, "tbs.delfinek.skinPossesedGolden"));
            // The unpaid purchase grants nothing, and no coins are taken.
            Assert.Equal(3000, SavedInt(player, "tbs.delfinek.softCurrency"));
        }

        [Fact]
        public void J37_BoostersAreBoughtEquippedAndSpentAtTheRunsStartAndTheMagnetPullsFish()
        {
            // The player owns one head start and 400 coins.
            var player = WithSaved(TutorialDone, Saved("tbs.boosters.count.BoosterHeadStart", 1), Saved("tbs.delfinek.softCurrency", 400));
            // The DoubleDash toggle has none to use and stays off. The head start is switched on,
            // and the two buy buttons are clicked before the run.
            var output = Run(player, new[] { "wait 2", "click PlayButton", "wait 0.5", "click DoubleDashToggle", "click HeadStartToggle",
                "click FishMagnetBuyButton", "click HeadStartBuyButton", "wait 0.5", "screen", "click StartRunButton", "wait 2" }, QuitRun,
                new[] { "wait 1", "click SkipButton", "click PlayAgainButton", "wait 0.5", "screen" });

            var screens = Screens(output);
            Assert.Contains("DoubleDashCount \"0\"\n        DoubleDashToggle [off]\n        DoubleDashPrice \"300\"", screens[0]);
            Assert.Contains("HeadStartCount \"1\"\n        HeadStartToggle [on]", screens[0]);
            Assert.Contains("FishMagnetCount \"1\"", screens[0]);
            Assert.Contains("[Run] head start", output);
            // The head start was spent at the start of the run.
            Assert.Contains("HeadStartCount \"0\"\n        HeadStartToggle [off]", screens[1]);
            Assert.Equal(0, SavedInt(player, "tbs.boosters.count.BoosterHeadStart"));
            // The buys on the booster screen took 300 of the 400 coins.
            Assert.Equal(100, SavedInt(player, "tbs.delfinek.softCurrency"));

            // The magnet pulls in the whole first coin line of the seed's run, of which a dolphin left alone catches two.
            output = Run(player, new[] { "wait 2", "click PlayButton", "wait 0.5", "click FishMagnetToggle", "click StartRunButton", "wait 20" });
            // With the magnet on, nine fish are caught, against the two the comment above gives a
            // dolphin left alone.
            Assert.Contains("[Run] fish 9 at", output);
            // The magnet booster is spent by the run.
            Assert.Equal(0, SavedInt(player, "tbs.boosters.count.BoosterFishMagnet"));
        }

        [Fact]
        public void J38_TheFreeSpinIsClaimedSpunWonAndDoubled()
        {
            var player = new PlayerProcess();
            // Dumps the menu, the wheel, the screen during the spin, the result after 7 s, and the
            // screen after doubling.
            var output = player.Run("wait 2", "screen", "click WheelButton", "wait 0.5", "screen", "click SpinButton", "wait 0.5", "click SpinButton",
                "screen", "wait 7", "screen", "click DoubleRewardButton", "wait 2", "screen", "quit");

            var screens = Screens(output);
            // The timer reads just under 4 hours.
            Assert.Matches("SpinTimer\n\\s+Time \"3:59:5\\d\"", screens[0]);
            Assert.Contains("SpinsCount \"1\"", screens[1]);
            // Spinning uses the free spin, so the count drops to 0 and the button is disabled.
            Assert.Contains("SpinsCount \"0\"", screens[2]);
            Assert.Contains("SpinButton [button, disabled]", screens[2]);
            Assert.Contains("DoubleRewardButton [button]", screens[3]);
            Assert.DoesNotContain("DoubleRewardButton", screens[4]);
            // The seed's free spin wins one fish magnet, and the double makes it two.
            Assert.Equal(2, SavedInt(player, "tbs.boosters.count.BoosterFishMagnet"));
            // The free spin is not kept as a saved spin.
            Assert.Equal(0, SavedInt(player, "tbs.delfinek.wheelSpins"));

            // The doubled label shows the segment's own reward again when the next spin starts.
            output = WithSaved(Saved("tbs.delfinek.wheelSpins", 1)).Run("wait 2", "click WheelButton", "wait 0.5", "click SpinButton", "wait 7", "screen",
                "click DoubleRewardButton", "wait 2", "screen", "click SpinButton", "wait 0.5", "screen", "quit");
            // Joins each dump's wheel reward labels into one string per dump: after the spin,
            // after doubling, and after the next spin starts.
            var labels = Screens(output).Select(screen => string.Join(",", Regex.Matches(screen, "WheelReward\\(Clone\\)\n\\s+Icon\n\\s+Text \"(\\w*)\"")
                .Select(m => m.Groups[1].Value))).ToArray();
            // Doubling changes the labels, and the next spin restores the first set.
            Assert.NotEqual(labels[0], labels[1]);
            Assert.Equal(labels[0], labels[2]);
        }

        [Fact]
        public void J40_TheMenuShowsTheEquippedSkinWhileItIsOpen()
        {
            // After Orca, the Shark is equipped by command, and its name appears in the output.
            // The PlayButton then closes the menu.
            var output = new PlayerProcess().Run("wait 2", "screen", "EquipSkin Orca", "wait 0.5", "screen", "EquipSkin Shark", "wait 0.5", "screen",
                "click PlayButton", "wait 0.5", "screen", "quit");

            var screens = Screens(output);
            Assert.Contains("DolphinPreview\n    PreviewCamera\n    Default(Clone)", screens[0]);
            Assert.Contains("DolphinPreview\n    PreviewCamera\n    Orca(Clone)", screens[1]);
            Assert.DoesNotContain("Default(Clone)", screens[1]);
            // The preview still shows the Orca after the Shark command.
            Assert.Contains("DolphinPreview\n    PreviewCamera\n    Orca(Clone)", screens[2]);
            Assert.Contains("Shark", output);
            // Once the menu is left, no model follows the camera: the next line is back at
            // two-space indentation.
            Assert.Matches("DolphinPreview\n    PreviewCamera\n  \\S", screens[3]);
        }
    }
}
