// Rules of the player's user: a score above the best one becomes the new best score and counts as
// a highscore until it has been celebrated; a score not above it is none.
using UnityEngine;
using Xunit;
using Zalvevex.Common;
using Zalvevex.Common.HttpClient;

namespace Game.Tests
{
    public class ServicesRuleTests
    {
        private readonly UserManager _users;

        public ServicesRuleTests()
        {
            Engine.Reset();
            PlayerPrefs.DeleteAll();
            new GameObject("RequestRunner").AddComponent<RequestRunner>();
            _users = new GameObject("UserManager").AddComponent<UserManager>();
        }

        [Fact]
        public void ScoreAboveTheBestIsAHighscoreUntilCelebrated()
        {
            Assert.True(_users.IsHighscore(120));
            Assert.Equal(120, _users.Highscore);
            Assert.Equal(120, PersistentStorage.GetInt("tbs.user.highscore"));

            _users.IsNewHighscore = false;

            Assert.False(_users.IsHighscore(120));
        }

        [Fact]
        public void ScoreNotAboveTheBestIsNoHighscore()
        {
            _users.IsHighscore(120);
            _users.IsNewHighscore = false;

            Assert.False(_users.IsHighscore(90));
            Assert.Equal(120, _users.Highscore);
        }
    }
}
