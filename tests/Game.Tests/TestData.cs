using System;
using System.IO;
using System.Runtime.CompilerServices;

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
        }
    }
}
