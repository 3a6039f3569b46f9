// J63: every debug-console command that the game registers runs when typed; an unknown one is
// refused.
using System.Linq;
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

        [Fact]
        public void EveryCommandOfTheGameRunsWhenTyped()
        {
            var commands = new[]
            {
                "SetObstacleConfig 0", "EquipSkin Default", "SetLevel 2", "AddRandomQuestCmd", "ForceQuestCompletition 0", "AddRandomQuestCmd",
                "CompleteQuest 1", "ClearQuests", "AddHCAnimation", "SetLowPower false", "AdInit appodeal", "AdShow", "AdShowFrom appodeal",
                "AdShowSkipable", "AdShowNonSkipable", "AdShowRewardedFrom appodeal", "AdGetProviders", "AdGetStatus", "AdGetActivePlacements",
                "RemoteSend score 1",
            };
            var output = new PlayerProcess().Run(new[] { "wait 3" }.Concat(commands).Concat(new[] { "wait 2", "quit" }).ToArray());

            Assert.DoesNotContain("Error", output);
            Assert.Contains("Provider: appodeal rewarded status: ready", output);
        }
    }
}
