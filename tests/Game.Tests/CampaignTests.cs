using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The campaign (scene 5, its matches in scene 3): jobs 31–35 through the Campaign scene as the host builds it,
    /// then the rules they rest on: unlocking of nodes, lives and tokens, boss rewards, the save kept across scene loads.
    /// </summary>
    public class CampaignTests
    {
        // The Renaissance starter deck (40 cards) and a second 40-card deck.
        static readonly Dictionary<string, int> DeckA = new Dictionary<string, int>
        {
            { "003", 2 }, { "004", 2 }, { "010", 1 }, { "011", 2 }, { "012", 1 }, { "013", 2 }, { "022", 3 }, { "023", 3 }, { "024", 1 }, { "025", 2 },
            { "026", 2 }, { "028", 2 }, { "030", 1 }, { "032", 1 }, { "037", 2 }, { "040", 1 }, { "046", 1 }, { "031", 2 }, { "608", 4 }, { "609", 3 }, { "607", 2 },
        };
        /// <summary>
        /// Keys "101" to "110" with four copies each: 10 × 4 = 40 cards.
        /// </summary>
        static readonly Dictionary<string, int> DeckB = Enumerable.Range(101, 10).ToDictionary(i => i.ToString(), i => 4);
        /// <summary>
        /// Expands counts into repeated keys in dictionary order, e.g. { "003", 2 } gives "003",
        /// "003". Job33 compares player1CardKeys against this list in order, so the order matters.
        /// </summary>
        static List<string> Keys(Dictionary<string, int> deck) => deck.SelectMany(kv => Enumerable.Repeat(kv.Key, kv.Value)).ToList();

        static int Scene => SceneManager.GetActiveScene().buildIndex;
        static PlayerCampaign Saved => CampaignSaveLoadManager.LoadCampaign();
        static C_LevelsManager Map => UnityEngine.Object.FindFirstObjectByType<C_LevelsManager>();
        static C_LevelSetup Node(GameObject level) => level.GetComponent<C_LevelSetup>();
        /// <summary>
        /// The condition never holds, so this always advances the host for the full time and
        /// ignores the result.
        /// </summary>
        static void Run(float seconds) => TestHost.RunUntil(() => false, seconds);

        /// <summary>A player owning decks A and B (and sheet-music item 200), no campaign yet; booted to scene 0.</summary>
        static void FreshPlayer()
        {
            TestHost.Boot();
            var stats = new PlayerStats { playerName = "Ana" };
            foreach (var (name, deck) in new[] { ("Deck A", DeckA), ("Deck B", DeckB) })
            {
                foreach (var kv in deck) stats.AddCard(kv.Key, kv.Value);
                stats.playerDeckCards[name] = new Dictionary<string, int>(deck);
                stats.playerDecks[name] = Keys(deck);
            }
            stats.AddItem(200, 1);
            StatsSaveLoadManager.SaveStats(stats);
            DeckSaveLoadManager.SaveDecks(new PlayerDecks());
            // Without a campaign save, the next Campaign visit builds a new map, which Job31
            // counts. File.Delete does not throw when the file is missing.
            File.Delete(Path.Combine(TestData.Folder, "campaign.sav"));
        }

        /// <summary>Loads the Campaign scene and lets its delayed steps run (node states 0.7 s, unlocking 1 s, slider 1.05 s).</summary>
        static C_LevelsManager EnterCampaign()
        {
            SceneManager.LoadScene(5);
            Assert.True(TestHost.RunUntil(() => Scene == 5, 5f));
            // 1.3 s outlasts the longest delayed step (1.05 s), so states, unlocks and slider are
            // all settled before any assertion.
            Run(1.3f);
            return Map;
        }

        /// <summary>Enters the Campaign scene again from a fresh start after `edit` changed the save: the state a match leaves behind.</summary>
        static C_LevelsManager Reenter(Action<PlayerCampaign> edit)
        {
            // Editing the save only takes effect on entry. So the order is boot, edit, save, then
            // load the scene, which reads the save again.
            TestHost.Boot();
            var campaign = Saved;
            edit(campaign);
            CampaignSaveLoadManager.SaveCampaign(campaign);
            return EnterCampaign();
        }

        /// <summary>Starts the match of the node clicked last, lets the AI match reach a playing phase, ends it with `end`, and goes back to the campaign.</summary>
        static void PlayMatch(Action<GameManager> end)
        {
            TestHost.Command("call C_LoadScene.StartCampaignMatch");
            GameManager gm = null;
            // gm is assigned inside the condition so that `end` receives the instance that was
            // found. The 60 s limit leaves time for the AI match to reach one of these states.
            Assert.True(TestHost.RunUntil(() => Scene == 3 && (gm = UnityEngine.Object.FindFirstObjectByType<GameManager>()) != null &&
                (int)gm.currentState is 3 or 4 or 7 or 8, 60f));
            end(gm);
            // Waiting for both the button and GameOver keeps the click from landing before the
            // match has ended.
            Assert.True(TestHost.RunUntil(() => GameObject.Find("CampaignButton") != null && gm.currentState == GameManager.GameState.GameOver, 30f));
            TestHost.Command("click CampaignButton");
            Assert.True(TestHost.RunUntil(() => Scene == 5, 10f));
            Run(1.3f);
        }

        // ---- the jobs ----

        [Fact]
        public void Job31_MapBuiltOnTheFirstVisitFromTheMenu()
        {
            FreshPlayer();
            // FreshPlayer boots to scene 0, and the menu (scene 1) is expected to follow within 20
            // s without a command.
            Assert.True(TestHost.RunUntil(() => Scene == 1, 20f));
            Run(1f);
            TestHost.Command("click PlayCampaignButton");
            Assert.True(TestHost.RunUntil(() => Scene == 5, 10f));
            Run(1.3f);

            var map = Map;
            var saved = Saved;
            // Expected sizes of a newly built map; a change to map layout or assignment rules must
            // update these counts.
            Assert.Equal(120, saved.opponentAssignments.Count);
            Assert.Equal(12, saved.itemAssignments.Count);
            Assert.Equal(31, saved.bossAssignments.Count);
            Assert.Equal("Maestro", saved.bossAssignments["Maestro"].Split(';')[0]);
            Assert.Equal(20, saved.renaissanceLevelStates.Count);
            Assert.Equal(5, saved.modernismBossStates.Count);
            var firstRow = map.level_NPC_Renaissance.Take(5).ToList();
            // Two or three of the first five Renaissance nodes are hidden, and every visible one
            // must be clickable at once.
            Assert.InRange(firstRow.Count(l => !l.activeSelf), 2, 3);
            Assert.All(firstRow.Where(l => l.activeSelf), l => Assert.True(Node(l).interactable));
            Assert.All(map.level_NPC_Renaissance.Skip(5).Concat(map.level_NPC_Baroque), l => Assert.False(Node(l).interactable));
            Assert.True(DeckSaveLoadManager.LoadDecks().campaign);
        }

        [Fact]
        public void Job32_ItemNodesPickedUpAndSaved()
        {
            FreshPlayer();
            var map = EnterCampaign();
            foreach (var item in map.level_Items_Renaissance)
            {
                // Forced, since no path to the item has been cleared on a fresh map.
                Node(item).SetInteractable(true);   // reached: the path leading to it unlocks it
                TestHost.Command("click " + item.name);
            }

            var saved = Saved;
            Assert.Equal(new[] { "ChangeDeck", "Life" }, map.level_Items_Renaissance.Select(l => Node(l).itemCampaignName).OrderBy(n => n));
            // After one Life item and one ChangeDeck token, the test expects 4 lives and 2 tokens,
            // i.e. starting values of 3 and 1.
            Assert.Equal(4, saved.playerLife);
            Assert.Equal(2, saved.playerChangeDeck);
            Assert.All(map.level_Items_Renaissance, l => { Assert.True(saved.levelStates[l.name]); Assert.False(Node(l).interactable); });
        }

        [Fact]
        public void Job33_CampaignDeckChosenThenChangedForATokenAndBack()
        {
            FreshPlayer();
            EnterCampaign();
            Assert.Equal("Deck A", Saved.selectedCampaignDeck);
            Assert.Equal(Keys(DeckA), DeckSaveLoadManager.LoadDecks().player1CardKeys);

            TestHost.Command("set deckDropdown Deck B");
            var saved = Saved;
            Assert.Equal("Deck B", saved.selectedCampaignDeck);
            // Switching decks spent the only token: 1 → 0, and the dropdown then locks.
            Assert.Equal(0, saved.playerChangeDeck);
            Assert.Equal(Keys(DeckB), DeckSaveLoadManager.LoadDecks().player1CardKeys);
            Assert.False(UnityEngine.Object.FindFirstObjectByType<C_DeckManager>().deckDropdown.interactable);

            // Returning to a deck the campaign already holds still goes through the dropdown, so a
            // token is given first.
            Reenter(c => c.playerChangeDeck = 1);              // a token picked up meanwhile
            TestHost.Command("set deckDropdown Deck A");       // back to a deck the campaign already holds
            Assert.Equal("Deck A", Saved.selectedCampaignDeck);
            Assert.Equal(Keys(DeckA), DeckSaveLoadManager.LoadDecks().player1CardKeys);
        }

        [Fact]
        public void Job34_OpponentNodeMatchWonInSceneThreeClearsTheNode()
        {
            FreshPlayer();
            var map = EnterCampaign();
            // k is the index of the first visible node in the first row; the node after it is
            // named from k + 1, e.g. k = 0 gives "R_Level B1".
            int k = map.level_NPC_Renaissance.FindIndex(l => l.activeSelf);  // one of A1..A5
            var node = Node(map.level_NPC_Renaissance[k]);
            var next = Node(map.level_NPC_Renaissance.First(l => l.name == "R_Level B" + (k + 1)));
            var assignments = new Dictionary<string, string>(Saved.opponentAssignments);
            Assert.False(next.interactable);

            TestHost.Command("click " + node.name);
            Assert.True(node.dialog.activeSelf);
            var decks = DeckSaveLoadManager.LoadDecks();
            Assert.Equal(node.opponentName, decks.player2Name);
            Assert.Equal(node.opponentDeck, decks.player2CardKeys);
            Assert.Equal(node.name, Saved.currentOpponent);

            PlayMatch(gm =>
            {
                Assert.Equal("Table2", gm.mainTable.material.name);   // the Renaissance table
                var dealt = UnityEngine.Object.FindFirstObjectByType<CardAssignmentManager>();
                Assert.Equal(node.opponentDeck.OrderBy(c => c), dealt.player2CardKeys.OrderBy(c => c));   // that opponent's deck
                Assert.Equal(Keys(DeckA).OrderBy(c => c), dealt.player1CardKeys.OrderBy(c => c));
                // Giving player 1 the maximum concert points ends the match as a win.
                gm.UpdateConcertPoints(gm.MaxConcertPoints, 1);
            });

            map = Map;
            var saved = Saved;
            Assert.Equal(1, saved.matchWin);
            // A win leaves the lives at their starting 3.
            Assert.Equal(3, saved.playerLife);
            Assert.True(saved.levelStates[node.name]);
            // The match must not reshuffle opponents: the assignments before and after are equal.
            Assert.Equal(assignments, saved.opponentAssignments);
            Assert.True(Node(map.level_NPC_Renaissance[k]).isLevelClear);
            Assert.False(Node(map.level_NPC_Renaissance[k]).interactable);
            Assert.True(Node(map.level_NPC_Renaissance.First(l => l.name == next.name)).interactable);
        }

        [Fact]
        public void Job35_EquipProfileScrollResetAndBackToTheMenu()
        {
            FreshPlayer();
            var map = EnterCampaign();
            string boss = map.level_Bosses_Renaissance.First(l => l.activeSelf).name;
            Reenter(c => c.levelStates[boss] = true);   // a Renaissance boss cleared: the map scrolls to level 5
            TestHost.Command("set itemSheetMusic I_N200");
            Assert.Equal(200, StatsSaveLoadManager.LoadStats().equippedItems["2"]);
            Assert.Equal("Ana", GameObject.Find("PlayerName").GetComponent<TMPro.TMP_Text>().text);
            TestHost.Command("call C_PlayerNamesManager.OpenCloseItemsMenu");
            Assert.True(UnityEngine.Object.FindFirstObjectByType<C_PlayerNamesManager>().itemSelectMenu.activeSelf);

            var scroll = UnityEngine.Object.FindFirstObjectByType<C_CameraSliderPosition>();
            Assert.True(scroll.cameraSlider.gameObject.activeSelf);
            TestHost.Command("set C_CameraSliderPosition.cameraSlider 0");
            // Slider value 0 maps to z = -4.79 (checked to 3 decimals), the end of the map reached
            // at level 5.
            Assert.Equal(-4.79f, scroll.CameraObject.transform.position.z, 3);   // no further than level 5's end of the map

            TestHost.Command("click ResetCampaignButton", 3f);
            Assert.True(TestHost.RunUntil(() => Scene == 5, 5f));
            Run(1.3f);
            Assert.Equal(0, Saved.gameLevel);
            Assert.Equal(3, Saved.playerLife);
            TestHost.Command("click ExitButton", 2.5f);
            Assert.True(TestHost.RunUntil(() => Scene == 1, 5f));
        }

        // ---- the rules ----

        [Fact]
        public void NodesUnlockFromClearedPredecessorsAndBossesOpenTheNextEra()
        {
            FreshPlayer();
            var map = EnterCampaign();
            var rBoss = map.level_Bosses_Renaissance.First(l => l.activeSelf);
            var mBoss = map.level_Bosses_Modernism.First(l => l.activeSelf);
            var row = map.level_NPC_Renaissance.Take(5).Where(l => l.activeSelf).ToList();
            Assert.False(Node(map.level_FinalBoss[0]).interactable);

            map = Reenter(c => { c.levelStates[row[0].name] = true; c.levelStates[rBoss.name] = true; });
            Assert.False(Node(map.level_NPC_Renaissance.First(l => l.name == row[0].name)).interactable);   // cleared: played
            Assert.True(Node(map.level_NPC_Renaissance.First(l => l.name == row[1].name)).interactable);
            Assert.All(map.level_NPC_Baroque.Take(5).Where(l => l.activeSelf), l => Assert.True(Node(l).interactable));
            Assert.All(map.level_NPC_Baroque.Skip(5), l => Assert.False(Node(l).interactable));
            Assert.False(Node(map.level_FinalBoss[0]).interactable);
            Assert.True(map.renaissanceClear.activeSelf);
            // gameLevel follows the last cleared node, here the Renaissance boss row.
            Assert.Equal(5, Saved.gameLevel);   // the last cleared node: Renaissance boss row

            map = Reenter(c => c.levelStates[mBoss.name] = true);
            Assert.True(Node(map.level_FinalBoss[0]).interactable);
        }

        [Fact]
        public void LivesAndTokens_DefeatLosesALifeAndTheLastLifeEndsTheCampaign()
        {
            FreshPlayer();
            var map = EnterCampaign();
            var node = map.level_NPC_Renaissance.First(l => l.activeSelf);
            // Two lives, so one defeat leaves one and the campaign goes on.
            map = Reenter(c => c.playerLife = 2);
            TestHost.Command("click " + node.name);
            PlayMatch(gm => gm.ResignButton(1));
            Assert.Equal(1, Saved.playerLife);
            Assert.Equal(1, Saved.matchLoose);
            Assert.False(Saved.levelStates[node.name]);
            Assert.False(UnityEngine.Object.FindFirstObjectByType<C_CampaignItems>().isGameOver);

            // A match left without a result (matchStarted still set) counts as a defeat: the last life goes, the campaign is over.
            Reenter(c => c.matchStarted = true);
            var items = UnityEngine.Object.FindFirstObjectByType<C_CampaignItems>();
            Assert.Equal(0, Saved.playerLife);
            Assert.Equal(2, Saved.matchLoose);
            Assert.True(items.gameOver.activeSelf && items.isGameOver);
            Run(4f);
            Assert.True(items.gameOverContent.activeSelf);

            TestHost.Command("click ExitButton", 2.5f);
            Assert.True(TestHost.RunUntil(() => Scene == 1, 5f));
            var after = Saved;   // deleted on leaving: the next campaign starts anew
            Assert.Empty(after.opponentAssignments);
            Assert.Equal(3, after.playerLife);
        }

        [Fact]
        public void BossRewardsOneOfThreeCardsAndTheLastBossFinishesTheCampaign()
        {
            FreshPlayer();
            var map = EnterCampaign();
            var boss = Node(map.level_Bosses_Renaissance.First(l => l.activeSelf));
            string bossName = boss.opponentName, bossNode = boss.name;

            // matchWin above previousMatchWin marks a win not yet rewarded, and currentOpponent
            // names the boss node that gives it.
            map = Reenter(c => { c.matchWin = 1; c.previousMatchWin = 0; c.currentOpponent = bossNode; });
            var rewards = UnityEngine.Object.FindFirstObjectByType<C_Rewards>();
            Assert.True(Node(map.level_Bosses_Renaissance.First(l => l.name == bossNode)).reward.activeSelf);
            string[] signature = { "Palestrina", "Josquin des Prez", "Thomas Tallis", "William Byrd", "Orlando di Lasso" };
            // The second card is the boss's 1-based place in this list as three digits, e.g.
            // "Palestrina" → "001", "Orlando di Lasso" → "005". A name outside the list would give
            // "000".
            Assert.Equal((Array.IndexOf(signature, bossName) + 1).ToString("D3"), rewards.cardKey2);
            // The first card key, read as a number, lies between 6 and 26.
            Assert.InRange(int.Parse(rewards.cardKey1), 6, 26);
            Assert.False(rewards.acceptButton.interactable);
            // TryGetValue leaves owned at 0 for a card not yet owned, so the +1 check also holds
            // for a first copy.
            StatsSaveLoadManager.LoadStats().playerCards.TryGetValue(rewards.cardKey2, out int owned);
            TestHost.Command("click RewardCard2");
            Assert.True(rewards.acceptButton.interactable);
            Assert.Equal(owned + 1, StatsSaveLoadManager.LoadStats().playerCards[rewards.cardKey2]);
            // Choosing one card disables the others: one reward out of three.
            Assert.False(rewards.card3.GetComponent<UnityEngine.UI.Button>().interactable);
            TestHost.Command("click AcceptRewardButton");
            Assert.False(rewards.card2.transform.parent.gameObject.activeSelf);

            int finished = StatsSaveLoadManager.LoadStats().campaignFinished;
            // A new win (2 over 1) against "Maestro", the boss key Job31 checks, is the last boss
            // and finishes the campaign.
            Reenter(c => { c.matchWin = 2; c.previousMatchWin = 1; c.currentOpponent = "Maestro"; });
            rewards = UnityEngine.Object.FindFirstObjectByType<C_Rewards>();
            Assert.Equal(new[] { "611", "613", "612" }, new[] { rewards.cardKey1, rewards.cardKey2, rewards.cardKey3 });
            Assert.Equal("UI Action Card Conductor", rewards.card1.GetComponent<C_CardDetail>().cardBackgroundImage.sprite.name);
            Assert.True(Saved.campaignFinished);
            Assert.Equal(finished + 1, StatsSaveLoadManager.LoadStats().campaignFinished);
            TestHost.Command("call C_CampaignItems.CampaignFinished");
            Assert.True(UnityEngine.Object.FindFirstObjectByType<C_CampaignItems>().campaignFinishedBox.activeSelf);
        }

        [Fact]
        public void SaveKeptAcrossSceneLoads_MapSliderAndNoSecondReward()
        {
            FreshPlayer();
            var map = EnterCampaign();
            var layout = map.level_NPC_Classic.Select(l => l.activeSelf).ToList();
            var names = map.level_NPC_Classic.Select(l => Node(l).opponentName).ToList();
            var boss = map.level_Bosses_Renaissance.First(l => l.activeSelf).name;
            // previousMatchWin is left as saved, so the boss reward shows now and must not show
            // after the reload below.
            map = Reenter(c => { c.matchWin = 1; c.currentOpponent = boss; });   // back from a won boss match
            Assert.True(Node(map.level_Bosses_Renaissance.First(l => l.name == boss)).reward.activeSelf);
            TestHost.Command("set C_CameraSliderPosition.cameraSlider -5");

            TestHost.Command("click ExitButton", 2.5f);   // leaving copies the counters and keeps the slider
            Assert.True(TestHost.RunUntil(() => Scene == 1, 5f));
            // Leaving copied matchWin into previousMatchWin, which is why the reward does not
            // return on entry.
            Assert.Equal(1, Saved.previousMatchWin);
            Assert.Equal(-5f, Saved.sliderPositionZ);

            map = EnterCampaign();
            // Node visibility and opponents come from the save, so a second entry rebuilds the
            // same map.
            Assert.Equal(layout, map.level_NPC_Classic.Select(l => l.activeSelf));
            Assert.Equal(names, map.level_NPC_Classic.Select(l => Node(l).opponentName));
            Assert.True(Node(map.level_Bosses_Renaissance.First(l => l.name == boss)).isLevelClear);
            Assert.False(Node(map.level_Bosses_Renaissance.First(l => l.name == boss)).reward.activeSelf);
            Assert.Equal(-5f, UnityEngine.Object.FindFirstObjectByType<C_CameraSliderPosition>().cameraSlider.value);
        }
    }
}
