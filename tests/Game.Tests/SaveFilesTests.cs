using System.Collections.Generic;
using System.IO;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The three save files round-trip through the game's own save managers.
    /// </summary>
    public class SaveFilesTests
    {
        [Fact]
        public void PlayerStatsSavRoundTrip()
        {
            var stats = new PlayerStats { playerName = "Ana", claps = 120, basicPack = 2 };
            stats.playerCards = new Dictionary<string, int> { { "001", 3 } };
            // "001" appears twice in the deck, so the loaded list must keep duplicates and their
            // order, not just the set of keys.
            stats.playerDecks = new Dictionary<string, List<string>> { { "Deck A", new List<string> { "001", "001" } } };
            StatsSaveLoadManager.SaveStats(stats);

            // The file must land in TestData.Folder, which TestData.Init set up before any test
            // ran.
            Assert.True(File.Exists(Path.Combine(TestData.Folder, "PlayerStats.sav")));
            var loaded = StatsSaveLoadManager.LoadStats();
            Assert.Equal("Ana", loaded.playerName);
            Assert.Equal(120, loaded.claps);
            Assert.Equal(3, loaded.playerCards["001"]);
            Assert.Equal(new List<string> { "001", "001" }, loaded.playerDecks["Deck A"]);
        }

        [Fact]
        public void InfoLogRoundTrip()
        {
            var decks = new PlayerDecks { player2IsAI = true, tutorial = true, player1Name = "Ana" };
            decks.player1CardKeys.Add("105");
            DeckSaveLoadManager.SaveDecks(decks);

            Assert.True(File.Exists(Path.Combine(TestData.Folder, "Info.log")));
            var loaded = DeckSaveLoadManager.LoadDecks();
            // campaign was never set, so it must load as false while the two flags beside it load
            // as true.
            Assert.True(loaded.player2IsAI && loaded.tutorial && !loaded.campaign);
            Assert.Equal("Ana", loaded.player1Name);
            Assert.Equal(new List<string> { "105" }, loaded.player1CardKeys);
        }

        [Fact]
        public void CampaignSavRoundTrip()
        {
            var campaign = new PlayerCampaign { playerLife = 2, currentOpponent = "R_Level01", campaignFinished = true };
            CampaignSaveLoadManager.SaveCampaign(campaign);

            Assert.True(File.Exists(Path.Combine(TestData.Folder, "campaign.sav")));
            var loaded = CampaignSaveLoadManager.LoadCampaign();
            Assert.Equal(2, loaded.playerLife);
            Assert.Equal("R_Level01", loaded.currentOpponent);
            Assert.True(loaded.campaignFinished);
            // campaignDecks was never assigned here, yet the loaded campaign must still carry a
            // non-null collection.
            Assert.NotNull(loaded.campaignDecks);
        }
    }
}
