// Runs the game's start (player.dll) as a child process with its own data folder and seed,
// and its own game-server port, types commands into it and keeps what it prints and the
// PlayerPrefs it saved.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace Game.Tests
{
    public sealed class PlayerProcess
    {
        public string DataFolder { get; } = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

        public string Output { get; private set; }

        public string Prefs => File.Exists(Path.Combine(DataFolder, "PlayerPrefs.json")) ? File.ReadAllText(Path.Combine(DataFolder, "PlayerPrefs.json")) : "";

        /// <summary>
        /// A player whose saved data holds these entries (see Saved).
        /// </summary>
        public static PlayerProcess WithSaved(params string[] saved)
        {
            var player = new PlayerProcess();
            Directory.CreateDirectory(player.DataFolder);
            File.WriteAllText(Path.Combine(player.DataFolder, "PlayerPrefs.json"), "{" + string.Join(",", saved) + "}");
            return player;
        }

        /// <summary>
        /// One saved entry: an int, or a string for any other value.
        /// </summary>
        public static string Saved(string key, object value)
        {
            return "\"" + key + "\": {\"t\": \"" + (value is int ? "int" : "string") + "\", \"v\": " + JsonSerializer.Serialize(value) + "}";
        }

        /// <summary>
        /// A player who has done the dash tutorial (a first run cannot be paused before its first dash) and
        /// has no quests, none due before tomorrow; with these saved entries too.
        /// </summary>
        public static PlayerProcess Returning(params string[] saved)
        {
            return WithSaved(saved.Append(Saved("tbs.tutorial.finished.TAP_RIGHT_TO_DASH", 1)).Append(Saved("tbs.delfinek.questsActive", "{\"quests\":[]}"))
                .Append(Saved("tbs.delfinek.questsLastRandomTime", DateTime.Now.AddDays(1).Ticks.ToString())).ToArray());
        }

        public string Run(params string[] commands)
        {
            return RunWith("", commands);
        }

        /// <summary>
        /// Runs the player with these settings too ("NAME=value;...").
        /// </summary>
        public string RunWith(string settings, params string[] commands)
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
            foreach (var pair in settings.Split(';', StringSplitOptions.RemoveEmptyEntries).Select(s => s.Split('=', 2)))
                start.Environment[pair[0]] = pair[1];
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
