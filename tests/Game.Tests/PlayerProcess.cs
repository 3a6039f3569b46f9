// Runs the game's start (player.dll) as a child process with its own data folder and seed,
// and its own game-server port, types commands into it and keeps what it prints and the
// PlayerPrefs it saved.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace Game.Tests
{
    public sealed class PlayerProcess
    {
        public string DataFolder { get; } = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

        public string Output { get; private set; }

        public string Prefs => File.Exists(Path.Combine(DataFolder, "PlayerPrefs.json")) ? File.ReadAllText(Path.Combine(DataFolder, "PlayerPrefs.json")) : "";

        /// <summary>
        /// A player who has done the dash tutorial (a first run cannot be paused before its first dash) and
        /// has no quests, none due before tomorrow; with these saved
        /// entries too ("key": {"t": type, "v": value}).
        /// </summary>
        public static PlayerProcess Returning(params string[] saved)
        {
            var player = new PlayerProcess();
            Directory.CreateDirectory(player.DataFolder);
            saved = saved.Append("\"tbs.tutorial.finished.TAP_RIGHT_TO_DASH\": {\"t\": \"int\", \"v\": 1}")
                .Append("\"tbs.delfinek.questsActive\": {\"t\": \"string\", \"v\": \"{\\\"quests\\\":[]}\"}")
                .Append("\"tbs.delfinek.questsLastRandomTime\": {\"t\": \"string\", \"v\": \"" + DateTime.Now.AddDays(1).Ticks + "\"}").ToArray();
            File.WriteAllText(Path.Combine(player.DataFolder, "PlayerPrefs.json"), "{" + string.Join(",", saved) + "}");
            return player;
        }

        public string Run(params string[] commands)
        {
            var start = new ProcessStartInfo("dotnet", "exec \"" + Path.Combine(AppContext.BaseDirectory, "player.dll") + "\"")
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false,
            };
            start.Environment["GAME_DATA"] = DataFolder;
            start.Environment["GAME_SEED"] = "1";
            // A free port for the player's stand-in game server, so that runs never share one.
            var probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            probe.Start();
            start.Environment["GAME_SERVER"] = "http://127.0.0.1:" + ((System.Net.IPEndPoint)probe.LocalEndpoint).Port + "/";
            probe.Stop();
            using (var process = Process.Start(start))
            {
                var errors = process.StandardError.ReadToEndAsync();
                process.StandardInput.Write(string.Join("\n", commands) + "\n");
                process.StandardInput.Close();
                Output = process.StandardOutput.ReadToEnd();
                if (!process.WaitForExit(120000))
                    process.Kill();
                Output += errors.Result;
            }
            return Output;
        }
    }
}
