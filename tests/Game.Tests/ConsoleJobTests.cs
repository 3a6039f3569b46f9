// J63 (in part): a debug-console command that a loaded class registers runs when typed; an
// unknown one is refused.
using Xunit;

namespace Game.Tests
{
    public class ConsoleJobTests
    {
        [Fact]
        public void TypedCommandRunsAndAnUnknownOneIsRefused()
        {
            var player = new PlayerProcess();
            var output = player.Run("wait 3", "SetLowPower true", "NoSuchCommand 1", "wait 1.5", "quit");

            Assert.Matches("\"tbs.dolphydash.lowquality\": \\{\\s*\"t\": \"int\",\\s*\"v\": 1", player.Prefs);
            Assert.Contains("NoSuchCommand", output);
        }
    }
}
