/*
 * Keeps a networked match honest by exchanging heartbeats and concert-point totals between host
 * and client as Mirror messages, and returns the player to the menu when either check fails. Start
 * registers handlers for whichever side is active, starts the send loops after 60 s, and switches
 * on the timeout check in Update at 61 s. Each received heartbeat stamps lastHeartbeatReceived,
 * which Update compares with timeoutInterval. Each received points message starts a delayed
 * comparison against the local GameManager totals. Every failure path ends in HandleDisconnect,
 * which spawns an error object that outlives the scene change and then loads the menu scene.
 */
using System.Collections;
using Mirror;
using UnityEngine;
using Steamworks;
using System.Collections.Generic;
using Lean.Localization;

public class ConnectionManager : MonoBehaviour
{
    /// <summary>
    /// Seconds between heartbeat sends, on both server and client.
    /// </summary>
    public float heartbeatInterval = 5.0f;
    /// <summary>
    /// Seconds without a received heartbeat before Update disconnects.
    /// </summary>
    public float timeoutInterval = 15.0f;
    /// <summary>
    /// Consecutive send exceptions tolerated; any successful send resets the shared failedAttempts
    /// counter.
    /// </summary>
    public int maxFailedAttempts = 10;
    public GameObject errorConnectionPrefab;
    private GameObject errorConnectionInstance; // Objeto actual de ErrorConnection
    private float lastHeartbeatReceived;
    private int failedAttempts;

    // Variables para almacenar los puntos de concierto recibidos
    private int receivedConcertPointsPlayer1;
    private int receivedConcertPointsPlayer2;
    private LoadScene loadScene;
    private GameManager gameManager;
    /// <summary>
    /// Becomes true 61 s after Start; until then Update returns at once, so no timeout can fire
    /// during the opening delay.
    /// </summary>
    private bool isConnectionCheckDelayed;

    /// <summary>
    /// LoadScene and GameManager must sit on this same GameObject; otherwise the fields stay null
    /// and later calls on them throw.
    /// </summary>
    void Awake()
    {
        loadScene = GetComponent<LoadScene>();
        gameManager = GetComponent<GameManager>();
    }

    void Start()
    {
        if (gameManager.aiPlayer.player2IsAI)
        {
            // Disabling the component stops Update, but the rest of Start still runs.
            enabled = false;
        }

        // Marks the start time; the first timeout window starts again when the check is switched
        // on, since no heartbeat arrives before sending begins.
        lastHeartbeatReceived = Time.time;

        // Registrar los manejadores de mensajes cuando la red esté activa
        if (NetworkServer.active)
        {
            NetworkServer.RegisterHandler<HeartbeatMessage>(ServerOnHeartbeatReceived, true);
            NetworkServer.RegisterHandler<ConcertPointsMessage>(ServerOnConcertPointsReceived, true);
            // Sending starts 60 s after start (the first heartbeat at 65 s), and the timeout check
            // at 61 s, whose first window is counted from then.
            StartCoroutine(StartAfterDelay(60.0f));
        }
        else if (NetworkClient.active)
        {
            NetworkClient.RegisterHandler<HeartbeatMessage>(ClientOnHeartbeatReceived, true);
            NetworkClient.RegisterHandler<ConcertPointsMessage>(ClientOnConcertPointsReceived, true);
            StartCoroutine(StartAfterDelay(60.0f));
        }

        // Started whatever the network role is. With the defaults, the window starts at 61 s and
        // the first heartbeat is sent at 65 s, so 4 of the 15 s are used before it can arrive.
        StartCoroutine(EnableConnectionCheckAfterDelay(61.0f)); // Habilitar la verificación de conexión después de 61 segundos
    }

    /// <summary>
    /// Re-reads the network role after the delay, so nothing is sent if neither side is still
    /// active.
    /// </summary>
    private IEnumerator StartAfterDelay(float delay)
    {
        yield return new WaitForSeconds(delay);

        if (NetworkServer.active)
        {
            StartCoroutine(SendHeartbeatToClients());
            StartCoroutine(SendConcertPointsToClients());
        }
        else if (NetworkClient.active)
        {
            StartCoroutine(SendHeartbeatToServer());
            StartCoroutine(SendConcertPointsToServer());
        }
    }

    /// <summary>
    /// Only consecutive failures count. With the defaults, ten throwing sends five seconds apart,
    /// about 50 s, lead to a disconnect.
    /// </summary>
    IEnumerator SendHeartbeatToServer()
    {
        while (true)
        {
            yield return new WaitForSeconds(heartbeatInterval);
            HeartbeatMessage msg = new HeartbeatMessage {timestamp = NetworkTime.time};
            try
            {
                NetworkClient.Send(msg);
                // Reset failedAttempts count on success
                failedAttempts = 0;
            }
            catch
            {
                // Increment failedAttempts count on failure
                failedAttempts++;
                if (failedAttempts >= maxFailedAttempts)
                {
                    Debug.LogError("Desconexión por exceder el número máximo de intentos fallidos de latidos.");
                    HandleDisconnect(LeanLocalization.GetTranslationText("OpponentDisconnect"));
                    yield break; // stop the coroutine
                }
            }
        }
    }

    /// <summary>
    /// Shares failedAttempts with the client loop; only one of the two runs, because
    /// StartAfterDelay picks a single role.
    /// </summary>
    IEnumerator SendHeartbeatToClients()
    {
        while (true)
        {
            yield return new WaitForSeconds(heartbeatInterval);
            HeartbeatMessage msg = new HeartbeatMessage {timestamp = NetworkTime.time};
            try
            {
                NetworkServer.SendToAll(msg);
                // Reset failedAttempts count on success
                failedAttempts = 0;
            }
            catch
            {
                // Increment failedAttempts count on failure
                failedAttempts++;
                if (failedAttempts >= maxFailedAttempts)
                {
                    Debug.LogError("Desconexión por exceder el número máximo de intentos fallidos de latidos.");
                    HandleDisconnect(LeanLocalization.GetTranslationText("OpponentDisconnect"));
                    yield break; // stop the coroutine
                }
            }
        }
    }

    /// <summary>
    /// Only the local arrival time is recorded; the sender's timestamp is ignored.
    /// </summary>
    void ServerOnHeartbeatReceived(NetworkConnection conn, HeartbeatMessage msg)
    {
        lastHeartbeatReceived = Time.time;
    }

    void ClientOnHeartbeatReceived(HeartbeatMessage msg)
    {
        lastHeartbeatReceived = Time.time;
    }

    IEnumerator EnableConnectionCheckAfterDelay(float delay)
    {
        yield return new WaitForSeconds(delay);
        isConnectionCheckDelayed = true; // Habilitar la verificación de la conexión
        // Restarts the window so the 61 s delay itself is not counted as silence.
        lastHeartbeatReceived = Time.time;
    }

    void Update()
    {
        // Verificar si se debe manejar la desconexión
        if (!isConnectionCheckDelayed)
        {
            return; // No verificar nada si el retraso no ha terminado
        }

        // Game-over, main-menu and AI matches never time out.
        if (gameManager.currentState != GameManager.GameState.GameOver && gameManager.currentState != GameManager.GameState.MainMenu && !gameManager.aiPlayer.player2IsAI)
        {
            // Example: last heartbeat at 100 s with timeoutInterval 15 disconnects on the first
            // frame after 115 s. Nothing here resets the timer, so later frames that pass these
            // checks call HandleDisconnect again.
            if (Time.time - lastHeartbeatReceived > timeoutInterval)
            {
                Debug.LogError("Desconexión por tiempo de espera. Último latido recibido en: " + lastHeartbeatReceived);
                HandleDisconnect(LeanLocalization.GetTranslationText("TimeoutDisconnect"));
            }
        }
    }

    /// <summary>
    /// Sends once per second, but only during the eight play phases listed in
    /// IsInRelevantGameState.
    /// </summary>
    IEnumerator SendConcertPointsToServer()
    {
        while (true)
        {
            yield return new WaitForSeconds(1.0f);
            if (IsInRelevantGameState())
            {
                SendConcertPointsMessageToServer();
            }
        }
    }

    IEnumerator SendConcertPointsToClients()
    {
        while (true)
        {
            yield return new WaitForSeconds(1.0f);
            if (IsInRelevantGameState())
            {
                SendConcertPointsMessageToClients();
            }
        }
    }

    /// <summary>
    /// Sends this side's own totals; the receiver compares them with its totals.
    /// </summary>
    void SendConcertPointsMessageToServer()
    {
        var message = new ConcertPointsMessage
        {
            concertPointsPlayer1 = gameManager.concertPointsPlayer1,
            concertPointsPlayer2 = gameManager.concertPointsPlayer2
        };
        NetworkClient.Send(message);
    }

    void SendConcertPointsMessageToClients()
    {
        var message = new ConcertPointsMessage
        {
            concertPointsPlayer1 = gameManager.concertPointsPlayer1,
            concertPointsPlayer2 = gameManager.concertPointsPlayer2
        };
        NetworkServer.SendToAll(message);
    }

    void ServerOnConcertPointsReceived(NetworkConnection conn, ConcertPointsMessage msg)
    {
        // Holds what the other side reported. A newer message arriving during a pending check
        // overwrites it.
        receivedConcertPointsPlayer1 = msg.concertPointsPlayer1;
        receivedConcertPointsPlayer2 = msg.concertPointsPlayer2;
        StopCoroutine(CheckConcertPointsEquality());
        // The comparison runs 1.15 s later, giving the local totals time to catch up with the
        // remote ones.
        StartCoroutine(CheckConcertPointsEquality());
    }

    void ClientOnConcertPointsReceived(ConcertPointsMessage msg)
    {
        receivedConcertPointsPlayer1 = msg.concertPointsPlayer1;
        receivedConcertPointsPlayer2 = msg.concertPointsPlayer2;
        StopCoroutine(CheckConcertPointsEquality());
        StartCoroutine(CheckConcertPointsEquality());
    }

    /// <summary>
    /// Example: a message arrives at t=10. The first compare runs at 11.15; if it differs, a second
    /// runs at 12.30. Only a second mismatch during play in a non-AI match disconnects.
    /// </summary>
    IEnumerator CheckConcertPointsEquality()
    {
        yield return new WaitForSeconds(1.15f);
        if (!AreConcertPointsEqual())
        {
            yield return new WaitForSeconds(1.15f); // Wait for a while before checking again
            if (!AreConcertPointsEqual() && gameManager.currentState != GameManager.GameState.GameOver && gameManager.currentState != GameManager.GameState.MainMenu && !gameManager.aiPlayer.player2IsAI)
            {
                Debug.LogError($"Desconexión por fallo en la sincronización de puntos del concierto. Último latido recibido en: {lastHeartbeatReceived}");
                HandleDisconnect(LeanLocalization.GetTranslationText("SyncFailureDisconnect"));
            }
        }
    }

    /// <summary>
    /// Both players' totals must match the last received pair. Each call also logs the values.
    /// </summary>
    bool AreConcertPointsEqual()
    {
        bool areEqual = gameManager.concertPointsPlayer1 == receivedConcertPointsPlayer1 &&
                        gameManager.concertPointsPlayer2 == receivedConcertPointsPlayer2;
        Debug.Log($"Verificación de puntos de concierto: Player1 - {gameManager.concertPointsPlayer1} vs {receivedConcertPointsPlayer1}, Player2 - {gameManager.concertPointsPlayer2} vs {receivedConcertPointsPlayer2}, Equal: {areEqual}");
        return areEqual;
    }

    /// <summary>
    /// True for the recovery, scoring, game and end phases of either player.
    /// </summary>
    bool IsInRelevantGameState()
    {
        return gameManager.currentState == GameManager.GameState.Player1RecoveryPhase ||
               gameManager.currentState == GameManager.GameState.Player1ScoringPhase ||
               gameManager.currentState == GameManager.GameState.Player1GamePhase ||
               gameManager.currentState == GameManager.GameState.Player1EndPhase ||
               gameManager.currentState == GameManager.GameState.Player2RecoveryPhase ||
               gameManager.currentState == GameManager.GameState.Player2ScoringPhase ||
               gameManager.currentState == GameManager.GameState.Player2GamePhase ||
               gameManager.currentState == GameManager.GameState.Player2EndPhase;
    }

    void HandleDisconnect(string reason)
    {
        Debug.LogError("Server active: " + NetworkServer.active);
        Debug.LogError("Client active: " + NetworkClient.active);

        // Creates an error object only when none is alive. ErrorConnection destroys its own object
        // after showing the message, so a later disconnect can create a fresh one.
        if (errorConnectionPrefab != null && errorConnectionInstance == null)
        {
            // Instantiate the prefab
            errorConnectionInstance = Instantiate(errorConnectionPrefab);
            // Lets the object survive the menu load, so that it can look for the menu's
            // InternetCheck in the new scene.
            DontDestroyOnLoad(errorConnectionInstance);

            // Activate the ErrorConnection to handle displaying the error
            ErrorConnection errorConnection = errorConnectionInstance.GetComponent<ErrorConnection>();
            if (errorConnection != null)
            {
                // Passes the localized reason through to the error panel.
                errorConnection.StartErrorHandling(reason);
            }
        }

        // Regresar al menú principal incluso si errorConnection no se instancia
        loadScene.LoadMenuScene();
    }

    private void OnDestroy()
    {
        // Asegurarse de desregistrar
        NetworkServer.UnregisterHandler<HeartbeatMessage>();
        // Unregisters on both server and client, whichever role was active.
        NetworkClient.UnregisterHandler<HeartbeatMessage>();
    }
}
