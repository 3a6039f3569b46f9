// Rules of the player's user: a score above the best one becomes the new best score and counts as
// a highscore until it has been celebrated; the game server refuses a too-short name and a name
// another player already has.
using System;
using System.Diagnostics;
using System.Net.Http;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;
using Zalvevex.Common;
using Zalvevex.Common.Http;
using Zalvevex.Common.HttpClient;

namespace Game.Tests
{
    public class ServicesRuleTests : IDisposable
    {
        private const int Port = 47391;
        private const string Address = "http://127.0.0.1:47391/";

        private readonly GameServer.Server _server;
        private readonly UserManager _users;

        public ServicesRuleTests()
        {
            Engine.Reset();
            PlayerPrefs.DeleteAll();
            _server = GameServer.Server.Start(Port);
            Environment.SetEnvironmentVariable("GAME_HTTP_HOSTS", "127.0.0.1=" + Address);

            new GameObject("RequestRunner").AddComponent<RequestRunner>();
            _users = new GameObject("UserManager").AddComponent<UserManager>();
            RunUntil(() => _users.IsLoggedIn);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("GAME_HTTP_HOSTS", null);
            _server.Stop();
        }

        // Runs frames until the condition holds; the HTTP replies arrive in real time.
        private static void RunUntil(Func<bool> condition)
        {
            var clock = Stopwatch.StartNew();
            while (!condition() && clock.Elapsed < TimeSpan.FromSeconds(10))
            {
                Engine.Step();
                System.Threading.Thread.Sleep(2);
            }
            Assert.True(condition());
        }

        private OperationResultResponse SetUsername(string name)
        {
            OperationResultResponse reply = null;
            _users.SetUsername(name, (error, result) => reply = result);
            RunUntil(() => reply != null);
            return reply;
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
        public void ServerRefusesATooShortName()
        {
            Assert.False(SetUsername("ab").OperationResult);
            Assert.Null(_users.Username);
        }

        [Fact]
        public async Task ServerRefusesANameAnotherPlayerHas()
        {
            using (var client = new HttpClient())
                await client.GetStringAsync(Address + "setname?device=other&name=Flipper");

            Assert.False(SetUsername("flipper").OperationResult);
            Assert.True(SetUsername("Flipper2").OperationResult);
            Assert.Equal("Flipper2", _users.Username);
        }
    }
}
