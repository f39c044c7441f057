using System;
using System.IO;
using System.Runtime.CompilerServices;
using Xunit;

// The engine stand-in is one static world: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// Points the game's data folder (Application.persistentDataPath) at a fresh temporary folder
    /// before any save manager reads it.
    /// </summary>
    public static class TestData
    {
        public static readonly string Folder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

        [ModuleInitializer]
        public static void Init()
        {
            Directory.CreateDirectory(Folder);
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Folder);
            Environment.SetEnvironmentVariable("STEAM_SHARED_DIR", Path.Combine(Folder, "steam"));
        }
    }
}
