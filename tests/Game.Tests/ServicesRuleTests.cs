// Rules of the player's user: a score above the best one becomes the new best score and counts as
// a highscore until it has been celebrated; a score not above it is none. And of the cross-promotion:
// an advert download that fails shows and keeps nothing.
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;
using Zalvevex.Common;
using Zalvevex.Common.HttpClient;
using Zalvevex.Scenes;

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

        [Fact]
        public void AFailedAdvertDownloadKeepsTheCrossPromoButtonHidden()
        {
            var button = new GameObject("CrossPromoButton");
            var closed = new TcpListener(IPAddress.Loopback, 0);
            closed.Start();
            closed.Stop();
            var config = ScriptableObject.CreateInstance<CrossPromoConfig>();
            config.ImageUrl = "http://127.0.0.1:" + ((IPEndPoint)closed.LocalEndpoint).Port + "/crosspromo.jpg";
            var promo = new GameObject("CrossPromo").AddComponent<CrossPromoConfigManager>();
            SceneBuilder.Set(promo, "CrossPromoButton", button);
            SceneBuilder.Set(promo, "CrossPromoConfig", config);
            Engine.Step();

            promo.DownloadImage(true);
            Engine.Run(1f);

            Assert.False(button.activeSelf);
            Assert.Null(promo.AdImageTexture);
        }
    }
}
