using System.Collections.Generic;
using UnityEngine;
using TMPro;
using Lean.Localization;
using Mirror;

public partial class CardsManager : MonoBehaviour
{
    public GameObject[] handPositionPlayer1, handPositionPlayer2;
    public GameObject fullHandPositionPlayer1, fullHandPositionPlayer2;
    public GameObject[] currentHandPlayer1, currentHandPlayer2;
    public int cardsInHandPlayer1, cardsInHandPlayer2;
    public string selectedCardId;

    public int previousCardCountPlayer1;
    public int previousCardCountPlayer2;
    private int nextCardNumberPlayer1;
    private int nextCardNumberPlayer2;

    public string[] player1Hand, player2Hand;

    public int cardsInDiscardPlayer1, cardsInDiscardPlayer2;
    public float discardPosition = -0.0006999969f;
    public GameObject[] currentDiscardPlayer1, currentDiscardPlayer2;

    public GameObject[] currentInstrumentInGamePlayer1, currentInstrumentInGamePlayer2;
    public GameObject[] currentComposerInGamePlayer1, currentComposerInGamePlayer2;
    public GameObject[] currentActionPassiveInGamePlayer1, currentActionPassiveInGamePlayer2;
    public GameObject[] currentActionInstantInGamePlayer1, currentActionInstantInGamePlayer2;
    public GameObject[] currentSheetMusicInGamePlayer1, currentSheetMusicInGamePlayer2;

    public int cardsInSheetMusicPlayer1 = 0, cardsInSheetMusicPlayer2 = 0;
    public int cardsInComposerPlayer1 = 0, cardsInComposerPlayer2 = 0;
    public int cardsInInstrumentPlayer1 = 0, cardsInInstrumentPlayer2 = 0;
    public int cardsInActionPassivePlayer1 = 0, cardsInActionPassivePlayer2 = 0;
    public int cardsInActionInstantPlayer1 = 0, cardsInActionInstantPlayer2 = 0;

    public const int MaxSheetMusic = 1;
    public const int MaxComposers = 4;
    public const int MaxInstruments = 10;
    public const int MaxActionPassive = 4;
    public const int MaxActionInstant = 1;

    public string player1SheetMusicKey;
    public string player2SheetMusicKey;

    private bool tempoHasChangedSinceLastCheck = false;

    /// <summary>
    /// Keyed by player and two strings and holds a turn number, so an effect can be applied at most
    /// once per turn for that key.
    /// </summary>
    private Dictionary<(CardManager.Player, string, string), int> lastEffectTurnApplied = new();
    /// <summary>
    /// Time of the last action per key. It is used with actionCooldown, which is in seconds.
    /// </summary>
    private Dictionary<string, float> lastActionTimes = new();
    private float actionCooldown = 0.5f;

    private bool isEffectApplying129 = false;
    private bool isEffectApplying147 = false;
    private bool isEffectApplying446 = false;
    private bool isEffectApplying246 = false;
    private bool isEffectApplying546 = false;
    private bool isEffectApplying545 = false;

    #region Tempo Bonus System
#if OLD_KEY_SCHEME // kept out of the build: CardsManager.CardMaps.cs holds these maps in the catalogue's keys
    /// <summary>
    /// Maps card keys to the tempo condition under which they activate. "any" means every tempo
    /// state.
    /// </summary>
    public static Dictionary<string, ActivationCondition> activationMap = new Dictionary<string, ActivationCondition>()
    {
        // ------------ Instruments ------------
        { "31", new ActivationCondition("any") },
        { "26", new ActivationCondition("sharpTritone") },
        { "27", new ActivationCondition("any") },
        { "32", new ActivationCondition("any") },
        { "28", new ActivationCondition("any") },
        { "34", new ActivationCondition("new") },
        { "35", new ActivationCondition("any") },
        { "29", new ActivationCondition("old") },
        { "33", new ActivationCondition("normal") },
        { "30", new ActivationCondition("any") },

        // ------------ Composers ------------
        { "11", new ActivationCondition("sharpTritone") },
        { "36", new ActivationCondition("doubled") },
        { "39", new ActivationCondition("new") },
        { "16", new ActivationCondition("old") },
        { "38", new ActivationCondition("any") },
        { "15", new ActivationCondition("any") },
        { "40", new ActivationCondition("new") },
        { "37", new ActivationCondition("normal") },
        { "10", new ActivationCondition("any") },

    };

    /// <summary>
    /// Bonus points per card name key for each tempo state. A state with 0 gives no bonus.
    /// </summary>
    private static readonly Dictionary<string, Dictionary<TempoManager.TempoState, int>> tempoBonusMap = new()
    {
        //INSTRUMENTOS
        {
            "1040242", new Dictionary<TempoManager.TempoState, int>
            {
                { TempoManager.TempoState.SharpTritone, 2 },
                { TempoManager.TempoState.Doubled, 3 },
                { TempoManager.TempoState.New, 4 },
                { TempoManager.TempoState.Old, 0 },
                { TempoManager.TempoState.Normal, 0 },
            }
        },
        // Violin
        {
            "1040241", new Dictionary<TempoManager.TempoState, int>
            {
                { TempoManager.TempoState.SharpTritone, 0 },
                { TempoManager.TempoState.Doubled, 0 },
                { TempoManager.TempoState.New, 0 },
                { TempoManager.TempoState.Old, 0 },
                { TempoManager.TempoState.Normal, 1 },
            }
        },
        // Cello
        {
            "1040244", new Dictionary<TempoManager.TempoState, int>
            {
                { TempoManager.TempoState.SharpTritone, 0 },
                { TempoManager.TempoState.Doubled, 0 },
                { TempoManager.TempoState.New, 0 },
                { TempoManager.TempoState.Old, 0 },
                { TempoManager.TempoState.Normal, 1 },
            }
        },
        // Viola
        {
            "1040245", new Dictionary<TempoManager.TempoState, int>
            {
                { TempoManager.TempoState.SharpTritone, 0 },
                { TempoManager.TempoState.Doubled, 0 },
                { TempoManager.TempoState.New, 0 },
                { TempoManager.TempoState.Old, 0 },
                { TempoManager.TempoState.Normal, 1 },
            }
        },
        // Double Bass
        {
            "1040251", new Dictionary<TempoManager.TempoState, int>
            {
                { TempoManager.TempoState.SharpTritone, 0 },
                { TempoManager.TempoState.Doubled, 1 },
                { TempoManager.TempoState.New, 0 },
                { TempoManager.TempoState.Old, 0 },
                { TempoManager.TempoState.Normal, 0 },
            }
        },
        // Trombone
        {
            "1040247", new Dictionary<TempoManager.TempoState, int>
            {
                { TempoManager.TempoState.SharpTritone, 1 },
                { TempoManager.TempoState.Doubled, 1 },
                { TempoManager.TempoState.New, 0 },
                { TempoManager.TempoState.Old, 0 },
                { TempoManager.TempoState.Normal, 1 },
            }
        },
        // Trumpet
        {
            "1040248", new Dictionary<TempoManager.TempoState, int>
            {
                { TempoManager.TempoState.SharpTritone, 3 },
                { TempoManager.TempoState.Doubled, 0 },
                { TempoManager.TempoState.New, 0 },
                { TempoManager.TempoState.Old, 0 },
                { TempoManager.TempoState.Normal, 1 },
            }
        },
        // Horn
        {
            "1040249", new Dictionary<TempoManager.TempoState, int>
            {
                { TempoManager.TempoState.SharpTritone, 1 },
                { TempoManager.TempoState.Doubled, 0 },
                { TempoManager.TempoState.New, 0 },
                { TempoManager.TempoState.Old, 1 },
                { TempoManager.TempoState.Normal, 0 },
            }
        },
        // Tuba
        {
            "1040250", new Dictionary<TempoManager.TempoState, int>
            {
                { TempoManager.TempoState.SharpTritone, 0 },
                { TempoManager.TempoState.Doubled, 0 },
                { TempoManager.TempoState.New, 0 },
                { TempoManager.TempoState.Old, 1 },
                { TempoManager.TempoState.Normal, 1 },
            }
        },
        // Harp
        {
            "1040243", new Dictionary<TempoManager.TempoState, int>
            {
                { TempoManager.TempoState.SharpTritone, 0 },
                { TempoManager.TempoState.Doubled, 0 },
                { TempoManager.TempoState.New, 0 },
                { TempoManager.TempoState.Old, 0 },
                { TempoManager.TempoState.Normal, 1 },
            }
        },

        // COMPOSERS
        // Richard Wagner
        {
            "1030236", new Dictionary<TempoManager.TempoState, int>
            {
                { TempoManager.TempoState.SharpTritone, 3 },
                { TempoManager.TempoState.Doubled, 0 },
                { TempoManager.TempoState.New, 0 },
                { TempoManager.TempoState.Old, 0 },
                { TempoManager.TempoState.Normal, 1 },
            }
        },
        // Franz Liszt
        {
            "1030237", new Dictionary<TempoManager.TempoState, int>
            {
                { TempoManager.TempoState.SharpTritone, 0 },
                { TempoManager.TempoState.Doubled, 1 },
                { TempoManager.TempoState.New, 0 },
                { TempoManager.TempoState.Old, 0 },
                { TempoManager.TempoState.Normal, 1 },
            }
        },
        // Antonín Dvořák
        {
            "1030240", new Dictionary<TempoManager.TempoState, int>
            {
                { TempoManager.TempoState.SharpTritone, 0 },
                { TempoManager.TempoState.Doubled, 1 },
                { TempoManager.TempoState.New, 0 },
                { TempoManager.TempoState.Old, 0 },
                { TempoManager.TempoState.Normal, 0 },
            }
        },
        // Sergei Rachmaninoff
        {
            "1030235", new Dictionary<TempoManager.TempoState, int>
            {
                { TempoManager.TempoState.SharpTritone, 0 },
                { TempoManager.TempoState.Doubled, 0 },
                { TempoManager.TempoState.New, 0 },
                { TempoManager.TempoState.Old, 0 },
                { TempoManager.TempoState.Normal, 1 },
            }
        },
        // Camille Saint-Saëns
        {
            "1030233", new Dictionary<TempoManager.TempoState, int>
            {
                { TempoManager.TempoState.SharpTritone, 0 },
                { TempoManager.TempoState.Doubled, 0 },
                { TempoManager.TempoState.New, 0 },
                { TempoManager.TempoState.Old, 0 },
                { TempoManager.TempoState.Normal, 1 },
            }
        },
        // Johann Strauss II
        {
            "1030239", new Dictionary<TempoManager.TempoState, int>
            {
                { TempoManager.TempoState.SharpTritone, 0 },
                { TempoManager.TempoState.Doubled, 0 },
                { TempoManager.TempoState.New, 1 },
                { TempoManager.TempoState.Old, 0 },
                { TempoManager.TempoState.Normal, 0 },
            }
        },
        // Claude Debussy
        {
            "1030234", new Dictionary<TempoManager.TempoState, int>
            {
                { TempoManager.TempoState.SharpTritone, 0 },
                { TempoManager.TempoState.Doubled, 0 },
                { TempoManager.TempoState.New, 1 },
                { TempoManager.TempoState.Old, 0 },
                { TempoManager.TempoState.Normal, 0 },
            }
        },
        // Igor Stravinsky
        {
            "1030238", new Dictionary<TempoManager.TempoState, int>
            {
                { TempoManager.TempoState.SharpTritone, 0 },
                { TempoManager.TempoState.Doubled, 0 },
                { TempoManager.TempoState.New, 1 },
                { TempoManager.TempoState.Old, 0 },
                { TempoManager.TempoState.Normal, 1 },
            }
        },
        // Frédéric Chopin
        {
            "1030241", new Dictionary<TempoManager.TempoState, int>
            {
                { TempoManager.TempoState.SharpTritone, 0 },
                { TempoManager.TempoState.Doubled, 0 },
                { TempoManager.TempoState.New, 0 },
                { TempoManager.TempoState.Old, 1 },
                { TempoManager.TempoState.Normal, 0 },
            }
        },
    };
#endif
    #endregion

    #region Sheet Music and Composers
    /// <summary>
    /// Maps each sheet music key to the card name keys it pairs with. Some sheet music keys list
    /// several cards.
    /// </summary>
    public Dictionary<string, List<string>> composerSheetMusicPairs = new()
    {
        {"1060056", new List<string>
            {
                "1030233", // Camille Saint-Saëns – “Danse macabre”
            }
        },
        {"1060057", new List<string>
            {
                "1030234", // Claude Debussy – “La Mer (The Sea)” and “Nocturnes”
            }
        },
        {"1060058", new List<string>
            {
                "1030235", // Sergei Rachmaninoff – “Piano Concerto No. 2”
            }
        },
        {"1060059", new List<string>
            {
                "1030236", // Richard Wagner – “The Ride of the Valkyries”
            }
        },
        {"1060060", new List<string>
            {
                "1030237", // Franz Liszt – “Hungarian Rhapsody No. 2”
            }
        },
        {"1060061", new List<string>
            {
                "1030238", // Igor Stravinsky – “The Rite of Spring”
            }
        },
        {"1060062", new List<string>
            {
                "1030239", // Johann Strauss II – “The Blue Danube”
            }
        },
        {"1060063", new List<string>
            {
                "1030240", // Antonín Dvořák – “Symphony No. 9 (From the New World)”
            }
        },
        {"1060064", new List<string>
            {
                "1030241", // Frédéric Chopin – “Nocturne in E-flat Major, Op. 9 No. 2”
            }
        },
        {"1060265", new List<string>
            {
                "1030242", // Chamber Orchestra – All instruments in the deck
                "1030243", // Harp
                "1040241", // Violin
                "1040242", // Flute
                "1040244", // Cello
                "1040245", // Viola
                "1040251", // Double Bass
            }
        },
        {"1060266", new List<string>
            {
                "1030236", // Richard Wagner – “The Ride of the Valkyries”
                "1040247", // Trombone
                "1040248", // Trumpet
                "1040249", // Horn
                "1040250", // Tuba
            }
        }
    };

#if OLD_KEY_SCHEME // kept out of the build: CardsManager.CardMaps.cs holds these maps in the catalogue's keys
    private static readonly HashSet<string> instantActionCardsRequireTarget = new()
        {
            "1050453", // Autotune
            "1050457", // Appoggiatura *
            "1050459", // Tie
            "1050456", // Tremolo *
            "1050452", // Glissando *
            "1050458", // Staccato *
            "1050468"  // Silence *
        };

    private static readonly HashSet<string> selectableOpponentCardsTarget = new()
    {
        "1050456", // Appoggiatura
        "1050452", // Tremolo
        "1050458", // Staccato
        "1050468"  // Silence
    };

    /// <summary>
    /// Passive actions that lock the tempo. Discarding one calls UnlockTempoIfNeeded.
    /// </summary>
    private static readonly HashSet<string> passiveActionCardsLockTempo = new()
    {
        "1050446", // WhammyBar
        "1050129", // PerpetualMotion
        "1050246", // PowerChord
        "1050546", // Maestro
        "1050147"  // Posse
    };
#endif
    #endregion

    public int cardsInDeckPlayer1, cardsInDeckPlayer2;
    public GameObject[] deckPlayer1, deckPlayer2;

    private CardManager selectedCard;
    public CardManager inGameSelectedCard;
    public bool IsHandlingInstantCard = false;
    public bool isSelectingTargetForInstantAction = false;
    public CardManager selectedInstantActionCard;
    public bool selectOpponentCardsTarget, selectHandCardsTarget;
    public bool deselectCardClicking, discardCardClicking;

    private Camera activeCamera;
    private Camera player1Camera, player2Camera;

    private GameManager gameManager;
    private TempoManager tempoManager;
    private MusicManager musicManager;
    private ItemsManager itemsManager;
    private ConcertPointsManager concertPointsManager;
    private MultiplayerManager multiplayerManager;
    private TutorialManager tutorialManager;

    public Dictionary<GameObject, CardManager> cardManagers;
    private List<string> instantActionCardsThatRequireTarget;

    /// <summary>
    /// Subscribes to tempo changes here. OnDestroy removes the handler again so a destroyed manager
    /// is not called.
    /// </summary>
    private void Awake()
    {
        gameManager = GetComponent<GameManager>();
        tempoManager = GetComponent<TempoManager>();

        musicManager = FindFirstObjectByType<MusicManager>();
        itemsManager = FindFirstObjectByType<ItemsManager>();
        concertPointsManager = GetComponent<ConcertPointsManager>();
        multiplayerManager = GetComponent<MultiplayerManager>();
        tutorialManager = GetComponent<TutorialManager>();

        tempoManager.OnTempoChanged += HandleTempoChanged;
    }

    private void Start()
    {
        InitializeHand(player1Hand, "one");
        InitializeHand(player2Hand, "two");
        // The opening hand holds ids 1 to hand.Length, so the next card drawn is hand.Length + 1.
        nextCardNumberPlayer1 = player1Hand.Length + 1;
        nextCardNumberPlayer2 = player2Hand.Length + 1;

        // Each play line gets exactly as many slots as its type limit allows.
        currentInstrumentInGamePlayer1 = new GameObject[MaxInstruments];
        currentInstrumentInGamePlayer2 = new GameObject[MaxInstruments];
        currentComposerInGamePlayer1 = new GameObject[MaxComposers];
        currentComposerInGamePlayer2 = new GameObject[MaxComposers];
        currentActionPassiveInGamePlayer1 = new GameObject[MaxActionPassive];
        currentActionPassiveInGamePlayer2 = new GameObject[MaxActionPassive];
        currentActionInstantInGamePlayer1 = new GameObject[MaxActionInstant];
        currentActionInstantInGamePlayer2 = new GameObject[MaxActionInstant];
        currentSheetMusicInGamePlayer1 = new GameObject[MaxSheetMusic];
        currentSheetMusicInGamePlayer2 = new GameObject[MaxSheetMusic];

        player1Camera = Camera.main;
        player2Camera = GameObject.FindGameObjectWithTag("Player2Camera").GetComponent<Camera>();

        // Deck counters start from the assigned deck arrays and then drop by one per draw.
        cardsInDeckPlayer1 = deckPlayer1.Length;
        cardsInDeckPlayer2 = deckPlayer2.Length;

        // Resets the discard height in case the Inspector holds a different value.
        discardPosition = -0.0006999969f;

        cardManagers = new Dictionary<GameObject, CardManager>();

        AddCardManagers(deckPlayer1);
        AddCardManagers(deckPlayer2);
    }

    /// <summary>
    /// Registers a lookup from each card object to its CardManager. Null entries and objects
    /// without the component are skipped.
    /// </summary>
    void AddCardManagers(GameObject[] cards)
    {
        foreach (GameObject card in cards)
        {
            if (card != null)
            {
                CardManager cardManager = card.GetComponent<CardManager>();
                if (cardManager != null)
                {
                    cardManagers[card] = cardManager;
                }
            }
        }
    }

    /// <summary>
    /// When it is not the local player's turn, or while the AI plays player two, only the hand
    /// layout is refreshed and mouse input is ignored.
    /// </summary>
    void Update()
    {
        if (gameManager.currentState == GameManager.GameState.Player2GamePhase && gameManager.aiPlayer.player2IsAI)
        {
            UpdateHand(ref cardsInHandPlayer1, ref previousCardCountPlayer1, player1Hand, "one", ref nextCardNumberPlayer1);
            UpdateHand(ref cardsInHandPlayer2, ref previousCardCountPlayer2, player2Hand, "two", ref nextCardNumberPlayer2);
            fullHandPositionPlayer1.transform.localPosition = CalculateHandPosition(cardsInHandPlayer1, true);
            fullHandPositionPlayer2.transform.localPosition = CalculateHandPosition(cardsInHandPlayer2, false);

            return;
        }

        if (!gameManager.aiPlayer.player2IsAI)
        {
            if ((gameManager.currentState == GameManager.GameState.Player1GamePhase && !multiplayerManager.isPlayer1Active)
                || (gameManager.currentState == GameManager.GameState.Player2GamePhase && !multiplayerManager.isPlayer2Active))
            {
                UpdateHand(ref cardsInHandPlayer1, ref previousCardCountPlayer1, player1Hand, "one", ref nextCardNumberPlayer1);
                UpdateHand(ref cardsInHandPlayer2, ref previousCardCountPlayer2, player2Hand, "two", ref nextCardNumberPlayer2);
                fullHandPositionPlayer1.transform.localPosition = CalculateHandPosition(cardsInHandPlayer1, true);
                fullHandPositionPlayer2.transform.localPosition = CalculateHandPosition(cardsInHandPlayer2, false);

                return;
            }
        }

        if (selectedCard != null)
        {
            if (Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1))
            {
                if (gameManager.currentState == GameManager.GameState.Player1GamePhase)
                {
                    activeCamera = player1Camera;
                }
                else if (gameManager.currentState == GameManager.GameState.Player2GamePhase)
                {
                    activeCamera = player2Camera;
                }

                if (activeCamera != null)
                {
                    Ray ray = activeCamera.ScreenPointToRay(Input.mousePosition);
                    RaycastHit hit;

                    // A click that hits no card deselects. A right click on the selected card
                    // discards it. Each action is mirrored to the opponent.
                    if (!Physics.Raycast(ray, out hit) || hit.collider.gameObject.GetComponentInParent<CardManager>() == null)
                    {
                        DeselectCard();
                        // The flag is true only while the message is built, so the opponent
                        // receives exactly which action happened.
                        deselectCardClicking = true;
                        SendCardsClickInfo();
                        deselectCardClicking = false;
                    }
                    else if (selectedCard.cardSelected && Input.GetMouseButtonDown(1))
                    {
                        MoveCardToDiscard();
                        discardCardClicking = true;
                        SendCardsClickInfo();
                        discardCardClicking = false;

                        if (gameManager.tutorial && !gameManager.gameOver)
                        {
                            tutorialManager.TriggerTutorial("T23_DiscardOwnCard", LeanLocalization.GetTranslationText("T23_DiscardOwnCard"));
                        }
                    }
                }
            }
        }

        UpdateHand(ref cardsInHandPlayer1, ref previousCardCountPlayer1, player1Hand, "one", ref nextCardNumberPlayer1);
        UpdateHand(ref cardsInHandPlayer2, ref previousCardCountPlayer2, player2Hand, "two", ref nextCardNumberPlayer2);

        fullHandPositionPlayer1.transform.localPosition = CalculateHandPosition(cardsInHandPlayer1, true);
        fullHandPositionPlayer2.transform.localPosition = CalculateHandPosition(cardsInHandPlayer2, false);
    }

    /// <summary>
    /// The host sends to every connection except its own local one, so it does not receive its own
    /// click. A client sends to the server.
    /// </summary>
    private void SendCardsClickInfo()
    {
        O_CardsMessage o_CardsMessage = new O_CardsMessage
        {
            deselectCardClicking = this.deselectCardClicking,
            discardCardClicking = this.discardCardClicking,
        };

        if (NetworkServer.active)
        {
            foreach (var conn in NetworkServer.connections.Values)
            {
                if (conn != NetworkServer.localConnection)
                {
                    conn.Send(o_CardsMessage);
                    Debug.Log("SendCardClickInfo: Message sent to client");
                }
            }
        }
        else if (NetworkClient.active)
        {
            NetworkClient.Send(o_CardsMessage);
            Debug.Log("SendCardClickInfo: Message sent to server");
        }
    }

    private void OnDestroy()
    {
        if (tempoManager != null)
        {
            tempoManager.OnTempoChanged -= HandleTempoChanged;
        }
    }

    #region Draw
    /// <summary>
    /// Any playerId other than 1 or 2 draws nothing.
    /// </summary>
    public void Draw1Card(int playerId)
    {
        if (playerId == 1)
        {
            DrawCard(ref deckPlayer1, handPositionPlayer1, ref cardsInHandPlayer1, ref cardsInDeckPlayer1, ref currentHandPlayer1);
        }
        else if (playerId == 2)
        {
            DrawCard(ref deckPlayer2, handPositionPlayer2, ref cardsInHandPlayer2, ref cardsInDeckPlayer2, ref currentHandPlayer2);
        }
    }

    public void Draw7Cards()
    {
        StartCoroutine(Draw7CardsDelay());
    }

    public void Draw2Cards(int playerId)
    {
        StartCoroutine(Draw2CardsDelay(playerId));
    }

    public void Draw3Cards(int playerId)
    {
        StartCoroutine(Draw3CardsDelay(playerId));
    }

    /// <summary>
    /// Takes the top card (index 0) of the deck into the hand. Nothing happens when the hand
    /// already holds 7 cards or the deck is empty. The hand layout must have a slot at index
    /// cardsInHand, so handPositionPlayerN needs at least 7 entries.
    /// </summary>
    private void DrawCard(ref GameObject[] deck, GameObject[] hand, ref int cardsInHand, ref int cardsInDeck, ref GameObject[] currentHand)
    {
        if (cardsInHand < 7 && deck.Length > 0)
        {
            GameObject card = deck[0];

            // Shifts the remaining cards down one place and shrinks the array, so deck[0] is
            // always the next card to draw and deck.Length matches the cards left.
            for (int i = 1; i < deck.Length; i++)
            {
                deck[i - 1] = deck[i];
            }
            System.Array.Resize(ref deck, deck.Length - 1);

            cardsInDeck--;

            // Cards without a registered CardManager still move into the hand, but they get no
            // state change, sound or log entry.
            if (cardManagers.TryGetValue(card, out CardManager cardManager))
            {
                cardManager.ChangeState(CardManager.CardState.InHand);
                AddConcertPointIfSheetMusicActive(cardManager);

                cardManager.DrawCardSfx();

                // No log entries are written while the game is in the Starting state, so the
                // opening draw stays out of the log.
                if (gameManager.currentState != GameManager.GameState.Starting)
                {
                    if (cardManager.currentPlayer == CardManager.Player.one)
                    {
                        GameLogger.Instance.Log(string.Format(LeanLocalization.GetTranslationText("DrawCard"), gameManager.GetColoredPlayerName(1)));
                    }
                    else if (cardManager.currentPlayer == CardManager.Player.two)
                    {
                        GameLogger.Instance.Log(string.Format(LeanLocalization.GetTranslationText("DrawCard"), gameManager.GetColoredPlayerName(2)));
                    }
                }
            }

            // The hand array grows by one per draw. The new card is appended, so its index matches
            // the slot it moves to.
            if (currentHand != null)
            {
                System.Array.Resize(ref currentHand, currentHand.Length + 1);
                currentHand[currentHand.Length - 1] = card;
            }

            // Read cardsInHand before the increment below. Its old value is the first free hand
            // slot; for example, 3 cards in hand sends the new card to slot 3.
            StartCoroutine(MoveCardToHand(card, hand[cardsInHand].transform.position, hand[cardsInHand].transform.rotation, 0.8f));

            cardsInHand++;
        }
    }

    /// <summary>
    /// Picks the hand by the id's prefix: ids starting with "one" use player one's hand, and all
    /// other ids use player two's. The matching id is removed and later ids shift left. The last
    /// slot becomes null so UpdateHand can refill it. An unknown id changes nothing.
    /// </summary>
    public void RearrangeHand(string cardIdDrop)
    {
        string[] currentHand = cardIdDrop.StartsWith("one") ? player1Hand : player2Hand;

        for (int i = 0; i < currentHand.Length; i++)
        {
            if (currentHand[i] == cardIdDrop)
            {
                for (int j = i; j < currentHand.Length - 1; j++)
                {
                    currentHand[j] = currentHand[j + 1];
                }
                currentHand[currentHand.Length - 1] = null;
                break;
            }
        }
    }

    /// <summary>
    /// Gives the starting slots ids "one1", "one2" … or "two1" …. RearrangeHand relies on these
    /// prefixes to find the owner's hand.
    /// </summary>
    private void InitializeHand(string[] hand, string playerPrefix)
    {
        for (int i = 0; i < hand.Length; i++)
        {
            hand[i] = $"{playerPrefix}{i + 1}";
        }
    }

    /// <summary>
    /// At most one new id is written per call, into the first null slot, and only when the count
    /// has risen since the last call. The previous count is always synced, so a rise of two between
    /// calls names only one slot.
    /// </summary>
    private void UpdateHand(ref int currentCardCount, ref int previousCardCount, string[] hand, string cardPrefix, ref int nextCardNumber)
    {
        if (currentCardCount > previousCardCount)
        {
            for (int i = 0; i < hand.Length; i++)
            {
                if (hand[i] == null)
                {
                    // New ids continue from nextCardNumber with the player prefix, for example
                    // "two8", so they never repeat an id given earlier.
                    hand[i] = $"{cardPrefix}{nextCardNumber}";
                    nextCardNumber++;
                    break;
                }
            }
        }

        previousCardCount = currentCardCount;
    }

    /// <summary>
    /// Slot i of the string hand is laid out at hand position i, so both arrays must stay in the
    /// same order.
    /// </summary>
    private void UpdateHandPositions(GameObject[] hand, string[] playerHand)
    {
        for (int i = 0; i < playerHand.Length; i++)
        {
            if (playerHand[i] != null)
            {
                GameObject card = FindCardInHand(playerHand[i]);
                if (card != null)
                {
                    StartCoroutine(MoveCardToHand(card, hand[i].transform.position, hand[i].transform.rotation, 0.05f));
                }
            }
        }
    }

    /// <summary>
    /// Searches player one's hand first, then player two's. It returns null when the id is in
    /// neither.
    /// </summary>
    private GameObject FindCardInHand(string cardId)
    {
        foreach (var card in currentHandPlayer1)
        {
            if (card != null && cardManagers.TryGetValue(card, out CardManager cardManager) && cardManager.cardId == cardId)
            {
                return card;
            }
        }

        foreach (var card in currentHandPlayer2)
        {
            if (card != null && cardManagers.TryGetValue(card, out CardManager cardManager) && cardManager.cardId == cardId)
            {
                return card;
            }
        }

        return null;
    }

    private void UpdateHandCardPosition(GameObject[] handPositions, GameObject[] currentHand)
    {
        for (int i = 0; i < currentHand.Length; i++)
        {
            if (currentHand[i] != null)
            {
                currentHand[i].transform.position = handPositions[i].transform.position;
                currentHand[i].transform.rotation = handPositions[i].transform.rotation;
            }
        }
    }

    /// <summary>
    /// Centres a partly filled hand. Each missing card shifts the hand by 0.035 toward the centre.
    /// For example, 4 cards gives (7 - 4) * 0.035 = 0.105, negated for player two. A full hand sits
    /// at 0, and an empty hand uses a fixed 0.21.
    /// </summary>
    private Vector3 CalculateHandPosition(int cardsInHand, bool isPlayer1)
    {
        if (cardsInHand == 7)
        {
            return new Vector3(0, 0, 0);
        }
        else if (cardsInHand == 0 && isPlayer1)
        {
            return new Vector3(0.21f, 0, 0);
        }
        else if (cardsInHand == 0 && !isPlayer1)
        {
            return new Vector3(-0.21f, 0, 0);
        }
        else
        {
            float xOffset = (7 - cardsInHand) * 0.035f;
            return new Vector3(isPlayer1 ? xOffset : -xOffset, 0, 0);
        }
    }
    #endregion

    #region Draw / Select / Discard / Play
    /// <summary>
    /// Ignored while an instant card is being handled. Any earlier selection is cleared first, and
    /// a targeting instant action starts target selection.
    /// </summary>
    public void SelectCard(CardManager card)
    {
        if (!IsHandlingInstantCard)
        {
            if (selectedCard != null)
            {
                DeselectCard();
            }

            if (card.currentSubtype == CardManager.CardSubtype.Instant && DoesInstantActionCardRequireTarget(card.cardNameKey))
            {
                isSelectingTargetForInstantAction = true;
                selectedInstantActionCard = card;
            }

            if (selectedCard != null)
            {
                DeselectCurrentCard();
            }

            selectedCard = card;

            // Cards in the discard pile can be selected silently, without the select sound.
            if (selectedCard.currentState != CardManager.CardState.InDiscard && selectedCard.currentState != CardManager.CardState.InDiscard)
            {
                selectedCard.SelectCardSfx();
            }

            SelectCurrentCard();
        }
    }

    /// <summary>
    /// Clears every selection reference together, so no instant card or in-game target stays
    /// attached to a released card.
    /// </summary>
    public void DeselectCard()
    {
        if (selectedCard != null)
        {
            DeselectCurrentCard();
            selectedCard = null;
            selectedInstantActionCard = null;
            inGameSelectedCard = null;
        }
    }

    /// <summary>
    /// Shows the selection mark only for cards in hand or in play, and only during a player's game
    /// phase.
    /// </summary>
    public void SelectCurrentCard()
    {
        if (selectedCard.currentState == CardManager.CardState.InHand || selectedCard.currentState == CardManager.CardState.InGame)
        {
            if (gameManager.currentState == GameManager.GameState.Player1GamePhase || gameManager.currentState == GameManager.GameState.Player2GamePhase)
            {
                selectedCard.imageCardSelected.SetActive(true);
                selectedCard.cardSelected = true;
            }
        }
    }

    /// <summary>
    /// Also clears the targeting flags, so a new selection starts without a pending target.
    /// </summary>
    private void DeselectCurrentCard()
    {
        if (inGameSelectedCard != null)
        {
            inGameSelectedCard.HighlightCardForSelection(false);
        }

        selectedCard.HighlightCardForSelection(false);

        selectedCard.imageCardSelected.SetActive(false);
        selectedCard.cardSelected = false;

        selectHandCardsTarget = false;
        isSelectingTargetForInstantAction = false;
    }

    /// <summary>
    /// Also sets selectOpponentCardsTarget as a side effect. It is reset on every call and becomes
    /// true only for cards in selectableOpponentCardsTarget.
    /// </summary>
    public bool DoesInstantActionCardRequireTarget(string cardNameKey)
    {
        bool requiresTarget = instantActionCardsRequireTarget.Contains(cardNameKey);
        selectOpponentCardsTarget = false;

        if (selectableOpponentCardsTarget.Contains(cardNameKey))
        {
            selectOpponentCardsTarget = true;
        }

        return requiresTarget;
    }

    public void DiscardSelectedCard()
    {
        if (selectedCard != null)
        {
            DeselectCurrentCard();

            MoveCardToDiscard();
            selectedCard = null;
        }
    }

    /// <summary>
    /// Only a card found in currentHand is moved. It is appended to the discard array, and the
    /// later hand cards shift down one place. A card not in the hand, or a null array, leaves both
    /// arrays unchanged.
    /// </summary>
    public void CardToDiscard(GameObject card, ref GameObject[] currentHand, ref GameObject[] currentDiscard)
    {
        if (currentHand != null && currentDiscard != null)
        {
            int index = System.Array.IndexOf(currentHand, card);
            if (index != -1)
            {
                System.Array.Resize(ref currentDiscard, currentDiscard.Length + 1);
                currentDiscard[currentDiscard.Length - 1] = card;

                for (int i = index; i < currentHand.Length - 1; i++)
                {
                    currentHand[i] = currentHand[i + 1];
                }
                System.Array.Resize(ref currentHand, currentHand.Length - 1);
            }
        }
    }

    /// <summary>
    /// Only cards still in the InGame state free a type slot. Cards from the hand or the discard
    /// pile leave the counters untouched.
    /// </summary>
    private void UpdateCountersOnDiscard(CardManager card)
    {
        if (card.currentState == CardManager.CardState.InGame)
        {
            switch (card.currentType)
            {
                case CardManager.CardType.SheetMusic:
                    if (card.currentPlayer == CardManager.Player.one)
                        cardsInSheetMusicPlayer1--;
                    else
                        cardsInSheetMusicPlayer2--;
                    break;
                case CardManager.CardType.Composer:
                    if (card.currentPlayer == CardManager.Player.one)
                        cardsInComposerPlayer1--;
                    else
                        cardsInComposerPlayer2--;
                    break;
                case CardManager.CardType.Instrument:
                    if (card.currentPlayer == CardManager.Player.one)
                        cardsInInstrumentPlayer1--;
                    else
                        cardsInInstrumentPlayer2--;
                    break;
                case CardManager.CardType.Action:
                    if (card.currentSubtype == CardManager.CardSubtype.Passive)
                    {
                        if (card.currentPlayer == CardManager.Player.one)
                            cardsInActionPassivePlayer1--;
                        else
                            cardsInActionPassivePlayer2--;
                    }
                    if (card.currentSubtype == CardManager.CardSubtype.Instant)
                    {
                        if (card.currentPlayer == CardManager.Player.one)
                            cardsInActionInstantPlayer1--;
                        else
                            cardsInActionInstantPlayer2--;
                    }
                    break;
            }
        }
    }

    public void MoveCardToDiscard()
    {
        // Protected cards are refused with the invalid sound, and nothing else changes.
        if (selectedCard == null || selectedCard.currentProtectionLevel == CardManager.ProtectionLevel.DiscardProtect || selectedCard.currentProtectionLevel == CardManager.ProtectionLevel.FullProtect)
        {
            if (selectedCard != null)
            {
                selectedCard.InvalidCardSfx();
            }
            return;
        }

        selectedCard.desactivateAllProtection();

        // Tempo is unlocked by card id before the card leaves play, and only for the passive cards
        // listed in passiveActionCardsLockTempo.
        if (passiveActionCardsLockTempo.Contains(selectedCard.cardNameKey))
        {
            tempoManager.UnlockTempoIfNeeded(selectedCard.cardId);
        }

        selectedCard.DiscardCardSfx();

        if (gameManager.currentState == GameManager.GameState.Player1GamePhase || gameManager.currentState == GameManager.GameState.Player2GamePhase)
        {
            if ((selectedCard.currentPlayer == CardManager.Player.one && selectedCard.currentState != CardManager.CardState.InDiscard && selectedCard.currentState != CardManager.CardState.InDiscard) ||
                (selectedCard.currentPlayer == CardManager.Player.two && selectedCard.currentState != CardManager.CardState.InDiscard && selectedCard.currentState != CardManager.CardState.InDiscard))
            {

                // An in-game card frees its slot in its line array. The slot is set to null, not
                // removed, so the array keeps its fixed Max size.
                if (selectedCard.currentState == CardManager.CardState.InGame)
                {
                    var lineArray = GetCurrentPlayArray(selectedCard);
                    int index = System.Array.IndexOf(lineArray, selectedCard.gameObject);
                    if (index != -1)
                    {
                        lineArray[index] = null;
                    }
                }

                // The hand counter drops only for cards discarded from the hand. In-game cards do
                // not count toward it.
                if (selectedCard.currentState == CardManager.CardState.InHand)
                {
                    if (selectedCard.currentPlayer == CardManager.Player.one)
                    {
                        cardsInHandPlayer1--;
                    }
                    else if (selectedCard.currentPlayer == CardManager.Player.two)
                    {
                        cardsInHandPlayer2--;
                    }
                }

                // Removes the card's id from the string hand before the positions are re-laid, so
                // the remaining cards close the gap.
                selectedCardId = selectedCard.cardId;
                RearrangeHand(selectedCardId);

                GameObject card = selectedCard.gameObject;

                if (selectedCard.currentPlayer == CardManager.Player.one)
                {
                    GameLogger.Instance.Log(string.Format(LeanLocalization.GetTranslationText("DiscardCard"), gameManager.GetColoredPlayerName(1), selectedCard.cardName.text));
                    CardToDiscard(card, ref currentHandPlayer1, ref currentDiscardPlayer1);
                    UpdateHandPositions(handPositionPlayer1, player1Hand);
                }
                else
                {
                    GameLogger.Instance.Log(string.Format(LeanLocalization.GetTranslationText("DiscardCard"), gameManager.GetColoredPlayerName(2), selectedCard.cardName.text));
                    CardToDiscard(card, ref currentHandPlayer2, ref currentDiscardPlayer2);
                    UpdateHandPositions(handPositionPlayer2, player2Hand);
                }

                // This must run before ChangeState(InDiscard) below. UpdateCountersOnDiscard only
                // decrements counters for cards still in the InGame state.
                UpdateCountersOnDiscard(selectedCard);

                // The discard pile sits at a fixed height. Player one's pile is at z = 0.1 and
                // player two's at z = -0.1.
                Vector3 targetLocalPosition = new Vector3(0, this.discardPosition, selectedCard.currentPlayer == CardManager.Player.one ? 0.1f : -0.1f);
                StartCoroutine(MoveCardToDiscard(selectedCard.gameObject, targetLocalPosition, 0.8f));

                selectedCard.ActivateCard(true, false);
                selectedCard.ChangeState(CardManager.CardState.InDiscard);

                // Instrument activation and bonuses are recomputed after the card has become
                // InDiscard, so the discarded card no longer counts.
                CheckAndActivateInstruments();
                RecalculateBonuses();
                UpdateInstrumentCardsState();

                DeselectCard();
            }
        }
    }

    public void PlayCard()
    {
        if (selectedCard == null)
        {
            Debug.LogWarning("No card is selected to play.");
            return;
        }

        if (!CanPlayCardOfType(selectedCard))
        {
            selectedCard.InvalidCardSfx();
            return;
        }

        if (selectedCard.inspirationPoints > gameManager.inspirationPointsPlayer1 && selectedCard.currentPlayer == CardManager.Player.one)
        {
            selectedCard.InvalidCardSfx();

            // Tutorial hints are triggered only for player one's failed plays.
            if (gameManager.tutorial && !gameManager.gameOver)
            {
                tutorialManager.TriggerTutorial("T20_InspirationCost", LeanLocalization.GetTranslationText("T20_InspirationCost"));
            }

            return;
        }
        else if (selectedCard.inspirationPoints > gameManager.inspirationPointsPlayer2 && selectedCard.currentPlayer == CardManager.Player.two)
        {
            selectedCard.InvalidCardSfx();

            return;
        }

        selectedCard.currentInGameState = CardManager.InGameState.Active;

        selectedCard.PlaceCardSfx();

        if (gameManager.currentState == GameManager.GameState.Player1GamePhase || gameManager.currentState == GameManager.GameState.Player2GamePhase)
        {
            // Only a card leaving the hand takes a slot; a card already on the table counts once.
            if (selectedCard.currentState == CardManager.CardState.InHand)
                UpdateCardCounters(selectedCard);

            if (selectedCard.currentPlayer == CardManager.Player.one && selectedCard.currentState == CardManager.CardState.InHand)
            {
                GameLogger.Instance.Log(string.Format(LeanLocalization.GetTranslationText("PlayCard"), gameManager.GetColoredPlayerName(1), selectedCard.cardName.text));
                cardsInHandPlayer1--;

                Vector3 playPosition = CalculatePlayPosition(CardManager.Player.one);
                StartCoroutine(MoveCardToPlay(selectedCard.gameObject, playPosition, 0.8f));

                // The cost is paid as a negative change to the owner's inspiration points. The
                // checks above already made sure the owner can afford it.
                gameManager.UpdateInspirationPoints(-selectedCard.inspirationPoints, 1);

                // The state changes to InGame before WhenPlayEffect, so play effects see the card
                // as already on the table.
                selectedCard.ChangeState(CardManager.CardState.InGame);

                WhenPlayEffect();

                selectedCardId = selectedCard.cardId;
                RearrangeHand(selectedCardId);

                GameObject card = selectedCard.gameObject;
                CardToPlay(card, ref currentHandPlayer1);
                UpdateHandPositions(handPositionPlayer1, player1Hand);
            }
            else if (selectedCard.currentPlayer == CardManager.Player.two && selectedCard.currentState == CardManager.CardState.InHand)
            {
                GameLogger.Instance.Log(string.Format(LeanLocalization.GetTranslationText("PlayCard"), gameManager.GetColoredPlayerName(2), selectedCard.cardName.text));
                cardsInHandPlayer2--;

                Vector3 playPosition = CalculatePlayPosition(CardManager.Player.two);
                StartCoroutine(MoveCardToPlay(selectedCard.gameObject, playPosition, 0.8f));

                gameManager.UpdateInspirationPoints(-selectedCard.inspirationPoints, 2);

                selectedCard.ChangeState(CardManager.CardState.InGame);

                WhenPlayEffect();

                selectedCardId = selectedCard.cardId;
                RearrangeHand(selectedCardId);

                GameObject card = selectedCard.gameObject;
                CardToPlay(card, ref currentHandPlayer2);
                UpdateHandPositions(handPositionPlayer2, player2Hand);
            }

            // Runs after both hand branches, so bonuses and instrument states are refreshed even
            // when the card was not in a hand.
            RecalculateBonuses();
            UpdateInstrumentCardsState();
            CheckAndActivateInstruments();
            DeselectCard();
        }
    }

    private void UpdateCardCounters(CardManager card)
    {
        switch (card.currentType)
        {
            case CardManager.CardType.SheetMusic:
                if (card.currentPlayer == CardManager.Player.one)
                    cardsInSheetMusicPlayer1++;
                else
                    cardsInSheetMusicPlayer2++;
                break;
            case CardManager.CardType.Composer:
                if (card.currentPlayer == CardManager.Player.one)
                    cardsInComposerPlayer1++;
                else
                    cardsInComposerPlayer2++;
                break;
            case CardManager.CardType.Instrument:
                if (card.currentPlayer == CardManager.Player.one)
                    cardsInInstrumentPlayer1++;
                else
                    cardsInInstrumentPlayer2++;
                break;
            case CardManager.CardType.Action:
                if (card.currentSubtype == CardManager.CardSubtype.Passive)
                {
                    if (card.currentPlayer == CardManager.Player.one)
                        cardsInActionPassivePlayer1++;
                    else
                        cardsInActionPassivePlayer2++;
                }
                if (card.currentSubtype == CardManager.CardSubtype.Instant)
                {
                    if (card.currentPlayer == CardManager.Player.one)
                        cardsInActionInstantPlayer1++;
                    else
                        cardsInActionInstantPlayer2++;
                }
                break;
        }
    }

    /// <summary>
    /// Checks the per-player limit for the card's type against the counters. Any type not listed
    /// here is allowed.
    /// </summary>
    private bool CanPlayCardOfType(CardManager card)
    {
        switch (card.currentType)
        {
            case CardManager.CardType.SheetMusic:
                return card.currentPlayer == CardManager.Player.one && cardsInSheetMusicPlayer1 < MaxSheetMusic ||
                       card.currentPlayer == CardManager.Player.two && cardsInSheetMusicPlayer2 < MaxSheetMusic;
            case CardManager.CardType.Composer:
                return card.currentPlayer == CardManager.Player.one && cardsInComposerPlayer1 < MaxComposers ||
                       card.currentPlayer == CardManager.Player.two && cardsInComposerPlayer2 < MaxComposers;
            case CardManager.CardType.Instrument:
                return card.currentPlayer == CardManager.Player.one && cardsInInstrumentPlayer1 < MaxInstruments ||
                       card.currentPlayer == CardManager.Player.two && cardsInInstrumentPlayer2 < MaxInstruments;
            case CardManager.CardType.Action:
                if (card.currentSubtype == CardManager.CardSubtype.Passive)
                {
                    return card.currentPlayer == CardManager.Player.one && cardsInActionPassivePlayer1 < MaxActionPassive ||
                           card.currentPlayer == CardManager.Player.two && cardsInActionPassivePlayer2 < MaxActionPassive;
                }
                if (card.currentSubtype == CardManager.CardSubtype.Instant)
                {
                    return card.currentPlayer == CardManager.Player.one && cardsInActionInstantPlayer1 < MaxActionInstant ||
                           card.currentPlayer == CardManager.Player.two && cardsInActionInstantPlayer2 < MaxActionInstant;
                }
                break;
        }
        return true;
    }
    #endregion
}
