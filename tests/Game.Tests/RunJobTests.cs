// J6-J17, J20, J57, J61: a run played through the gameplay input, read from the run's log lines ([Run] ...),
// the screen and the saved prefs. Steered runs tap the left half at given frames (1/30 s) of the
// seed's run; the frames were read off a run's positions: a tap of 2 frames lifts the dolphin about
// 3 units from its swimming depth (y -7) and lets it sink back within 1.5 s, without leaving the water.
// The world is drawn from the same random numbers as the sounds' clips and pitches (clicks and taps
// included), so a change to what draws them means reading the frames again.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using static Game.Tests.PlayerProcess;

namespace Game.Tests
{
    public class RunJobTests
    {
        private static readonly string[] Start = { "wait 3", "click PlayButton", "click StartRunButton" };

        private static string Play(params string[] commands)
        {
            return new PlayerProcess().Run(Start.Concat(commands).Append("quit").ToArray());
        }

        /// <summary>
        /// A returning player (dash tutorial done) with these active quests and none due for a while.
        /// </summary>
        private static PlayerProcess WithQuests(params (string code, string state)[] quests)
        {
            var active = "{\"quests\":[" + string.Join(",", quests.Select(quest => "{\"questCode\":\"" + quest.code + "\",\"state\":" +
                System.Text.Json.JsonSerializer.Serialize(quest.state) + "}")) + "]}";
            return WithSaved(Saved("tbs.tutorial.finished.TAP_RIGHT_TO_DASH", 1), Saved("tbs.delfinek.questsActive", active),
                Saved("tbs.delfinek.questsLastRandomTime", DateTime.Now.Ticks.ToString()));
        }

        /// <summary>
        /// The run's commands up to frame `end`: the given commands at their frames, the left half held
        /// for each tap (start frame, frames held), and a mark every 6 frames to tell when lines came.
        /// </summary>
        private static string[] Frames(int end, (int at, int frames)[] taps, params (int at, string command)[] commands)
        {
            var events = taps.SelectMany(tap => new[] { (tap.at, "press GameplayInput 300"), (tap.at + tap.frames, "release GameplayInput") })
                .Concat(commands).Concat(Enumerable.Range(1, end / 6).Select(i => (i * 6, "mark")))
                .OrderBy(e => e.Item1).ThenBy(e => e.Item2 == "mark").ToList();
            var result = new List<string>(Start);
            int now = 0;
            foreach (var (at, command) in events)
            {
                if (at > now)
                    result.Add("wait " + ((at - now) / 30f).ToString("0.0000", CultureInfo.InvariantCulture));
                now = Math.Max(now, at);
                result.Add(command);
            }
            return result.Append("quit").ToArray();
        }

        private static int FrameOf(string output, string line)
        {
            return 6 * Regex.Matches(output.Substring(0, output.IndexOf(line)), "mark").Count;
        }

        private static string Before(string output, string line)
        {
            return output.Substring(0, output.IndexOf(line));
        }

        private static string[] Screens(string output)
        {
            return output.Split("UI\n  Panels").Skip(1).ToArray();
        }

        private static int Metres(string output, string moment)
        {
            return int.Parse(Regex.Match(output, @"\[Run\] " + moment + @" at (\d+) m").Groups[1].Value);
        }

        // Plays in steps of 0.2 s with a mark after each, and gives the step in which the line appears.
        private static int StepOf(string line)
        {
            var steps = Enumerable.Range(0, 400).SelectMany(i => new[] { "wait 0.2", "mark" }).ToArray();
            var output = Play(steps);
            var before = output.Substring(0, output.IndexOf(line));
            return Regex.Matches(before, "mark").Count;
        }

        private static string PlayUntil(int step, params string[] then)
        {
            var steps = Enumerable.Range(0, step).SelectMany(i => new[] { "wait 0.2", "mark" });
            return Play(steps.Concat(then).ToArray());
        }

        [Fact]
        public void HoldingTheLeftHalfJumpsHigherTheLongerItIsHeldAndAHighJumpSlowsTimeDown()
        {
            var high = Play("wait 1", "press GameplayInput 300", "wait 0.5", "release GameplayInput", "wait 4");
            Assert.Contains("[Run] jump peak 7", high);
            Assert.Single(Regex.Matches(high, @"\[Run\] somersault"));
            Assert.Contains("[Run] slow motion", high);
            Assert.Matches(@"slow motion[^\n]*\n(.*\n)*.*\[Run\] normal time", high);
            Assert.Contains("[Run] landed", high);

            var low = Play("wait 1", "press GameplayInput 300", "wait 0.25", "release GameplayInput", "wait 4");
            Assert.Contains("[Run] jump peak 1", low);
            Assert.DoesNotContain("slow motion", low);

            var tap = Play("wait 1", "press GameplayInput 300", "wait 0.15", "release GameplayInput", "wait 4");
            Assert.DoesNotContain("[Run] jump at", tap);
        }

        [Fact]
        public void TheGameplayInputDoesNothingOnTheMainMenu()
        {
            var output = new PlayerProcess().Run("wait 3", "press GameplayInput 300", "wait 1", "release GameplayInput",
                "press GameplayInput 1500", "release GameplayInput", "wait 2", "quit");
            Assert.DoesNotContain("[Run]", output);
        }

        [Fact]
        public void TheDolphinSpeedsUpAndADashOnTheRightHalfFinishesTheDashTutorial()
        {
            // Until that first dash the run keeps its starting speed and cannot be paused.
            var player = new PlayerProcess();
            var output = player.Run(Start.Concat(new[] { "screen", "wait 10", "press GameplayInput 1500", "release GameplayInput", "screen",
                "wait 10", "press GameplayInput 1500", "release GameplayInput", "quit" }).ToArray());
            var returning = WithSaved(Saved("tbs.tutorial.finished.TAP_RIGHT_TO_DASH", 1)).Run(Start.Concat(new[] { "screen", "wait 10",
                "press GameplayInput 1500", "release GameplayInput", "quit" }).ToArray());

            Assert.Contains("PauseButton [button, disabled]", Screens(output)[0]);
            Assert.DoesNotContain("disabled", Screens(output)[1]);
            Assert.DoesNotContain("disabled", Screens(returning)[0]);
            Assert.True(Metres(output, "dash") < Metres(returning, "dash"));
            Assert.Contains("JumpText \"Hold left to swim up and jump\"", output);
            Assert.Contains("DashText \"Tap right to dash\"", output);
            var dashes = Regex.Matches(output, @"\[Run\] dash at (\d+) m").Select(m => int.Parse(m.Groups[1].Value)).ToList();
            Assert.Equal(2, dashes.Count);
            Assert.True(dashes[1] - dashes[0] > dashes[0], string.Join(",", dashes));
            Assert.Single(Regex.Matches(output, @"tutorial done TAP_RIGHT_TO_DASH"));
            Assert.Contains("tbs.tutorial.finished.TAP_RIGHT_TO_DASH", player.Prefs);
        }

        [Fact]
        public void ADashThroughAFuguDestroysItInsteadOfCostingALife()
        {
            int hit = StepOf("[Run] life lost");
            var output = PlayUntil(hit - 2, "press GameplayInput 1500", "release GameplayInput", "wait 1");
            Assert.Contains("[Run] dashed Fugu", output);
            Assert.DoesNotContain("[Run] life lost", output);
        }

        [Fact]
        public void ObstacleHitsCostTheLivesAndTheHitWithNoneLeftKillsTheDolphin()
        {
            var player = new PlayerProcess();
            var output = player.Run(Start.Concat(new[] { "wait 200", "quit" }).ToArray());
            var lives = Regex.Matches(output, @"\[Run\] life lost, lives (\d)").Select(m => m.Groups[1].Value).ToList();
            Assert.Equal(new List<string> { "2", "1", "0" }, lives);
            Assert.True(Metres(output, "died") > Metres(output, "life lost, lives 0"));
            Assert.Contains("[Run] ended", output);
            Assert.True(Regex.Matches(output, @"\[Run\] obstacle (Fugu|Ship) ahead").Count > 5);
            Assert.Contains("[Run] near miss Fugu", output);
            var fish = Regex.Matches(output, @"\[Run\] fish (\d+)").Last().Groups[1].Value;
            Assert.Matches(@"""tbs.delfinek.softCurrency"":\s*\{\s*""t"":\s*""int"",\s*""v"":\s*" + fish + @"\b", player.Prefs);
        }

        [Fact]
        public void JumpingOverAnObstacleIsSeen()
        {
            int near = StepOf("[Run] near miss");
            var output = PlayUntil(near - 8, "press GameplayInput 300", "wait 0.5", "release GameplayInput", "wait 4");
            Assert.Matches(@"\[Run\] jumped over (Fugu|Ship)", output);
        }

        [Fact]
        public void SetObstacleConfigRestartsTheWorldWithTheOtherSpawnDataAndRefusesAConfigThatDoesNotExist()
        {
            var output = Play("wait 5", "SetObstacleConfig 1", "wait 10", "SetObstacleConfig 99", "wait 1");
            Assert.Equal(3, Regex.Matches(output, @"\[Run\] world cleared").Count);
            Assert.Single(Regex.Matches(output, "MAX VALUE IS 1"));
            var switched = Before(output, "MAX VALUE").Split("[Run] world cleared")[2];
            Assert.Contains("[Run] obstacle Rocket ahead", switched);
            Assert.DoesNotMatch(@"obstacle (Fugu|Ship) ahead", switched);
        }

        [Fact]
        public void J61_TheWaterIsDrawnAsSeenFromAboveWhileTheCameraIsOverTheWaterLine()
        {
            var output = Play("wait 1", "press GameplayInput 300", "wait 0.5", "release GameplayInput", "wait 4");
            Assert.Matches(@"\[Run\] jump at .*\n(.*\n)*\[Run\] water drawn as seen from above .*\n(.*\n)*\[Run\] landed .*\n(.*\n)*" +
                @"\[Run\] water drawn as seen from below", output);
        }

        [Fact]
        public void J10_ARocketIsAnnouncedByItsWarningIconAndThenFliesIn()
        {
            // The head start holds the dolphin at y -4, above and below the first two rockets; the third, at
            // y -7, flies in just after it ends, and a short tap lifts the dolphin close over it.
            var output = Returning(Saved("tbs.boosters.count.BoosterHeadStart", 1)).Run("wait 3", "click PlayButton",
                "wait 0.5", "click HeadStartToggle", "click StartRunButton", "wait 32", "screen", "wait 1", "screen", "wait 24.5",
                "press GameplayInput 300", "wait 0.0333", "release GameplayInput", "wait 3", "quit");
            Assert.Contains("\n  RocketWarning(Clone)", Screens(output)[0]);
            Assert.DoesNotContain("RocketWarning", Screens(output)[1]);
            Assert.Contains("[Run] near miss Rocket", output.Substring(output.IndexOf("RocketWarning")));
        }

        [Fact]
        public void J9_TheHeadStartDashesUnhurtAndWithoutInputToTheBoostersDistance()
        {
            // The head start keeps the dolphin at y -4, where it runs through several fugus of the seed's world.
            var output = WithSaved(Saved("tbs.boosters.count.BoosterHeadStart", 1), Saved("tbs.tutorial.finished.TAP_RIGHT_TO_DASH", 1)).Run("wait 3", "click PlayButton", "wait 0.5", "click HeadStartToggle",
                "click StartRunButton", "wait 10", "press GameplayInput 1500", "release GameplayInput", "press GameplayInput 300", "wait 0.5",
                "release GameplayInput", "wait 44", "screen", "press GameplayInput 1500", "release GameplayInput", "wait 1", "quit");

            Assert.Contains("[Run] head start at 0 m", output);
            Assert.Equal(500, Metres(output, "head start over"));
            var during = Before(output, "[Run] head start over");
            Assert.DoesNotContain("life lost", during);
            Assert.DoesNotContain("[Run] dash", during);
            Assert.DoesNotContain("[Run] jump at", during);
            Assert.Equal(3, Regex.Matches(Screens(output).Last(), "LifeIcon").Count);
            Assert.Contains("[Run] dash at", output);

            // Without the booster its toggle stays off, and the same tap dashes at once.
            output = new PlayerProcess().Run("wait 3", "click PlayButton", "wait 0.5", "click HeadStartToggle", "screen", "click StartRunButton",
                "wait 10", "press GameplayInput 1500", "release GameplayInput", "wait 1", "quit");
            Assert.Contains("HeadStartToggle [off]", Screens(output)[0]);
            Assert.DoesNotContain("head start", output);
            Assert.Contains("[Run] dash at", output);
        }

        [Fact]
        public void J11_ACoinLineSwumWhollyThroughIsACoinSetAndOneMissedCoinSpoilsIt()
        {
            // The seed's first coin line: 9 coins from x 80 to 112, from y -4.2 up to -3.1, down to -6 and up to -4.2 again.
            // The set counts towards the coin-set achievements across games: it is kept at game over.
            var player = WithQuests();
            var whole = player.Run(Frames(660, new[] { (399, 2), (430, 1), (470, 1), (500, 2), (525, 1) },
                (630, "click PauseButton"), (630, "click QuitButton")));
            Assert.Contains("[Run] fish 9 at", whole);
            Assert.Single(Regex.Matches(whole, @"\[Run\] coin set"));
            Assert.Matches("\"coin_sets_collected\": \\{\\s*\"t\": \"int\",\\s*\"v\": 1\\s", player.Prefs);

            var missed = WithQuests().Run(Frames(630, new[] { (399, 2), (430, 1), (470, 1), (500, 2) }));
            Assert.Contains("[Run] fish 8 at", missed);
            Assert.DoesNotContain("fish 9", missed);
            Assert.DoesNotContain("coin set", missed);
        }

        [Fact]
        public void J12_ThreeShardsFreezeTimeForTheIconThenTheGoldRushSwimsFasterThroughACoinFrenzy()
        {
            // The seed's first shards lie at x 133 (y -3.5), 175 (y -5) and 218 (y -2.5): a tap rises to each.
            // The right half is tapped while time stands still.
            var player = WithQuests();
            var output = player.Run(Frames(1560, new[] { (616, 3), (782, 3), (922, 3) },
                (975, "screen"), (975, "press GameplayInput 1500"), (975, "release GameplayInput")));

            Assert.Matches(@"shard 3[^\n]*\n(.*\n)*.*time stopped[^\n]*\n(.*\n)*.*gold rush at[^\n]*\n(.*\n)*.*normal time", output);
            Assert.Matches(@"GoldRushIcon\n\s+Shard0\n\s+Shard1\n\s+Shard2\n", output);
            Assert.DoesNotContain("[Run] dash", output);
            var rush = output.Substring(output.IndexOf("[Run] gold rush at"));
            rush = Before(rush, "[Run] gold rush over");
            Assert.DoesNotContain("life lost", rush);
            Assert.True(Regex.Matches(rush, @"\[Run\] fish").Count > 40);
            double before = (Metres(output, "shard 3") - Metres(output, "shard 2")) / (double)(FrameOf(output, "shard 3") - FrameOf(output, "shard 2"));
            double during = (Metres(output, "gold rush over") - Metres(output, "gold rush")) /
                (double)(FrameOf(output, "gold rush over") - FrameOf(output, "[Run] gold rush at"));
            Assert.InRange(during / before, 1.6, 2.4);
            Assert.Matches(@"""goldRushes"":\s*\{\s*""t"":\s*""int"",\s*""v"":\s*1\b", player.Prefs);

            // Two shards are no gold rush.
            player = WithQuests();
            output = player.Run(Frames(1000, new[] { (616, 3), (782, 3) }));
            Assert.Contains("[Run] shard 2", output);
            Assert.DoesNotContain("gold rush", output);
            Assert.DoesNotContain("goldRushes", player.Prefs);
        }

        [Fact]
        public void J13_ASharkAttackSurvivedWithoutAJumpAdvancesTheSharknadoQuest()
        {
            var quest = ("sharknado", "{\"_sharknadosRequired\":2,\"_initialised\":true}");
            // Taps under water keep the dolphin off the fugus and off the sharks of the first attack (x 300 to 384).
            var output = WithQuests(quest).Run(Frames(1520, new[] { (695, 3), (1035, 2), (1180, 3), (1421, 3), (1488, 3) }, (1520, "screen")));
            Assert.True(Metres(output, "shark attack survived") > Metres(output, "shark attack"));
            Assert.DoesNotContain("life lost", output);
            Assert.Contains("NotificationText \"Survive a sharknado\"\n          NotificationValue \"1/2\"", output);

            // Without the dash-power skin a dash does not break a shark, it costs a life; a jump during the
            // attack fails the quest, so surviving it shows no progress.
            output = WithQuests(quest).Run(Frames(1560, new[] { (695, 3), (1035, 2), (1400, 15) },
                (1215, "press GameplayInput 1500"), (1215, "release GameplayInput"), (1540, "screen")));
            Assert.InRange(Metres(output, "life lost, lives 2") - Metres(output, "dash"), 0, 4);
            Assert.DoesNotContain("dashed Shark", output);
            Assert.Contains("[Run] jump at", output);
            Assert.Contains("[Run] shark attack survived", output);
            Assert.DoesNotContain("Survive a sharknado", output);
        }

        [Fact]
        public void J20_QuestProgressToastsQueueWhileOneShowsAndANewRunClearsThem()
        {
            var player = WithQuests(("collect_fish", "{\"_collectRequired\":3,\"_initialised\":true}"),
                ("collect_fish_run", "{\"_collectRequired\":3,\"_initialised\":true}"));
            // The first two fish come at 16.3 s; both quests show their progress 2 s later, one after the other.
            var output = player.Run(Start.Concat(new[] { "wait 15.5", "screen", "wait 3.5", "screen", "wait 1.5", "screen", "wait 2", "screen", "click PauseButton",
                "click QuitButton", "click SkipButton", "click PlayAgainButton", "click StartRunButton", "screen", "quit" }).ToArray());

            var screens = Screens(output);
            Assert.DoesNotContain("NotificationLabel", screens[0]);
            Assert.Contains("NotificationText \"Collect 3 fish\"\n          NotificationValue \"2/3\"", screens[1]);
            Assert.Contains("NotificationText \"Collect 3 fish in one run\"\n          NotificationValue \"2/3\"", screens[2]);
            Assert.DoesNotContain("NotificationLabel", screens[3]);
            Assert.Contains("Notification\n", screens[4]);
            Assert.DoesNotContain("NotificationLabel", screens[4]);
        }
    }
}
