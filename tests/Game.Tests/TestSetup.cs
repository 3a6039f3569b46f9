// Test-run settings: in-process tests share the engine's static state, so they run one at a
// time, and the saved data of this process goes to a folder of its own.
using System;
using System.IO;
using System.Runtime.CompilerServices;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    static class TestSetup
    {
        [ModuleInitializer]
        internal static void Init()
        {
            Environment.SetEnvironmentVariable("GAME_DATA", Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N")));
        }
    }
}
