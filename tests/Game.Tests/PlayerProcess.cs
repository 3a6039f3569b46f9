// Runs the game's start (player.dll) as a child process with its own data folder and seed,
// and its own game-server port, types commands into it and keeps what it prints and the
// PlayerPrefs it saved.
using System;
using System.Diagnostics;
using System.IO;

namespace Game.Tests
{
    public sealed class PlayerProcess
    {
        public string DataFolder { get; } = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

        public string Output { get; private set; }

        public string Prefs => File.Exists(Path.Combine(DataFolder, "PlayerPrefs.json")) ? File.ReadAllText(Path.Combine(DataFolder, "PlayerPrefs.json")) : "";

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
