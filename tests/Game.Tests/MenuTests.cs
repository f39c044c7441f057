using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Lean.Localization;
using Steamworks;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    /// <summary>Menu jobs 2–16 through the Menu scene as the host builds it, then the rules they rest on.</summary>
    public class MenuTests
    {
        // The Renaissance and Baroque starter decks (UI_ChoseDeck), 40 cards each.
        static readonly Dictionary<string, int> Renaissance = Cards("003:2 004:2 010:1 011:2 012:1 013:2 022:3 023:3 024:1 025:2 026:2 028:2 030:1 032:1 037:2 040:1 046:1 031:2 608:4 609:3 607:2");
        /// <summary>
        /// 40 cards in 21 keys, the same totals as Renaissance.
        /// </summary>
        static readonly Dictionary<string, int> Baroque = Cards("102:2 104:2 108:2 109:2 112:2 118:6 119:2 120:2 121:2 127:1 116:1 131:2 143:2 147:1 148:1 135:1 137:1 604:1 608:4 609:2 607:1");

        /// <summary>
        /// Keys shared by both decks keep Renaissance's count: 608:4, 609:3 and 607:2 also cover
        /// Baroque's 4, 2 and 1, so both decks can be built.
        /// </summary>
        static readonly Dictionary<string, int> Owned = Renaissance.Concat(Baroque.Where(kv => !Renaissance.ContainsKey(kv.Key))).ToDictionary(kv => kv.Key, kv => kv.Value);

        /// <summary>
        /// "003:2" becomes { "003": 2 }; a key given twice makes ToDictionary throw.
        /// </summary>
        static Dictionary<string, int> Cards(string list) => list.Split(' ').Select(p => p.Split(':')).ToDictionary(p => p[0], p => int.Parse(p[1]));
        /// <summary>
        /// Each key is repeated by its count, in dictionary order: { "003": 2 } gives "003", "003".
        /// </summary>
        static List<string> Keys(Dictionary<string, int> cards) => cards.SelectMany(kv => Enumerable.Repeat(kv.Key, kv.Value)).ToList();

        /// <summary>Fresh save files: none, or a profile owning these cards, with these decks (the first is the last selected).</summary>
        static void Seed(Dictionary<string, int> cards = null, Action<PlayerStats> more = null, params (string name, Dictionary<string, int> cards)[] decks)
        {
            // File.Delete does not throw for a missing file, so any of these may already be
            // absent.
            foreach (var file in new[] { "PlayerStats.sav", "Info.log", "campaign.sav", "PlayerPrefs.txt" }) File.Delete(Path.Combine(TestData.Folder, file));
            // No cards means the save stays missing, which is the first run.
            if (cards == null) return;
            var stats = new PlayerStats { playerName = "Tester", playerCards = new Dictionary<string, int>(cards) };
            foreach (var deck in decks)
            {
                // A deck is saved both as an ordered key list and as counts per key, and tests
                // compare either.
                stats.playerDecks[deck.name] = Keys(deck.cards);
                stats.playerDeckCards[deck.name] = new Dictionary<string, int>(deck.cards);
            }
            stats.lastSelectedDeckName = decks.Length > 0 ? decks[0].name : "";
            more?.Invoke(stats);
            StatsSaveLoadManager.SaveStats(stats);
        }

        static void Menu()
        {
            TestHost.Boot();
            // Scene 1 is the Menu.
            Assert.True(TestHost.RunUntil(() => SceneManager.GetActiveScene().buildIndex == 1, 15f));
            TestHost.RunUntil(() => false, 3f);
        }

        static void Run(params string[] commands) { foreach (var c in commands) TestHost.Command(c); }
        static PlayerStats Stats => StatsSaveLoadManager.LoadStats();
        static string Text(string name) => Program.Find(name).GetComponent<TMP_Text>().text;
        static T The<T>() where T : Object => Object.FindFirstObjectByType<T>();
        /// <summary>
        /// Single throws unless exactly one row has that name.
        /// </summary>
        static UI_Deck Row(string name) => Object.FindObjectsByType<UI_Deck>(FindObjectsSortMode.None).Single(d => d.GetDeckName() == name);
        static string Phrase(string key) => LeanLocalization.GetTranslationText(key);

        [Fact]
        public void Job02_FirstRunProfileTakesTheSteamNameThenTheTypedOneAndColours()
        {
            Seed();
            Menu();

            // On a first run the profile takes the Steam persona name.
            Assert.Equal(SteamFriends.GetPersonaName(), Stats.playerName);
            Assert.Equal(SteamFriends.GetPersonaName(), Text("PlayerName"));
            // An empty typed name does not replace "Ada".
            Run("type nameInputField Ada", "type nameInputField ", "click ConfirmNameButton");
            Assert.Equal("Ada", Stats.playerName);
            Assert.Equal("Ada", Text("PlayerName"));

            // The cheat raises the rank, and the two calls refresh the shown stats and unlock the
            // colour toggles.
            Run("click CheatCardsButton", "call UI_PlayerNamesManager.UpdateStats", "call UI_PlayerNamesManager.UpdateTogglesInteractivity");
            Assert.True(Stats.rank >= 150);
            Assert.Equal(Stats.rank.ToString(), Text("rank"));
            Run("click PrimaryColorsToggles2", "click SecondaryColorsToggles2", "click SecondaryColorsToggles9");
            // The later secondary toggle, 9, wins over 2.
            Assert.Equal(("#298723", "#2874B1"), (Stats.primaryColor, Stats.secondaryColor));
        }

        [Fact]
        public void Job03_StarterDeckGivesFortyCardsAndADeckOfThatName()
        {
            Seed();
            Menu();

            // A first run opens on the starter deck choice.
            Assert.True(The<UI_MenuController>().startingPanel3D.activeSelf);
            Run("click StarterDeckBaroque");
            TestHost.RunUntil(() => false, 4f);
            var stats = Stats;
            Assert.Equal(40, stats.playerCards.Values.Sum());
            Assert.Equal(Baroque, stats.playerDeckCards["Baroque Deck"]);
            // The starter deck also gives one item 101.
            Assert.Equal(1, stats.playerItems[101]);
            Assert.Equal("Baroque Deck", Row("Baroque Deck").deckNameText.text);
            Assert.Equal("Baroque Deck", The<UI_CardDeckCollectionAssignmentManager>().deckDropdown.options.Single().text);
            // Info.log already holds the new deck for the next match.
            Assert.Equal(40, DeckSaveLoadManager.LoadDecks().player1CardKeys.Count);
        }

        [Fact]
        public void Job04_CollectionShowsOwnedCardsByEraAndTypeAndDetailsOnHover()
        {
            Seed(Renaissance, null, ("Renaissance Deck", Renaissance));
            Menu();
            var dict = The<CardDictionary>();
            // other is the first owned card whose type differs from 022's, so hiding its type
            // leaves 022 shown.
            Card instrument = dict.GetCardByNameKey("022"), other = Renaissance.Keys.Select(dict.GetCardByNameKey).First(c => c.cardTypeN != instrument.cardTypeN);

            // Renaissance has 21 distinct keys, out of every card in the dictionary.
            Assert.Equal($"21 <b>/</b> {dict.cards.Count}", Text("cardsAmountText"));
            Assert.NotNull(GameObject.Find("CollectionCard022"));
            // An unowned card is not shown.
            Assert.Null(GameObject.Find("CollectionCard102"));
            // Indexed by cardTypeN, so the order must match the card types.
            string[] types = { "toggleComposer", "toggleSheetMusic", "toggleInstrument", "toggleAction" };
            Run($"set Collection/{types[other.cardTypeN]} false");
            Assert.Null(GameObject.Find("CollectionCard" + other.cardNameKey));
            Assert.NotNull(GameObject.Find("CollectionCard022"));

            Run("hover CollectionCard022");
            Assert.Equal(instrument.cardName, Text("CardDetailPanel/cardName"));
            // The detail shows the 3 copies of 022 owned.
            Assert.Equal("3", Text("CardDetailPanel/amountText"));
            Run("set Collection/toggleRenaissance false");
            Assert.Null(GameObject.Find("CollectionCard022"));
        }

        [Fact]
        public void Job05_DecksAreCreatedRenamedSelectedReorderedAndDeleted()
        {
            Seed(Owned, null, ("Main", Renaissance), ("Other", Baroque));
            var campaign = CampaignSaveLoadManager.LoadCampaign();
            // The campaign deck is named before a deck of that name exists, so the rename below
            // makes it the campaign deck.
            campaign.selectedCampaignDeck = "Concert";
            CampaignSaveLoadManager.SaveCampaign(campaign);
            Menu();
            var manager = The<UI_DeckManager>();

            // The first click opens the input; the name is then accepted once and refused the
            // second time.
            Run("call UI_MenuController.ActivateDeckPanel", "click NewDeckButton", "type newDeckNameInputField Spare", "click NewDeckButton",
                "type newDeckNameInputField Spare", "click NewDeckButton");
            Assert.Equal(Phrase("Deck_NameInUse"), Text("logText"));
            Assert.Equal(new[] { "Main", "Other", "Spare" }, Stats.playerDecks.Keys);
            Assert.Equal("Spare", manager.selectedDeck.GetDeckName());

            Row("Main").deckButton.onClick.Invoke();
            // The rename keeps the deck's cards and its place as the last selected deck.
            Run("type renameInputField Concert", "click RenameDeckButton");
            Assert.Equal(Keys(Renaissance), Stats.playerDecks["Concert"]);
            Assert.Equal("Concert", Stats.lastSelectedDeckName);
            Run("set deckDropdown Other", "set deckDropdown Concert");
            Assert.Equal("Concert", manager.selectedDeck.GetDeckName());

            // Dragging row 3 onto row 1 swaps them: Concert, Other, Spare becomes Spare, Other,
            // Concert.
            TestHost.Command("drag Deck(Clone)#3 Deck(Clone)#1", 1f);
            Assert.Equal(new[] { "Spare", "Other", "Concert" }, Stats.playerDecks.Keys);

            Run("click DeleteDeckButton");
            // Concert is the campaign deck and cannot be deleted.
            Assert.Equal(string.Format(Phrase("Deck_CannotDeleteInUse"), "Concert"), Text("logText"));
            Row("Spare").deckButton.onClick.Invoke();
            Run("click DeleteDeckButton");
            Assert.Equal(new[] { "Other", "Concert" }, Stats.playerDecks.Keys);
            Assert.DoesNotContain(Object.FindObjectsByType<UI_Deck>(FindObjectsSortMode.None), d => d.GetDeckName() == "Spare");
        }

        [Fact]
        public void Job06_CardsAreAddedRemovedAndReorderedInTheSelectedDeck()
        {
            Seed(Renaissance, null, ("Edit", new Dictionary<string, int>()));
            Menu();
            // Each click adds the first card shown in the collection.
            Run("call UI_MenuController.ActivateDeckPanel", "click CardUI(Clone)", "click CardUI(Clone)", "click CardUI(Clone)");
            var deck = Stats.playerDecks["Edit"];
            Assert.Equal(3, deck.Count);
            Assert.Equal(3, Stats.playerDeckCards["Edit"].Values.Sum());
            Assert.Equal(Phrase("Cards") + ": 3/40", Text("totalCardsText"));

            // Cards move by insertion rather than swap: the third card goes first and the others
            // shift down.
            TestHost.Command("drag deckScrollViewContent/CardUI(Clone)#3 deckScrollViewContent/CardUI(Clone)#1", 1f);
            Assert.Equal(new[] { deck[2], deck[0], deck[1] }, Stats.playerDecks["Edit"]);

            // Two quick clicks on the first row remove that card, deck[2], leaving deck[0] and
            // deck[1].
            TestHost.Command("click DeckEditor/deckScrollViewContent/CardUI(Clone)", 0f);
            Run("click DeckEditor/deckScrollViewContent/CardUI(Clone)");
            TestHost.RunUntil(() => false, 0.5f);
            Assert.Equal(new[] { deck[0], deck[1] }, Stats.playerDecks["Edit"]);
            Assert.Equal(Phrase("Cards") + ": 2/40", Text("totalCardsText"));
        }

        [Fact]
        public void Job07_TheDeckChosenToPlayGoesToInfoLogAndStaysChosen()
        {
            // Baroque with one violin fewer: 39 cards.
            var short39 = new Dictionary<string, int>(Baroque) { ["118"] = 5 };
            Seed(Owned, null, ("Early", Renaissance), ("Late", Baroque), ("Short", short39));
            Menu();
            var dropdown = The<UI_CardDeckCollectionAssignmentManager>().deckDropdown;
            // A deck short of 40 cards is not offered to play.
            Assert.Equal(new[] { "Early", "Late" }, dropdown.options.Select(o => o.text));
            // Info.log holds the first seeded deck, which is the last selected one.
            Assert.Equal(Keys(Renaissance), DeckSaveLoadManager.LoadDecks().player1CardKeys);

            Run("set deckDropdown Late");
            TestHost.RunUntil(() => false, 1f);
            Assert.Equal(Keys(Baroque), DeckSaveLoadManager.LoadDecks().player1CardKeys);

            // A second boot keeps the choice and Info.log.
            Menu();
            Assert.Equal("Late", The<UI_CardDeckCollectionAssignmentManager>().deckDropdown.options[The<UI_CardDeckCollectionAssignmentManager>().deckDropdown.value].text);
            Assert.Equal(Keys(Baroque), DeckSaveLoadManager.LoadDecks().player1CardKeys);

            // The deck completed to 40 in the editor can be chosen to play in the same run.
            Run("call UI_MenuController.ActivateDeckPanel", "click Deck(Clone)#3");
            var available = The<UI_CardDeckCollectionAssignmentManager>().collectionScrollViewContent.GetComponentsInChildren<UI_CardDetail>().ToList();
            // The #n in a path is one-based, hence the + 1.
            Run("click collectionScrollViewContent/CardUI(Clone)#" + (available.FindIndex(c => c.cardNameKey == "118") + 1));
            TestHost.RunUntil(() => false, 1f);
            Run("set deckDropdown Short");
            dropdown = The<UI_CardDeckCollectionAssignmentManager>().deckDropdown;
            Assert.Equal("Short", dropdown.options[dropdown.value].text);
            // The added violin goes to the end of the key list.
            Assert.Equal(Keys(short39).Append("118"), DeckSaveLoadManager.LoadDecks().player1CardKeys);
        }

        [Fact]
        public void Job08_OpeningAPackSpendsItAndAddsFiveShownCards()
        {
            Seed(Renaissance, s => s.basicPack = 2, ("Main", Renaissance));
            Menu();
            Run("call UI_MenuController.ActivatePacksPanel");
            TestHost.RunUntil(() => false, 2f);
            Assert.Equal(Phrase("BasicPacks") + ": 2", Text("packsAmount"));

            Run("call UI_CardPackAssignmentManager.HandleOpenPack");
            TestHost.RunUntil(() => false, 1f);
            var stats = Stats;
            // One pack spent, and five cards take the 40 to 45.
            Assert.Equal((1, 1, 45), (stats.basicPack, stats.cardPacksOpened, stats.playerCards.Values.Sum()));
            var dict = The<CardDictionary>();
            foreach (var card in Object.FindObjectsByType<UI_CardDetailCardPack>(FindObjectsSortMode.None))
                Assert.Contains(dict.cards.First(c => c.cardName == card.cardName.text).cardNameKey, stats.playerCards.Keys);
            Assert.True(SteamUserStats.GetAchievement("ACH_FIRST_PACK_OPENED", out bool achieved) && achieved);

            Run("call UI_CardPackAssignmentManager.HandleNextButton", "call UI_CardPackAssignmentManager.HandleOpenPack");
            TestHost.RunUntil(() => false, 1f);
            Run("call UI_CardPackAssignmentManager.HandleNextButton", "call UI_CardPackAssignmentManager.HandleOpenPack");
            TestHost.RunUntil(() => false, 1f);
            // The third open finds no packs and changes nothing: 0 packs, 2 opened, 50 cards.
            Assert.Equal((0, 2, 50), (Stats.basicPack, Stats.cardPacksOpened, Stats.playerCards.Values.Sum()));
        }

        [Fact]
        public void Job09_BuyingADeckSpendsClapsAndAddsAPlayableDeck()
        {
            Seed(Baroque, s => s.claps = 1100, ("Main", Baroque));
            Menu();
            Run("call UI_MenuController.ActivateStorePanel", "call UI_StoreManager.ToggleCategory 0", "click PurchaseButton",
                "call UI_StoreManager.ToggleCategory 1", "click PurchaseButton");
            TestHost.RunUntil(() => false, 1f);
            var stats = Stats;
            string bought = Phrase("I_N100");
            // 1100 − 100 for deck 100 − 1000 for the pack = 0.
            Assert.Equal((0, 1, 1), (stats.claps, stats.basicPack, stats.playerItems[100]));
            // The bought deck is named after the item's translated name.
            Assert.Equal(40, stats.playerDeckCards[bought].Values.Sum());
            Assert.Equal("0", Text("Claps"));
            Assert.Contains(bought, The<UI_CardDeckCollectionAssignmentManager>().deckDropdown.options.Select(o => o.text));

            Run("type renameInputField Bought", "click RenameDeckButton");
            Assert.Contains("Bought", Stats.playerDecks.Keys);
            Assert.Equal("Bought", The<UI_DeckManager>().selectedDeck.GetDeckName());
        }

        [Fact]
        public void Job10_AnEquippedItemIsSavedShownAndCarriedToTheMatch()
        {
            Seed(Renaissance, s => s.playerItems[200] = 1, ("Main", Renaissance));
            Menu();
            var items = The<UI_ItemsManager>();
            Run("set itemSheetMusic " + Phrase("I_N200"));
            // Sheet music items go into slot "2".
            Assert.Equal(200, Stats.equippedItems["2"]);
            Assert.True(items.theEarlofSalisbury.activeSelf);
            Assert.False(items.airOntheGString.activeSelf);

            Run("call UI_LoadTutorial.StartTutorial");
            // The match shows an object named after player 1's equipped item, and not the other
            // one.
            Assert.True(TestHost.RunUntil(() => GameObject.Find("P1TheEarlofSalisbury") != null, 15f));
            Assert.Null(GameObject.Find("P1AirOntheGString"));
        }

        [Fact]
        public void Job11_SettingsAreAppliedAndKeptInPlayerPrefs()
        {
            Seed(Renaissance, null, ("Main", Renaissance));
            Menu();
            Run("set musicSlider 0.3", "set metronomeToggle true", "set resolutionDropdown 1920 x 1200", "set screenModeDropdown 2",
                "call GraphicsSettings.SetGraphics 0", "set languageDropdown Spanish");
            // The 1920 × 1200 option is stored as index 4, and screen mode 2 as Windowed.
            Assert.Equal((0.3f, 1, 4, 2, 0, "Spanish"), (PlayerPrefs.GetFloat("MusicVolume"), PlayerPrefs.GetInt("MetronomeMute"), PlayerPrefs.GetInt("ResolutionIndex"),
                PlayerPrefs.GetInt("ScreenModeIndex"), PlayerPrefs.GetInt("GraphicsQuality"), PlayerPrefs.GetString("GameLanguage")));
            Assert.Equal((FullScreenMode.Windowed, 0), (Screen.fullScreenMode, QualitySettings.GetQualityLevel()));

            Menu();
            var audio = The<AudioSettings>();
            // A new boot reads the same values back from PlayerPrefs.
            Assert.Equal((0.3f, true), (audio.musicSlider.value, audio.metronomeToggle.isOn));
            Assert.Equal((4, 2, 0), (The<GraphicsSettings>().resolutionDropdown.value, The<GraphicsSettings>().screenModeDropdown.value, The<LanguageSettings>().languageDropdown.value));

            // The stored 16:10 resolution fits the canvas to its width and widens the match cameras.
            Assert.Equal(0f, The<UnityEngine.UI.CanvasScaler>().matchWidthOrHeight);
            Run("call UI_LoadTutorial.StartTutorial");
            Assert.True(TestHost.RunUntil(() => SceneManager.GetActiveScene().buildIndex == 3, 15f));
            Assert.All(Object.FindObjectsByType<Camera>(FindObjectsSortMode.None), camera => Assert.Equal(63f, camera.fieldOfView));
        }

        [Fact]
        public void Job12_RankGoesToSteamAndTheLeaderboardShowsIt()
        {
            Seed(Renaissance, null, ("Main", Renaissance));
            Menu();

            Run("click CheatCardsButton", "call UI_PlayerNamesManager.UpdateStats", "click RefreshLeaderboardButton");
            int rank = Stats.rank;
            Assert.True(rank > 0);
            // The rank is also sent to Steam as the player_rank stat.
            Assert.True(SteamUserStats.GetStat("player_rank", out int steamRank) && steamRank == rank);
            Assert.True(SteamUserStats.GetAchievement("ACH_100_UNIQUE_CARDS", out bool achieved) && achieved);
            var row = Object.FindObjectsByType<LeaderboardPlayer>(FindObjectsSortMode.None).Single(p => p.playerName.text == SteamFriends.GetPersonaName());
            Assert.Equal(rank.ToString(), row.rank.text);
            Assert.Equal("1", row.position.text);
        }

        [Fact]
        public void Job13_PanelsSwitchAModeStartsAndExitDropsAnUnfinishedProfile()
        {
            Seed(Renaissance, null, ("Main", Renaissance));
            Menu();
            var menu = The<UI_MenuController>();
            Run("call UI_MenuController.ActivateDeckPanel");
            // Panels are switched by alpha, not by enabling objects.
            Assert.Equal((1f, 0f), (menu.deckPanel.alpha, menu.playPanel.alpha));
            Run("call UI_MenuController.ActivatePacksPanel");
            TestHost.RunUntil(() => false, 2f);
            Assert.Equal((1f, 0f), (menu.packsPanel.alpha, menu.deckPanel.alpha));
            Assert.True(menu.packsPanel3D.activeSelf);

            // Quick match, friends and campaign load scenes 2, 4 and 5.
            foreach (var (button, scene) in new[] { ("PlayNowButton", 2), ("PlayWithFriendsButton", 4), ("PlayCampaignButton", 5) })
            {
                Run("click " + button);
                Assert.True(TestHost.RunUntil(() => SceneManager.GetActiveScene().buildIndex == scene, 5f));
                // Loads the Menu directly to try the next button.
                SceneManager.LoadScene(1);
                TestHost.RunUntil(() => false, 3f);
            }

            Seed();
            Menu();
            Run("call UI_MenuController.ExitGame");
            Assert.True(Application.quitRequested);
            // Quitting before the first run's profile is finished removes its save.
            Assert.False(File.Exists(Path.Combine(TestData.Folder, "PlayerStats.sav")));
        }

        [Fact]
        public void Job14_TheTutorialNeedsAFullDeckThenSetsUpAnAiMatch()
        {
            var owned = new Dictionary<string, int>(Renaissance);
            // 608 drops from 4 to 3, making a 39-card deck.
            var short39 = new Dictionary<string, int>(Renaissance) { ["608"] = 3 };
            Seed(owned, null, ("Main", short39));
            Menu();
            Run("call UI_LoadTutorial.StartTutorial");
            TestHost.RunUntil(() => false, 3f);
            // A deck short of 40 keeps the game in the Menu.
            Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);

            // Adds one card, which completes the deck to 40.
            Run("call UI_MenuController.ActivateDeckPanel", "click CardUI(Clone)");
            TestHost.RunUntil(() => false, 1f);
            Run("call UI_LoadTutorial.StartTutorial");
            var decks = DeckSaveLoadManager.LoadDecks();
            // The tutorial writes Info.log for a match against the AI.
            Assert.True(decks.tutorial && decks.player2IsAI);
            Assert.Equal((40, 40), (decks.player1CardKeys.Count, decks.player2CardKeys.Count));
            Assert.True(TestHost.RunUntil(() => SceneManager.GetActiveScene().buildIndex == 3, 5f));
            Assert.True(TestHost.RunUntil(() => The<TutorialManager>()?.tutorialText.text is string hint && hint != "", 15f));
        }

        [Fact]
        public void Job15_CheatsGiveClapsAndTenOfEveryCard()
        {
            Seed(Renaissance, null, ("Main", Renaissance));
            Menu();
            Run("click CheatClapsButton", "click CheatClapsButton", "click CheatCardsButton");
            var stats = Stats;
            // Each claps cheat gives 100.
            Assert.Equal(200, stats.claps);
            Assert.Equal("200", Text("Claps"));
            Assert.Equal(The<CardDictionary>().cards.Count, stats.playerCards.Count);
            Assert.All(stats.playerCards.Values, n => Assert.Equal(10, n));
        }

        [Fact]
        public void Job16_OfflineReturnsToStartAndABrokenMatchErrorIsShown()
        {
            Seed(Renaissance, null, ("Main", Renaissance));
            Menu();
            Application.internetReachability = NetworkReachability.NotReachable;
            Assert.True(TestHost.RunUntil(() => Text("messageText") == Phrase("InternetCheck"), 6f));
            // With no internet the game goes back to scene 0.
            Assert.True(TestHost.RunUntil(() => SceneManager.GetActiveScene().buildIndex == 0, 10f));

            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            // The game returns to the Menu once reachability is back.
            Assert.True(TestHost.RunUntil(() => SceneManager.GetActiveScene().buildIndex == 1, 15f));
            var carrier = new GameObject("ErrorCarrier").AddComponent<ErrorConnection>();
            // The error carrier shows the message given to it.
            carrier.StartErrorHandling("Connection lost");
            TestHost.RunUntil(() => false, 1f);
            Assert.Equal("Connection lost", Text("ErrorConnectionPanel/errorMessageText"));
            Run("click ErrorConnectionPanel");
            Assert.Null(GameObject.Find("ErrorConnectionPanel"));
        }

        [Fact]
        public void Rule_DeckHoldsFortyCardsAtMostAndNoMoreCopiesThanOwned()
        {
            // Exactly 40 cards, so the deck is full.
            var full = Cards("003:10 004:10 010:10 011:10");
            Seed(Cards("003:10 004:10 010:10 011:10 608:1 609:1"), null, ("Full", full));
            Menu();
            Run("call UI_MenuController.ActivateDeckPanel", "click CardUI(Clone)");
            // A 41st card is refused with the card limit message.
            Assert.Equal(Phrase("CardLimit"), Text("logText"));
            Assert.Equal(40, Stats.playerDecks["Full"].Count);

            Run("set DeckEditor/toggleComposer false", "set DeckEditor/toggleSheetMusic false", "set DeckEditor/toggleInstrument false",
                "type newDeckNameInputField Actions", "click NewDeckButton", "click CardUI(Clone)", "click CardUI(Clone)", "click CardUI(Clone)");
            // One copy each of 608 and 609 is owned, so three clicks add each only once.
            Assert.Equal(Cards("608:1 609:1"), Stats.playerDeckCards["Actions"]);
        }

        [Fact]
        public void Rule_StoreSellsOnlyWhenTheRequirementHoldsAndClapsCoverThePrice()
        {
            // One 013 is owned besides Baroque, with 4600 claps.
            Seed(new Dictionary<string, int>(Baroque) { ["013"] = 1 }, s => s.claps = 4600, ("Main", Baroque));
            Menu();
            var store = The<UI_StoreManager>();
            Item Pick(int category) { Run("call UI_StoreManager.ToggleCategory " + category); return store.categories[category].items[0]; }

            var lute = Pick(3);
            // The purchase button is hidden while the requirement is unmet.
            Assert.False(store.purchaseButton.gameObject.activeSelf);
            Assert.NotEqual("", Text("Store/itemRequirementText"));
            // Calling PurchaseItem directly is refused as well, and the claps stay.
            store.PurchaseItem(lute);
            Assert.Equal(4600, Stats.claps);

            Pick(1);
            Run("click PurchaseButton");
            // The pack costs 1000.
            Assert.Equal(3600, Stats.claps);

            Pick(3);
            Run("click PurchaseButton");
            Assert.Equal(3600, Stats.claps);
            // Item 300 is still refused with enough claps, because its requirement still fails.
            Assert.False(Stats.playerItems.ContainsKey(300));

            Pick(2);
            Run("click PurchaseButton");
            // 3600 − 1500 = 2100 for item 200.
            Assert.Equal((2100, 1), (Stats.claps, Stats.playerItems[200]));
        }

        [Fact]
        public void Rule_PacksNeverHoldCards611To613()
        {
            Seed(Renaissance, s => s.basicPack = 60, ("Main", Renaissance));
            Menu();
            Run("call UI_MenuController.ActivatePacksPanel");
            TestHost.RunUntil(() => false, 2f);
            // 60 packs of five cards each: 300 cards drawn.
            for (int i = 0; i < 60; i++)
            {
                // Each open is given time before Next clears the shown cards.
                TestHost.Command("call UI_CardPackAssignmentManager.HandleOpenPack", 0.3f);
                TestHost.Command("call UI_CardPackAssignmentManager.HandleNextButton", 0f);
            }
            var stats = Stats;
            Assert.Equal((0, 60), (stats.basicPack, stats.cardPacksOpened));
            Assert.DoesNotContain(stats.playerCards.Keys, k => k == "611" || k == "612" || k == "613");
        }
    }
}
