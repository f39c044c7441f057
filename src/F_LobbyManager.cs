/*
 * Runs the friend-vs-friend lobby scene over Steam and Mirror. The host creates a private
 * two-member Steam lobby, publishes its Steam ID, starts a Mirror host and lists friends to
 * invite. The joining side reads that ID and uses it as the Mirror address for its client. Once
 * connected, the two sides trade profiles (Player2DataMessage, answered by Player1DataMessage) and
 * ready flags (ReadyStateMessage). When both are ready, a three-second countdown leads to a
 * FriendsClientDataMessage exchange that fills and saves PlayerDecks for both players, after which
 * IsReady reports true.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Steamworks;
using UnityEngine.Events;
using Mirror;
using System.Linq;
using Lean.Localization;

public class F_LobbyManager : MonoBehaviour
{
    /// <summary>
    /// Hidden in Awake, shown when the profile handshake completes on either side, and hidden again
    /// when the countdown finishes.
    /// </summary>
    public GameObject connectionManager;
    public GameObject friendPrefab; // Prefab de visualización del amigo
    public GameObject friendsList; // Objeto de la lista de amigos
    public GameObject updateFriendsUI; // Objeto de actualización de amigos
    public Transform content; // Transform para el Scroll View de amigos
    public TMP_Text logText; // Para mostrar logs en pantalla
    public Button inviteButton; // Botón para invitar a un amigo
    /// <summary>
    /// Filled only by LoadFriendsWithDelay on the host side; UpdateFriendsUI reads it, so friends
    /// must be loaded before that method runs.
    /// </summary>
    private List<CSteamID> friends; // Lista de amigos
    public CSteamID selectedFriend; // Id de Steam del amigo seleccionado
    private Callback<LobbyCreated_t> lobbyCreated;
    private Callback<LobbyEnter_t> lobbyEntered;
    private Callback<LobbyChatUpdate_t> lobbyChatUpdate;
    /// <summary>
    /// Reads and writes the static L_MatchMaking.createdLobbyID, so the lobby ID set here is shared
    /// with that class.
    /// </summary>
    private CSteamID lobbyID { get => L_MatchMaking.createdLobbyID; set => L_MatchMaking.createdLobbyID = value; }
    /// <summary>
    /// Guards AnimateLogText so only one animation runs at a time; while it runs, Log just rewrites
    /// the text.
    /// </summary>
    private bool isAnimating = false;
    /// <summary>
    /// Stays true until FriendVsFriend finishes saving the match setup; IsReady needs it false and
    /// isReadyOk true.
    /// </summary>
    public bool isSearching = true;

    // Referencias UI
    public Button readyButton;
    public Button unreadyButton;
    public TMP_Text player1ReadyText;
    public TMP_Text player2ReadyText;
    /// <summary>
    /// Player 1 is the side where NetworkServer is active (the host) and player 2 is the pure
    /// client, as chosen in HandleReadyButtonClicked.
    /// </summary>
    private bool isPlayer1Ready = false;
    private bool isPlayer2Ready = false;
    /// <summary>
    /// Holds at most the four newest log messages, oldest first, which UpdateLogText renders with
    /// decreasing emphasis.
    /// </summary>
    private List<string> logLines = new List<string>();
    public bool isReadyOk = false;
    private F_PlayersNameManager playersNameManager;
    private F_LoadScene loadScene;
    private PlayerDecks playerDecks;
    private PlayerStats playerStats;
    /// <summary>
    /// Set by OnClientDataReceived on the client and awaited by WaitForClient; isClientDataReceived
    /// is the host-side counterpart, set by OnServerDataReceived and awaited by
    /// WaitForClientToJoin.
    /// </summary>
    private bool DataReceivedFromServer = false;
    private bool isClientDataReceived = false;

    // Atributos para el contador
    private Coroutine countdownCoroutine;

    private CurtainController curtainController;
    /// <summary>
    /// The scene-specific handlers are registered after NetworkHandlerManager.RegisterHandlers so
    /// they replace whatever generic handlers that call installed for the same message types.
    /// </summary>
    private void Awake()
    {
        // CurtainController must sit on the same GameObject; without it the next line throws.
        curtainController = GetComponent<CurtainController>();
        curtainController.animator.gameObject.SetActive(true);
        // Desactiva el ConnectionManager por defecto
        connectionManager.SetActive(false);

        // Registra los handlers utilizando el helper
        NetworkHandlerManager.RegisterHandlers();

        // Reemplaza los handlers genéricos con los específicos para esta escena

        // Reemplazar el handler de datos del Jugador 2
        NetworkServer.ReplaceHandler<Player2DataMessage>(ServerOnReceivePlayer2Data, replace: true);
        // Server handlers receive the sending connection so they can reply directly; client
        // handlers only get the message.
        NetworkClient.ReplaceHandler<Player1DataMessage>(ClientOnReceivePlayer1Data, replace: true);

        // Reemplazar los handlers del estado de listo
        NetworkServer.ReplaceHandler<ReadyStateMessage>(ServerOnReceiveReadyState, true);
        NetworkClient.ReplaceHandler<ReadyStateMessage>(ClientOnReceiveReadyState, true);

        // FriendsClientDataMessage travels both ways: client to server with the client's profile
        // and deck, then server to client as the confirmation carrying the host's profile and
        // chosen colors.
        NetworkServer.ReplaceHandler<FriendsClientDataMessage>(OnServerDataReceived, true);
        NetworkClient.ReplaceHandler<FriendsClientDataMessage>(OnClientDataReceived, true);
    }
    /// <summary>
    /// Decks and stats are loaded once here and reused later by SendClientData and both
    /// FriendsClientDataMessage handlers.
    /// </summary>
    private void Start()
    {
        playersNameManager = GetComponent<F_PlayersNameManager>();
        loadScene = GetComponent<F_LoadScene>();
        playerDecks = DeckSaveLoadManager.LoadDecks();
        playerStats = StatsSaveLoadManager.LoadStats();
        isSearching = true;

        if (SteamManager.Initialized)
        {
            // These two callbacks are created for both roles; OnLobbyEntered acts on the client
            // branch only when the IsHost preference is 0.
            lobbyEntered = Callback<LobbyEnter_t>.Create(OnLobbyEntered);
            lobbyChatUpdate = Callback<LobbyChatUpdate_t>.Create(OnLobbyChatUpdate);

            // Verificar si es el host o el cliente
            if (PlayerPrefs.GetInt("IsHost", 1) != 0) // 1 para host, 0 para cliente
            {
                // The creation callback is registered before CreateLobby so its result is not
                // missed.
                lobbyCreated = Callback<LobbyCreated_t>.Create(OnLobbyCreated);
                CreateLobby();
            }
            else
            {
                // The joining side hides the invite controls because it never loads a friends list
                // or owns the lobby ID it would invite into.
                if (inviteButton != null)
                {
                    inviteButton.gameObject.SetActive(false);
                }
                if (friendsList != null)
                {
                    friendsList.SetActive(false);
                }
                if (updateFriendsUI != null)
                {
                    updateFriendsUI.SetActive(false);
                }
            }
        }
        if (inviteButton != null)
        {
            inviteButton.onClick.AddListener(InviteFriend);
        }
        curtainController.OpenCurtain();
        // Suscribir botones
        readyButton.onClick.AddListener(OnReadyButtonClicked);
        unreadyButton.onClick.AddListener(OnUnreadyButtonClicked);
        // Both ready labels start at Unready; names come from the player name labels, or fallbacks
        // when that manager is missing.
        SetPlayerReadyState(1, false, GetPlayerName(1));
        SetPlayerReadyState(2, false, GetPlayerName(2));
    }

    /// <summary>
    /// The null checks matter because lobbyCreated exists only on the host and neither callback
    /// exists when Steam was not initialized.
    /// </summary>
    private void OnDestroy()
    {
        if (inviteButton != null)
        {
            inviteButton.onClick.RemoveListener(InviteFriend);
        }
        if (lobbyCreated != null)
        {
            lobbyCreated.Dispose();
        }
        if (lobbyEntered != null)
        {
            lobbyEntered.Dispose();
        }
        StopAllCoroutines();
    }
    /// <summary>
    /// Host half of the profile handshake: shows the client's profile as player 2, then replies
    /// with the host's saved stats and current ready flag, so a client that joins after the host
    /// pressed Ready sees the right state.
    /// </summary>
    private void ServerOnReceivePlayer2Data(NetworkConnection conn, Player2DataMessage msg)
    {
        playersNameManager.LoadPlayer2Data(new PlayerStats
        {
            playerName = msg.playerName,
            playerAvatar = msg.playerAvatar,
            primaryColor = msg.primaryColor,
            secondaryColor = msg.secondaryColor
        });
        connectionManager.SetActive(true);
        // Obtener datos del Jugador 1
        var player1Data = StatsSaveLoadManager.LoadStats();

        // Enviar datos del Jugador 1 al Jugador 2
        conn.Send(new Player1DataMessage
        {
            playerName = player1Data.playerName,
            playerAvatar = player1Data.playerAvatar,
            primaryColor = player1Data.primaryColor,
            secondaryColor = player1Data.secondaryColor,
            isReady = isPlayer1Ready
        });
    }
    /// <summary>
    /// Client half of the reply: shows the host as player 1, adopts the host's ready flag, and
    /// starts a coroutine that fills the local player 2 slot once connected.
    /// </summary>
    private void ClientOnReceivePlayer1Data(Player1DataMessage msg)
    {
        playersNameManager.LoadPlayer1Data(new PlayerStats
        {
            playerName = msg.playerName,
            playerAvatar = msg.playerAvatar,
            primaryColor = msg.primaryColor,
            secondaryColor = msg.secondaryColor
        });
        // Stats are read fresh from the save here instead of using the playerStats field loaded in
        // Start.
        var player2Data = StatsSaveLoadManager.LoadStats();
        StartCoroutine(WaitAndSendPlayer2Data(player2Data));
        connectionManager.SetActive(true);
        SetPlayerReadyState(1, msg.isReady, msg.playerName);
    }
    /// <summary>
    /// Sends nothing despite its name; it only waits for the connection, then puts the local
    /// profile into the player 2 slot.
    /// </summary>
    private IEnumerator WaitAndSendPlayer2Data(PlayerStats newPlayerStats)
    {
        // Esperar hasta que el cliente esté conectado
        while (!NetworkClient.isConnected)
        {
            // Polls once per frame with no timeout, so it keeps waiting as long as the client
            // never connects.
            yield return null;
        }

        // Asignar datos del Jugador 2 al UI del Jugador 1 en este lado
        playersNameManager.LoadPlayer2Data(new PlayerStats
        {
            playerName = newPlayerStats.playerName,
            playerAvatar = newPlayerStats.playerAvatar,
            primaryColor = newPlayerStats.primaryColor,
            secondaryColor = newPlayerStats.secondaryColor
        });
    }
    private void CreateLobby()
    {
        // A private lobby capped at two members: the host plus one invited friend.
        SteamMatchmaking.CreateLobby(ELobbyType.k_ELobbyTypePrivate, 2);
        Log(LeanLocalization.GetTranslationText("CreatingLobby"));
    }

    /// <summary>
    /// On success, stores the lobby ID, publishes the host's Steam ID, starts the Mirror host and
    /// loads friends; on failure, logs and cancels matchmaking.
    /// </summary>
    private void OnLobbyCreated(LobbyCreated_t callback)
    {
        if (callback.m_eResult == EResult.k_EResultOK)
        {
            lobbyID = new CSteamID(callback.m_ulSteamIDLobby);
            CSteamID hostSteamID = SteamUser.GetSteamID();
            // The key "host_steam_id" must match the one read in OnLobbyEntered, where it becomes
            // the client's networkAddress.
            SteamMatchmaking.SetLobbyData(lobbyID, "host_steam_id", hostSteamID.ToString());
            NetworkManager.singleton.StartHost();
            Log(LeanLocalization.GetTranslationText("LobbyCreatedSuccess"));
            LoadFriends();
        }
        else
        {
            Log(LeanLocalization.GetTranslationText("LobbyCreatedFail"));
            loadScene.CancelMatchMaking();
        }
    }

    private void LoadFriends()
    {
        StartCoroutine(LoadFriendsWithDelay());
    }

    private IEnumerator LoadFriendsWithDelay()
    {
        // Friends are queried after a 0.2 second wait.
        yield return new WaitForSeconds(0.2f); // Espera 0.2 segundos antes de cargar los amigos

        // The Immediate flag limits the count and index lookups to regular friends, and both calls
        // must use the same flag so indexes line up.
        int friendCount = SteamFriends.GetFriendCount(EFriendFlags.k_EFriendFlagImmediate);
        friends = new List<CSteamID>();

        for (int i = 0; i < friendCount; i++)
        {
            CSteamID friendID = SteamFriends.GetFriendByIndex(i, EFriendFlags.k_EFriendFlagImmediate);
            friends.Add(friendID);
            // These rows do not last: UpdateFriendsUI, called right after the loop, destroys every
            // child of content and rebuilds the rows in sorted order.
            GameObject friendObj = Instantiate(friendPrefab, content);
            F_FriendUI friendUI = friendObj.GetComponent<F_FriendUI>();
            friendUI.Setup(friendID, this); // Configura la UI con los datos del amigo
        }

        UpdateFriendsUI();
    }

    /// <summary>
    /// Public because friend rows receive this manager in Setup; selecting enables the invite
    /// button and logs the friend's persona name.
    /// </summary>
    public void SelectFriend(CSteamID friendID)
    {
        selectedFriend = friendID;
        inviteButton.interactable = true;
        Log(string.Format(LeanLocalization.GetTranslationText("SelectedFriend"), SteamFriends.GetFriendPersonaName(friendID)));
    }

    public void InviteFriend()
    {
        // Nothing is sent while no friend has been selected.
        if (selectedFriend != CSteamID.Nil)
        {
            SteamMatchmaking.InviteUserToLobby(lobbyID, selectedFriend);
            Log(string.Format(LeanLocalization.GetTranslationText("InvitationSent"), SteamFriends.GetFriendPersonaName(selectedFriend)));
        }
    }

    /// <summary>
    /// Only the joining side (IsHost 0) reads the host ID and starts a client; on any successful
    /// entry the IsHost key is deleted, so a later load defaults to host unless the key is set
    /// again.
    /// </summary>
    private void OnLobbyEntered(LobbyEnter_t callback)
    {
        if (callback.m_EChatRoomEnterResponse == (uint)EChatRoomEnterResponse.k_EChatRoomEnterResponseSuccess)
        {
            Log(LeanLocalization.GetTranslationText("JoinLobbySuccess"));

            if (PlayerPrefs.GetInt("IsHost", 1) == 0) // Si no eres el host, inicia el cliente
            {
                lobbyID = new CSteamID(callback.m_ulSteamIDLobby);
                string hostSteamID = SteamMatchmaking.GetLobbyData(lobbyID, "host_steam_id");
                // The address is whatever string OnLobbyCreated stored under host_steam_id, so it
                // must be a value the active Mirror transport can resolve.
                NetworkManager.singleton.networkAddress = hostSteamID; // Asignar la dirección correcta
                NetworkManager.singleton.StartClient();

                // Esperar a que el cliente se conecte antes de enviar los datos
                StartCoroutine(WaitForClientConnection());
            }
            PlayerPrefs.DeleteKey("IsHost");
        }
        else
        {
            Log(LeanLocalization.GetTranslationText("JoinLobbyFail"));
            loadScene.CancelMatchMaking();
        }
    }
    /// <summary>
    /// Starts the profile handshake once connected; the server answers in
    /// ServerOnReceivePlayer2Data with a Player1DataMessage.
    /// </summary>
    private IEnumerator WaitForClientConnection()
    {
        // Espera hasta que el cliente esté completamente conectado al servidor
        while (!NetworkClient.isConnected)
        {
            yield return null;
        }

        // Envía los datos del jugador
        var playerStats = StatsSaveLoadManager.LoadStats();
        NetworkClient.Send(new Player2DataMessage
        {
            playerName = playerStats.playerName,
            playerAvatar = playerStats.playerAvatar,
            primaryColor = playerStats.primaryColor,
            secondaryColor = playerStats.secondaryColor
        });
    }
    /// <summary>
    /// Tests the member-state bitmask so only entries are logged; leaves, disconnects and other
    /// changes are ignored.
    /// </summary>
    private void OnLobbyChatUpdate(LobbyChatUpdate_t callback)
    {
        CSteamID changedUser = new CSteamID(callback.m_ulSteamIDUserChanged);
        if ((callback.m_rgfChatMemberStateChange & (uint)EChatMemberStateChange.k_EChatMemberStateChangeEntered) != 0)
        {
            Log(string.Format(LeanLocalization.GetTranslationText("FriendJoinedLobby"), SteamFriends.GetFriendPersonaName(changedUser)));
            PlayerPrefs.DeleteKey("IsHost");
        }
    }

    /// <summary>
    /// Rebuilds the list sorted: non-offline friends first (false sorts before true), then online
    /// before other non-offline states, then by name. Example: Zoe online, Ann away, Bob offline
    /// gives Zoe, Ann, Bob.
    /// </summary>
    public void UpdateFriendsUI()
    {
        Log(LeanLocalization.GetTranslationText("FriendsLoaded"));
        foreach (Transform child in content)
        {
            // Destroy takes effect at the end of the frame, so old and new rows briefly coexist
            // under content.
            Destroy(child.gameObject);
        }

        // FriendData snapshots each name and state once, so the sort keys do not change while the
        // list is being ordered.
        foreach (var friend in friends.Select(f => new FriendData(f)).ToList().OrderBy(f => f.State == EPersonaState.k_EPersonaStateOffline).ThenBy(f => f.State != EPersonaState.k_EPersonaStateOnline).ThenBy(f => f.Name).ToList())
        {
            GameObject friendObj = Instantiate(friendPrefab, content);
            F_FriendUI friendUI = friendObj.GetComponent<F_FriendUI>();
            friendUI.Setup(friend.ID, this); // Configura la UI con los datos del amigo
        }
    }

    /// <summary>
    /// Keeps a rolling window of four messages; with no logText assigned, the message only goes to
    /// the Unity console as a warning.
    /// </summary>
    public void Log(string message)
    {
        if (logText == null)
        {
            Debug.LogWarning("logText es null. No se puede registrar el mensaje: " + message);
            return;
        }

        logLines.Add(message);
        // Example: a fifth message removes the first, leaving messages two to five.
        if (logLines.Count > 4)
        {
            logLines.RemoveAt(0);
        }

        // A new message starts the slide animation; if one is already running, the text is
        // refreshed at once and the running animation redraws it again when it ends.
        if (!isAnimating)
        {
            StartCoroutine(AnimateLogText());
        }
        else
        {
            UpdateLogText();
        }
    }

    /// <summary>
    /// Slides the text 20 units up over 0.1 seconds, snaps it back, and only then writes the new
    /// text, so the update appears after the motion.
    /// </summary>
    private IEnumerator AnimateLogText()
    {
        isAnimating = true;
        float duration = 0.1f; // Duración de la animación
        float elapsed = 0f;

        Vector3 startPos = logText.transform.localPosition;
        Vector3 endPos = startPos + new Vector3(0, 20, 0); // Mover hacia arriba

        while (elapsed < duration)
        {
            elapsed += Time.deltaTime;
            // Clamping keeps a large final deltaTime from overshooting endPos.
            float t = Mathf.Clamp01(elapsed / duration);
            logText.transform.localPosition = Vector3.Lerp(startPos, endPos, t);
            yield return null;
        }

        logText.transform.localPosition = startPos;
        UpdateLogText(); // Actualizar texto después de la animación
        isAnimating = false;
    }

    /// <summary>
    /// Renders the newest line at full size and steps each older line down 10% in size and toward
    /// gray. With four lines, index 0 gets 70% and index 3 gets 100%; because logLines never
    /// exceeds four, every entry matches a branch.
    /// </summary>
    private void UpdateLogText()
    {
        logText.text = "";
        for (int i = 0; i < logLines.Count; i++)
        {
            if (i == logLines.Count - 1)
            {
                logText.text += $"<size=100%>{logLines[i]}</size>\n";
            }
            else if (i == logLines.Count - 2)
            {
                logText.text += $"<size=90%><color=#EAEAEA>{logLines[i]}</color></size>\n";
            }
            else if (i == logLines.Count - 3)
            {
                logText.text += $"<size=80%><color=#D7D7D7>{logLines[i]}</color></size>\n";
            }
            else if (i == logLines.Count - 4)
            {
                logText.text += $"<size=70%><color=#C8C8C8>{logLines[i]}</color></size>\n";
            }
        }
    }

    private void OnReadyButtonClicked()
    {
        HandleReadyButtonClicked(true);
    }

    private void OnUnreadyButtonClicked()
    {
        HandleReadyButtonClicked(false);
    }

    /// <summary>
    /// The player number comes from the network role: server active gives 1, client-only gives 2,
    /// neither gives 0 and the click is ignored. The server is checked first because the host also
    /// has an active client.
    /// </summary>
    private void HandleReadyButtonClicked(bool isReady)
    {
        int localPlayerNumber = NetworkServer.active ? 1 : NetworkClient.active ? 2 : 0;
        // The name is looked up before the zero check; GetPlayerName(0) just returns "Unknown
        // Player".
        string playerName = GetPlayerName(localPlayerNumber);

        if (localPlayerNumber == 0)
        {
            return; // Ignorar si aún no se conoce el número del jugador
        }

        // Actualizar estado localmente
        SetPlayerReadyState(localPlayerNumber, isReady, playerName);

        // Log localizado
        if (isReady)
        {
            Log(string.Format(LeanLocalization.GetTranslationText("PlayerReady"), playerName));

        }
        else
        {
            Log(string.Format(LeanLocalization.GetTranslationText("PlayerNotReady"), playerName));
        }

        // Enviar estado al servidor o al cliente
        var message = new ReadyStateMessage
        {
            playerNumber = localPlayerNumber,
            isReady = isReady
        };

        // The host sends to every remote connection and skips its own localConnection, because the
        // host already applied the change above.
        if (NetworkServer.active)
        {
            foreach (var connection in NetworkServer.connections.Values)
            {
                if (connection != NetworkServer.localConnection)
                {
                    connection.Send(message);
                }
            }
        }
        else if (NetworkClient.active)
        {
            NetworkClient.Send(message);
        }

        // Comprobar si ambos están listos
        CheckBothPlayersReady();
    }

    /// <summary>
    /// Any player number other than 1 updates the player 2 flag and label.
    /// </summary>
    private void SetPlayerReadyState(int playerNumber, bool isReady, string playerName)
    {
        TMP_Text targetReadyText = playerNumber == 1 ? player1ReadyText : player2ReadyText;

        if (playerNumber == 1)
        {
            isPlayer1Ready = isReady;
        }
        else
        {
            isPlayer2Ready = isReady;
        }

        // Unificación del mensaje y color
        targetReadyText.text = isReady ? LeanLocalization.GetTranslationText("Ready") : LeanLocalization.GetTranslationText("Unready");

        // Color más claro para el blanco (30% de alpha)
        targetReadyText.color = isReady ? Color.green : new Color(1, 1, 1, 0.3f);

        Debug.Log($"{playerName} ready state updated: isReady={isReady}, text={targetReadyText.text}, color={targetReadyText.color}.");
    }

    /// <summary>
    /// Both sides run this independently. It starts a countdown only when both flags are true and
    /// none is running, and any not-ready state stops a running countdown.
    /// </summary>
    private void CheckBothPlayersReady()
    {
        Debug.Log($"Checking if both players are ready: Player 1 is {(isPlayer1Ready ? "ready" : "not ready")}, Player 2 is {(isPlayer2Ready ? "ready" : "not ready")}.");

        // Si ambos jugadores están listos, inicia la cuenta atrás
        if (isPlayer1Ready && isPlayer2Ready)
        {
            if (countdownCoroutine == null)
            {
                Log(LeanLocalization.GetTranslationText("BothPlayersReady"));
                countdownCoroutine = StartCoroutine(StartCountdown());
            }
        }
        else
        {
            // Si no están listos, cancela la cuenta atrás si está en curso
            if (countdownCoroutine != null)
            {
                StopCoroutine(countdownCoroutine);
                countdownCoroutine = null;
                Log(LeanLocalization.GetTranslationText("CountdownCanceled"));
            }
        }
    }

    /// <summary>
    /// Applies the client's change, then sends both flags to every connection in
    /// NetworkServer.connections with no localConnection filter, unlike HandleReadyButtonClicked.
    /// </summary>
    private void ServerOnReceiveReadyState(NetworkConnection conn, ReadyStateMessage msg)
    {
        string playerName = msg.playerNumber == 1 ? GetPlayerName(1) : GetPlayerName(2);
        string readyState = msg.isReady ? "ready" : "not ready";

        Debug.Log($"Server received ReadyStateMessage: {playerName} is {readyState}.");

        // Log localizado
        Log(string.Format(LeanLocalization.GetTranslationText(msg.isReady ? "PlayerReady" : "PlayerNotReady"), playerName));

        // Actualizar estado del servidor
        SetPlayerReadyState(msg.playerNumber, msg.isReady, playerName);

        // Propagar a otros clientes
        foreach (var connection in NetworkServer.connections.Values)
        {
            // Sending both flags rather than just the changed one lets each receiver end with the
            // full state whatever order the messages arrive in.
            connection.Send(new ReadyStateMessage { playerNumber = 1, isReady = isPlayer1Ready });
            connection.Send(new ReadyStateMessage { playerNumber = 2, isReady = isPlayer2Ready });
        }

        // Comprobar si ambos están listos
        CheckBothPlayersReady();
    }

    /// <summary>
    /// Applies the flag from the host and re-evaluates the countdown locally.
    /// </summary>
    private void ClientOnReceiveReadyState(ReadyStateMessage msg)
    {
        string playerName = msg.playerNumber == 1 ? GetPlayerName(1) : GetPlayerName(2);
        string readyState = msg.isReady ? "ready" : "not ready";

        Debug.Log($"Client received ReadyStateMessage: {playerName} is {readyState}.");

        // Log localizado
        Log(string.Format(LeanLocalization.GetTranslationText(msg.isReady ? "PlayerReady" : "PlayerNotReady"), playerName));

        // Actualizar estado localmente
        SetPlayerReadyState(msg.playerNumber, msg.isReady, playerName);

        // Comprobar si ambos están listos
        CheckBothPlayersReady();
    }

    /// <summary>
    /// Names come from the on-screen labels filled by the profile handshake, so before it completes
    /// they show whatever the labels hold.
    /// </summary>
    private string GetPlayerName(int playerNumber)
    {
        if (playerNumber == 1)
        {
            return playersNameManager != null ? playersNameManager.namePlayer1.text : "Player 1";
        }

        if (playerNumber == 2)
        {
            return playersNameManager != null ? playersNameManager.namePlayer2.text : "Player 2";
        }

        return "Unknown Player";
    }
    /// <summary>
    /// Logs 3, 2, 1 one second apart and rechecks both flags before each step, adding to the stop
    /// in CheckBothPlayersReady. After about three seconds it locks the lobby and begins the data
    /// exchange.
    /// </summary>
    private IEnumerator StartCountdown()
    {
        for (int i = 3; i > 0; i--)
        {
            // Verificar si ambos jugadores siguen listos
            if (!isPlayer1Ready || !isPlayer2Ready)
            {
                Log(LeanLocalization.GetTranslationText("CountdownCanceled"));
                countdownCoroutine = null;
                yield break; // Salir del bucle y cancelar la cuenta regresiva
            }

            Log(string.Format(LeanLocalization.GetTranslationText("GameStartsIn"), i));
            yield return new WaitForSeconds(1f);
        }

        // Finalizar la cuenta regresiva
        Log(LeanLocalization.GetTranslationText("GameStarting"));

        // Hiding the controls here stops ready state or invites from changing once the start is
        // committed.
        DesactivateButtons();
        isReadyOk = true;
        connectionManager.SetActive(false);

        // Esperar la cuenta regresiva y proceder al juego si todo sigue listo
        if (NetworkServer.active)
        {
            // The host waits for the client's data while the client sends it, so both branches
            // together complete the FriendsClientDataMessage round trip.
            StartCoroutine(WaitForClientToJoin());
        }
        else if (NetworkClient.active)
        {
            StartCoroutine(WaitForClient());
        }

        // Cleared after the follow-up coroutines start, so CheckBothPlayersReady can no longer
        // stop this one.
        countdownCoroutine = null;
    }
    /// <summary>
    /// Every control is null-checked except loadScene itself, which is expected from Start.
    /// </summary>
    private void DesactivateButtons()
    {
        if (inviteButton != null)
        {
            inviteButton.gameObject.SetActive(false);
        }
        if (friendsList != null)
        {
            friendsList.SetActive(false);
        }
        if (updateFriendsUI != null)
        {
            updateFriendsUI.SetActive(false);
        }
        if (loadScene.cancelButton != null)
        {
            loadScene.cancelButton.gameObject.SetActive(false);
        }
        if (readyButton != null)
        {
            readyButton.gameObject.SetActive(false);
        }
        if (unreadyButton != null)
        {
            unreadyButton.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Sends the client's data, then waits with no timeout for OnClientDataReceived to set
    /// DataReceivedFromServer before running FriendVsFriend.
    /// </summary>
    private IEnumerator WaitForClient()
    {
        Debug.Log("Cliente preparado para enviar datos al servidor.");

        if (NetworkClient.active)
        {
            SendClientData();
            Debug.Log("Datos del cliente enviados.");

            // Esperar confirmación del servidor
            yield return new WaitUntil(() => DataReceivedFromServer);

            Debug.Log("Confirmación de datos recibida del servidor.");
            StartCoroutine(FriendVsFriend());
        }
        else
        {
            Log("<color=red>Error</color>");
            Debug.LogError("Failed to connect to server within the given time.");
            loadScene.CancelMatchMaking();
        }
    }
    /// <summary>
    /// Waits with no timeout for OnServerDataReceived; if that already ran, WaitUntil passes on its
    /// first check.
    /// </summary>
    private IEnumerator WaitForClientToJoin()
    {
        Debug.Log("Servidor preparado para recibir datos del cliente.");

        if (NetworkServer.active)
        {
            yield return new WaitUntil(() => isClientDataReceived);

            StartCoroutine(FriendVsFriend());
        }
        else
        {
            Log("<color=red>Error</color>");
            Debug.LogError("Failed to connect to server within the given time.");
            loadScene.CancelMatchMaking();
        }
    }
    /// <summary>
    /// True only after FriendVsFriend has cleared isSearching and the countdown has set isReadyOk.
    /// </summary>
    public bool IsReady()
    {
        return !isSearching && isReadyOk;
    }
    /// <summary>
    /// Uses the stats and decks loaded in Start. The equipped-items dictionary is split into
    /// parallel key and value lists, which line up because Keys and Values of the same unmodified
    /// Dictionary enumerate in matching order; BuildEquippedItems pairs them again.
    /// </summary>
    private void SendClientData()
    {
        if (!NetworkClient.isConnected)
        {
            Log("<color=red>Error</color>");
            Debug.LogError("No se puede enviar datos: el cliente no está conectado.");
            loadScene.CancelMatchMaking();
            return;
        }

        NetworkClient.Send(new FriendsClientDataMessage
        {
            playerName = playerStats.playerName,
            playerAvatar = playerStats.playerAvatar,
            playerRank = playerStats.rank,
            equippedItemsKeys = new List<string>(playerStats.equippedItems.Keys),
            equippedItemsValues = new List<int>(playerStats.equippedItems.Values),
            primaryColor = playerStats.primaryColor,
            secondaryColor = playerStats.secondaryColor,
            playerCardKeys = playerDecks.player1CardKeys
        });

        Debug.Log("Datos del cliente enviados al servidor.");
    }

    /// <summary>
    /// From this client's side, its own saved profile goes into the player 2 fields and the host's
    /// confirmation goes into the player 1 fields, with colors taken as the host assigned them.
    /// </summary>
    private void OnClientDataReceived(FriendsClientDataMessage confirmMsg)
    {
        Debug.Log("Datos del cliente recibidos.");

        // Reconstruir diccionario equippedItems
        var equippedItems = BuildEquippedItems(confirmMsg.equippedItemsKeys, confirmMsg.equippedItemsValues);

        playerDecks.player2Name = playerStats.playerName;
        playerDecks.player2Avatar = playerStats.playerAvatar;
        playerDecks.player2EquippedItems = playerStats.equippedItems;
        playerDecks.player2Rank = playerStats.rank;
        playerDecks.player2PrimaryColor = playerStats.primaryColor;
        playerDecks.player2SecondaryColor = playerStats.secondaryColor;
        playerDecks.player2Color = confirmMsg.player2Color;
        // This copy must come before player1CardKeys is overwritten below, or the local deck would
        // be lost.
        playerDecks.player2CardKeys = playerDecks.player1CardKeys;
        playerDecks.player1Name = confirmMsg.playerName;
        playerDecks.player1Avatar = confirmMsg.playerAvatar;
        playerDecks.player1Rank = confirmMsg.playerRank;
        playerDecks.player1EquippedItems = equippedItems;
        playerDecks.player1PrimaryColor = confirmMsg.primaryColor;
        playerDecks.player1SecondaryColor = confirmMsg.secondaryColor;
        playerDecks.player1Color = confirmMsg.player1Color;
        playerDecks.player1CardKeys = confirmMsg.playerCardKeys;
        SavePlayerDecks();

        Debug.Log("Datos del cliente asignados y guardados.");
        DataReceivedFromServer = true;
        Debug.Log("DataReceivedFromServer: " + DataReceivedFromServer.ToString());

    }

    /// <summary>
    /// Stores the client's profile as player 2 and the host's own as player 1, leaving
    /// player1CardKeys as loaded from the save. It then picks colors, saves and sends the
    /// confirmation back.
    /// </summary>
    private void OnServerDataReceived(NetworkConnection conn, FriendsClientDataMessage msg)
    {
        Debug.Log("Datos del cliente recibidos en el servidor.");

        var equippedItems = BuildEquippedItems(msg.equippedItemsKeys, msg.equippedItemsValues);

        playerDecks.player2Name = msg.playerName;
        playerDecks.player2Avatar = msg.playerAvatar;
        playerDecks.player2Rank = msg.playerRank;
        playerDecks.player2EquippedItems = equippedItems;
        playerDecks.player2PrimaryColor = msg.primaryColor;
        playerDecks.player2SecondaryColor = msg.secondaryColor;
        playerDecks.player2CardKeys = msg.playerCardKeys;
        playerDecks.player1Name = playerStats.playerName;
        playerDecks.player1Avatar = playerStats.playerAvatar;
        playerDecks.player1EquippedItems = playerStats.equippedItems;
        playerDecks.player1Rank = playerStats.rank;
        playerDecks.player1PrimaryColor = playerStats.primaryColor;
        playerDecks.player1SecondaryColor = playerStats.secondaryColor;

        // Colors are assigned after both primaries are stored, since the choice compares them.
        AssignPlayerColors();
        SavePlayerDecks();

        FriendsClientDataMessage confirmMsg = new FriendsClientDataMessage
        {
            playerName = playerStats.playerName,
            playerAvatar = playerStats.playerAvatar,
            playerRank = playerStats.rank,
            equippedItemsKeys = new List<string>(playerStats.equippedItems.Keys),
            equippedItemsValues = new List<int>(playerStats.equippedItems.Values),
            primaryColor = msg.primaryColor,
            secondaryColor = msg.secondaryColor,
            player1Color = playerDecks.player1Color,
            player2Color = playerDecks.player2Color,
            playerCardKeys = playerDecks.player1CardKeys
        };

        conn.Send(confirmMsg);
        Debug.Log("Confirmación de datos enviada al cliente.");
        // The flag is set only after the reply is sent, so the host's FriendVsFriend starts after
        // the client has been answered.
        isClientDataReceived = true;
        Debug.Log("Datos del cliente confirmados y procesados.");

    }
    /// <summary>
    /// Pairs keys and values by index up to the shorter list. Null lists give an empty dictionary,
    /// null keys are skipped and a repeated key keeps its last value; for example keys [a, b, a]
    /// with values [1, 2, 3] give {a: 3, b: 2}.
    /// </summary>
    private Dictionary<string, int> BuildEquippedItems(List<string> keys, List<int> values)
    {
        var equippedItems = new Dictionary<string, int>();
        if (keys == null || values == null)
        {
            return equippedItems;
        }

        int count = Mathf.Min(keys.Count, values.Count);
        for (int i = 0; i < count; i++)
        {
            if (keys[i] != null)
            {
                equippedItems[keys[i]] = values[i];
            }
        }
        return equippedItems;
    }
    /// <summary>
    /// Player 1 always keeps its primary color; player 2 switches to its secondary only when both
    /// primaries are equal. Example: both red gives player 1 red and player 2 its secondary color.
    /// </summary>
    private void AssignPlayerColors()
    {
        if (playerDecks.player1PrimaryColor == playerDecks.player2PrimaryColor)
        {
            playerDecks.player1Color = playerDecks.player1PrimaryColor;
            playerDecks.player2Color = playerDecks.player2SecondaryColor;
        }
        else
        {
            playerDecks.player1Color = playerDecks.player1PrimaryColor;
            playerDecks.player2Color = playerDecks.player2PrimaryColor;
        }
    }
    private void SavePlayerDecks()
    {
        DeckSaveLoadManager.SaveDecks(playerDecks);
    }
    /// <summary>
    /// After one second, marks the match as a human friend-vs-friend game without tutorial, saves
    /// it, and clears isSearching so IsReady can return true.
    /// </summary>
    private IEnumerator FriendVsFriend()
    {
        yield return new WaitForSeconds(1.0f);
        playerDecks.player2IsAI = false;
        playerDecks.tutorial = false;
        playerDecks.friendVsFriend = true;

        SavePlayerDecks();
        isSearching = false;
    }
    /// <summary>
    /// Sort key for the friends list; Update re-reads the name and persona state from Steam.
    /// </summary>
    private class FriendData
    {
        public CSteamID ID { get; private set; }
        public string Name { get; private set; }
        public EPersonaState State { get; private set; }

        public FriendData(CSteamID id)
        {
            ID = id;
            Update();
        }
        public void Update()
        {
            Name = SteamFriends.GetFriendPersonaName(ID);
            State = SteamFriends.GetFriendPersonaState(ID);
        }
    }
}
