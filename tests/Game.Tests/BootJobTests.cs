// J1: the player boots through the scenes behind the progress bar and records the first boot.
using System.Linq;
using Xunit;

namespace Game.Tests
{
    public class BootJobTests
    {
        [Fact]
        public void BootFillsTheBarFadesTheBlackScreenAndRecordsTheFirstBoot()
        {
            var player = new PlayerProcess();
            // Forty "wait 0.1" plus "screen" pairs give 80 steps covering about 4 seconds, with a
            // UI dump after each wait, so the dumps can catch the bar full and the fade still in
            // progress.
            var steps = Enumerable.Repeat(new[] { "wait 0.1", "screen" }, 40).SelectMany(step => step).ToList();
            steps.Add("quit");
            var output = player.Run(steps.ToArray());

            Assert.Contains("LoadingProgressBar [fill 1]", output);
            // The alpha has to show as 0 followed by digits in at least one dump, which catches
            // the black screen partway through its fade.
            Assert.Matches(@"BlackScreen \[alpha 0\.\d+\]", output);
            Assert.Contains("tbs.firstrun.bootdone", player.Prefs);
            Assert.Contains("Analytics: CustomEvent first_boot", output);

            // This second Run on the same player must not show the BootStrapper or send first_boot
            // again, and it must log no Error.
            var second = player.Run("wait 4", "screen", "quit");
            Assert.DoesNotContain("BootStrapper", second);
            Assert.DoesNotContain("first_boot", second);
            Assert.DoesNotContain("Error", second);
        }
    }
}
