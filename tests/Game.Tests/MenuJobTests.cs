// The menus and the run's screens through the player: boot into the main menu (J1), the back
// button (J59), the settings kept across a restart (J54, J55, J56), tips and info (J58), a run
// started through the booster screen (J5), pause (J19), continue (J18), the game-over screen
// (J21, J22: the run's coins doubled by a video, a failed video, and the rule that few coins cannot
// be doubled), the game-end bookkeeping (J24) and the overlays (J60: spinner, modal window). A run
// without input ends on the obstacles.
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Each test starts a fresh player process with its own data folder and seed 1, types a fixed
    /// list of commands, and then checks the printed text and the saved PlayerPrefs. Runs on one
    /// PlayerProcess object share the same saved data.
    /// </summary>
    public class MenuJobTests
    {
        /// <summary>
        /// What the last `screen` command printed.
        /// </summary>
        static string LastScreen(string output)
        {
            // Every `screen` dump begins with this marker, so the last one marks the final dump.
            // With no dump the method returns an empty string, so a later Contains check fails
            // instead of throwing.
            int start = output.LastIndexOf("UI\n  Panels");
            // The substring runs to the end of the output. It therefore also holds whatever was
            // printed after the last dump, including the standard-error text that PlayerProcess
            // appends.
            return start < 0 ? "" : output.Substring(start);
        }

        /// <summary>
        /// Matches an int entry in the layout PlayerPrefs.json uses, allowing the line breaks and
        /// indentation between fields. For example, key tbs.sfx.enabled with value 0 matches
        /// `"tbs.sfx.enabled": {` followed by `"t": "int",` and `"v": 0`.
        /// </summary>
        static bool IsOn(string prefs, string key, int value)
        {
            return Regex.IsMatch(prefs, "\"" + key + "\": \\{\\s*\"t\": \"int\",\\s*\"v\": " + value);
        }

        /// <summary>
        /// Waits 4 s for the boot, opens the booster screen through PlayButton, gives it half a
        /// second to open, and then starts the run.
        /// </summary>
        static readonly string[] StartRun = { "wait 4", "click PlayButton", "wait 0.5", "click StartRunButton" };

        /// <summary>
        /// The run's commands, then `click button` once a second until the run has long ended.
        /// </summary>
        static string[] RunAndKeepClicking(string button, params string[] after)
        {
            // Yields 150 pairs of "wait 1" and a click, 300 commands in all, which covers about
            // 150 s of play after the start. A click that finds no active button prints "no active
            // <button>", and the tests count those lines.
            var clicks = Enumerable.Repeat(new[] { "wait 1", "click " + button }, 150).SelectMany(step => step);
            // "quit" comes last so the player exits, and the reading of its whole output in
            // PlayerProcess can end.
            return StartRun.Concat(clicks).Concat(after).Append("quit").ToArray();
        }

        static string[] Screens(string output)
        {
            // Skip(1) drops the text before the first dump, so element 0 is the first `screen`
            // command. Each element lacks the marker and runs up to the next dump.
            return output.Split("UI\n  Panels").Skip(1).ToArray();
        }

        /// <summary>
        /// A returning player who owns and wears the Orca, whose perk drops a coin every 10 m, and owns a head start.
        /// </summary>
        static PlayerProcess OrcaPlayer(params string[] saved)
        {
            // The caller's entries come first, then Orca ownership, the equipped skin and one
            // head-start booster. Returning then adds the finished dash tutorial and the empty
            // quest list.
            return PlayerProcess.Returning(saved.Concat(new[] { PlayerProcess.Saved("tbs.delfinek.skinPossesedOrca", 1), PlayerProcess.Saved("tbs.delfinek.skinEquiped", "Orca"),
                PlayerProcess.Saved("tbs.boosters.count.BoosterHeadStart", 1) }).ToArray());
        }

        /// <summary>
        /// Counts non-overlapping copies from the length lost when all of them are removed. For
        /// example, "abab" with "ab" gives (4 - 0) / 2 = 2. An empty part divides by zero and
        /// throws.
        /// </summary>
        static int Count(string text, string part)
        {
            return (text.Length - text.Replace(part, "").Length) / part.Length;
        }

        [Fact]
        public void BootOpensTheMainMenuAlone()
        {
            var output = new PlayerProcess().Run("wait 4", "screen", "quit");

            var screen = LastScreen(output);
            // The indentation is part of the check: four spaces is a panel under Panels and six is
            // its child. The string also requires PlayButton to come directly after the MainMenu
            // line.
            Assert.Contains("    MainMenu\n      PlayButton [button]\n        Label \"PLAY\"", screen);
            Assert.DoesNotContain("BoosterScreen", screen);
            Assert.DoesNotContain("GameOver", screen);
        }

        [Fact]
        public void BackButtonClosesEachScreenAndDoesNothingOnTheMainMenu()
        {
            // The first Escape closes the settings. The second is pressed on the main menu and
            // must leave it open.
            var output = new PlayerProcess().Run("wait 4", "click SettingsButton", "wait 0.2", "key Escape", "wait 0.2",
                "key Escape", "wait 0.2", "screen", "quit");

            var screen = LastScreen(output);
            Assert.Contains("MainMenu", screen);
            // The trailing newline keeps names such as SettingsButton from matching.
            Assert.DoesNotContain("Settings\n", screen);

            // The highscores ask a new player for a name first.
            var commands = new[] { "QuestsButton", "ShopButton", "LevelRewardsButton", "WheelButton", "HighscoresButton" }
                .SelectMany(button => new[] { "click " + button, "wait 0.5", "key Escape", "wait 0.5", "screen" }).ToList();
            // The highscores block holds five commands, at indices 20 to 24. Inserting at 20 + 2
            // puts the name entry after its "wait 0.5" and before its "key Escape", so the OK
            // dialog is dismissed before Escape is tested.
            commands.InsertRange(commands.IndexOf("click HighscoresButton") + 2, new[] { "type UsernameInput Flipper", "click AcceptUsernameButton", "wait 1", "click OK" });
            // In this second process, one Escape closes only the username dialog opened over the
            // settings, so screens[0] still shows Settings. The next Escape closes the settings
            // before the five buttons are tried.
            var screens = Screens(new PlayerProcess().Run(new[] { "wait 4", "click SettingsButton", "wait 0.2", "click SetUsernameButton", "wait 0.2", "key Escape",
                "wait 0.2", "screen", "key Escape", "wait 0.2" }.Concat(commands).Append("quit").ToArray()));
            Assert.Contains("    Settings\n", screens[0]);
            Assert.DoesNotContain("    SetUsername\n", screens[0]);
            // Each dump after the first must start with MainMenu, have only six-space children
            // under it, and then reach a line at two-space indentation. This means MainMenu is the
            // only panel left open.
            Assert.All(screens.Skip(1), menu => Assert.Matches("^\n    MainMenu\n(      .*\n)*  [A-Z]", menu));
        }

        [Fact]
        public void SettingsAreKeptAcrossARestart()
        {
            // The same object is used for both runs, so the second launch reads the
            // PlayerPrefs.json that the first one saved.
            var player = new PlayerProcess();
            // SfxToggle is clicked once, MusicToggle twice so it ends where it began, and
            // LowPowerToggle once. The 1.5 s wait comes before the quit.
            player.Run("wait 4", "click SettingsButton", "wait 0.2",
                "click SfxToggle", "click MusicToggle", "click MusicToggle", "click LowPowerToggle",
                "click PolishButton", "click PolishButton", "wait 1.5", "quit");

            Assert.True(IsOn(player.Prefs, "tbs.sfx.enabled", 0));
            Assert.True(IsOn(player.Prefs, "tbs.music.enabled", 1));
            Assert.True(IsOn(player.Prefs, "tbs.dolphydash.lowquality", 1));
            // The language is saved as a string entry, not an int, so only its quoted value is
            // checked.
            Assert.Contains("\"Polish\"", player.Prefs);

            var screen = LastScreen(player.Run("wait 4", "click SettingsButton", "wait 0.2", "screen", "quit"));
            Assert.Contains("SfxToggle [on]", screen);
            Assert.Contains("MusicToggle [off]", screen);
            Assert.Contains("LowPowerToggle [on]", screen);
            Assert.Contains("PolishButton [button]\n        Label \"Polish\"\n        Selected", screen);
            // The PLAY label of the main menu now comes from the restored language.
            Assert.Contains("Label \"GRAJ\"", screen);
        }

        [Fact]
        public void TipsCycleAndClose()
        {
            // TipButton is clicked twice so the two dumps show consecutive tips. The close button
            // then removes the tip panel.
            var output = new PlayerProcess().Run("wait 4", "click TipButton", "screen", "click TipButton", "screen",
                "click CloseTipButton", "screen", "quit");

            Assert.Contains("TipText \"Tap the left half of the screen to swim up and jump.\"", output);
            // Only the start of the second tip is checked.
            Assert.Contains("TipText \"Tap the right half", output);
            Assert.DoesNotContain("TipPanel", LastScreen(output));
        }
    
        [Fact]
        public void RunStartsThroughTheBoosterScreen()
        {
            var output = new PlayerProcess().Run(StartRun.Concat(new[] { "wait 1", "screen", "quit" }).ToArray());

            Assert.Contains("[Run] started at 0 m", output);
            var screen = LastScreen(output);
            Assert.Contains("    Ingame\n", screen);
            // The three life icons must be listed right under Lifes, one after another.
            Assert.Contains("      Lifes\n        LifeIcon(Clone)\n        LifeIcon(Clone)\n        LifeIcon(Clone)\n", screen);
            Assert.DoesNotContain("BoosterScreen", screen);
            Assert.DoesNotContain("HighscoresButton", screen);
        }

        [Fact]
        public void PauseStopsTheRunQuitEndsItAndTheTallyCanBeSkipped()
        {
            // A Returning player is needed because a first run cannot be paused before its first
            // dash. The sequence pauses at 3 s, stays paused for 200 s, resumes with Escape,
            // pauses again, quits, skips the tally and plays again.
            var output = PlayerProcess.Returning().Run(StartRun.Concat(new[] { "wait 3", "click PauseButton", "wait 200", "screen",
                "key Escape", "wait 2", "click PauseButton", "wait 1", "click QuitButton", "wait 0.1", "click SkipButton",
                "screen", "click PlayAgainButton", "wait 0.5", "screen", "quit" }).ToArray());

            // The backreference \1 makes the distance at which time stopped equal the distance at
            // which normal time came back, so the 200 s pause advanced nothing. The last "time
            // stopped" comes from the second pause.
            Assert.Matches(@"time stopped at (\d+) m\n(.|\n)*    Pause\n(.|\n)*normal time at \1 m\n(.|\n)*time stopped", output);
            Assert.DoesNotContain("[Run] died", output);
            // Group 1 is the run's final distance. It is an empty string if no "ended at" line was
            // printed, and the next match then fails.
            var distance = Regex.Match(output, @"ended at (\d+) m").Groups[1].Value;
            // The tally's Total equals the distance, and the game-over screen comes before
            // PlayAgainButton.
            Assert.Matches("    GameOver\n(.|\n)*Total \"" + distance + "\"\n(.|\n)*PlayAgainButton", output);
            Assert.Contains("    BoosterScreen\n", LastScreen(output));

            // Quit during the continue offer (the dolphin dies at 48 s): the run ends once.
            output = PlayerProcess.Returning().Run(StartRun.Concat(new[] { "wait 50", "screen", "click PauseButton", "click QuitButton", "wait 10", "quit" }).ToArray());
            // At 50 s the dolphin has died, so the continue offer is the screen that is open when
            // Pause and Quit are clicked.
            Assert.Contains("    ContinueScreen\n", LastScreen(output));
            // The Quit during the offer and the 10 s that follow must not end the run a second
            // time or report its score twice.
            Assert.Single(Regex.Matches(output, @"\[Run\] ended"));
            Assert.Single(Regex.Matches(output, "score [1-9]\\d* reported to lb_best_score"));
        }

        [Fact]
        public void WatchingTheVideoContinuesTheRunOnce()
        {
            var output = new PlayerProcess().Run(RunAndKeepClicking("WatchVideoButton", "screen"));

            // Of the 150 clicks, exactly one finds the video button active. This shows the
            // continue is offered only once, even though the dolphin dies twice.
            Assert.Equal(149, Count(output, "no active WatchVideoButton"));
            Assert.Contains("edu.Ka.showKds(video, 5, ContinueManager,VideoCallBack,adID)", output);
            // Collects each death distance in order. There must be exactly two, and the second
            // must be farther, so the run went on from where it stopped.
            var deaths = Regex.Matches(output, @"died at (\d+) m").Select(m => int.Parse(m.Groups[1].Value)).ToList();
            Assert.Equal(2, deaths.Count);
            Assert.True(deaths[1] > deaths[0]);
            Assert.Contains("    GameOver\n", LastScreen(output));
        }

        [Fact]
        public void RefusingTheContinueEndsTheRunWithTheTally()
        {
            var player = new PlayerProcess();
            var output = player.Run(RunAndKeepClicking("NoThanksButton", "screen"));

            Assert.Equal(149, Count(output, "no active NoThanksButton"));
            // Refusing the offer ends the run, so there is no second death.
            Assert.Equal(1, Count(output, "[Run] died"));
            var distance = Regex.Match(output, @"ended at (\d+) m").Groups[1].Value;
            var screen = LastScreen(output);
            // The Distance label carries the "m" suffix and the Total is the bare distance, so
            // nothing was added to the total in this run.
            Assert.Contains("Distance \"" + distance + "m\"", screen);
            Assert.Contains("Total \"" + distance + "\"", screen);
            Assert.Contains("PlayAgainButton [button]", screen);
            // The tally has finished by the end of the clicks, so its skip button is gone.
            Assert.DoesNotContain("SkipButton", screen);
            // A few coins only: the double-by-video button stays hidden.
            Assert.DoesNotContain("DoubleCoinsButton", screen);
            // For a new player the first run's distance becomes both the saved highscore and the
            // total distance. The check relies on the four-space JSON indentation of the prefs
            // file.
            Assert.Contains("\"tbs.user.highscore\": {\n    \"t\": \"int\",\n    \"v\": " + distance, player.Prefs);
            Assert.Contains("\"total_distance\": {\n    \"t\": \"int\",\n    \"v\": " + distance, player.Prefs);
        }

        [Fact]
        public void J22_AVideoDoublesTheRunsCoinsOnceAndAFailedOneGivesAToast()
        {
            // The Orca's coins over the head start's 500 m bring the run's own coins over the minimum of 50
            // (a run in the default skin stays under it: see RefusingTheContinueEndsTheRunWithTheTally).
            string[] HeadStartRun(params string[] after)
            {
                var commands = RunAndKeepClicking("NoThanksButton", after).ToList();
                // The toggle is clicked on the booster screen just before StartRunButton, so the
                // head start is used in this run.
                commands.Insert(commands.IndexOf("click StartRunButton"), "click HeadStartToggle");
                return commands.ToArray();
            }
            var player = OrcaPlayer();
            // The second click on DoubleCoinsButton hits the disabled button, and the single
            // DoublePoints log line checks that it did nothing.
            var output = player.Run(HeadStartRun("wait 5", "screen", "click DoubleCoinsButton", "wait 1", "screen", "click DoubleCoinsButton"));

            var screens = Screens(output);
            // The run's coins are read from the first dump, and the later checks compare against
            // this value and twice it.
            int coins = int.Parse(Regex.Match(screens[0], "Coins \"(\\d+)\"").Groups[1].Value);
            // The lower bound of 51 is just over the minimum of 50 named in the comment above.
            Assert.InRange(coins, 51, 500);
            Assert.Contains("DoubleCoinsButton [button]", screens[0]);
            // The Orca player has no saved coins, so the wallet shows exactly the run's coins.
            Assert.Matches("SoftCurrency\n\\s+Image\n\\s+Value \"" + coins + "\"", screens[0]);
            Assert.Contains("Coins \"" + 2 * coins + "\"", screens[1]);
            Assert.Contains("DoubleCoinsButton [button, disabled]", screens[1]);
            Assert.Matches("SoftCurrency\n\\s+Image\n\\s+Value \"" + 2 * coins + "\"", screens[1]);
            Assert.Equal(1, Count(output, "GameOverPanel.DoublePoints"));
            // The doubled amount is saved as the wallet.
            Assert.True(IsOn(player.Prefs, "tbs.delfinek.softCurrency", 2 * coins));

            // In Polish the Double button reads the localization's label.
            player = OrcaPlayer(PlayerProcess.Saved("tbs.language", "Polish"));
            // GAME_AD_FAIL=1 makes the video fail. With the same seed the run earns the same
            // coins, so the count and the wallet stay at the undoubled value.
            output = player.RunWith("GAME_AD_FAIL=1", HeadStartRun("wait 5", "click DoubleCoinsButton", "wait 1", "screen"));
            Assert.Contains("Toast: ", output);
            Assert.Contains("Coins \"" + coins + "\"", LastScreen(output));
            Assert.Matches("DoubleCoinsButton \\[button\\]\n\\s+Label \"Podwój\"", LastScreen(output));
            Assert.True(IsOn(player.Prefs, "tbs.delfinek.softCurrency", coins));
        }

        [Fact]
        public void J60_ASpinnerShowsWhileTheListLoadsAndAConfirmationOpensOverTheSettings()
        {
            // Two dumps of the highscores screen, right away and after 1 s. The settings dumps
            // follow: after SyncButton, after "This device", and after Cancel.
            var output = new PlayerProcess().Run("wait 3", "click HighscoresButton", "screen", "wait 1", "screen", "click HighscoresBackButton",
                "click SettingsButton", "click SyncButton", "screen", "click This device", "screen", "click Cancel", "wait 0.2", "screen", "quit");

            var screens = Screens(output);
            // The loading entry is a child of the list in the first dump and is replaced by rows a
            // second later.
            Assert.Contains("HighscoresList\n        HighscoresLoading\n", screens[0]);
            Assert.DoesNotContain("HighscoresLoading", screens[1]);
            Assert.Contains("HighscoresRow(Clone)", screens[1]);
            // The modal is listed after the Settings panel, so it lies over the settings. It shows
            // the cloud-save header and both choice buttons.
            Assert.Matches("    Settings\n(.*\n)+    ModalWindow\\(Clone\\)\n      ModalFrame\n        ModalHeader \"Cloud save\"\n(.*\n)+" +
                "        This device \\[button\\]\n(.*\n)+        Cloud \\[button\\]", screens[2]);
            Assert.Contains("ModalHeader \"Are you sure?\"", screens[3]);
            // The confirmation takes the place of the first window instead of stacking on it.
            Assert.Equal(1, Count(screens[3], "ModalWindow(Clone)"));
            Assert.DoesNotContain("ModalWindow", screens[4]);
            Assert.Contains("SyncButton [button]", screens[4]);
        }
    }
}
