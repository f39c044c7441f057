using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The match (scene 3) against the AI as the host builds it: started from Info.log as the quick match's AI
    /// fallback writes it (or through the Menu's tutorial), played with the host's typed commands.
    /// Player 1's decks hold two keys, so that a hand of 7 holds both.
    /// </summary>
    public class MatchTests
    {
        static GameManager gm;
        static CardsManager cards;

        /// <summary>Boots, writes Info.log for a match against the AI, loads scene 3 and runs to player 1's game phase.</summary>
        static void StartMatch(string[] deck1, string[] deck2, Dictionary<string, int> items1 = null)
        {
            LoadMatch(deck1, deck2, items1);
            Assert.True(TestHost.RunUntil(() => gm.currentState == GameManager.GameState.Player1GamePhase, 60f));
        }

        static void LoadMatch(string[] deck1, string[] deck2, Dictionary<string, int> items1 = null)
        {
            TestHost.Boot();
            TestHost.RunUntil(() => false, 0.1f);   // StartManager's Start sets the language
            Random.InitState(2);                    // the same deal and rolls each run
            var decks = DeckSaveLoadManager.LoadDecks();
            decks.player1CardKeys = Enumerable.Range(0, 40).Select(i => deck1[i % deck1.Length]).ToList();
            decks.player2CardKeys = Enumerable.Range(0, 40).Select(i => deck2[i % deck2.Length]).ToList();
            decks.player2IsAI = true;
            decks.player1Name = "Ana"; decks.player2Name = "Maestro";
            decks.player1Color = "#B18928"; decks.player2Color = "#BABABA";
            decks.player1Avatar = decks.player2Avatar = new Texture2D(2, 2).EncodeToPNG();
            decks.player1EquippedItems = items1 ?? new Dictionary<string, int>();
            DeckSaveLoadManager.SaveDecks(decks);
            SceneManager.LoadScene(3);
            TestHost.RunUntil(() => SceneManager.GetActiveScene().buildIndex == 3, 1f);
            gm = Object.FindFirstObjectByType<GameManager>();
            cards = Object.FindFirstObjectByType<CardsManager>();
        }

        static void NextTurn()
        {
            TestHost.Command("key Space", 0.5f);
            Assert.True(TestHost.RunUntil(() => gm.gameOver || gm.currentState == GameManager.GameState.Player1GamePhase, 60f));
        }

        static CardManager InHand(string key) => cards.currentHandPlayer1.Select(c => c.GetComponent<CardManager>()).First(c => c.cardNameKey == key);
        static void Click(CardManager card, string button = "") => TestHost.Command("click " + card.name + "-P1" + button, 0.2f);
        static void Play(CardManager card) { Click(card); Click(card); }

        static readonly string[] Baroque = { "102", "104", "108", "109", "112", "116", "118", "119", "120", "121", "127", "131", "143", "148", "608", "609", "607", "604", "135", "137" };

        // The quick match's AI opponent: every deck of L_AiDeck holds 40 cards, as the match's 40 card slots need.
        [Fact]
        public void EveryAiDeckOfTheQuickMatchDealsFortyCards()
        {
            TestHost.Boot();
            SceneManager.LoadScene(2);
            TestHost.RunUntil(() => SceneManager.GetActiveScene().buildIndex == 2, 1f);
            var provider = Object.FindFirstObjectByType<L_AiDeck>();
            Assert.All(provider.aiDecks, deck => Assert.Equal(40, deck.Values.Sum()));
            Assert.Equal(40, provider.GetRandomAiDeck().Count);
        }

        // Jobs 22, 23, 25, 27: dealt, dice, phases and timer; the AI plays its turns and wins; the log file ends with the winner.
        [Fact]
        public void MatchAgainstTheAiIsPlayedToItsEnd()
        {
            LoadMatch(Baroque, Baroque);
            Assert.True(TestHost.RunUntil(() => gm.currentState == GameManager.GameState.Player1RecoveryPhase || gm.currentState == GameManager.GameState.Player2RecoveryPhase, 30f));
            Assert.Equal(gm.player1Roll > gm.player2Roll ? 1 : 2, gm.startingPlayer);
            Assert.Equal(new[] { 7, 7, 33, 33 }, new[] { cards.cardsInHandPlayer1, cards.cardsInHandPlayer2, cards.cardsInDeckPlayer1, cards.cardsInDeckPlayer2 });
            Assert.True(TestHost.RunUntil(() => gm.currentState == GameManager.GameState.Player1GamePhase, 60f));
            Assert.Equal(gm.startingPlayer == 1 ? 5 : 10, gm.inspirationPointsPlayer1);
            int lost = StatsSaveLoadManager.LoadStats().matchesLost;
            TestHost.Command("wait", 2.5f);
            Assert.True(gm.countdownTimerPlayer1 < 90);

            gm.MaxConcertPoints = 12;
            while (!gm.gameOver) NextTurn();
            Assert.NotEmpty(cards.GetCardsInGame(2));
            Assert.Equal(12, gm.concertPointsPlayer2);
            TestHost.RunUntil(() => false, 1f);
            Assert.Equal("LooserMessage", Object.FindFirstObjectByType<GameOverManager>().messagePlayer1.text);
            Assert.Equal(lost + 1, StatsSaveLoadManager.LoadStats().matchesLost);
            string log = Directory.GetFiles(Path.Combine(TestData.Folder, "Logs"), "Ana VS Maestro - Winner Maestro_*").OrderBy(File.GetLastWriteTimeUtc).Last();
            Assert.Equal("GameOverWinner Maestro", File.ReadAllLines(log).Last());   // the winner line was still waiting to be shown
        }

        // Job 25: when player 1 leads past 50 points, the AI aims a targeting action at player 1's best sheet music
        // (not at the card the action would pick by itself, the instrument with more points).
        [Fact]
        public void AiAimsItsActionAtTheCardItChose()
        {
            StartMatch(new[] { "118", "109" }, new[] { "607", "016" });
            var violin = InHand("118");
            Play(violin);
            NextTurn();
            var sheet = InHand("109");
            Play(sheet);
            Object.FindFirstObjectByType<TempoManager>().ChangeState(TempoManager.TempoState.Allegro);
            Assert.True(sheet.concertPoints < violin.concertPoints);
            gm.UpdateConcertPoints(60, 1);
            gm.UpdateInspirationPoints(-10, 2);                         // the AI affords one action this turn
            NextTurn();
            Assert.Equal(CardManager.CardState.InDiscard, sheet.currentState);
            Assert.Equal(CardManager.CardState.InGame, violin.currentState);
        }

        // Jobs 26, 28: a resign ends the match without rewards; the menu button loads the Menu.
        [Fact]
        public void ResignEndsTheMatchAndTheMenuButtonReturnsToTheMenu()
        {
            StartMatch(Baroque, Baroque);
            var before = StatsSaveLoadManager.LoadStats();
            TestHost.Command("call GameManager.ResignButton 1", 0.5f);
            Assert.True(gm.gameOver);
            var over = Object.FindFirstObjectByType<GameOverManager>();
            Assert.Equal(new[] { "LooserMessage", "WinnerMessage", "-" }, new[] { over.messagePlayer1.text, over.messagePlayer2.text, over.rewardPlayer1.text });
            var after = StatsSaveLoadManager.LoadStats();
            Assert.Equal(new[] { before.claps, before.matchesLost, before.basicPack }, new[] { after.claps, after.matchesLost, after.basicPack });

            TestHost.Command("click MenuButton");
            Assert.True(TestHost.RunUntil(() => SceneManager.GetActiveScene().buildIndex == 1, 5f));
        }

        // Job 14: the tutorial from the Menu; each hint pauses the game until Continue.
        [Fact]
        public void TutorialMatchShowsItsFirstHints()
        {
            File.Delete(Path.Combine(TestData.Folder, "PlayerStats.sav"));   // a first run: the Menu offers the starter decks
            TestHost.Boot();
            Assert.True(TestHost.RunUntil(() => GameObject.Find("StarterDeckBaroque") != null, 20f));
            TestHost.Command("wait", 6f);
            TestHost.Command("click StarterDeckBaroque", 5f);
            TestHost.Command("set deckDropdown Baroque Deck");
            TestHost.Command("call UI_LoadTutorial.StartTutorial");
            Assert.True(TestHost.RunUntil(() => SceneManager.GetActiveScene().buildIndex == 3, 5f));
            var tutorial = Object.FindFirstObjectByType<TutorialManager>();
            var hints = new List<string>();
            while (!hints.Contains("T2_RollDice"))
            {
                Assert.True(TestHost.RunUntil(() => tutorial.tutorialBox.activeSelf, 20f));
                hints.Add(tutorial.tutorialText.text);
                TestHost.Command("wait", 1f);
                Assert.Equal(0f, Time.timeScale);
                TestHost.Command("click ContinueButton");
                Assert.Equal(1f, Time.timeScale);
            }
            Assert.Contains("T1_Starting", hints);

            // The dice is thrown; once it rests on the table it turns to the rolled face (6 for player 1 in the tutorial).
            TestHost.RunUntil(() => false, 2f);
            var die = GameObject.Find("DicePlayer1");
            var body = die.GetComponent<Rigidbody>();
            body.linearVelocity = body.angularVelocity = Vector3.zero;
            typeof(DiceRoller).GetMethod("OnCollisionStay", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(die.GetComponent<DiceRoller>(), new object[] { null });
            TestHost.RunUntil(() => false, 0.3f);
            Assert.True(Quaternion.Angle(die.transform.rotation, Quaternion.Euler(90, 0, 0)) < 1f);
            Assert.Equal("6", die.GetComponentInChildren<TMPro.TMP_Text>().text);
        }

        // Job 24: inspiration cost, zone limit, discard from the hand, an on-play effect, the card detail on hover.
        [Fact]
        public void PlayingACardPaysItsCostWithinTheZoneLimits()
        {
            StartMatch(new[] { "002", "112" }, Baroque);
            gm.UpdateInspirationPoints(5 - gm.inspirationPointsPlayer1, 1);   // 5, whoever started
            var sheet = InHand("112");
            TestHost.Command("hover " + sheet.name + "-P1");
            Assert.True(sheet.cardDetailPlayer1.activeSelf);
            Play(sheet);                                                  // costs 6, player 1 has 5
            Assert.Equal(CardManager.CardState.InHand, sheet.currentState);

            Play(InHand("002"));                                          // costs 0, gives 2 inspiration on play
            Assert.Equal(7, gm.inspirationPointsPlayer1);
            Play(sheet);
            Assert.Equal(CardManager.CardState.InGame, sheet.currentState);
            Assert.Equal(1, gm.inspirationPointsPlayer1);

            gm.UpdateInspirationPoints(9, 1);
            var second = InHand("112");
            Play(second);                                                 // one sheet music in play at most
            Assert.Equal(CardManager.CardState.InHand, second.currentState);
            Click(second); Click(second, " right");
            Assert.Equal(CardManager.CardState.InDiscard, second.currentState);
            Assert.Equal(10, gm.inspirationPointsPlayer1);
        }

        // Job 24: an instant action without a target (tempo card) and one with a target (the opponent's String instrument).
        [Fact]
        public void InstantActionsTakeTheirTargetsByTheRules()
        {
            StartMatch(new[] { "133", "604" }, new[] { "118", "109" });
            var strike = InHand("133");
            Click(strike);                                               // needs an opponent's card in play
            Assert.True(cards.isSelectingTargetForInstantAction);
            Click(InHand("604"));                                        // an own card is no target
            Assert.Equal(CardManager.CardState.InHand, strike.currentState);
            TestHost.Command("click GameManager");                       // clicking no card lets go
            Assert.False(cards.isSelectingTargetForInstantAction);

            NextTurn();                                                  // the AI plays its 109 and a 118
            var target = cards.GetCardsInGame(2).First(c => c.cardNameKey == "118");
            Play(InHand("604"));
            Assert.Equal(TempoManager.TempoState.Allegro, Object.FindFirstObjectByType<TempoManager>().currentTempo);
            TestHost.Command("wait", 1.2f);                              // shown a second, then discarded
            Assert.Equal(4, gm.inspirationPointsPlayer1);
            Click(strike);
            Click(target);
            Assert.Equal(CardManager.CardState.InDiscard, target.currentState);
            TestHost.Command("wait", 1.2f);
            Assert.Equal(CardManager.CardState.InDiscard, strike.currentState);
            Assert.Equal(1, gm.inspirationPointsPlayer1);
        }

        // Jobs 24, 29: an instrument needs its sheet music; the sheet music's tempo bonus; an equipped item's protection;
        // in-play points scored; the music follows the sheet music and jumps to the new tempo's section; the pendulums.
        [Fact]
        public void SheetMusicActivatesInstrumentsAndLeadsTheMusic()
        {
            StartMatch(new[] { "118", "109" }, new[] { "002", "016" }, new Dictionary<string, int> { { "3", 301 } });   // Violin
            var music = Object.FindFirstObjectByType<MusicManager>();
            var violin = InHand("118");
            Play(violin);
            Assert.Equal(CardManager.InGameState.Desactive, violin.currentInGameState);
            gm.UpdateInspirationPoints(5, 1);
            Play(violin);                                                // clicked again on the table: nothing is played
            Assert.Equal(1, cards.cardsInInstrumentPlayer1);
            NextTurn();

            var sheet = InHand("109");
            Play(sheet);
            Assert.Equal(CardManager.InGameState.Active, violin.currentInGameState);
            Assert.Equal(2, sheet.concertPoints);                        // Moderato suits it
            TestHost.Command("wait", 1.5f);
            Assert.Equal("event:/Music/109", music.playerSheetMusic);
            Assert.True(music.isPlaying);
            Assert.All(music.metronomeManager.pendulumAnimator, a => Assert.Equal(1, a.GetInteger("Tempo")));
            Assert.StartsWith("Moderato ", music.lastPlayedMarker);
            int inPlay = cards.GetTotalConcertPointsForPlayer(1);
            NextTurn();
            Assert.Equal(inPlay, gm.concertPointsPlayer1);

            var second = InHand("118");
            Play(second);
            Assert.Equal(CardManager.ProtectionLevel.DiscardProtect, second.currentProtectionLevel);
            Object.FindFirstObjectByType<TempoManager>().ChangeState(TempoManager.TempoState.Allegro);
            Assert.Equal(0, sheet.concertPoints);
            TestHost.Command("wait", 21f);                               // the jump waits for the next section
            Assert.StartsWith("Allegro ", music.lastPlayedMarker);
            TestHost.Command("key Space", 1f);
            Assert.False(music.isPlaying);
            Assert.All(music.metronomeManager.pendulumAnimator, a => Assert.Equal(0, a.GetInteger("Tempo")));
        }

        // Job 24: card 117 adds the opponent's deactivated instruments and its owner's deactivated Woodwinds, not its owner's String.
        [Fact]
        public void Card117CountsTheOpponentsInstrumentsAndItsOwnWoodwinds()
        {
            StartMatch(new[] { "109", "117", "118" }, new[] { "002", "016" });
            gm.UpdateInspirationPoints(20, 1);
            Play(InHand("109"));
            var keyboard = InHand("117");
            Play(keyboard);
            NextTurn();
            gm.UpdateInspirationPoints(20, 1);
            var violin = InHand("118");
            Play(violin);
            int points = keyboard.concertPoints;
            violin.DesactivateCard();
            Assert.Equal(points, keyboard.concertPoints);
        }

        // Job 24: a card deactivated a second time still gets its points back when it is activated.
        [Fact]
        public void ACardDeactivatedTwiceGetsItsPointsBack()
        {
            StartMatch(new[] { "118", "109" }, new[] { "002", "016" });
            var violin = InHand("118");
            Play(violin);                                                // no sheet music: deactivated
            violin.DesactivateCard(true);
            violin.ActivateCard(true);
            Assert.Equal(1, violin.concertPoints);
        }

        // Job 24: the hand's ids follow its cards through a play, a draw and another play.
        [Fact]
        public void TheHandKeepsTheIdsOfItsCardsThroughPlaysAndDraws()
        {
            StartMatch(new[] { "002" }, new[] { "002", "016" });
            Play(cards.currentHandPlayer1[2].GetComponent<CardManager>());
            NextTurn();                                                  // one8 is drawn
            Play(cards.currentHandPlayer1[0].GetComponent<CardManager>());
            Assert.Equal(cards.currentHandPlayer1.Select(c => c.GetComponent<CardManager>().cardId), cards.player1Hand.Where(id => id != null));
        }

        // Job 24: a passive action locks the tempo while a Choir instrument is in play; discarding it unlocks.
        [Fact]
        public void PassiveActionLocksTheTempoUntilDiscarded()
        {
            StartMatch(new[] { "042", "016" }, new[] { "002", "118" });
            var tempo = Object.FindFirstObjectByType<TempoManager>();
            var lockCard = InHand("042");
            Play(lockCard);
            Assert.Equal(0, tempo.tempoLockTurnsRemaining);
            NextTurn();
            Play(InHand("016"));
            Assert.True(tempo.tempoLockTurnsRemaining >= 999);
            tempo.ChangeState(TempoManager.TempoState.Allegro);
            Assert.Equal(TempoManager.TempoState.Moderato, tempo.currentTempo);

            Click(lockCard); Click(lockCard, " right");
            Assert.Equal(CardManager.CardState.InDiscard, lockCard.currentState);
            Assert.Equal(0, tempo.tempoLockTurnsRemaining);
            tempo.ChangeState(TempoManager.TempoState.Allegro);
            Assert.Equal(TempoManager.TempoState.Allegro, tempo.currentTempo);
        }

        // Job 24: a composer protects its owner's Choir instruments from discard while it is in play.
        [Fact]
        public void ComposerProtectsItsInstrumentsFromDiscard()
        {
            StartMatch(new[] { "105", "016" }, new[] { "002", "118" });
            var choir = InHand("016");
            Play(choir);
            NextTurn();
            var composer = InHand("105");
            Play(composer);
            Assert.Equal(CardManager.ProtectionLevel.DiscardProtect, choir.currentProtectionLevel);
            Click(choir); Click(choir, " right");
            Assert.Equal(CardManager.CardState.InGame, choir.currentState);

            Click(composer); Click(composer, " right");
            Assert.Equal(CardManager.CardState.InDiscard, composer.currentState);
            Click(choir); Click(choir, " right");
            Assert.Equal(CardManager.CardState.InDiscard, choir.currentState);
        }

        // Jobs 23, 27: the empty-deck penalty doubles each turn; with an empty deck and no points the other player wins;
        // reaching the maximum wins, with a pack and claps.
        [Fact]
        public void WinnerRuleEmptyDeckPenaltyAndRewards()
        {
            StartMatch(Baroque, new[] { "002" });
            cards.cardsInDeckPlayer1 = 0;                               // player 1 keeps a full hand and draws no more
            gm.UpdateConcertPoints(2, 1);
            NextTurn();
            Assert.Equal(new[] { 1, -2 }, new[] { gm.concertPointsPlayer1, gm.penaltyPlayer1 });
            NextTurn();
            Assert.True(gm.gameOver);
            TestHost.RunUntil(() => false, 0.5f);
            Assert.Equal("LooserMessage", Object.FindFirstObjectByType<GameOverManager>().messagePlayer1.text);

            var before = StatsSaveLoadManager.LoadStats();
            StartMatch(Baroque, Baroque);
            gm.UpdateConcertPoints(gm.MaxConcertPoints, 1);
            TestHost.RunUntil(() => false, 0.5f);
            var over = Object.FindFirstObjectByType<GameOverManager>();
            Assert.Equal(new[] { "WinnerMessage", "BasicPack (1)", "50" }, new[] { over.messagePlayer1.text, over.rewardPlayer1.text, over.audienceClapsPlayer1.text });
            var after = StatsSaveLoadManager.LoadStats();
            Assert.Equal(new[] { before.matchesWon + 1, before.basicPack + 1 }, new[] { after.matchesWon, after.basicPack });
            Assert.True(after.claps >= before.claps + 50);
        }
    }
}
