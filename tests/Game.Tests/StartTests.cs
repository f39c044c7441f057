using System.IO;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class StartTests
    {
        [Fact]
        public void BootReachesTheMenuWithItsSaveFiles()
        {
            TestHost.Boot();

            Assert.True(TestHost.RunUntil(() => SceneManager.GetActiveScene().buildIndex == 1, 15f));
            // Gives the menu scene another second of frames before its save files are checked.
            TestHost.RunUntil(() => false, 1f);
            Assert.True(File.Exists(Path.Combine(TestData.Folder, "PlayerStats.sav")));
            Assert.True(File.Exists(Path.Combine(TestData.Folder, "Info.log")));
        }
    }
}
