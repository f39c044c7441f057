/*
 * Runs one match of a two-player card game as a state machine. ChangeState is the single entry
 * point, and each state either schedules the next one after a short WaitAndChangeState delay or
 * waits for a turn timer or an EndTurn call. Awake wires up sibling managers and picks the table
 * material. Start registers the Mirror message handlers and enters WaitingForPlayers, and Update
 * checks for game over every frame until the GameOver state is reached. Before the first turn,
 * DetermineFirstPlayer rolls dice locally, or on the server in networked play, where rolls and
 * confirmations are exchanged with the client through O_DiceRollMessage. Concert and inspiration
 * points live in this class, change only through clamped update methods, and decide the winner
 * once a score limit or an empty deck ends the match.
 */
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using Mirror;
using TMPro;
using UnityEngine.SceneManagement;
using Steamworks;
using Lean.Localization;

/// <summary>
/// Holds all per-match scores, timers and flags. Awake fetches TurnManager, DiceManager,
/// GameOverManager, PlayerNamesManager, CardsManager, TempoManager and TutorialManager with
/// GetComponent, so they must sit on the same GameObject.
/// </summary>
public class GameManager : MonoBehaviour
{
    // Persistent game variables
    public GameState currentState;
    /// <summary>
    /// Score that ends the match. Concert points are clamped to it, and
    /// CheckForMaxConcertPointsChange logs any change to it at runtime.
    /// </summary>
    public int MaxConcertPoints = 100;
    /// <summary>
    /// TurnTimerCoroutine writes this every second. It is reset to 90 in the recovery phase, when
    /// the timer starts and in EndTurn, and player 2's counter below works the same way.
    /// </summary>
    public int countdownTimerPlayer1 = 90; // 90 seconds
    public int countdownTimerPlayer2 = 90; // 90 seconds
    /// <summary>
    /// Grows in FixedUpdate only while isTiming is true. At game over it is rounded and appended to
    /// the saved stats.
    /// </summary>
    public float matchTime = 0f; // Time
    private bool isTiming = false;
    public GameObject[] curtain; // Curtains
    public MeshRenderer mainTable;
    public int startingPlayer; // Set the starting player for
    // first turn
    private bool diceRollConfirmed = false; // Flag to check if dice roll is confirmed by the client
    /// <summary>
    /// True while DetermineFirstPlayer is running. The WaitForClientState and WaitForServerState
    /// replies are held back until it is set.
    /// </summary>
    private bool determineFirstPlayerStarted = false;
    /// <summary>
    /// Set by ServerOnDiceRollMessageReceived from the message's ready field. The later
    /// confirmation message is built without ready, so its arrival sets this back to false.
    /// </summary>
    private bool clientReady = false;
    /// <summary>
    /// Ends both periodic ready-message loops. Each loop sets it to false when it starts, and the
    /// Starting state sets it to true.
    /// </summary>
    private bool confirmed;
    public int concertPointsPlayer1; // Player 1 points
    public int concertPointsPlayer2; // Player 2 points
    public int inspirationPointsPlayer1; // Player 1 resources
    public int inspirationPointsPlayer2; // Player 2 resources
    private const int MaxInspirationPoints = 10;
    private const int MinInspirationPoints = 0;
    private const int MinConcertPoints = 0;
    /// <summary>
    /// Last limit seen by CheckForMaxConcertPointsChange. Start seeds it so the initial value is
    /// never logged as a change.
    /// </summary>
    private int _previousMaxConcertPoints;
    public string playerName1;
    public string playerName2;
    public int player1Roll;
    public int player2Roll;
    /// <summary>
    /// Handle to the running turn timer, so ChangeState and EndTurn can stop it. Only
    /// TurnTimerCoroutine is tracked here; the delayed WaitAndChangeState transitions are not.
    /// </summary>
    private Coroutine gamePhaseTimerCoroutine;
    public bool gameOver;
    public bool friendVsFriend;
    public bool tutorial;
    public bool campaign;
    /// <summary>
    /// Guards StartMatch, so a second call neither restarts the match clock nor queues another
    /// Starting transition.
    /// </summary>
    private bool matchStarted;
    /// <summary>
    /// Empty-deck penalty applied in that player's scoring phase. It doubles after each use, giving
    /// -1, -2, -4, -8 and so on.
    /// </summary>
    public int penaltyPlayer1 = -1;
    public int penaltyPlayer2 = -1;
    /// <summary>
    /// True from Start until the GameOver state clears it.
    /// </summary>
    public bool serverReadyInRematch;
    /// <summary>
    /// Hidden by the server in DetermineFirstPlayer once the client has reported that it is ready.
    /// </summary>
    public GameObject[] waitingPlayer;
    // Managers
    TurnManager turnManager;
    public DiceManager diceManager;
    GameOverManager gameOverManager;
    PlayerNamesManager playerNamesManager;
    CardsManager cardsManager;
    TempoManager tempoManager;
    AudioManager audioManager;
    MusicManager musicManager;
    public AIPlayer aiPlayer;
    PlayerStats playerStats;
    public LoadScene loadScene;
    public MultiplayerManager multiplayerManager;
    public TutorialManager tutorialManager;
    public TurnButton turnButtonP1; // Assign in inspector
    public TurnButton turnButtonP2; // Assign in inspector

    public GameObject helpButton;

    /// <summary>
    /// Counts finished turns of both players. currentRound grows only when the player who did not
    /// start ends a turn. Both start at zero and change only in EndTurnPhaseActions.
    /// </summary>
    public int currentTurn { get; private set; }
    public int currentRound { get; private set; }

    /// <summary>
    /// Raised from EndTurnPhaseActions after the turn and round counters are updated. Because the
    /// event is static, subscribers hear it from any GameManager instance.
    /// </summary>
    public static event System.Action OnTurnEnd;

    /// <summary>
    /// The integer overload of Random.Range excludes its upper bound, hence sides + 1. With 6 sides
    /// the result is 1 to 6.
    /// </summary>
    public int RollDice(int sides)
    {
        return Random.Range(1, sides + 1); // Returns a number between 1 and sides (inclusive)
    }

    /// <summary>
    /// Runs before Start, so manager references, mode flags and the table material are in place
    /// before the first state change.
    /// </summary>
    void Awake()
    {
        // Curtain
        foreach (GameObject curtain in curtain)
        {
            curtain.SetActive(true);
        }

        // Get Data
        LeanLocalization.SetCurrentLanguageAll(PlayerPrefs.GetString("GameLanguage"));
        // Local managers come from this GameObject. Audio, music, AI, scene loading and
        // multiplayer are looked up across the scene, taking the first instance found.
        turnManager = GetComponent<TurnManager>();
        diceManager = GetComponent<DiceManager>();
        gameOverManager = GetComponent<GameOverManager>();
        playerNamesManager = GetComponent<PlayerNamesManager>();
        cardsManager = GetComponent<CardsManager>();
        tempoManager = GetComponent<TempoManager>();
        audioManager = FindFirstObjectByType<AudioManager>();
        musicManager = FindFirstObjectByType<MusicManager>();
        aiPlayer = FindFirstObjectByType<AIPlayer>();
        loadScene = FindFirstObjectByType<LoadScene>();
        multiplayerManager = FindFirstObjectByType<MultiplayerManager>();
        tutorialManager = GetComponent<TutorialManager>();

        // Load booleans
        PlayerDecks loadedDecks = DeckSaveLoadManager.LoadDecks();
        // The mode flags are read from the saved deck data rather than set on this component, and
        // the branches below depend on them.
        friendVsFriend = loadedDecks.friendVsFriend;
        tutorial = loadedDecks.tutorial;
        campaign = loadedDecks.campaign;

        // Randomize table
        if (NetworkServer.active && !loadedDecks.player2IsAI) // Server materials random
        {
            // The host picks any table material at random and records its name on
            // MultiplayerManager.
            Material[] materials = Resources.LoadAll<Material>("Materials/Table");
            // An empty material folder leaves the table's current material untouched. The tutorial
            // and fallback branches use the same check.
            if (materials.Length > 0)
            {
                Material randomMaterial = materials[Random.Range(0, materials.Length)];
                mainTable.material = randomMaterial;
                multiplayerManager.mainTableMaterialName = randomMaterial.name;
            }
        }
        else if (NetworkClient.active && !loadedDecks.player2IsAI) // Client receive material name from server
        {
            // A client does not choose a material itself; it only tells the server it is ready to
            // receive one.
            NetworkClient.Send(new ReadyToReceiveMaterialMessage());
        }
        else if (tutorial && loadedDecks.player2IsAI)
        {
            Material[] materials = Resources.LoadAll<Material>("Materials/Table");

            if (materials.Length > 0)
            {
                // The tutorial always uses the material at index 1 of the loaded list instead of a
                // random one.
                Material randomMaterial = materials[1];
                mainTable.material = randomMaterial;
            }
        }
        else // Singleplayer random material
        {
            Material[] materials = Resources.LoadAll<Material>("Materials/Table");

            if (materials.Length > 0)
            {
                // Every case not matched above picks uniformly among all table materials.
                Material randomMaterial = materials[Random.Range(0, materials.Length)];
                mainTable.material = randomMaterial;
            }
        }

        // Enable tutorial help button
        if (tutorial)
        {
            // The help button is visible only in tutorial matches and is hidden in every other
            // mode.
            helpButton.SetActive(true);
        }
        else { helpButton.SetActive(false); }

        // Set tables according opponents
        if (campaign)
        {
            // Campaign matches override the table chosen above, based on the saved opponent id.
            // Indices up to 6 are read, so the folder must hold at least seven materials. An
            // opponent that matches no case keeps the earlier table.
            Material[] materials = Resources.LoadAll<Material>("Materials/Table");
            PlayerCampaign playerCampaign = CampaignSaveLoadManager.LoadCampaign();
            // Each prefix, underscore included, maps to one fixed index. Maestro is matched on the
            // whole id and loads a separate material by its path.
            if (playerCampaign.currentOpponent.StartsWith("R_"))
            { mainTable.material = materials[1]; }
            else if (playerCampaign.currentOpponent.StartsWith("B_"))
            { mainTable.material = materials[6]; }
            else if (playerCampaign.currentOpponent.StartsWith("C_"))
            { mainTable.material = materials[4]; }
            else if (playerCampaign.currentOpponent.StartsWith("Ro_"))
            { mainTable.material = materials[5]; }
            else if (playerCampaign.currentOpponent.StartsWith("I_"))
            { mainTable.material = materials[0]; }
            else if (playerCampaign.currentOpponent.StartsWith("M_"))
            { mainTable.material = materials[3]; }
            else if (playerCampaign.currentOpponent == "Maestro")
            { mainTable.material = Resources.Load<Material>("Materials/VelvetMaestro"); }
        }
    }

    void Start()
    {
        // Resetting the clock here covers the case where fields were left set from before. Timing
        // only starts again through StartMatch or the offline branch of WaitingForPlayers.
        matchTime = 0f;
        isTiming = false;

        // Without this seed, the first Update would see a mismatch and log the starting limit as a
        // change.
        _previousMaxConcertPoints = MaxConcertPoints; // Initialize _previousMaxConcertPoints
        gameOver = false; // Mirror loadscene bug fix

        // Entering WaitingForPlayers starts either a ready-message loop or, offline against the
        // AI, the delayed move to Starting.
        ChangeState(GameState.WaitingForPlayers); // Game waiting state

        // Server and Client notify each other they are ready every 2 seconds
        if (!tutorial && !aiPlayer.player2IsAI)
        {
            // Handlers are registered only for networked, non-tutorial matches. ReplaceHandler
            // swaps out any handler already registered for that message type instead of adding
            // another.
            NetworkClient.ReplaceHandler<ServerReadyMessage>(SyncManager.Instance.OnServerReadyMessageReceived);
            NetworkServer.ReplaceHandler<ClientReadyMessage>(SyncManager.Instance.OnClientReadyMessageReceived);

            //Turn dice messages
            NetworkServer.ReplaceHandler<O_DiceRollMessage>(ServerOnDiceRollMessageReceived);
            // Both sides handle O_DiceRollMessage. The server receives readiness and confirmations
            // from the client, and the client receives the rolls and the server's confirmation
            // echo.
            NetworkClient.ReplaceHandler<O_DiceRollMessage>(ClientOnDiceRollMessageReceived);
        }
        // Stays true for the rest of the match; only the GameOver state sets it back to false.
        serverReadyInRematch = true;
    }

    /// <summary>
    /// Polled every frame until GameOver, so a score change made anywhere ends the match on the
    /// next frame, provided the current state allows it.
    /// </summary>
    void Update()
    {
        if (currentState != GameState.GameOver)
        {
            CheckForGameOver();
            CheckForMaxConcertPointsChange();
        }
    }

    /// <summary>
    /// Sums the fixed timestep, so matchTime follows game time. For example, with a 0.02 s step, 50
    /// physics ticks add one second.
    /// </summary>
    void FixedUpdate()
    {
        if (isTiming)
        {
            matchTime += Time.fixedDeltaTime;
        }
    }

    /// <summary>
    /// Every state transition goes through here. Once GameOver is set, all later calls are ignored,
    /// and any running turn timer is stopped before the new state's actions run. A turn flows
    /// through Recovery, Scoring 0.5 s later, Game 1 s later, then End, and the other player's
    /// Recovery 1 s after that.
    /// </summary>
    public void ChangeState(GameState newState)
    {
        if (currentState == GameState.GameOver) return;

        // Without this, the old timer would keep counting and later force a transition of its own.
        if (gamePhaseTimerCoroutine != null)
        {
            StopCoroutine(gamePhaseTimerCoroutine);
            gamePhaseTimerCoroutine = null;
        }

        currentState = newState;

        switch (newState)
        {
            case GameState.WaitingForPlayers: // Waiting for player state
                GameLogger.Instance.Log(LeanLocalization.GetTranslationText("WaitingForPlayers"));

                if (NetworkServer.active)
                {
                    // The host repeats ServerReadyMessage to remote clients, and a client repeats
                    // ClientReadyMessage, every 2 seconds until the Starting state sets confirmed.
                    StartCoroutine(SendServerReadyMessagePeriodically());
                }
                else if (NetworkClient.active)
                {
                    StartCoroutine(SendClientReadyMessagePeriodically());
                }
                else if (!NetworkServer.active && !NetworkClient.active && aiPlayer.player2IsAI)
                {
                    // Offline AI matches skip the handshake. They perform the same steps as
                    // StartMatch, but without its matchStarted guard.
                    matchTime = 0f;
                    isTiming = true;

                    GameLogger.Instance.Log(GetColoredPlayerName(1) + " VS " + GetColoredPlayerName(2));
                    StartCoroutine(WaitAndChangeState(GameState.Starting, 4f));
                }
                break;

            case GameState.Starting: // Starting
                if (tutorial && !gameOver)
                {
                    tutorialManager.TriggerTutorial("T1_Starting", LeanLocalization.GetTranslationText("T1_Starting"));
                }

                // DetermineFirstPlayer runs as its own coroutine and later moves to the first
                // recovery phase. Setting confirmed ends the ready loops at their next 2-second
                // check.
                StartCoroutine(DetermineFirstPlayer());
                confirmed = true;
                break;

            #region Player 1 Phase
            // Recovery hands the active player their turn button, a fresh 90-second timer value, 5
            // inspiration points (capped at 10) and one card, then moves to scoring after 0.5 s.
            case GameState.Player1RecoveryPhase: // Recovery Phase
                musicManager.SheetMusicAudioStart(GameState.Player1GamePhase);
                cardsManager.RecalculateBonuses();
                turnManager.ActivatePlayer1TurnButton();
                countdownTimerPlayer1 = 90; // Reset countdown timer

                GameLogger.Instance.Log(string.Format(LeanLocalization.GetTranslationText("BeginsPlayerTurn"), GetColoredPlayerName(1)));
                if (tutorial && !gameOver)
                {
                    tutorialManager.TriggerTutorial("T5_RecoveryScoringPhase", LeanLocalization.GetTranslationText("T5_RecoveryScoringPhase"));
                }

                UpdateInspirationPoints(5, 1);
                cardsManager.Draw1Card(1);
                StartCoroutine(WaitAndChangeState(GameState.Player1ScoringPhase, 0.5f));
                break;

            case GameState.Player1ScoringPhase: // Scoring Phase
                // The per-card text animation runs as a separate coroutine, while the total is
                // computed and applied at once. The score therefore already holds its new value
                // while the animation plays.
                List<CardManager> cards = cardsManager.GetCardsInGame(1);
                StartCoroutine(AnimateConcertPoints(cards));

                // Each scoring phase adds the whole on-table total again, so points pile up turn
                // by turn. For example, cards worth 12 in total add 12 in every player-1 scoring
                // phase until the limit, 100 by default, is reached.
                int p1TotalConcertPoints = cardsManager.GetTotalConcertPointsForPlayer(1);
                UpdateConcertPoints(p1TotalConcertPoints, 1);
                // Called in both scoring states. It checks currentState itself, so here only
                // player 1's penalty can apply.
                EmptyDeckPenalty();

                // Runs after the score update but reads the card total directly, so the clamped
                // score does not affect the achievement check.
                CheckTotalConcertPointsForPlayer(1);

                GameLogger.Instance.Log(string.Format(LeanLocalization.GetTranslationText("PlayerCurrentConcertPoints"), GetColoredPlayerName(1), concertPointsPlayer1));

                // The score is final before the 1 s delay, so CheckForGameOver can end the match
                // during this wait if the limit was reached.
                StartCoroutine(WaitAndChangeState(GameState.Player1GamePhase, 1f));
                break;

            case GameState.Player1GamePhase: // Game Phase
                // The game phase clears any selected card and starts the 90-second timer, which
                // forces the end phase if the player never ends the turn.
                cardsManager.DeselectCard();
                StartTurnTimer(1, GameState.Player1EndPhase);
                if (tutorial && !gameOver)
                {
                    tutorialManager.TriggerTutorial("T6_GamePhase", LeanLocalization.GetTranslationText("T6_GamePhase"));
                }
                break;

            case GameState.Player1EndPhase:// End Phase
                GameLogger.Instance.Log(string.Format(LeanLocalization.GetTranslationText("EndsPlayerTurn"),GetColoredPlayerName(1)));
                musicManager.SheetMusicAudioStop();
                // Turn and round counters advance and OnTurnEnd fires before the next player's
                // recovery, which follows 1 s later.
                EndTurnPhaseActions(1);
                if (tutorial && !gameOver)
                {
                    tutorialManager.TriggerTutorial("T7_EndTurn", LeanLocalization.GetTranslationText("T7_EndTurn"));
                }
                StartCoroutine(WaitAndChangeState(GameState.Player2RecoveryPhase, 1f));
                break;
            #endregion
            #region Player 2 Phase
            // Mirrors player 1's recovery, except that no tutorial prompt is triggered for player
            // 2.
            case GameState.Player2RecoveryPhase: // Recovery Phase
                musicManager.SheetMusicAudioStart(GameState.Player2GamePhase);
                cardsManager.RecalculateBonuses();
                turnManager.ActivatePlayer2TurnButton();
                countdownTimerPlayer2 = 90; // Reset countdown timer
                
                GameLogger.Instance.Log(string.Format(LeanLocalization.GetTranslationText("BeginsPlayerTurn"), GetColoredPlayerName(2)));
                UpdateInspirationPoints(5, 2);
                cardsManager.Draw1Card(2);
                StartCoroutine(WaitAndChangeState(GameState.Player2ScoringPhase, 0.5f));
                break;

            case GameState.Player2ScoringPhase: // Scoring Phase

                List<CardManager> cards2 = cardsManager.GetCardsInGame(2);
                StartCoroutine(AnimateConcertPoints(cards2));

                int p2TotalConcertPoints = cardsManager.GetTotalConcertPointsForPlayer(2);
                UpdateConcertPoints(p2TotalConcertPoints, 2);
                // Same penalty check as in player 1's scoring; in this state only player 2's deck
                // is examined.
                EmptyDeckPenalty();

                CheckTotalConcertPointsForPlayer(2);

                GameLogger.Instance.Log(string.Format(LeanLocalization.GetTranslationText("PlayerCurrentConcertPoints"), GetColoredPlayerName(2), concertPointsPlayer2));

                StartCoroutine(WaitAndChangeState(GameState.Player2GamePhase, 1f));
                break;

            case GameState.Player2GamePhase: // Game Phase
                cardsManager.DeselectCard();
                StartTurnTimer(2, GameState.Player2EndPhase);
                // The AI starts only after the timer, so it plays under the same 90-second limit
                // and can still be cut off by a timeout.
                if (aiPlayer.player2IsAI)
                {
                    aiPlayer.StartTurn();
                }
                break;

            case GameState.Player2EndPhase: // End Phase
                GameLogger.Instance.Log(string.Format(LeanLocalization.GetTranslationText("EndsPlayerTurn"), GetColoredPlayerName(2)));
                musicManager.SheetMusicAudioStop();
                EndTurnPhaseActions(2);
                // Completes the cycle; the state machine keeps alternating players until GameOver
                // is set.
                StartCoroutine(WaitAndChangeState(GameState.Player1RecoveryPhase, 1f));
                break;
            #endregion

            case GameState.GameOver: // Game Over
                // This block runs once, because ChangeState ignores every call after the GameOver
                // state is set.
                serverReadyInRematch = false;
                musicManager.StopAllMusic();

                string winner;

                // If either player has an empty deck and no points, whoever still holds at least 1
                // point wins. For example, player 1 with an empty deck at 0 points loses even if
                // player 2 has only 3. Otherwise player 1 wins only by reaching MaxConcertPoints,
                // and player 2 wins in every other case.
                if ((cardsManager.cardsInDeckPlayer1 == 0 && concertPointsPlayer1 <= 0) ||
                    (cardsManager.cardsInDeckPlayer2 == 0 && concertPointsPlayer2 <= 0))
                {
                    winner = concertPointsPlayer1 >= 1 ? playerName1 : playerName2;
                }
                else
                {
                    winner = concertPointsPlayer1 >= MaxConcertPoints ? playerName1 : playerName2;
                }
                string playerWon = string.Format(LeanLocalization.GetTranslationText("GameOverWinner"), winner);
                GameLogger.Instance.Log(playerWon);
                GameLogger.Instance.StopLogging();
                // StopAI is called in every mode, not only in matches against the AI.
                aiPlayer.StopAI();

                // Stop tempo
                foreach (Animator pendulumAnimator in musicManager.metronomeManager.pendulumAnimator)
                {
                    pendulumAnimator.SetInteger("Tempo", 0);
                }

                // Finishing FX & Sound
                switch (winner)
                {
                    // The winner is stored as a name, so comparing it with playerName1 picks the
                    // sounds. If both names are equal, player 1 is treated as the winner here.
                    case var name when name == playerName1:
                        audioManager.WinSfx(audioManager.player1); // Winner SFX
                        audioManager.LooseSfx(audioManager.player2); // Looser SFX
                        break;
                    default:
                        audioManager.WinSfx(audioManager.player2); // Winner SFX
                        audioManager.LooseSfx(audioManager.player1); // Looser SFX
                        break;
                }

                // Save log
                string nameForLog = playerName1 + " VS " + playerName2 + " - Winner " + winner;
                GameLogger.Instance.SaveLogToFile(nameForLog);               

                // Log & Stats
                isTiming = false;
                playerStats = StatsSaveLoadManager.LoadStats();
                playerStats.timePerMatch.Add(Mathf.RoundToInt(matchTime));
                StatsSaveLoadManager.SaveStats(playerStats);

                // The end screen receives only the winner's name.
                gameOverManager.GameOverScreen(winner);
                break;
        }
    }

    /// <summary>
    /// These delayed transitions are not tracked, so once the match ends, the gameOver check after
    /// the wait is the only thing that drops a pending one.
    /// </summary>
    private IEnumerator WaitAndChangeState(GameState newState, float seconds)
    {
        yield return new WaitForSeconds(seconds);
        if (!gameOver)
        {
            ChangeState(newState);
        }
    }

    /// <summary>
    /// Starts the match clock and queues the Starting state after 4 seconds. The matchStarted flag
    /// makes this a one-time action per component.
    /// </summary>
    public void StartMatch()
    {
        if (matchStarted) // Prevent multiple calls to StartMatch
        {
            Debug.Log("Match already started, cannot start again.");
            return;
        }
        matchStarted = true;

        matchTime = 0f;
        isTiming = true;

        GameLogger.Instance.Log(GetColoredPlayerName(1) + " VS " + GetColoredPlayerName(2));
        StartCoroutine(WaitAndChangeState(GameState.Starting, 4f));
    }

    /// <summary>
    /// Restarts the countdown for the given player. A player value other than 1 or 2 stops the old
    /// timer and starts nothing.
    /// </summary>
    private void StartTurnTimer(int player, GameState nextState)
    {
        if (gamePhaseTimerCoroutine != null)
        {
            StopCoroutine(gamePhaseTimerCoroutine);
        }

        if (player == 1)
        {
            countdownTimerPlayer1 = 90;
            gamePhaseTimerCoroutine = StartCoroutine(TurnTimerCoroutine(player, nextState));
        }
        else if (player == 2)
        {
            countdownTimerPlayer2 = 90;
            gamePhaseTimerCoroutine = StartCoroutine(TurnTimerCoroutine(player, nextState));
        }
    }

    /// <summary>
    /// Copies the player's countdown and decrements it once per second, writing each value back.
    /// From 90, the loop ends after about 90 seconds at 0, plays the timeout sound and moves to
    /// nextState. Stopping this coroutine early, as EndTurn and ChangeState do, skips all of that.
    /// </summary>
    private IEnumerator TurnTimerCoroutine(int player, GameState nextState)
    {
        int time = player == 1 ? countdownTimerPlayer1 : countdownTimerPlayer2;
        TurnButton turnButton = player == 1 ? turnButtonP1 : turnButtonP2;

        while (time > 0)
        {
            yield return new WaitForSeconds(1f);
            if (player == 1)
            {
                countdownTimerPlayer1 = --time;
            }
            else
            {
                countdownTimerPlayer2 = --time;
            }

            // Seconds 5 to 1 keep the button's countdown running. Reaching 0 stops it just before
            // the timeout sound plays.
            if (time <= 5 && time > 0)
            {
                turnButton.StartCountdown();
            }
            else
            {
                turnButton.StopCountdown();
            }
        }
        if (time == 0)
        {
            turnButton.PlayTimeOverSound();
        }
        // A timeout moves to the end phase without going through EndTurn. ResetTempoChangeFlag and
        // the turn-button switch that EndTurn performs therefore do not run on this path.
        ChangeState(nextState);
    }

    /// <summary>
    /// Decides who starts. Networked: the host waits for the client's ready message, rolls, sends
    /// the rolls with confirm false, and waits for the client's confirmation. The client answers
    /// and waits for the host's echo. Offline, the rolls are made or fixed locally. Both sides then
    /// play the same dice animation and compare the values, starting over on a tie.
    /// </summary>
    public IEnumerator DetermineFirstPlayer()
    {
        int diceSides = 6;

        Debug.Log("DetermineFirstPlayer iniciado");

        determineFirstPlayerStarted = true; // Set the flag

        // Server
        if (NetworkServer.active && !aiPlayer.player2IsAI)
        {
            // The host waits for the client's ready message, which sets clientReady through
            // ServerOnDiceRollMessageReceived.
            Debug.Log("Servidor: Esperando Cliente");

            // Wait until the client is ready
            yield return new WaitUntil(() => clientReady);

            Debug.Log("Servidor: Cliente Listo");

            foreach (GameObject gameObject in waitingPlayer)
            {
                gameObject.SetActive(false);
            }

            // In networked play only the server rolls; the client receives both values.
            player1Roll = RollDice(diceSides);
            player2Roll = RollDice(diceSides);

            Debug.Log($"Servidor: player1Roll = {player1Roll}, player2Roll = {player2Roll}");

            // Send dice messages
            O_DiceRollMessage msg = new O_DiceRollMessage
            {
                player1Roll = player1Roll,
                player2Roll = player2Roll,
                confirm = false
            };

            // Send messages to all connected clients
            foreach (NetworkConnectionToClient conn in NetworkServer.connections.Values)
            {
                // The rolls go to remote connections only, with confirm false, which prompts the
                // client to send a confirmation back.
                if (conn != NetworkServer.localConnection) // Check if it's not the local (host) client
                {
                    conn.Send(msg);
                    Debug.Log("Servidor: resultados de dados del servidor enviados al cliente");
                }
            }

            // Cleared just before waiting, so only a confirmation that arrives after the send
            // releases the wait.
            diceRollConfirmed = false;

            Debug.Log("Servidor: esperando confirmación del cliente");

            // Wait until the client confirms the dice roll
            yield return new WaitUntil(() => diceRollConfirmed);

            Debug.Log("Servidor: mensaje de dados confirmado");

            determineFirstPlayerStarted = false; // Reset the flag after confirmation
        }
        else if (NetworkClient.active && !aiPlayer.player2IsAI) // Client
        {
            // Send message to the server to notify the client is ready
            NetworkClient.Send(new O_DiceRollMessage { ready = true });
            // The client waits until both rolls are non-zero and the server's echo has set
            // diceRollConfirmed. Valid rolls are 1 to 6, so zero means not yet received.
            Debug.Log("Cliente: esperando resultados de dados del servidor");

            // Wait until the client receives results and confirmation
            yield return new WaitUntil(() => player1Roll != 0 && player2Roll != 0 && diceRollConfirmed);

            Debug.Log($"Cliente: recibido player1Roll = {player1Roll}, player2Roll = {player2Roll}, diceRollConfirmed = {diceRollConfirmed}");

            determineFirstPlayerStarted = false; // Reset the flag after confirmation
        }
        // AI PVE
        else if (!NetworkServer.active && !NetworkClient.active && aiPlayer.player2IsAI && !tutorial)
        {
            // Offline matches against the AI roll both dice locally with no handshake.
            player1Roll = RollDice(diceSides);
            player2Roll = RollDice(diceSides);
        }
        // Tutorial PvE
        else if (!NetworkServer.active && !NetworkClient.active && aiPlayer.player2IsAI && tutorial) 
        {
            // The tutorial rolls are fixed at 6 against 1, so player 1 always starts and the
            // tutorial prompts in that branch are always reached.
            player1Roll = 6;
            player2Roll = 1;
        }

        diceManager.ActivateDice();

        if (tutorial && !gameOver)
        {
            yield return new WaitForSeconds(2f);
            tutorialManager.TriggerTutorial("T2_RollDice", LeanLocalization.GetTranslationText("T2_RollDice"));
        }

        yield return new WaitForSeconds(1.5f);

        // The walls are active only during the visual roll. The outcome comes from player1Roll and
        // player2Roll, not from the physical dice.
        diceManager.colliderWalls.SetActive(true);
        diceManager.RollDice();
        GameLogger.Instance.Log(LeanLocalization.GetTranslationText("PlayerRollDice"));

        yield return new WaitForSeconds(2f);

        foreach (GameObject gameObject in diceManager.tieInfo)
        {
            if (gameObject != null) { gameObject.SetActive(false); }
        }

        // The logged values are the ones compared below, so the log and the chosen starting player
        // always agree.
        GameLogger.Instance.Log(string.Format(LeanLocalization.GetTranslationText("PlayerRolls"), GetColoredPlayerName(1), player1Roll));
        GameLogger.Instance.Log(string.Format(LeanLocalization.GetTranslationText("PlayerRolls"), GetColoredPlayerName(2), player2Roll));

        diceManager.colliderWalls.SetActive(false);

        yield return new WaitForSeconds(0.5f);

        // Determine the starting player
        if (player1Roll > player2Roll)
        {
            // The higher roll starts, and both hands are dealt through the single Draw7Cards call.
            startingPlayer = 1;
            diceManager.DiceResult();
            GameLogger.Instance.Log(string.Format(LeanLocalization.GetTranslationText("PlayerStartsFirst"), GetColoredPlayerName(1)));
            cardsManager.Draw7Cards();
            GameLogger.Instance.Log(string.Format(LeanLocalization.GetTranslationText("Draw7Cards"), GetColoredPlayerName(1)));
            GameLogger.Instance.Log(string.Format(LeanLocalization.GetTranslationText("Draw7Cards"), GetColoredPlayerName(2)));

            if (tutorial && !gameOver)
            {
                yield return new WaitForSeconds(3f);
                tutorialManager.TriggerTutorial("T3_Draw7Cards", LeanLocalization.GetTranslationText("T3_Draw7Cards"));
            }

            // The player who goes second receives 5 inspiration points now; the starting player
            // gets theirs in their first recovery phase.
            UpdateInspirationPoints(5, 2);

            if (tutorial && !gameOver)
            {
                yield return new WaitForSeconds(1.5f);
                tutorialManager.TriggerTutorial("T4_UpdateInspirationPoints", LeanLocalization.GetTranslationText("T4_UpdateInspirationPoints"));
                // In the tutorial, 3 s and 1.5 s pauses make room for the prompts, and the first
                // turn follows after 1.5 s instead of 4 s.
                StartCoroutine(WaitAndChangeState(GameState.Player1RecoveryPhase, 1.5f));
            }
            else
            {
                StartCoroutine(WaitAndChangeState(GameState.Player1RecoveryPhase, 4f));
            }
        }
        else if (player2Roll > player1Roll)
        {
            startingPlayer = 2;
            diceManager.DiceResult();
            GameLogger.Instance.Log(string.Format(LeanLocalization.GetTranslationText("PlayerStartsFirst"), GetColoredPlayerName(2)));
            cardsManager.Draw7Cards();
            GameLogger.Instance.Log(string.Format(LeanLocalization.GetTranslationText("Draw7Cards"), GetColoredPlayerName(2)));
            GameLogger.Instance.Log(string.Format(LeanLocalization.GetTranslationText("Draw7Cards"), GetColoredPlayerName(1)));

            // Same rule as above: player 1, who goes second here, gets the 5 setup points.
            UpdateInspirationPoints(5, 1);

            StartCoroutine(WaitAndChangeState(GameState.Player2RecoveryPhase, 4f));
        }
        else
        {
            // Reset values and prepare for another roll
            player1Roll = 0;
            // Zeroing the rolls keeps the client's wait from passing on old values. Clearing
            // clientReady makes the host wait for a fresh ready message, which the client sends at
            // the start of the new run.
            player2Roll = 0;
            diceRollConfirmed = false;
            clientReady = false;

            GameLogger.Instance.Log(LeanLocalization.GetTranslationText("TieRerolling"));

            foreach (GameObject gameObject in diceManager.tieInfo)
            {
                if (gameObject != null) { gameObject.SetActive(true); }
            }

            // A fresh coroutine repeats the whole handshake and roll, and this one ends here. With
            // 6-sided dice a tie happens about once in six tries.
            StartCoroutine(DetermineFirstPlayer());
        }
    }

    /// <summary>
    /// Runs on the client for both server messages: the first one carries the rolls, and the echo
    /// carries the confirmation.
    /// </summary>
    public void ClientOnDiceRollMessageReceived(O_DiceRollMessage msg)
    {
        Debug.Log($"Cliente: Recibido mensaje de dados - player1Roll: {msg.player1Roll}, player2Roll: {msg.player2Roll}, confirm: {msg.confirm}");
        player1Roll = msg.player1Roll;
        player2Roll = msg.player2Roll;
        // confirm is false in the server's first roll message and true in its echo, so this flag
        // becomes true only on the second message.
        diceRollConfirmed = msg.confirm;
        StartCoroutine(WaitForClientState(msg));
    }

    private IEnumerator WaitForClientState(O_DiceRollMessage msg)
    {
        // Wait until the client is in the correct state
        yield return new WaitUntil(() => determineFirstPlayerStarted);

        // Only the first roll message gets an answer. The echo, carrying confirm true, ends the
        // exchange without a reply.
        if (!msg.confirm)
        {
            Debug.Log("Cliente: Enviando confirmación de dados de vuelta al servidor");
            O_DiceRollMessage confirmMsg = new O_DiceRollMessage
            {
                player1Roll = player1Roll,
                player2Roll = player2Roll,
                confirm = true
            };
            NetworkClient.Send(confirmMsg);
            Debug.Log("Cliente: Confirmación de dados de vuelta al servidor enviada");
        }
    }

    /// <summary>
    /// Handles both client messages: the first, with ready true, and the confirmation, with confirm
    /// true. Each message overwrites both flags, so the confirmation clears clientReady.
    /// </summary>
    public void ServerOnDiceRollMessageReceived(NetworkConnection conn, O_DiceRollMessage msg)
    {
        Debug.Log($"Servidor: Recibido mensaje de dados - player1Roll: {msg.player1Roll}, player2Roll: {msg.player2Roll}, confirm: {msg.confirm}, ready: {msg.ready}");
        diceRollConfirmed = msg.confirm;
        clientReady = msg.ready;
        StartCoroutine(WaitForServerState(conn, msg));
    }

    private IEnumerator WaitForServerState(NetworkConnection conn, O_DiceRollMessage msg)
    {
        // Wait until the server is in the correct state
        yield return new WaitUntil(() => determineFirstPlayerStarted);

        // Only confirmations get an echo, and that echo is what releases the client's wait in
        // DetermineFirstPlayer.
        if (msg.confirm)
        {
            Debug.Log("Servidor: Enviando confirmación de dados de vuelta al cliente");
            O_DiceRollMessage confirmMsg = new O_DiceRollMessage
            {
                player1Roll = player1Roll,
                player2Roll = player2Roll,
                confirm = true
            };
            conn.Send(confirmMsg);
            Debug.Log("Servidor: Confirmación de dados de vuelta al cliente enviada");
        }
    }

    /// <summary>
    /// Sends first and then waits, so a ready message goes out at once and every 2 s after that
    /// until confirmed becomes true.
    /// </summary>
    private IEnumerator SendServerReadyMessagePeriodically()
    {
        confirmed = false;
        while (!confirmed)
        {
            // Send messages to all connected clients
            foreach (NetworkConnectionToClient conn in NetworkServer.connections.Values)
            {
                if (conn != NetworkServer.localConnection) // Check if it's not the local (host) client
                {
                    conn.Send(new ServerReadyMessage());
                }
            }
            yield return new WaitForSeconds(2f);
        }
    }

    private IEnumerator SendClientReadyMessagePeriodically()
    {
        // Resetting the flag on entry means a loop started again later does not stop at once
        // because of an earlier confirmation.
        confirmed = false;
        while (!confirmed)
        {
            NetworkClient.Send(new ClientReadyMessage());
            yield return new WaitForSeconds(2f);
        }
    }

    public void SetPlayerNames(string name1, string name2)
    {
        playerName1 = name1;
        playerName2 = name2;
    }

    /// <summary>
    /// Wraps the name in TextMeshPro rich-text color tags. Any player number other than 1 gets
    /// player 2's color and name.
    /// </summary>
    public string GetColoredPlayerName(int player)
    {
        string color = player == 1 ? playerNamesManager.colorPlayer1 : playerNamesManager.colorPlayer2;
        string name = player == 1 ? playerName1 : playerName2;
        return $"<color={color}>{name}</color>";
    }

    /// <summary>
    /// Applies a penalty only in the scoring phase of a player whose deck is empty, then doubles
    /// it. Player 1's first three empty-deck turns cost 1, 2 and 4 points. The score cannot drop
    /// below 0, and at 0 CheckForGameOver ends the match.
    /// </summary>
    private void EmptyDeckPenalty()
    {
        if (cardsManager.cardsInDeckPlayer1 == 0 && currentState == GameState.Player1ScoringPhase)
        {
            UpdateConcertPoints(penaltyPlayer1, 1);
            penaltyPlayer1 *= 2;

            if (tutorial && !gameOver)
            {
                tutorialManager.TriggerTutorial("T26_DeckDepletion", "Si tu mazo se agota, perderás Puntos de Concierto de forma creciente cada turno.");
            }
        }

        if (cardsManager.cardsInDeckPlayer2 == 0 && currentState == GameState.Player2ScoringPhase)
        {
            UpdateConcertPoints(penaltyPlayer2, 2);
            penaltyPlayer2 *= 2;
        }
    }

    /// <summary>
    /// Called from both end phases, so tempo lock durations tick down once per player turn, not
    /// once per round.
    /// </summary>
    public void EndTurnPhaseActions(int player)
    {
        tempoManager.DecreaseLockDurations(); //Decrease tempo tile lock duration

        currentTurn++;
        // A round ends when the player who did not start finishes. For example, with
        // startingPlayer 2, player 2's end leaves the round unchanged and player 1's end advances
        // it.
        if ((startingPlayer == 1 && player == 2) || (startingPlayer == 2 && player == 1))
        {
            currentRound++;
        }

        OnTurnEnd?.Invoke(); // Trigger end-turn event
    }

    /// <summary>
    /// Resigning gives the opponent MaxConcertPoints, which the clamp keeps at the limit, and sets
    /// isResign so CheckForGameOver ends the match in any state. The GameOver state then names the
    /// opponent as winner unless the empty-deck rule applies.
    /// </summary>
    public void ResignButton(int player)
    {
        if (player == 1)
        {
            UpdateConcertPoints(MaxConcertPoints, 2);
            gameOverManager.isResign = true;
            GameLogger.Instance.Log(string.Format(LeanLocalization.GetTranslationText("Resign"),GetColoredPlayerName(1)));
        }
        else if (player == 2)
        {
            UpdateConcertPoints(MaxConcertPoints, 1);
            gameOverManager.isResign = true;
            GameLogger.Instance.Log(string.Format(LeanLocalization.GetTranslationText("Resign"),GetColoredPlayerName(2)));
        }
    }

    /// <summary>
    /// Changes no scores itself. The host sends the message to every remote connection, and a
    /// client sends it to the server.
    /// </summary>
    public void SendResignButtonClickInfo()
    {
        ResignMessage resignMsg = new ResignMessage
        {
            resingButtonClicking = true
        };

        if (NetworkServer.active)
        {
            foreach (NetworkConnectionToClient conn in NetworkServer.connections.Values)
            {
                if (conn != NetworkServer.localConnection)
                {
                    conn.Send(resignMsg);
                }
            }
        }
        else if (NetworkClient.active)
        {
            NetworkClient.Send(resignMsg);
        }
    }

    void CheckForGameOver()
    {
        // Reaching the limit counts only in scoring or game phases, or after a resignation. A
        // limit reached during recovery therefore ends the match once scoring begins.
        if (concertPointsPlayer1 >= MaxConcertPoints || concertPointsPlayer2 >= MaxConcertPoints) // Max Concert Points reached
        {
            if (currentState == GameState.Player1ScoringPhase || currentState == GameState.Player1GamePhase ||
                currentState == GameState.Player2ScoringPhase || currentState == GameState.Player2GamePhase ||
                gameOverManager.isResign)
            {
                // gameOver is set before ChangeState so that pending WaitAndChangeState
                // transitions are dropped.
                if (!gameOver)
                {
                    gameOver = true;
                    ChangeState(GameState.GameOver);
                }
            }
        }

        // A deck is empty and its player has no points left
        if ((cardsManager.cardsInDeckPlayer1 == 0 && concertPointsPlayer1 == 0) ||
            (cardsManager.cardsInDeckPlayer2 == 0 && concertPointsPlayer2 == 0))
        {
            // Tests == 0, while the GameOver state tests <= 0. Scores are clamped at
            // MinConcertPoints, so both conditions see the same values.
            if (currentState == GameState.Player1ScoringPhase || currentState == GameState.Player1GamePhase ||
                currentState == GameState.Player2ScoringPhase || currentState == GameState.Player2GamePhase)
            {
                if (!gameOver)
                {
                    gameOver = true;
                    ChangeState(GameState.GameOver);
                }
            }
        }
    }

    private void CheckForMaxConcertPointsChange()
    {
        // Compares once per frame, so several changes within one frame produce a single log entry
        // with the final value.
        if (_previousMaxConcertPoints != MaxConcertPoints)
        {
            GameLogger.Instance.Log(string.Format(LeanLocalization.GetTranslationText("MaxConcertPoints"), MaxConcertPoints));
            _previousMaxConcertPoints = MaxConcertPoints;
        }
    }

    #region Concert & Inspiration Points
    /// <summary>
    /// Adds the change and clamps the result to 0..MaxConcertPoints, but logs the requested amount.
    /// For example, 95 plus 10 stores 100 and logs +10. A player number other than 1 or 2 changes
    /// nothing but is still logged.
    /// </summary>
    public void UpdateConcertPoints(int points, int player)
    {
        string coloredName = GetColoredPlayerName(player);

        if (player == 1)
        {
            concertPointsPlayer1 += points;
            concertPointsPlayer1 = Mathf.Clamp(concertPointsPlayer1, MinConcertPoints, MaxConcertPoints);
        }
        else if (player == 2)
        {
            concertPointsPlayer2 += points;
            concertPointsPlayer2 = Mathf.Clamp(concertPointsPlayer2, MinConcertPoints, MaxConcertPoints);
        }

        string formattedPoints = FormatPoints(points);
        string logMessage = string.Format(LeanLocalization.GetTranslationText("PlayerScoresConcertPoints"), coloredName, formattedPoints);

        GameLogger.Instance.Log(logMessage);
    }

    /// <summary>
    /// Clamps the result to 0..10, logs the actual change, and logs nothing when the value did not
    /// move. For example, 8 plus 5 stores 10 and logs +2, while 10 plus 5 logs nothing.
    /// </summary>
    public void UpdateInspirationPoints(int points, int player)
    {
        string coloredName = GetColoredPlayerName(player);

        int previousPoints = player == 1 ? inspirationPointsPlayer1 : inspirationPointsPlayer2;
        int newPoints = Mathf.Clamp(previousPoints + points, MinInspirationPoints, MaxInspirationPoints);

        if (player == 1)
        {
            inspirationPointsPlayer1 = newPoints;
        }
        else if (player == 2)
        {
            inspirationPointsPlayer2 = newPoints;
        }

        int pointsChange = newPoints - previousPoints;
        string formattedPoints;

        if (pointsChange > 0)
        {
            formattedPoints = $"+{pointsChange}";
        }
        else { formattedPoints = pointsChange.ToString(); }

        string logMessage = string.Format(LeanLocalization.GetTranslationText("PlayerScoresInspirationPoints"), coloredName, formattedPoints);

        if (pointsChange != 0)
        {
            GameLogger.Instance.Log(logMessage);
        }
    }

    /// <summary>
    /// Colors the signed amount red when negative, green with a plus sign when positive, and white
    /// when zero, for the concert-point log line.
    /// </summary>
    private string FormatPoints(int points)
    {
        string result;

        if (points < 0)
        {
            result = $"<color=red>{points}</color>"; // Red for negative points
        }
        else if (points > 0)
        {
            result = $"<color=green>+{points}</color>"; // Green for positive points, include '+' before points
        }
        else
        {
            result = $"<color=white>{points}</color>";
        }
        return result;
    }

    /// <summary>
    /// Cards animate 0.066 s apart, so 10 cards take about 0.66 s. With 17 or more cards, the last
    /// animations start after the 1 s scoring delay, once the game phase has begun.
    /// </summary>
    private IEnumerator AnimateConcertPoints(List<CardManager> cards)
    {
        foreach (var card in cards)
        {
            card.TextAnimationConcertPoints(); // Trigger the animation for each card
            yield return new WaitForSeconds(0.066f); // Wait for the specified time before triggering the next animation
        }
    }
    #endregion

    /// <summary>
    /// Unlocks the achievement only for the player whose camera object is active. It uses the card
    /// total rather than the clamped score, and a total of 40 or more triggers it.
    /// </summary>
    private void CheckTotalConcertPointsForPlayer(int player)
    {
        if (gameOverManager.cameraPlayer1.activeSelf && player == 1)
        {
            int totalPoints = cardsManager.GetTotalConcertPointsForPlayer(1);
            if (totalPoints >= 40)
            {
                SteamUserStats.SetAchievement("ACH_CONCERT_POINTS_40");
                SteamUserStats.StoreStats();
            }
        }
        else if (gameOverManager.cameraPlayer2.activeSelf && player == 2)
        {
            int totalPoints = cardsManager.GetTotalConcertPointsForPlayer(2);
            if (totalPoints >= 40)
            {
                SteamUserStats.SetAchievement("ACH_CONCERT_POINTS_40");
                SteamUserStats.StoreStats();
            }
        }
    }

    /// <summary>
    /// Ignored while an instant card is being handled or outside a game phase. Otherwise it stops
    /// the timer, resets the countdown and the tempo-change flag, and moves to the caller's end
    /// phase.
    /// </summary>
    public void EndTurn(int player)
    {
        if (!cardsManager.IsHandlingInstantCard)
        {
            if (currentState == GameState.Player1GamePhase || currentState == GameState.Player2GamePhase)
            {
                int curCountdownTimer = player == 1 ? countdownTimerPlayer1 : countdownTimerPlayer2;
                TurnButton curTurnButton = player == 1 ? turnButtonP1 : turnButtonP2;

                curTurnButton.TurnButtonSfx();
                // The button countdown only runs during the last 5 seconds, so it is stopped only
                // when the timer is in that window.
                if(curCountdownTimer <= 5 && curCountdownTimer > 0) { curTurnButton.StopCountdown(); }
                if (gamePhaseTimerCoroutine != null)
                {
                    StopCoroutine(gamePhaseTimerCoroutine);
                    gamePhaseTimerCoroutine = null;
                }
                if (player == 1)
                {
                    countdownTimerPlayer1 = 90; // Reset countdown timer
                }
                else if (player == 2)
                {
                    countdownTimerPlayer2 = 90; // Reset countdown timer
                }
                tempoManager.ResetTempoChangeFlag();

                // The opponent's button is switched on here, before their recovery phase activates
                // it again.
                if (player == 1)
                {
                    turnManager.ActivatePlayer2TurnButton();
                    ChangeState(GameState.Player1EndPhase);
                }
                else if (player == 2)
                {
                    turnManager.ActivatePlayer1TurnButton();
                    ChangeState(GameState.Player2EndPhase);
                }
            }
        }
    }

    /// <summary>
    /// Values follow the order of play: each player goes through Recovery, Scoring, Game and End.
    /// MainMenu has no case in ChangeState, so entering it only stops the timer and records the
    /// state.
    /// </summary>
    public enum GameState
    {
        WaitingForPlayers = 0,
        Starting = 1,
        Player1RecoveryPhase = 2,
        Player1ScoringPhase = 3,
        Player1GamePhase = 4,
        Player1EndPhase = 5,
        Player2RecoveryPhase = 6,
        Player2ScoringPhase = 7,
        Player2GamePhase = 8,
        Player2EndPhase = 9,
        GameOver = 10,
        MainMenu = 11
    }
}
