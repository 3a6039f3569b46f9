// Runs the game's start (player.dll) as a child process with its own data folder and seed,
// types commands into it and keeps what it prints and the PlayerPrefs it saved.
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
