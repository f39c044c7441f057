/*
 * Runs the end-of-match screen. In Start it registers Mirror rematch message handlers for
 * whichever of server and client is active, then shows and wires button groups by the GameManager
 * mode: friend match, campaign or matchmaking. Menu, find-match and campaign buttons tear down
 * Mirror and Steam lobbies through CloseLobby, wait two seconds, stop all FMOD audio, start the
 * main theme and load scene 1, 2 or 5. A rematch is a request/accept handshake over two message
 * types, and each accepting side ends in LoadingRematch, which keeps the connection and loads
 * scene 3 from a polling coroutine. The shared isSceneLoading flag lets only one button-driven
 * load start at a time.
 */
using FMOD.Studio;
using FMODUnity;
using Lean.Localization;
using Steamworks;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Mirror;

public class LoadScene : MonoBehaviour
{
    /// <summary>
    /// Name of whoever asked for the rematch. It is set by a local RequestRematch or by either
    /// incoming request handler, and the first value recorded is kept.
    /// </summary>
    string rematchRequester = "";
    public Button[] menuButton;
    public Button[] findMatchButton;
    public Button[] rematchButton;
    public Button[] campaignButton;
    public TMP_Text[] logText;
    /// <summary>
    /// Set once a request exists on either side, locally or received. OnRematchButtonClicked reads
    /// it to decide whether a press sends a request or accepts one.
    /// </summary>
    bool isRematchRequested = false;
    /// <summary>
    /// Set by the first AcceptRematch that gets past its guard, so later echoed response messages
    /// only update the log text.
    /// </summary>
    bool isRematchAccepted = false;
    [FMODUnity.EventRef]
    public string mainThemeEventPath = "event:/Music/MainTheme";
    EventInstance mainThemeInstance;
    /// <summary>
    /// Forwards to the static L_MatchMaking.createdLobbyID, so resetting it to Nil in CloseLobby is
    /// also seen by code that reads that static field.
    /// </summary>
    CSteamID createdLobbyID { get => L_MatchMaking.createdLobbyID; set => L_MatchMaking.createdLobbyID = value; }
    /// <summary>
    /// Set by every load path and cleared when LoadSceneAsync finishes. The button handlers test
    /// it, so repeated clicks during a load start nothing.
    /// </summary>
    private bool isSceneLoading = false;
    /// <summary>
    /// Keeps RequestServerScene resending requests. OnSceneResponseReceived clears it on the first
    /// positive reply.
    /// </summary>
    public bool waitingForScene = false;
    /// <summary>
    /// Set or cleared by each SceneResponseMessage. The client loop in CheckMatchMakingStatus loads
    /// scene 3 only when this and isSceneLoading are both true.
    /// </summary>
    public bool serverInScene3 = false;
    public GameManager gameManager;
    public CardAssignmentManager cardAssignmentManager;
    public MultiplayerManager multiplayerManager;

    public SyncManager syncManager;

    /// <summary>
    /// Sets the FMOD MainTheme parameter in Awake, so the campaign track is chosen before Start
    /// runs.
    /// </summary>
    private void Awake()
    {
        CampaignSoundtrack();
    }
    void Start()
    {
        // SyncManager is searched for across the whole scene. The other three managers must sit on
        // this same GameObject; otherwise gameManager is null and the mode check below throws.
        syncManager = FindFirstObjectByType<SyncManager>();
        gameManager = GetComponent<GameManager>();
        cardAssignmentManager = GetComponent<CardAssignmentManager>();
        multiplayerManager = GetComponent<MultiplayerManager>();

        // Registrar los manejadores de mensajes personalizados en el servidor y en el cliente.
        if (NetworkServer.active)
        {
            // Registrar los handlers en el servidor.
            NetworkServer.ReplaceHandler<RematchRequestMessage>(ServerOnReceiveRematchRequest);
            // ReplaceHandler overwrites any handler already registered for the message type, so a
            // new instance of this screen takes over from an earlier one. On a host both server
            // and client are active, so both blocks run.
            NetworkServer.ReplaceHandler<RematchResponseMessage>(ServerOnReceiveRematchResponse);
            Debug.Log("Handlers registrados en el servidor.");
        }
        if (NetworkClient.active)
        {
            // Registrar los handlers en el cliente.
                NetworkClient.ReplaceHandler<RematchRequestMessage>(ClientOnReceiveRematchRequest);
                NetworkClient.ReplaceHandler<RematchResponseMessage>(ClientOnReceiveRematchResponse);
                Debug.Log("Handlers registrados en el cliente.");
        }

        // friendVsFriend wins over campaign, and matchmaking is the fallback. In friend mode the
        // campaign buttons are left as they are.
        if (gameManager.friendVsFriend)
        {
            // Configurar los botones para un partido contra un amigo
            if (rematchButton != null)
            {
                foreach (Button btn in rematchButton)
                {
                    btn.gameObject.SetActive(true);
                    // The same handler both sends a request and accepts one, depending on
                    // isRematchRequested at the time of the press.
                    btn.onClick.AddListener(OnRematchButtonClicked);
                }

            }
            if (findMatchButton != null)
            {
                foreach (Button btn in findMatchButton)
                {
                    btn.gameObject.SetActive(false);
                }

            }
            if (menuButton != null)
            {
                foreach (Button btn in menuButton)
                {
                    // Menu buttons are wired in friend and matchmaking modes but hidden in
                    // campaign mode.
                    btn.onClick.AddListener(LoadMenuScene);

                }
            }

        }
        else if (gameManager.campaign)
        {
            if (campaignButton != null)
            {
                foreach (Button btn in campaignButton)
                {
                    btn.gameObject.SetActive(true);
                    btn.onClick.AddListener(LoadingCampaign);
                }
            }
            if (findMatchButton != null)
            {
                foreach (Button btn in findMatchButton)
                {
                    btn.gameObject.SetActive(false);
                }

            }
            if (menuButton != null)
            {
                foreach (Button btn in menuButton)
                {
                    btn.gameObject.SetActive(false);

                }
            }
        }
        else
        {
            // Configurar los botones para una búsqueda de partido
            if (menuButton != null)
            {
                foreach (Button btn in menuButton)
                {
                    btn.onClick.AddListener(LoadMenuScene);
                }
            }
            if (findMatchButton != null)
            {
                foreach (Button btn in findMatchButton)
                {
                    btn.gameObject.SetActive(true);
                    btn.onClick.AddListener(LoadingScene);
                }
            }
            if (rematchButton != null)
            {
                foreach (Button btn in rematchButton)
                {
                    btn.gameObject.SetActive(false);
                }
            }
            if (campaignButton != null)
            {
                foreach (Button btn in campaignButton)
                {
                    btn.gameObject.SetActive(false);
                }
            }
        }

        // logText is iterated without a null check, so it must be assigned in the inspector.
        foreach (TMP_Text logtext in logText)
        {
            logtext.text = "";
        }
    }

    /// <summary>
    /// Disables every rematch button so each side gets one press. If the opponent's request already
    /// arrived, the press accepts it; otherwise it sends a request. After its own request this side
    /// is also flagged as requested, but the buttons are already off by then.
    /// </summary>
    void OnRematchButtonClicked()
    {
        // Set on both the request and the accept path, before either runs.
        cardAssignmentManager.isRematchRequest = true;
        foreach (Button btn in rematchButton)
        {
            btn.interactable = false;
        }

        if (isRematchRequested)
        {
            AcceptRematch();
            // Llama a la función para aceptar la revancha
        }
        else
        {
            RequestRematch();
            // Llama a la función para solicitar la revancha
        }
    }

    /// <summary>
    /// Public so it can also be called from outside this component. It tears down the connection
    /// and goes to scene 1 after two seconds.
    /// </summary>
    public void LoadMenuScene()
    {
        if (!isSceneLoading)
        {
            isSceneLoading = true;
            CloseLobby();
            // The 2 s delay runs before audio is stopped and the theme restarted; scene 1 also
            // gets a minimum load time in LoadSceneAsync.
            StartCoroutine(DelayedStopAndLoadScene(2f, 1, true));
        }
    }

    void LoadingScene()
    {
        if (!isSceneLoading)
        {
            isSceneLoading = true;
            CloseLobby();
            // Same teardown as the menu path, but loads scene 2.
            StartCoroutine(DelayedStopAndLoadScene(2f, 2, true));
        }
    }

    void LoadingCampaign()
    {
        if (!isSceneLoading)
        {
            isSceneLoading = true;
            CloseLobby();

            // Same teardown, but loads scene 5.
            StartCoroutine(DelayedStopAndLoadScene(2f, 5, true));
        }
    }

    /// <summary>
    /// Unlike the other load paths, this one does not call CloseLobby, so the Mirror connection
    /// stays up for the rematch.
    /// </summary>
    void LoadingRematch()
    {
        if (!isSceneLoading)
        {
            isSceneLoading = true;

            // Re-registers the shared handlers that CloseLobby unregisters through
            // NetworkHandlerManager.
            NetworkHandlerManager.RegisterHandlers();
            // Inicializa el SyncManager si aún no está inicializado.
            if (syncManager == null)
            {
                // CloseLobby destroys the SyncManager, so a fresh one is built here when the
                // reference is null.
                GameObject syncManagerObj = new GameObject("SyncManager");
                syncManager = syncManagerObj.AddComponent<SyncManager>();
                Debug.Log("SyncManager created and initialized in LoadingRematch.");
            }
            else
            {
                // Toggling the existing object runs its OnDisable and OnEnable again, restarting
                // it without recreating it.
                syncManager.gameObject.SetActive(false);
                syncManager.gameObject.SetActive(true);
            }

            if (NetworkClient.active)
            {
                // The second argument is Mirror's requireAuthentication. It is registered before
                // sending, so the first reply is handled.
                NetworkClient.ReplaceHandler<SceneResponseMessage>(OnSceneResponseReceived, true);
                // First scene request; RequestServerScene repeats it once a second later on.
                NetworkClient.Send<SceneRequestMessage>(new SceneRequestMessage { isReady = true });
                Debug.Log("SceneRequestMessage sent for rematch.");
            }

            // Lógica para logros
            SteamUserStats.SetAchievement("ACH_REMATCH_FRIEND");
            // SetAchievement only marks the achievement locally; StoreStats uploads it to Steam.
            SteamUserStats.StoreStats();

            StartCoroutine(CheckMatchMakingStatus());
        }
    }
    /// <summary>
    /// Runs on both roles. On a host the server branch never returns, so the client branch is
    /// reached only on a pure client. Because LoadingRematch already set isSceneLoading, the server
    /// loads scene 3 on its first pass.
    /// </summary>
    IEnumerator CheckMatchMakingStatus()
    {

        // A short wait so this starts on a later frame than LoadingRematch.
        yield return new WaitForSeconds(0.01f);

        Debug.Log("CheckMatchMakingStatus started.");

        // Logic for the server:
        if (NetworkServer.active)
        {
            while (true)
            {
                Debug.Log("Server checking match status...");
                // If the server knows the local client is loading, load scene 3 immediately.
                if (isSceneLoading)
                {
                    FMOD.Studio.Bus masterBus = FMODUnity.RuntimeManager.GetBus("bus:/");
                    masterBus.stopAllEvents(FMOD.Studio.STOP_MODE.IMMEDIATE);
                    Debug.LogWarning("<sprite=3> Matchmaking is ready! Loading scene 3.");
                    // Yielding the nested coroutine keeps the loop parked until the scene load
                    // completes, which clears isSceneLoading.
                    yield return LoadSceneAsync(3);
                }
                yield return null;
            }


        }

        // Lógica para el cliente:
        if (NetworkClient.active)
        {
            // Registers the response handler again with the same settings, so replies reach
            // OnSceneResponseReceived on this path too.
            NetworkClient.ReplaceHandler<SceneResponseMessage>(OnSceneResponseReceived, true);

            Debug.Log("Client starting scene check...");
            StartSceneCheck();
            while (true)
            {
                Debug.Log($"Client status: isSceneLoading = {isSceneLoading}, serverInScene3 = {serverInScene3}");
                // The client waits for its own load flag and for the server's confirmation, so it
                // enters scene 3 only after the server reports readiness.
                if (isSceneLoading && serverInScene3)
                {
                    FMOD.Studio.Bus masterBus = FMODUnity.RuntimeManager.GetBus("bus:/");
                    masterBus.stopAllEvents(FMOD.Studio.STOP_MODE.IMMEDIATE);
                    Debug.LogWarning("<sprite=3> Matchmaking is ready! Loading scene 3.");
                    yield return LoadSceneAsync(3);
                }
                yield return null;
            }
        }

    }

    /// <summary>
    /// Must run before RequestServerScene, whose while condition would otherwise end the loop at
    /// once.
    /// </summary>
    public void StartSceneCheck()
    {
        waitingForScene = true;
        StartCoroutine(RequestServerScene());
    }
    /// <summary>
    /// Resends once a second while waitingForScene holds. Example: if confirmation arrives 2.5 s
    /// in, requests go out at 0, 1 and 2 s, and the check at 3 s ends the loop.
    /// </summary>
    IEnumerator RequestServerScene()
    {
        while (waitingForScene)
        {
            NetworkClient.Send<SceneRequestMessage>(new SceneRequestMessage { isReady = true });
            yield return new WaitForSeconds(1f);
        }
    }
    /// <summary>
    /// Handles server replies. A positive reply ends the resend loop; a negative one only clears
    /// serverInScene3, so requests keep going.
    /// </summary>
    public void OnSceneResponseReceived(SceneResponseMessage msg)
    {
        if (msg.isReady)
        {
            serverInScene3 = true;
            waitingForScene = false;
            Debug.Log("Server confirmed in scene 3, proceeding with rematch.");
        }
        else
        {
            Debug.Log("El servidor no está en la escena correcta aún. Esperando...");
            serverInScene3 = false;
        }
    }
    /// <summary>
    /// Shared by the menu, matchmaking and campaign paths after CloseLobby has run.
    /// </summary>
    IEnumerator DelayedStopAndLoadScene(float delay, int sceneIndex, bool playMainTheme)
    {
        yield return new WaitForSeconds(delay);

        FMOD.Studio.Bus masterBus = FMODUnity.RuntimeManager.GetBus("bus:/");
        // Stops every event on the master bus at once, including music started in Awake or by
        // earlier scenes.
        masterBus.stopAllEvents(FMOD.Studio.STOP_MODE.IMMEDIATE);

        // Marked as not playing first; PlayMainTheme sets it back to 1 only when an event path is
        // configured.
        PlayerPrefs.SetInt("MainThemePlaying", 0);

        if (playMainTheme)
        {
            PlayMainTheme();
        }

        // Started as a separate coroutine, so this one ends without waiting for the load.
        StartCoroutine(LoadSceneAsync(sceneIndex));
    }

    /// <summary>
    /// Scene 1 gets a 2 s minimum display time. With activation held, Unity stops progress at 0.9;
    /// if that point is reached at 0.5 s, activation is allowed at 2.0 s. Other scenes activate as
    /// soon as they are loaded.
    /// </summary>
    IEnumerator LoadSceneAsync(int sceneIndex)
    {
        isSceneLoading = true;

        if (sceneIndex == 1)
        {
            float minimumLoadTime = 2f;
            float startTime = Time.time;

            AsyncOperation asyncLoad = SceneManager.LoadSceneAsync(sceneIndex);
            asyncLoad.allowSceneActivation = false;

            while (!asyncLoad.isDone)
            {
                if (Time.time - startTime >= minimumLoadTime && asyncLoad.progress >= 0.9f)
                {
                    asyncLoad.allowSceneActivation = true;
                }
                yield return null;
            }
        }
        else
        {
            AsyncOperation asyncLoad = SceneManager.LoadSceneAsync(sceneIndex);
            while (!asyncLoad.isDone)
            {
                yield return null;
            }
        }

        // Cleared only after isDone, so the flag spans the whole load, including held activation.
        isSceneLoading = false;
    }

    /// <summary>
    /// Reapplies the campaign track parameter, then starts a new event instance. Each call
    /// overwrites the stored instance reference.
    /// </summary>
    void PlayMainTheme()
    {
        CampaignSoundtrack();
        if (!string.IsNullOrEmpty(mainThemeEventPath))
        {

            mainThemeInstance = RuntimeManager.CreateInstance(mainThemeEventPath);
            CampaignSoundtrack();
            mainThemeInstance.start();




            // Guardar en PlayerPrefs que el tema principal está sonando
            PlayerPrefs.SetInt("MainThemePlaying", 1);
        }
    }


    /// <summary>
    /// Chooses the MainTheme parameter from the saved campaign level, or 0 outside campaign mode.
    /// </summary>
    void CampaignSoundtrack()
    {
        // Whether campaign mode is on comes from the deck save, not from GameManager.
        if (DeckSaveLoadManager.LoadDecks().campaign)
        {
            int soundTrack = 0;
            int level = CampaignSaveLoadManager.LoadCampaign().gameLevel;

            // Levels pair up: 0–27 map to level/2 + 1 (level 9 gives 5), 28 gives 15 and 29 gives
            // 16. 30–33 map to level/2 + 2, and 34 or more gives 19. A negative level keeps 0.
            if (level == 0 || level == 1)
            {
                soundTrack = 1;
            }
            else if (level == 2 || level == 3)
            {
                soundTrack = 2;
            }
            else if (level == 4 || level == 5)
            {
                soundTrack = 3;
            }
            else if (level == 6 || level == 7)
            {
                soundTrack = 4;
            }
            else if (level == 8 || level == 9)
            {
                soundTrack = 5;
            }
            else if (level == 10 || level == 11)
            {
                soundTrack = 6;
            }
            else if (level == 12 || level == 13)
            {
                soundTrack = 7;
            }
            else if (level == 14 || level == 15)
            {
                soundTrack = 8;
            }
            else if (level == 16 || level == 17)
            {
                soundTrack = 9;
            }
            else if (level == 18 || level == 19)
            {
                soundTrack = 10;
            }
            else if (level == 20 || level == 21)
            {
                soundTrack = 11;
            }
            else if (level == 22 || level == 23)
            {
                soundTrack = 12;
            }
            else if (level == 24 || level == 25)
            {
                soundTrack = 13;
            }
            else if (level == 26 || level == 27)
            {
                soundTrack = 14;
            }
            else if (level == 28)
            {
                soundTrack = 15;
            }
            else if (level == 29)
            {
                soundTrack = 16;
            }
            else if (level == 30 || level == 31)
            {
                soundTrack = 17;
            }
            else if (level == 32 || level == 33)
            {
                soundTrack = 18;
            }
            else if (level >= 34)
            {
                soundTrack = 19;
            }

            // Set on the FMOD Studio system, so it affects every event that reads this global
            // parameter, not only mainThemeInstance.
            RuntimeManager.StudioSystem.setParameterByName("MainTheme", soundTrack);
        }
        else
        {
            RuntimeManager.StudioSystem.setParameterByName("MainTheme", 0);
        }
    }

    /// <summary>
    /// Tears down networking in order: stop the Mirror host or client, leave Steam lobbies, destroy
    /// the SyncManager, unregister shared handlers, then shut down the Mirror statics.
    /// </summary>
    void CloseLobby()
    {
        // Si somos el host (servidor) que está alojando el lobby, detenemos Mirror
        if (NetworkServer.active)
        {
            // The server check comes first; on a host StopHost also stops the local client, so the
            // else branch is skipped.
            NetworkManager.singleton.StopHost();

            Debug.Log("Host detenido y lobby cerrado.");
        }
        else if (NetworkClient.active)
        {
            // Si somos un cliente, dejamos el lobby
            NetworkManager.singleton.StopClient();

            Debug.Log("Cliente detenido y lobby cerrado.");
        }

        // Verificamos si el lobby fue creado (host)
        if (SteamMatchmaking.GetLobbyOwner(createdLobbyID) == SteamUser.GetSteamID())
        {
            // El host cierra el lobby
            int numPlayers = SteamMatchmaking.GetNumLobbyMembers(createdLobbyID);

            // Visits each lobby member other than the local user.
            for (int i = 0; i < numPlayers; i++)
            {
                CSteamID playerID = SteamMatchmaking.GetLobbyMemberByIndex(createdLobbyID, i);

                if (playerID.IsValid() && playerID != SteamUser.GetSteamID())
                {
                    // Expulsar a todos los jugadores
                    SteamMatchmaking.LeaveLobby(playerID);
                }
            }

            // El host también debe cerrar el lobby
            SteamMatchmaking.LeaveLobby(createdLobbyID);
            Debug.Log("Lobby creado cerrado.");
        }

        // Dejar el lobby creado si existe
        if (createdLobbyID.IsValid())
        {
            SteamMatchmaking.LeaveLobby(createdLobbyID);
            Debug.Log("Se dejó el lobby creado.");
            // Writing Nil here also resets L_MatchMaking.createdLobbyID through the property.
            createdLobbyID = CSteamID.Nil;
        }

        // Dejar todos los lobbies adicionales que el jugador esté gestionando
        int numLobbies = SteamMatchmaking.GetNumLobbyMembers(createdLobbyID);
        for (int i = 0; i < numLobbies; i++)
        {
            CSteamID lobbyID = SteamMatchmaking.GetLobbyByIndex(i);

            if (lobbyID.IsValid())
            {
                // Dejar el lobby adicional
                SteamMatchmaking.LeaveLobby(lobbyID);
                Debug.Log("Dejando lobby adicional: " + lobbyID.ToString());
            }
        }


        // Destruir el SyncManager si es que existe
        if (syncManager != null)
        {
            Debug.Log("LoadScene CloseLobby - Destroying SyncManager");
            // Destroys the SyncManager's GameObject; LoadingRematch builds a new one when the
            // reference is null.
            Destroy(syncManager.gameObject);
        }

        NetworkHandlerManager.UnregisterHandlers();

        // Limpiar y reiniciar el NetworkManager
        // Reinicia los handlers de Mirror de forma segura, si esta activo
        NetworkServer.Shutdown();
        // Called after the NetworkManager stop calls, clearing both static sides.
        NetworkClient.Shutdown();

        Debug.Log("Mirror NetworkManager cerrado y reiniciado.");
    }


    /// <summary>
    /// Only the first call with no request or acceptance yet does anything; later calls or no
    /// active network show the NoPlayerForRematch text. The server branch is checked first, so a
    /// host names playerName1 and a pure client names playerName2.
    /// </summary>
    void RequestRematch()
    {
        if (NetworkServer.active && !isRematchRequested && !isRematchAccepted)
        {
            isRematchRequested = true;
            rematchRequester = gameManager.playerName1;
            foreach (TMP_Text logtext in logText)
            {
                // Shows the waiting text with the opponent's name.
                logtext.text = string.Format(LeanLocalization.GetTranslationText("WaitingForRematch"), gameManager.playerName2);
            }

            //Server
            foreach (NetworkConnectionToClient conn in NetworkServer.connections.Values)
            {
                // Enviar RematchRequestMessage a todos los clientes excepto el host (player 1)
                if (conn != NetworkServer.localConnection)
                {
                    // The host's own client shares the process and already has the state, so only
                    // remote connections get the message.
                    conn.Send(new RematchRequestMessage { requester = rematchRequester });
                }
            }


            Debug.Log("Server Rematch request sent");
        }
        else if (NetworkClient.active && !isRematchRequested && !isRematchAccepted)
        {
            isRematchRequested = true;
            rematchRequester = gameManager.playerName2;
            foreach (TMP_Text logtext in logText)
            {
                logtext.text = string.Format(LeanLocalization.GetTranslationText("WaitingForRematch"),gameManager.playerName1);
            }
            //Client
            NetworkClient.Send(new RematchRequestMessage { requester = rematchRequester });


            Debug.Log("Client Rematch request sent");
        }
        else
        {
            foreach (TMP_Text logtext in logText)
            {
                logtext.text = string.Format(LeanLocalization.GetTranslationText("NoPlayerForRematch"), gameManager.playerName1);
            }
        }
    }

    // Cliente recibe la solicitud de revancha del host
    void ClientOnReceiveRematchRequest(RematchRequestMessage msg)
    {
        // Records only the first request. Setting the flag makes this side's next rematch press
        // accept instead of asking.
        Debug.Log("Rematch request received from " + msg.requester);

        if (!isRematchRequested)
        {
            isRematchRequested = true;
            rematchRequester = msg.requester;
            foreach (TMP_Text logtext in logText)
            {
                logtext.text = string.Format(LeanLocalization.GetTranslationText("RematchRequest"), msg.requester);
            }
        }

    }

    void ClientOnReceiveRematchResponse(RematchResponseMessage msg)
    {
        // On a pure client that sent the request, this reaches AcceptRematch's client branch. That
        // branch echoes acceptance back and starts LoadingRematch; later echoes only change the
        // text.
        Debug.Log($"Rematch response received: accepted={msg.accepted}");


        // Aquí se gestiona si el cliente acepta o rechaza la revancha
        if (msg.accepted)
        {
            AcceptRematch(); // Envía la respuesta al host para iniciar la revancha
        }
    }

    // Servidor: Recibir solicitud de revancha de cualquier cliente
    void ServerOnReceiveRematchRequest(NetworkConnection conn, RematchRequestMessage msg)
    {
        // Mirrors ClientOnReceiveRematchRequest for the host; the sending connection is not used.
        Debug.Log($"Server received rematch request from {msg.requester}");

        if (!isRematchRequested)
        {
            isRematchRequested = true;
            rematchRequester = msg.requester;
            foreach (TMP_Text logtext in logText)
            {
                logtext.text = string.Format(LeanLocalization.GetTranslationText("RematchRequest"), msg.requester);
            }
        }
    }

    /// <summary>
    /// Forwards acceptance to remote clients, then runs AcceptRematch. If the server already
    /// accepted, that call only updates the log text.
    /// </summary>
    void ServerOnReceiveRematchResponse(NetworkConnection conn, RematchResponseMessage msg)
    {
        Debug.Log($"Server received rematch response: accepted={msg.accepted}");

        if (msg.accepted)
        {
            // Enviar la respuesta a todos los clientes (excepto el host)
            foreach (NetworkConnection connection in NetworkServer.connections.Values)
            {
                if (connection != NetworkServer.localConnection)
                {
                    connection.Send(msg);
                }
            }

            AcceptRematch(); // El servidor también debe procesar la aceptación
        }
    }

    /// <summary>
    /// The log text is written on every call, even when the guards below skip the accept. Each
    /// branch needs an existing request and no prior acceptance.
    /// </summary>
    void AcceptRematch()
    {
        foreach (TMP_Text logtext in logText)
        {
            logtext.text = string.Format(LeanLocalization.GetTranslationText("RematchAcepted"), gameManager.playerName1);
        }
        if (NetworkServer.active && isRematchRequested && !isRematchAccepted)
        {
            isRematchAccepted = true;

            foreach (NetworkConnectionToClient conn in NetworkServer.connections.Values)
            {
                // Enviar RematchResponseMessage a todos los clientes excepto el host (servidor)
                if (conn != NetworkServer.localConnection)
                {
                    conn.Send(new RematchResponseMessage { accepted = true });
                }
            }

            // Responses are sent before LoadingRematch, so the client starts its own scene request
            // loop while the server loads.
            Debug.Log("Rematch response sent to the specific client.");
            // Cargar la escena de la siguiente partida en el servidor
            LoadingRematch();
            Debug.Log("Rematch accepted on server and loading rematch scene");
        }
        else if (NetworkClient.active && isRematchRequested && !isRematchAccepted)
        {
            isRematchAccepted = true;
            NetworkClient.Send(new RematchResponseMessage { accepted = true });


            // LoadingRematch starts CheckMatchMakingStatus; on a pure client that waits for the
            // server's scene confirmation before loading scene 3.
            LoadingRematch();
            Debug.Log("Rematch accepted on client and loading rematch scene");
        }
    }
}
