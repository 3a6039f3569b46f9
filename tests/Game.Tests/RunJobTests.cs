// J6-J17, J57: a run played through the gameplay input, read from the run's log lines ([Run] ...),
// the screen and the saved prefs.
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
    public class RunJobTests
    {
        private static readonly string[] Start = { "wait 3", "click PlayButton", "click StartRunButton" };

        private static string Play(params string[] commands)
        {
            return new PlayerProcess().Run(Start.Concat(commands).Append("quit").ToArray());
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
            Assert.Contains("[Run] somersault", high);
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
            var player = new PlayerProcess();
            var output = player.Run(Start.Concat(new[] { "screen", "wait 10", "press GameplayInput 1500", "release GameplayInput",
                "wait 10", "press GameplayInput 1500", "release GameplayInput", "quit" }).ToArray());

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
            Assert.True(Regex.Matches(output, @"\[Run\] obstacle (Fugu|Ship) ahead").Count > 10);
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
        public void SetObstacleConfigRestartsTheWorldAndRefusesAConfigThatDoesNotExist()
        {
            var output = Play("wait 5", "SetObstacleConfig 0", "wait 1", "SetObstacleConfig 99", "wait 1");
            Assert.Equal(3, Regex.Matches(output, @"\[Run\] world cleared").Count);
            Assert.Single(Regex.Matches(output, "MAX VALUE IS 0"));
        }
    }
}
