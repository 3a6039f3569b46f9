// J63: typed debug-console commands do what they name. The other commands are typed in the job tests
// of what they change: SetLevel (J32), ClearQuests and AddRandomQuestCmd (J25, J28), CompleteQuest (J31_J39),
// AddHCAnimation (J34), EquipSkin (J40), SetLowPower (cloud sync), SetObstacleConfig (the run tests) and
// the Ad commands (AdControllerCommandsShowAndReportTheAds).
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
    public class ConsoleJobTests
    {
        [Fact]
        public void AddRandomQuestStopsAtThreeQuestsAndForceQuestCompletitionCompletesTheQuestAtItsIndex()
        {
            var output = PlayerProcess.Returning().Run("wait 3", "AddRandomQuestCmd", "AddRandomQuestCmd", "AddRandomQuestCmd", "AddRandomQuestCmd",
                "click QuestsButton", "wait 0.5", "screen", "click QuestsCloseButton",
                "click PlayButton", "wait 0.5", "click StartRunButton", "wait 2", "ForceQuestCompletition 1", "click PauseButton", "wait 0.5",
                "click QuitButton", "wait 1", "screen", "quit");

            var screens = output.Split("UI\n  Panels").Skip(1).ToArray();
            var quests = Regex.Matches(screens[0], "Description \"(.*)\"").Select(m => m.Groups[1].Value).ToArray();
            Assert.Equal(3, quests.Length);
            Assert.Matches("CompletedQuest\\(Clone\\)\n\\s+Description \"" + quests[1] + "\"", screens[1]);
            Assert.Single(Regex.Matches(screens[1], "CompletedQuest\\(Clone\\)"));
        }
    }
}
