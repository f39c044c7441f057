using System.Collections;
using UnityEngine;
using Mirror;
using UnityEngine.SceneManagement;


/// <summary>
/// Manages the synchronization between the server and the client, ensuring both are ready to transition to the World scene.
/// </summary>
public class SyncManager : MonoBehaviour
{
    // Instance of the SyncManager
    public static SyncManager Instance { get; private set; }

    // Flags to check if the server or client is ready
    public bool isServerReady = false;
    public bool isClientReady = false;

    // Reference to the GameManager
    private GameManager gameManager;

    /// <summary>
    /// A second instance destroys its own GameObject; the first persists across scene loads.
    /// </summary>
    void Awake()
    {
        Debug.Log("SyncManager Awake - Initializing SyncManager");
        if (Instance != null && Instance != this)
        {
            Debug.LogWarning("SyncManager Awake - Duplicate SyncManager detected, destroying this instance");
            Destroy(gameObject);
        }
        else
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
            Debug.Log("SyncManager Awake - SyncManager instance created and set to persist across scenes");
        }
    }

    void OnEnable()
    {
        // Stops loops from an earlier enable so re-enabling does not run two copies of each.
        StopAllCoroutines();
        Debug.Log("SyncManager OnEnable - SyncManager enabled");
        // Start waiting for connection
        StartCoroutine(WaitForConnection());

        StartCoroutine(CheckAIAndScene());
    }

    /// <summary>
    /// Polls every frame after a 1.5 s delay until a server or client is active, then registers
    /// handlers once. On a host both are active, so only the server handlers are registered.
    /// </summary>
    IEnumerator WaitForConnection()
    {

        yield return new WaitForSeconds(1.5f);
        bool waitingForHandler = true;
        while (waitingForHandler)
        {
            // Check if the network server is active
            if (NetworkServer.active)
            {
                // Register the ClientReady message for replacement
                NetworkServer.ReplaceHandler<ClientReadyMessage>(OnClientReadyMessageReceived, true);
                // The true argument makes Mirror require an authenticated connection for this
                // message.
                NetworkServer.ReplaceHandler<SceneRequestMessage>(OnSceneRequestReceived, true);
                waitingForHandler = false;
                Debug.Log("SyncManager WaitForConnection - Server active, handler registered");
            }
            // Check if the network client is active
            else if (NetworkClient.active)
            {
                // Register the ServerReady message for replacement
                NetworkClient.ReplaceHandler<ServerReadyMessage>(OnServerReadyMessageReceived, true);
                waitingForHandler = false;
                Debug.Log("SyncManager WaitForConnection - Client active, handler registered");
            }
            yield return null;
        }
    }

    /// <summary>
    /// Replies with the server's active scene build index; isReady keeps its default until
    /// CheckIfBothReady has found a GameManager.
    /// </summary>
    public void OnSceneRequestReceived(NetworkConnection conn, SceneRequestMessage msg)
    {
        int currentScene;
        SceneResponseMessage response;

        var activeScene = SceneManager.GetActiveScene();
        currentScene = activeScene.buildIndex;

        response = new SceneResponseMessage { currentScene = currentScene };

        if (gameManager != null)
        {
            response.isReady = gameManager.serverReadyInRematch;
        }
        
        conn.Send(response);
    }

    /// <summary>
    /// confirm=false is the client announcing readiness: mark it ready and answer with
    /// confirm=true. confirm=true is the client acknowledging the server's own ready, so the server
    /// counts as ready.
    /// </summary>
    public void OnClientReadyMessageReceived(NetworkConnection conn, ClientReadyMessage msg)
    {
        Debug.Log($"SyncManager OnClientReadyMessageReceived - Received ClientReadyMessage: confirm={msg.confirm}");
        // Check if the message is a client ready message
        if (!msg.confirm)
        {
            Debug.Log("SyncManager OnClientReadyMessageReceived - Client ready message received");
            // Set the client ready flag
            SetClientReady();
            // Send a confirmation message to the client
            conn.Send(new ServerReadyMessage { confirm = true });
        }
        else
        {
            Debug.Log("SyncManager OnClientReadyMessageReceived - Client confirmation received");
            // Set the server ready flag
            SetServerReady();
        }
    }

    /// <summary>
    /// Client side of the same handshake: a first ServerReady marks the server ready and is
    /// acknowledged; a confirmation marks this client ready.
    /// </summary>
    public void OnServerReadyMessageReceived(ServerReadyMessage msg)
    {
        Debug.Log($"SyncManager OnServerReadyMessageReceived - Received ServerReadyMessage: confirm={msg.confirm}");
        // Check if the message is a server ready message
        if (!msg.confirm)
        {
            Debug.Log("SyncManager OnServerReadyMessageReceived - Server ready message received");
            // Set the server ready flag
            SetServerReady();
            // Send a confirmation message to the server
            NetworkClient.Send(new ClientReadyMessage { confirm = true });
        }
        else
        {
            Debug.Log("SyncManager OnServerReadyMessageReceived - Server confirmation received");
            // Set the client ready flag
            SetClientReady();
        }
    }

    /// <summary>
    /// Sets the server ready flag and checks if both server and client are ready.
    /// </summary>
    public void SetServerReady()
    {
        isServerReady = true;
        Debug.Log("SyncManager SetServerReady - Server is ready");
        // Check if both server and client are ready
        CheckIfBothReady();
    }

    /// <summary>
    /// Sets the client ready flag and checks if both server and client are ready.
    /// </summary>
    public void SetClientReady()
    {
        isClientReady = true;
        Debug.Log("SyncManager SetClientReady - Client is ready");
        // Check if both server and client are ready
        CheckIfBothReady();
    }

    /// <summary>
    /// Checks if both the server and client are ready, and starts the match if true.
    /// </summary>
    private void CheckIfBothReady()
    {
        // Check if both server and client are ready
        if (isServerReady && isClientReady)
        {
            // Unity's equality makes this false once the object is destroyed, so nothing runs on a
            // dead SyncManager.
            if (this != null)
            { 
                gameManager = FindFirstObjectByType<GameManager>();
                if (gameManager != null && gameManager.currentState == GameManager.GameState.WaitingForPlayers)
                {
                    Debug.Log("SyncManager CheckIfBothReady - GameManager found, starting match");
                    gameManager.StartMatch();
                }
                else
                {
                    Debug.LogWarning("SyncManager CheckIfBothReady - GameManager not found");
                }

                // Destroy the SyncManager object
                if (this != null && gameManager != null && !gameManager.friendVsFriend)
                {
                    StartCoroutine(DestroyWithDelay());
                }
                else if (gameManager != null && gameManager.friendVsFriend)
                {
                    Debug.LogWarning("SyncManager CheckIfBothReady - SyncManager is still alive");
                }

            }
        }
        else
        {
            Debug.Log($"SyncManager CheckIfBothReady - Waiting for both ready. ServerReady: {isServerReady}, ClientReady: {isClientReady}");
        }
    }

    /// <summary>
    /// After 1.5 s, checks every 2 s whether player 2 is AI while scene build index 3 is active; if
    /// so this object is destroyed and the loop ends.
    /// </summary>
    IEnumerator CheckAIAndScene()
    {
        yield return new WaitForSeconds(1.5f);
        while (true)
        {
            bool isAI = DeckSaveLoadManager.LoadDecks().player2IsAI;
            if (isAI)
            {
                Scene currentScene = SceneManager.GetActiveScene();
                if (currentScene.buildIndex == 3)
                {
                    Debug.Log("SyncManager CheckAIAndScene - AI detected in scene 3, destroying SyncManager");
                    Destroy(this.gameObject);
                    break;
                }
            }
            yield return new WaitForSeconds(2.0f);
        }
    }

    /// <summary>
    /// Destruction is deferred by 1 second instead of happening inside the handler call.
    /// </summary>
    IEnumerator DestroyWithDelay()
    {
        Debug.Log("SyncManager DestroyWithDelay - Waiting 1 second before destruction");
        yield return new WaitForSeconds(1f);            
        Debug.Log("SyncManager CheckIfBothReady - Destroying SyncManager");
        Destroy(this.gameObject);
    }
}
