// J63: typed debug-console commands do what they name. The other commands are typed in the job tests
// of what they change (SetObstacleConfig, EquipSkin, CompleteQuest, AddHCAnimation, the Ad commands).
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
    public class ConsoleJobTests
    {
        [Fact]
        public void TypedCommandsDoWhatTheyName()
        {
            var player = PlayerProcess.Returning();
            var output = player.Run("wait 3", "SetLowPower true", "SetLevel 4", "click LevelRewardsButton", "wait 0.5", "screen", "click LevelRewardsCloseButton",
                "AddRandomQuestCmd", "ClearQuests", "click QuestsButton", "wait 0.5", "screen", "click QuestsCloseButton",
                "AddRandomQuestCmd", "AddRandomQuestCmd", "click QuestsButton", "wait 0.5", "screen", "click QuestsCloseButton",
                "click PlayButton", "wait 0.5", "click StartRunButton", "wait 2", "ForceQuestCompletition 1", "click PauseButton", "wait 0.5",
                "click QuitButton", "wait 1", "screen", "quit");

            var screens = output.Split("UI\n  Panels").Skip(1).ToArray();
            Assert.Matches("\"tbs.dolphydash.lowquality\": \\{\\s*\"t\": \"int\",\\s*\"v\": 1", player.Prefs);
            Assert.Contains("CurrentLevel \"4\"", screens[0]);
            Assert.Contains("NoQuests \"No quests\"", screens[1]);
            var quests = Regex.Matches(screens[2], "Description \"(.*)\"").Select(m => m.Groups[1].Value).ToArray();
            Assert.Equal(2, quests.Length);
            Assert.Matches("CompletedQuest\\(Clone\\)\n\\s+Description \"" + quests[1] + "\"", screens[3]);
            Assert.Single(Regex.Matches(screens[3], "CompletedQuest\\(Clone\\)"));
        }
    }
}
