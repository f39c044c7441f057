using System;
using System.IO;
using System.Runtime.CompilerServices;
using Xunit;

// The engine stand-in is one static world: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// Gives the test process its own data folder (Application.persistentDataPath), Steam folder and
    /// network port before anything reads them.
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
            // A port of its own, so that test runs side by side don't meet each other.
            var probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            probe.Start();
            Environment.SetEnvironmentVariable("MIRROR_PORT", ((System.Net.IPEndPoint)probe.LocalEndpoint).Port.ToString());
            probe.Stop();
        }
    }
}
