/*
 * Drives the waiting screen between matchmaking and the match. After a two-second delay it polls
 * every frame until the lobby manager reports ready, then stops all FMOD events on the master bus
 * and loads scene 3. A client must also learn that the server is in scene 3: it sends a scene
 * request every second and handles the SceneResponseMessage registered in Start. Cancelling, or
 * having no network role at all, tears down Mirror networking, Steam lobby membership, saved deck
 * lists and the SyncManager, then returns to scene 1. isSceneLoading blocks cancelling and
 * repeated loads while a load runs.
 */
using System.Collections;
using Mirror;
using Steamworks;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using FMODUnity;
using FMOD.Studio;

public class F_LoadScene : MonoBehaviour
{
    public Button cancelButton;
    public F_LobbyManager lobbyManager;
    /// <summary>
    /// Reads and writes the static lobby ID held by L_MatchMaking, so clearing it here also clears
    /// it for every other reader.
    /// </summary>
    private CSteamID createdLobbyID { get => L_MatchMaking.createdLobbyID; set => L_MatchMaking.createdLobbyID = value; }
    public bool isSceneLoading = false;
    public SyncManager syncManager;


    void Start()
    {
        syncManager = FindFirstObjectByType<SyncManager>();
        lobbyManager = GetComponent<F_LobbyManager>();
        if (cancelButton != null)
        {
            cancelButton.onClick.AddListener(CancelMatchMaking);
        }
        // ReplaceHandler swaps out any handler already registered for this message type, so
        // repeated Starts do not stack handlers.
        NetworkClient.ReplaceHandler<SceneResponseMessage>(OnSceneResponseReceived);
        StartCoroutine(CheckMatchMakingStatus());
    }

    private IEnumerator CheckMatchMakingStatus()
    {
        // The role is checked once, after this wait. A host runs both server and client and takes
        // the server branch, because NetworkServer.active is tested first.
        yield return new WaitForSeconds(2f);
        Debug.Log("CheckMatchMakingStatus started.");
        if (NetworkServer.active)
        {
            Debug.LogWarning(" Running on NetworkServer.");
            while (true)
            {
                if (!isSceneLoading && lobbyManager != null && lobbyManager.IsReady())
                {
                    var bus = RuntimeManager.GetBus("bus:/");
                    bus.stopAllEvents(FMOD.Studio.STOP_MODE.IMMEDIATE);
                    Debug.LogWarning(" Matchmaking is ready! Loading scene 3.");
                    // Yielding the load coroutine pauses polling until the scene finishes loading.
                    yield return LoadSceneAsync(3);
                }
                yield return null;
            }
        }
        else if (NetworkClient.active)
        {
            Debug.LogWarning(" Running on NetworkClient.");
            StartSceneCheck();
            while (true)
            {
                // serverInScene3 is set only by OnSceneResponseReceived.
                if (!isSceneLoading && lobbyManager != null && lobbyManager.IsReady() && serverInScene3)
                {
                    var busClient = RuntimeManager.GetBus("bus:/");
                    busClient.stopAllEvents(FMOD.Studio.STOP_MODE.IMMEDIATE);
                    Debug.LogWarning(" Matchmaking is ready! Loading scene 3.");
                    yield return LoadSceneAsync(3);
                }
                yield return null;
            }
        }
        else
        {
            Debug.LogWarning(" Neither NetworkServer nor NetworkClient are active. Return to Main Menu.");
            CancelMatchMaking();
        }
    }

    public void CancelMatchMaking()
    {
        // Ignored during a scene load so that cancelling cannot overlap the load.
        if (!isSceneLoading)
        {
            CloseLobby();
            // Waits 0.5 + 1.5 = 2 seconds in total before scene 1 starts loading.
            StartCoroutine(CancelAndLoadSceneWithDelay(0.5f, 1.5f));
        }
    }

    private IEnumerator CancelAndLoadSceneWithDelay(float closeLobbyDelay, float loadSceneDelay)
    {
        yield return new WaitForSeconds(closeLobbyDelay);
        yield return new WaitForSeconds(loadSceneDelay);
        StartCoroutine(LoadSceneAsync(1));
    }

    private IEnumerator LoadSceneAsync(int sceneIndex)
    {
        isSceneLoading = true;
        // Loads by build index.
        AsyncOperation asyncOperation = SceneManager.LoadSceneAsync(sceneIndex);
        while (!asyncOperation.isDone)
        {
            yield return null;
        }
        isSceneLoading = false;
    }
    public bool waitingForScene = false;
    public bool serverInScene3 = false;

    public void StartSceneCheck()
    {
        // While this flag is true, RequestServerScene keeps sending. A response reporting scene 3
        // clears it.
        waitingForScene = true;
        StartCoroutine(RequestServerScene());
    }

    private IEnumerator RequestServerScene()
    {
        while (waitingForScene)
        {
            // Sends one request per second with no limit on attempts.
            NetworkClient.Send(new SceneRequestMessage { requestedScene = 3 });
            yield return new WaitForSeconds(1f);
        }
    }

    public void OnSceneResponseReceived(SceneResponseMessage msg)
    {
        // A response naming any other scene leaves both flags unchanged, so requests keep going.
        if (msg.currentScene == 3)
        {
            serverInScene3 = true;
            waitingForScene = false;
        }
        else
        {
            Debug.Log("El servidor no está en la escena correcta aún. Esperando...");
        }
    }

    private void CloseLobby()
    {
        // Tests the server first, so a host is stopped with StopHost rather than StopClient.
        if (NetworkServer.active)
        {
            NetworkManager.singleton.StopHost();
            Debug.Log("Host detenido y lobby cerrado.");
        }
        else if (NetworkClient.active)
        {
            NetworkManager.singleton.StopClient();
            Debug.Log("Cliente detenido y lobby cerrado.");
        }

        if (createdLobbyID.IsValid())
        {
            SteamMatchmaking.LeaveLobby(createdLobbyID);
            Debug.Log("Se dejó el lobby creado.");
            createdLobbyID = CSteamID.Nil;
        }

        // Saves the decks back with both player card lists emptied. All other saved fields keep
        // their loaded values.
        PlayerDecks emptyDecks = DeckSaveLoadManager.LoadDecks();
        emptyDecks.player1CardKeys = new System.Collections.Generic.List<string>();
        emptyDecks.player2CardKeys = new System.Collections.Generic.List<string>();
        DeckSaveLoadManager.SaveDecks(emptyDecks);
        if (SteamMatchmaking.GetLobbyOwner(createdLobbyID) == SteamUser.GetSteamID())
        {
            int memberCount = SteamMatchmaking.GetNumLobbyMembers(createdLobbyID);
            for (int memberIndex = 0; memberIndex < memberCount; memberIndex++)
            {
                CSteamID memberID = SteamMatchmaking.GetLobbyMemberByIndex(createdLobbyID, memberIndex);
                if (memberID.IsValid() && memberID != SteamUser.GetSteamID())
                {
                    SteamMatchmaking.LeaveLobby(memberID);
                }
            }
            SteamMatchmaking.LeaveLobby(createdLobbyID);
            Debug.Log("Lobby creado cerrado.");
        }

        if (createdLobbyID.IsValid())
        {
            SteamMatchmaking.LeaveLobby(createdLobbyID);
            Debug.Log("Se dejó el lobby creado.");
            createdLobbyID = CSteamID.Nil;
        }

        int lobbyCount = SteamMatchmaking.GetNumLobbyMembers(createdLobbyID);
        for (int i = 0; i < lobbyCount; i++)
        {
            CSteamID lobbyID = SteamMatchmaking.GetLobbyByIndex(i);
            if (lobbyID.IsValid())
            {
                SteamMatchmaking.LeaveLobby(lobbyID);
                Debug.Log($"Dejando lobby adicional: {lobbyID.ToString()}");
            }
        }
        // Destroys the whole GameObject of the SyncManager found in Start.
        if (syncManager != null)
        {
            Destroy(syncManager.gameObject);
        }

        // Unregisters the message handlers first, then shuts down both Mirror's server and client,
        // whichever were running.
        NetworkHandlerManager.UnregisterHandlers();
        NetworkServer.Shutdown();
        NetworkClient.Shutdown();
        Debug.Log("Mirror NetworkManager cerrado y reiniciado.");
    }

    private void OnDestroy()
    {
        if (cancelButton != null)
        {
            // Removes the listener added in Start.
            cancelButton.onClick.RemoveListener(CancelMatchMaking);
        }
    }
}
