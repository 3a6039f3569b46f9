// J41-J53: the online, platform, ad and analytics jobs through the player: the server leaderboard,
// the user name, the game-over top players, Play Games, achievements, cloud sync, geolocation,
// cross-promotion, the remote display, rewarded videos, interstitials and their pacing, analytics
// and the A/B segment. Settings (environment variables) are set for one run of the player only.
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Each test launches the player with per-run settings given as environment variables, for
    /// example GAME_OFFLINE or GAME_AD_FAIL. It then checks the printed log lines, the dumps and
    /// the saved PlayerPrefs.
    /// </summary>
    public class OnlineJobTests
    {
        /// <summary>
        /// Starts a run from the main menu, lets it go on for 35 s, ends it through Pause and Quit,
        /// and waits 6 s for the game-over screen. Callers put "wait 3" before it for the boot.
        /// </summary>
        static readonly string[] Run40 = { "click PlayButton", "click StartRunButton", "wait 35", "click PauseButton", "click QuitButton", "wait 6" };

        // Runs the player with these settings ("NAME=value;...").
        static string Run(PlayerProcess player, string settings, params string[] commands)
        {
            // RunWith splits the settings on ';' and each pair on its first '=', so a value may
            // itself contain '='.
            return player.RunWith(settings, commands);
        }

        static int Count(string output, string text)
        {
            // Regex.Escape makes the text literal, so braces, brackets and dots in log lines count
            // as themselves. Matches do not overlap.
            return Regex.Matches(output, Regex.Escape(text)).Count;
        }

        [Fact]
        public void LeaderboardShowsThePlayersAndMyPlaceOrOnlyMeWithoutNetwork()
        {
            // With two users on the server, the player ranks third, and the slider covers three
            // entries.
            var online = Run(new PlayerProcess(), "GAME_SERVER_USERS=Ann:120,Bob:80", "wait 3", "click HighscoresButton", "wait 1", "screen", "quit");
            Assert.Matches("Name \"Ann\"\\s+Score \"120\"[\\s\\S]*Name \"Bob\"", online);
            Assert.Contains("MyPlace \"3.\"", online);
            Assert.Contains("HighscoresSlider [slider 3]", online);
            Assert.Contains("screen_visit {screen_name=Highscores}", online);

            // Offline, the list falls back to the player's own row and shows no server user.
            var offline = Run(new PlayerProcess(), "GAME_OFFLINE=1;GAME_SERVER_USERS=Ann:120", "wait 3", "click HighscoresButton", "wait 1", "screen", "quit");
            Assert.Contains("NoInternet \"No internet\"", offline);
            Assert.Contains("Name \"Me\"", offline);
            Assert.DoesNotContain("Ann", offline);
        }

        [Fact]
        public void UsernameTooShortIsRefusedATakenOneFailsOnTheServerAndAFreeOneIsSet()
        {
            // Tries three names in turn: a two-letter name, a name that differs from the server's
            // one user only in case, and an unused name. An OK dismisses each result before the
            // next step.
            var output = Run(new PlayerProcess(), "GAME_SERVER_USERS=Ann:120", "wait 3", "click SettingsButton", "click SetUsernameButton",
                "type UsernameInput ab", "screen", "type UsernameInput ann", "click AcceptUsernameButton", "wait 1", "screen",
                "click OK", "click SetUsernameButton", "type UsernameInput Flipper", "click AcceptUsernameButton", "wait 1", "screen",
                "click OK", "click SettingsBackButton", "wait 0.5", "screen", "quit");
            // Each dump prints GameplayCanvas, so element 0 is the text before the first dump and
            // elements 1 to 4 are the four dumps.
            var screens = output.Split("GameplayCanvas");

            Assert.Contains("UsernameTooShort", screens[1]);
            // The two-letter name keeps the accept button disabled, not merely refused on submit.
            Assert.Contains("AcceptUsernameButton [button, disabled]", screens[1]);
            Assert.Contains("Could not change your name.", screens[2]);
            Assert.Contains("Your name has been changed.", screens[3]);
            Assert.Contains("    MainMenu\n", screens[4]);
        }

        [Fact]
        public void TopPlayersButtonTogglesTheGameOverScoreAndTheList()
        {
            // After the run's game-over screen, the first TopPlayersButton click shows the list
            // and the second brings the score back.
            var output = Run(PlayerProcess.Returning(), "", new[] { "wait 3" }.Concat(Run40).Concat(new[] { "click TopPlayersButton", "wait 1", "screen", "click TopPlayersButton", "screen", "quit" }).ToArray());
            var screens = output.Split("GameplayCanvas");

            Assert.Contains("TopPlayersListRows", screens[1]);
            Assert.DoesNotContain("DistanceLabel", screens[1]);
            Assert.Contains("DistanceLabel", screens[2]);
            Assert.DoesNotContain("TopPlayersListRows", screens[2]);
        }

        [Fact]
        public void PlayGamesSignsInOpensItsWindowsAndKeepsTheReportedBestScore()
        {
            var player = PlayerProcess.Returning();
            // The achievements and leaderboard windows are opened before the run, and the score is
            // reported when the run ends.
            var output = Run(player, "", new[] { "wait 3", "click AchievementsButton", "click LeaderboardsButton" }.Concat(Run40).Concat(new[] { "quit" }).ToArray());

            Assert.Contains("Social: authenticated as local user Player", output);
            Assert.Contains("Social: ShowAchievementsUI", output);
            Assert.Contains("Social: ShowLeaderboardUI", output);
            // [1-9] excludes a zero score. Group 1 is the reported best, which is then looked for
            // in the saved prefs.
            var best = Regex.Match(output, "Social: score ([1-9]\\d*) reported to lb_best_score").Groups[1].Value;
            // Removing carriage returns lets the match work with either line ending. The best
            // score is saved as a string entry.
            Assert.Contains("\"tbs.leaderboard.best_score\": {\n    \"t\": \"string\",\n    \"v\": \"" + best + "\"", player.Prefs.Replace("\r", ""));

            // On the next launch, the saved best is reported again without playing a run.
            Assert.Contains("Social: score " + best + " reported to lb_best_score", Run(player, "", "wait 3", "quit"));
        }

        [Fact]
        public void AchievementOfTheRunIsReportedAtGameOverAndSyncedAtTheNextSignIn()
        {
            var player = PlayerProcess.Returning();
            // Three random quests are added during the run and the one named by "CompleteQuest 3"
            // is completed, then the run is quit.
            var output = Run(player, "", "wait 3", "click PlayButton", "click StartRunButton", "wait 5", "AddRandomQuestCmd", "AddRandomQuestCmd",
                "AddRandomQuestCmd", "CompleteQuest 3", "wait 2", "click PauseButton", "click QuitButton", "wait 6", "quit");

            // If either line is missing, its index is -1. A missing achievement line therefore
            // fails the check.
            Assert.True(output.IndexOf("Social: achievement ach_FirstLevel progress 100") > output.IndexOf("[Run] ended"));
            Assert.Contains("\"tbs.ach.FirstLevel\"", player.Prefs);
            Assert.Contains("\"total_distance\"", player.Prefs);
            // The second launch reports the achievement again from the saved tbs.ach entry.
            Assert.Contains("Social: achievement ach_FirstLevel progress 100", Run(player, "", "wait 3", "quit"));
        }

        [Fact]
        public void CloudSyncKeepsThisDeviceOrTakesTheCloudCopy()
        {
            // Two quests done (level 2); the seed's free spin wins a fish magnet; a video gives a quest, and the quest data is saved.
            var first = PlayerProcess.WithSaved(PlayerProcess.Saved("tbs.delfinek.questsCompleted", "{\"codes\":[\"collect_fish\",\"dash_fugu\"]}"));
            // Low power is switched on and a free spin is won. The flow then chooses "This device"
            // in the sync dialog, so the first player's save becomes the shared copy.
            var local = Run(first, "", "wait 3", "SetLowPower true", "click WheelButton", "wait 0.5", "click SpinButton", "wait 0.5", "click SpinButton",
                "wait 7", "click WheelCloseButton", "click QuestsButton", "wait 1", "click QuestAdButton", "wait 1", "click QuestsCloseButton",
                "click SettingsButton", "click SyncButton", "click This device", "click OK", "wait 1", "screen", "quit");
            Assert.Matches("SyncButton \\[button, disabled\\]\\s+Label \"SYNCED\"", local);
            // The shared save is SavedGames.json in the data folder, and it records the device
            // sync.
            Assert.Contains("tbs.cloud.deviceSynced", File.ReadAllText(Path.Combine(first.DataFolder, "SavedGames.json")));

            var second = new PlayerProcess();
            // The folder must exist before File.Copy. Copying the first player's SavedGames.json
            // gives the second player the cloud copy.
            Directory.CreateDirectory(second.DataFolder);
            File.Copy(Path.Combine(first.DataFolder, "SavedGames.json"), Path.Combine(second.DataFolder, "SavedGames.json"));
            // Choosing Cloud takes in the copied save. The level-rewards screen then shows the
            // restored level, and the quest video is played.
            var cloud = Run(second, "", "wait 3", "click SettingsButton", "click SyncButton", "click Cloud", "click OK", "wait 1", "screen",
                "click SettingsBackButton", "click LevelRewardsButton", "wait 1", "screen", "click LevelRewardsCloseButton", "click QuestsButton", "wait 1",
                "click QuestAdButton", "wait 1", "quit");
            // The fish magnet won on the first device arrives through the cloud copy.
            Assert.Matches("\"tbs.boosters.count.BoosterFishMagnet\": \\{\\s*\"t\": \"int\",\\s*\"v\": 1", second.Prefs);
            // Two completed quests in the copied save give level 2.
            Assert.Contains("CurrentLevel \"2\"", cloud);
            Assert.Contains("edu.Ka.showKds(video, 5, QuestManager,VideoCallBack,adID)", cloud);
            Assert.Matches("\"tbs.dolphydash.lowquality\": \\{\\s*\"t\": \"int\",\\s*\"v\": 1", second.Prefs);
            Assert.Matches("\"tbs.cloud.deviceSynced\": \\{\\s*\"t\": \"int\",\\s*\"v\": 1", second.Prefs);

            // Offline, the sync button shows a server error instead of the dialog.
            var offline = Run(new PlayerProcess(), "GAME_OFFLINE=1", "wait 3", "click SettingsButton", "click SyncButton", "screen", "quit");
            Assert.Contains("Cannot reach the server.", offline);
        }

        [Fact]
        public void CountryCodeComesFromTheGeolocationServiceAndStaysWhenOffline()
        {
            var player = new PlayerProcess();
            // GAME_COUNTRY sets what the geolocation lookup returns, and the result is saved as
            // tbs.countryCode.
            Run(player, "GAME_COUNTRY=PL", "wait 3", "quit");
            Assert.Matches("\"tbs.countryCode\": \\{\\s*\"t\": \"string\",\\s*\"v\": \"PL\"", player.Prefs);

            // The same player offline gets a WWW error, and the code saved on the earlier launch
            // stays.
            var offline = Run(player, "GAME_OFFLINE=1;GAME_COUNTRY=DE", "wait 3", "quit");
            Assert.Contains("[GeoLocalization] WWW error", offline);
            Assert.Matches("\"tbs.countryCode\": \\{\\s*\"t\": \"string\",\\s*\"v\": \"PL\"", player.Prefs);
        }

        [Fact]
        public void CrossPromoButtonShowsTheDownloadedAdvertAndTheKeptOneOfflineAndOpensThePromotedGame()
        {
            var player = new PlayerProcess();
            // The image size in the dump shows the advert was downloaded. The click opens the
            // promoted game's store page.
            var output = Run(player, "", "wait 3", "screen", "click CrossPromoButton", "quit");
            Assert.Contains("CrossPromoButton [button] [image 64x32]", output);
            Assert.Contains("Application: open URL https://play.google.com/store/apps/details?id=com.example.promoted", output);
            // The downloaded image is kept in the data folder.
            Assert.True(File.Exists(Path.Combine(player.DataFolder, "SavedImageKey.asset")));

            // The same player offline still shows the kept image. A new player offline has no
            // image, so the button is not shown at all.
            Assert.Contains("CrossPromoButton [button] [image 64x32]", Run(player, "GAME_OFFLINE=1", "wait 3", "screen", "quit"));
            Assert.DoesNotContain("CrossPromoButton", Run(new PlayerProcess(), "GAME_OFFLINE=1", "wait 3", "screen", "quit"));
        }

        [Fact]
        public void RemoteDisplaySendsInputAndShowsWhatTheServerSends()
        {
            // Sends scores and values to the remote display, dumps it, then sends gameOver and
            // dumps again.
            var output = Run(new PlayerProcess(), "", "wait 3", "click RemoteClientButton", "wait 1", "click RemoteInputButton", "RemoteSend initGame",
                "RemoteSend score 42", "RemoteSend jump 1.75", "RemoteSend energy 0.5", "wait 1", "screen", "RemoteSend gameOver", "wait 2", "screen", "quit");
            var screens = output.Split("GameplayCanvas");

            Assert.Contains("RemoteScore \"42M\"", screens[1]);
            // 1.75 is shown with one decimal as 1.8, and the energy of 0.5 as 50%.
            Assert.Contains("RemoteJump \"1.8M\"", screens[1]);
            Assert.Contains("RemoteEnergy \"50%\"", screens[1]);
            // After gameOver, the sent score of 42 appears as a highscore row in fourth place, and
            // the in-game view is gone.
            Assert.Matches("ScoreHighscoresplayerScore\\s+Order \"4.\"\\s+Value \"42M\"", screens[2]);
            Assert.DoesNotContain("RemoteIngame", screens[2]);
        }

        [Fact]
        public void RewardedVideoGivesTheQuestOrATostWhenItFails()
        {
            var commands = new[] { "wait 3", "click QuestsButton", "wait 1", "click QuestAdButton", "wait 1", "screen", "quit" };
            var watched = Run(new PlayerProcess(), "", commands);
            Assert.Contains("edu.Ka.showKds(video, 5, QuestManager,VideoCallBack,adID)", watched);
            Assert.Contains("QuestRow(Clone)", watched);

            // A failed video shows a toast and adds no quest row.
            var failed = Run(new PlayerProcess(), "GAME_AD_FAIL=1", commands);
            Assert.Contains("Toast: ", failed);
            Assert.DoesNotContain("QuestRow(Clone)", failed);
        }

        [Fact]
        public void AdControllerCommandsShowAndReportTheAds()
        {
            // The last command names an unknown provider. Its KeyNotFoundException is printed as a
            // command error, not a crash, since "quit" still follows.
            var output = Run(new PlayerProcess(), "", "wait 3", "AdInit appodeal", "AdShow", "AdShowFrom appodeal", "AdShowSkipable", "AdShowNonSkipable",
                "AdShowRewardedFrom appodeal", "AdGetProviders", "AdGetStatus", "AdGetActivePlacements", "AdShowFrom nobody", "quit");

            // Exactly three rewarded completions are logged for the commands above.
            Assert.Equal(3, Count(output, "rewarded_videos_completed {provider=appodeal}"));
            Assert.Contains("Provider: appodeal interstitial enabled True bucket 0", output);
            Assert.Contains("Provider: appodeal rewarded status: ready", output);
            Assert.Contains("Active placements: all", output);
            Assert.Contains("Error: Command AdShowFrom failed: KeyNotFoundException", output);
        }

        [Fact]
        public void InterstitialWaitsForTheFirstRunBlockThenForTheIntervalAfterAnAd()
        {
            var player = PlayerProcess.Returning();
            // A first run of a Returning player offers no interstitial.
            var first = Run(player, "", new[] { "wait 3" }.Concat(Run40).Concat(new[] { "quit" }).ToArray());
            Assert.DoesNotContain("ad_offer", first);

            var shortRun = new[] { "click PlayButton", "click StartRunButton", "wait 3", "click PauseButton", "click QuitButton", "wait 6" };
            // Skip(1) drops the PlayButton click: after game over, PlayAgainButton leads to the
            // booster screen, where StartRunButton follows.
            var again = Run40.Skip(1).Prepend("click PlayAgainButton").ToArray();
            // The second launch plays a 3 s run and then two of about 35 s each.
            var later = Run(player, "", new[] { "wait 3" }.Concat(shortRun).Concat(again).Concat(again).Concat(new[] { "quit" }).ToArray());
            // Across these three runs, exactly one interstitial is offered.
            Assert.Equal(1, Count(later, "ad_offer {rewarded=False, network=appodeal}"));
        }

        [Fact]
        public void AnalyticsLogsEachEventOnceAndTheSegmentIsPickedOnce()
        {
            var player = new PlayerProcess();
            var output = Run(player, "", "wait 3", "quit");
            // Each boot event must be logged exactly once. Some are checked only by their start,
            // because their fields vary.
            foreach (var evt in new[] { "start_analytics {}", "user_device {device=", "os_version {", "device_specs {", "boot_done {}", "Segment {segment=" })
                Assert.Equal(1, Count(output, "Analytics: CustomEvent " + evt));
            // The saved segment is read as a single digit, and an empty group means none was
            // saved.
            var segment = Regex.Match(player.Prefs, "\"tbs.abtesting.segment\": \\{\\s*\"t\": \"int\",\\s*\"v\": (\\d)").Groups[1].Value;
            Assert.NotEqual("", segment);

            // A second launch must not pick a segment again, and the saved one stays the same.
            Assert.DoesNotContain("Segment {segment=", Run(player, "", "wait 3", "quit"));
            Assert.Matches("\"tbs.abtesting.segment\": \\{\\s*\"t\": \"int\",\\s*\"v\": " + segment, player.Prefs);
        }
    }
}
