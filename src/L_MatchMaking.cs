using Lean.Localization;
using Mirror;
using System;
using System.Collections;
using System.Collections.Generic;
using Steamworks;
using TMPro;
using UnityEngine;
using Random = UnityEngine.Random; // specify which Random to use

/// <summary>
/// Handles the matchmaking process for the game, including AI and player matchmaking.
/// </summary>
public class L_MatchMaking : MonoBehaviour
{
    public TextMeshProUGUI infoText; // Reference to the UI text for status updates
    public TextMeshProUGUI timerText; // Reference to the UI text for countdown timer
    float elapsedTime;               // Tracks the time elapsed since the search
    public bool isSearching = false;         // Indicates whether the matchmaking process is ongoing
    public PlayerDecks playerDecks = new PlayerDecks(); // Stores the player's deck and AI deck
    PlayerStats playerStats;       // Stores the player's stats

    L_AiDeck aiDeckProvider; // Reference to the AI deck provider
    L_AiNamesAvatar aiNamesAvatar; // Reference to the AI names and avatars
    L_LoadScene loadScene; // Reference to the scene loader
    CurtainController curtainController; // Reference to the curtain controller

    public SyncManager syncManager; // Reference to the SyncManager

    private CallResult<LobbyMatchList_t> callResult; // Declare a CallResult for async operations

    /// <summary>
    /// Static so the ID outlives this component. Every shown path that leaves the lobby resets it
    /// to Nil.
    /// </summary>
    public static CSteamID createdLobbyID; // Store the ID of the lobby you create or join (left by the scene that closes it)

    private float searchTime;        // Random search time between 45 and 75 seconds.
    private float averageWaitTime;   // Random display text value between 22 and 53 seconds.
    private bool DataReceivedFromServer = false; // If client received confirmation from server
    private bool isClientDataReceived = false; // Set to true when data is received on the server
    public bool isReadyOk = false; // Final check before starting the game

    /// <summary>
    /// Kept so RestartMatchMaking can stop the running search before starting another; otherwise
    /// two countdowns would run at once.
    /// </summary>
    private Coroutine searchCoroutine; // Running search coroutine, so a restart can replace it

    private int reconnectAttempts = 0;
    /// <summary>
    /// The counter is never reset in this class, so it counts failed connections across restarts.
    /// The third failure cancels matchmaking.
    /// </summary>
    private const int maxReconnectAttempts = 3;

    void Awake()
    {
        // Load the player's decks from a JSON file
        playerDecks = DeckSaveLoadManager.LoadDecks();
        // These mode flags are cleared and saved at once, so the saved file carries no tutorial or
        // friend mode from an earlier session.
        playerDecks.player2IsAI = false;
        playerDecks.tutorial = false; // Set tutorial mode to false
        playerDecks.friendVsFriend = false;
        SavePlayerDecks();

        curtainController = GetComponent<CurtainController>();
        curtainController.animator.gameObject.SetActive(true);

        // Register the handler for ClientDataMessage
        NetworkHandlerManager.RegisterHandlers();

        // Register server-side handler for receiving client data
        NetworkServer.ReplaceHandler<ClientDataMessage>(OnServerDataReceived);

        // Register client-side handler for receiving data from server
        NetworkClient.ReplaceHandler<ClientDataMessage>(OnClientDataReceived);
    }

    void Start()
    {
        loadScene = GetComponent<L_LoadScene>();

        // Verificar si Steamworks está inicializado correctamente.
        if (!SteamManager.Initialized)
        {
            infoText.text = "<color=red>Error L_MM_01</color>";
            Debug.LogError("Error L_MM_01: Steamworks no se inicializó correctamente.");
            loadScene.CancelMatchMaking();
            return;
        }

        // Obtener el ID del jugador y verificar su validez
        CSteamID playerId = SteamUser.GetSteamID();
        if (playerId == CSteamID.Nil || playerId.ToString() == string.Empty)
        {
            infoText.text = "<color=red>Error L_MM_02</color>";
            Debug.LogError("Error L_MM_02: SteamID no es válido.");
            loadScene.CancelMatchMaking();
            return;
        }

        // Cargar los datos del jugador y verificar
        playerDecks = DeckSaveLoadManager.LoadDecks();
        playerStats = StatsSaveLoadManager.LoadStats();

        // Inicialización de componentes con verificación
        aiDeckProvider = GetComponent<L_AiDeck>();
        aiNamesAvatar = GetComponent<L_AiNamesAvatar>();
        syncManager = FindFirstObjectByType<SyncManager>();

        // Verificar que se haya cargado correctamente el mazo del jugador
        if (playerDecks == null || playerDecks.player1CardKeys == null)
        {
            infoText.text = "<color=red>Error L_MM_03</color>";
            Debug.LogError("Error L_MM_03: No se pudo cargar los mazos de los jugadores.");
            loadScene.CancelMatchMaking();
            return;
        }
        // A deck needs at least 40 cards; 39 or fewer cancels matchmaking.
        if (playerDecks.player1CardKeys.Count < 40)
        {
            infoText.text = "<color=red>Error L_MM_04</color>";
            Debug.LogWarning("Error L_MM_04: El mazo del jugador no tiene suficientes cartas.");
            loadScene.CancelMatchMaking();
            return;
        }
        // Copies are counted as they are met, so the check fails at the first occurrence that
        // exceeds ownership. For example, a card listed three times but owned twice fails on the
        // third. A card not owned at all fails on its first occurrence.
        Dictionary<string, int> cardCount = new Dictionary<string, int>();
        foreach (var cardKey in playerDecks.player1CardKeys)
        {
            if (cardCount.ContainsKey(cardKey))
            {
                cardCount[cardKey]++;
            }
            else
            {
                cardCount[cardKey] = 1;
            }

            // Verificar si el jugador tiene suficientes copias de la carta
            if (!playerStats.playerCards.ContainsKey(cardKey) || playerStats.playerCards[cardKey] < cardCount[cardKey])
            {
                infoText.text = "<color=red>Error L_MM_10</color>";
                Debug.LogError($"Error L_MM_10: El mazo contiene más copias de la carta '{cardKey}' de las que el jugador ha adquirido.");
                loadScene.CancelMatchMaking();
                return;
            }
        }
        // Defaults to a human match; only PlayerVsAi sets this to true.
        playerDecks.player2IsAI = false; // Por defecto, buscar partida con un jugador humano

        // Inicializar el CallResult
        callResult = CallResult<LobbyMatchList_t>.Create(OnLobbyMatchList);

        searchCoroutine = StartCoroutine(SearchForMatch()); // Start the matchmaking process
    }

    /// <summary>
    /// Each run rolls a new search limit and display value and resets elapsedTime. So a restart
    /// begins a full countdown again.
    /// </summary>
    IEnumerator SearchForMatch()
    {
        // Short pause before opening the curtain.
        yield return new WaitForSeconds(0.2f);
        curtainController.OpenCurtain();

        // Randomize the wait time.
        isSearching = true;
        elapsedTime = 0f;
        // elapsedTime and searchTime are shared with WaitForClientToJoin, so a host waiting for a
        // client continues this countdown rather than starting a new one. For example, with
        // searchTime 60 and a lobby created at 5 seconds, the host waits at most about 55 more.
        searchTime = Random.Range(45f, 75f); // Random search time between 45 and 75 seconds
        // Display only; this value has no effect on when the search ends.
        averageWaitTime = Random.Range(22f, 53f); // Random display text value between 22 and 53 seconds

        // Solicitar lobbies disponibles
        SteamAPICall_t lobbyListRequest = SteamMatchmaking.RequestLobbyList();
        callResult.Set(lobbyListRequest, OnLobbyMatchList);   // Establecer CallResult para recibir el callback

        infoText.text = LeanLocalization.GetTranslationText("Searching for players");
        Debug.Log($"Solicitando lista de lobbies...");

        // Periodically search during countdown
        while (elapsedTime < searchTime && (!NetworkClient.isConnected && !NetworkServer.active))
        {
            elapsedTime += Time.deltaTime; // Count the time
            yield return null;
        }

        // Falls back to an AI match only when no network session was started before the limit. It
        // shows the same text as a human match.
        if (!NetworkClient.isConnected && !NetworkServer.active)
        {
            infoText.text = LeanLocalization.GetTranslationText("Player found");
            StartCoroutine(PlayerVsAi());
        }
    }

    /// <summary>
    /// This is the result of RequestLobbyList. An I/O failure cancels matchmaking; otherwise the
    /// player joins the first listed lobby, or creates a public lobby for two members when none
    /// exist.
    /// </summary>
    private void OnLobbyMatchList(LobbyMatchList_t result, bool bIOFailure)
    {
        if (bIOFailure)
        {
            infoText.text = "<color=red>Error L_MM_05</color>";
            Debug.LogError("Error L_MM_05: Error de I/O al solicitar la lista de lobbies.");
            loadScene.CancelMatchMaking();
            return;
        }

        Debug.Log($"Lobbies encontrados: {result.m_nLobbiesMatching}");
        if (result.m_nLobbiesMatching > 0)
        {
            // Si hay lobbies disponibles, únete al primero
            Debug.Log("Uniéndose a un lobby existente...");
            // GetLobbyByIndex reads from the list this callback just delivered.
            SteamMatchmaking.JoinLobby(SteamMatchmaking.GetLobbyByIndex(0));
        }
        else
        {
            // Si no hay lobbies, crea uno nuevo
            Debug.Log("No se encontraron lobbies. Creando un nuevo lobby...");
            SteamMatchmaking.CreateLobby(ELobbyType.k_ELobbyTypePublic, 2);
        }
    }

    // Method to assign data to player2 based on player1's values
    private void AssignPlayerDataInternal(PlayerDecks deck1, PlayerStats deck2)
    {
        // Copy player1's data to player2
        playerDecks.player2CardKeys = deck1.player1CardKeys;
        playerDecks.player2Name = deck1.player1Name;
        playerDecks.player2Avatar = deck1.player1Avatar;
        playerDecks.player2Rank = deck1.player1Rank;
        playerDecks.player2EquippedItems = deck1.player1EquippedItems;
        playerDecks.player2PrimaryColor = deck1.player1PrimaryColor;
        playerDecks.player2SecondaryColor = deck1.player1SecondaryColor;

        // Assign player1 data from deck2
        playerDecks.player1Name = deck2.playerName;
        playerDecks.player1Avatar = deck2.playerAvatar;
        playerDecks.player1EquippedItems = deck2.equippedItems;
        playerDecks.player1Rank = deck2.rank;
        playerDecks.player1PrimaryColor = deck2.primaryColor;
        playerDecks.player1SecondaryColor = deck2.secondaryColor;

        // Assign final colors
        AssignPlayerColors();
    }

    // Assigns AI deck and stats
    private void AssignAIDeckAndStats()
    {
        List<string> aiDeck = aiDeckProvider.GetRandomAiDeck();
        var aiStats = aiNamesAvatar.GetRandomAIStats(aiDeck);

        var deck1 = new PlayerDecks
        {
            player1CardKeys = aiDeck,
            player1Name = aiStats.Name,
            player1Avatar = aiStats.Avatar,
            player1Rank = aiStats.Rank,
            player1EquippedItems = aiStats.EquippedItems,
            player1PrimaryColor = aiStats.PrimaryColor,
            player1SecondaryColor = aiStats.SecondaryColor
        };

        AssignPlayerDataInternal(deck1, playerStats); // Assign data using internal method

        Debug.Log($"AI Rank: {aiStats.Rank}");
    }

    protected Callback<LobbyCreated_t> lobbyCreated;
    protected Callback<LobbyEnter_t> lobbyEnter;

    /// <summary>
    /// Steam callbacks live only while the component is enabled; OnDisable disposes them so they
    /// stop firing afterwards.
    /// </summary>
    void OnEnable()
    {
        lobbyCreated = Callback<LobbyCreated_t>.Create(OnLobbyCreated);
        lobbyEnter = Callback<LobbyEnter_t>.Create(OnLobbyEnter);
    }

    void OnDisable()
    {
        lobbyCreated.Dispose();
        lobbyEnter.Dispose();
    }

    /// <summary>
    /// Used after an AI match is set up. It ends the Mirror session and the Steam lobby, destroys
    /// the SyncManager and shuts down Mirror's static state so a later session starts empty.
    /// </summary>
    private void CloseLobby()
    {
        // Cerrar el lobby actual si estás en modo Host o cliente
        if (NetworkServer.active)
        {
            NetworkManager.singleton.StopHost(); // Detener el host y cerrar el lobby
            Debug.Log("Host detenido y lobby cerrado.");
        }
        else if (NetworkClient.active)
        {
            NetworkManager.singleton.StopClient(); // Detener el cliente si es el que está activo
            Debug.Log("Cliente detenido y lobby cerrado.");
        }

        // Dejar el lobby en Steam
        if (createdLobbyID.IsValid())
        {
            SteamMatchmaking.LeaveLobby(createdLobbyID);
            Debug.Log("Se dejó el lobby creado.");
            createdLobbyID = CSteamID.Nil;
        }

        // Verificar si el jugador es el host antes de realizar la limpieza final del lobby
        if (SteamMatchmaking.GetLobbyOwner(createdLobbyID) == SteamUser.GetSteamID())
        {
            int memberCount = SteamMatchmaking.GetNumLobbyMembers(createdLobbyID);
            for (int i = 0; i < memberCount; i++)
            {
                CSteamID member = SteamMatchmaking.GetLobbyMemberByIndex(createdLobbyID, i);
                if (member.IsValid() && member != SteamUser.GetSteamID())
                {
                    SteamMatchmaking.LeaveLobby(member); // Dejar el lobby para los demás miembros
                }
            }

            // Cerrar el lobby completamente
            SteamMatchmaking.LeaveLobby(createdLobbyID);
            Debug.Log("Lobby creado cerrado.");
        }

        if (createdLobbyID.IsValid())
        {
            SteamMatchmaking.LeaveLobby(createdLobbyID);
            Debug.Log("Se dejó el lobby creado.");
            createdLobbyID = CSteamID.Nil;
        }

        // Limpiar otras posibles referencias a lobbies
        int lobbyCount = SteamMatchmaking.GetNumLobbyMembers(createdLobbyID);
        for (int i = 0; i < lobbyCount; i++)
        {
            CSteamID lobby = SteamMatchmaking.GetLobbyByIndex(i);
            if (lobby.IsValid())
            {
                SteamMatchmaking.LeaveLobby(lobby); // Dejar cualquier lobby restante
                Debug.Log("Dejando lobby adicional: " + lobby);
            }
        }

        if (syncManager != null)
        {
            Debug.Log("L_MatchMaking CloseLobby - Destroying SyncManager");
            Destroy(syncManager.gameObject);
        }

        NetworkHandlerManager.UnregisterHandlers();
        NetworkServer.Shutdown();
        NetworkClient.Shutdown();
        Debug.Log("Mirror NetworkManager cerrado y reiniciado.");
    }

    /// <summary>
    /// On success this records the lobby and publishes the host's SteamID under "host_steam_id",
    /// which OnLobbyEnter reads as the connection address. The key name must match on both sides.
    /// </summary>
    private void OnLobbyCreated(LobbyCreated_t result)
    {
        Debug.Log($"Lobby creado: {result.m_eResult}, Lobby ID: {result.m_ulSteamIDLobby}");
        if (result.m_eResult == EResult.k_EResultOK)
        {
            // Almacenar el ID del lobby
            createdLobbyID = new CSteamID(result.m_ulSteamIDLobby);

            // Obtener el ID de Steam del host
            CSteamID steamID = SteamUser.GetSteamID();
            if (steamID == CSteamID.Nil || steamID.ToString() == string.Empty)
            {
                infoText.text = "<color=red>Error L_MM_06</color>";
                Debug.LogError("Error L_MM_06: No se pudo crear el lobby.");
                loadScene.CancelMatchMaking();
                return;
            }

            // Configurar datos del lobby
            SteamMatchmaking.SetLobbyData(createdLobbyID, "host_steam_id", steamID.ToString());

            // Iniciar el host de Mirror
            NetworkManager.singleton.StartHost();
            SteamMatchmaking.SetLobbyData(createdLobbyID, "status", "open");
            Debug.Log("Host iniciado y lobby creado.");

            // Esperar al cliente
            StartCoroutine(WaitForClientToJoin());
        }
        else
        {
            infoText.text = "<color=red>Error L_MM_06</color>";
            Debug.LogError("Error L_MM_06: No se pudo crear el lobby.");
            loadScene.CancelMatchMaking();
            return;
        }
    }

    IEnumerator WaitForClientToJoin()
    {
        // Esperar hasta que un cliente se conecte o haya pasado el tiempo
        while (NetworkServer.connections.Count < 2 && elapsedTime < searchTime)
        {
            elapsedTime += Time.deltaTime; // Contar el tiempo
            yield return null;
        }

        // Verificar si encontró jugador o no
        if (NetworkServer.connections.Count >= 2)
        {
            // Espera hasta que isClientDataReceived sea true
            yield return new WaitUntil(() => isClientDataReceived == true);


            infoText.text = LeanLocalization.GetTranslationText("Player found");
            StartCoroutine(PlayerVsPlayer());
        }
        else
        {
            infoText.text = LeanLocalization.GetTranslationText("Player found");
            StartCoroutine(PlayerVsAi());
        }
    }

    /// <summary>
    /// Besides joining clients, this fires for the lobby creator; once its host is running it
    /// returns here.
    /// </summary>
    void OnLobbyEnter(LobbyEnter_t result)
    {
        // No permitir que un servidor que ya está activo se una a su propio lobby
        if (NetworkServer.active)
        {
            return; // Si el host ya está activo, no debe intentar conectarse al propio lobby.
        }

        Debug.Log($"Lobby entrado: {result.m_ulSteamIDLobby}");
        createdLobbyID = new CSteamID(result.m_ulSteamIDLobby);

        // Obtener el SteamID del host desde los datos del lobby
        string hostSteamID = SteamMatchmaking.GetLobbyData(new CSteamID(result.m_ulSteamIDLobby), "host_steam_id");
        Debug.Log("Host SteamID: " + hostSteamID);

        // Compared as strings because the lobby data holds the SteamID's ToString form.
        if (SteamUser.GetSteamID().ToString() == hostSteamID)
        {
            Debug.LogWarning("El host no puede unirse a sí mismo.");
            return;
        }

        if (string.IsNullOrEmpty(hostSteamID))
        {
            infoText.text = "<color=red>Error L_MM_07</color>";
            Debug.LogError("Error L_MM_07: El SteamID del host está vacío o no es válido.");
            loadScene.CancelMatchMaking();
            return;
        }

        // Comprobar que no estamos ya en un host o cliente activo
        if (!NetworkServer.active && !NetworkClient.active)
        {
            // Configurar la dirección de red como el SteamID del host
            NetworkManager.singleton.networkAddress = hostSteamID;

            // Iniciar el cliente si es el que está buscando unirse al lobby
            NetworkManager.singleton.StartClient();
            Debug.Log("Cliente iniciado con la cadena de conexión: " + hostSteamID);
        }

        // Esperar hasta que el cliente se haya conectado
        StartCoroutine(WaitForClientConnection());
    }

    /// <summary>
    /// Each attempt allows 10 seconds to connect. After connecting, the client sends its data and
    /// then waits, with no limit, for the host's reply.
    /// </summary>
    IEnumerator WaitForClientConnection()
    {
        float waitTime = 10f; // Tiempo de espera para establecer la conexión al host
        float elapsed = 0f;

        // Esperar hasta que el cliente esté conectado o se agote el tiempo
        while (!NetworkClient.isConnected && elapsed < waitTime)
        {
            elapsed += Time.deltaTime;
            yield return null;
        }

        if (NetworkClient.isConnected)
        {
            // Enviar los datos del cliente al servidor
            SendClientData();
            Debug.Log("Datos del cliente enviados.");

            // Esperar hasta que DataReceivedFromServer sea true
            yield return new WaitUntil(() => DataReceivedFromServer == true);

            Debug.Log("Confirmación de datos recibida del servidor.");

            // Continuar con la lógica cuando el cliente esté conectado
            infoText.text = LeanLocalization.GetTranslationText("Player found");
            StartCoroutine(PlayerVsPlayer());
        }
        else
        {
            // The first two failures restart the search; the third cancels matchmaking.
            reconnectAttempts++;
            if (reconnectAttempts >= maxReconnectAttempts)
            {
                infoText.text = "<color=red>Error L_MM_09</color>";
                Debug.LogError("Error L_MM_09: No se pudo conectar al servidor dentro del tiempo indicado.");
                loadScene.CancelMatchMaking();
            }
            else
            {
                RestartMatchMaking();
            }
        }
    }

    /// <summary>
    /// Tears down any Mirror session and Steam lobby and clears the ready flags before searching
    /// again, so IsReady cannot report a match from the failed attempt.
    /// </summary>
    private void RestartMatchMaking()
    {
        // Si está activo como cliente, detenerlo
        if (NetworkClient.active)
        {
            NetworkManager.singleton.StopClient();
            Debug.Log("Cliente detenido.");
        }

        // Si está activo como host, detenerlo también (en caso de que por algún motivo no sea cliente)
        if (NetworkServer.active)
        {
            NetworkManager.singleton.StopHost();
            Debug.Log("Host detenido.");
        }

        // Salir del lobby si existe
        if (createdLobbyID.IsValid())
        {
            SteamMatchmaking.LeaveLobby(createdLobbyID);
            Debug.Log("Se dejó el lobby creado.");
            createdLobbyID = CSteamID.Nil;
        }

        isSearching = false;
        isReadyOk = false;

        // Iniciar de nuevo el proceso de búsqueda
        if (searchCoroutine != null)
        {
            StopCoroutine(searchCoroutine);
        }
        searchCoroutine = StartCoroutine(SearchForMatch());
    }

    /// <summary>
    /// Equipped items travel as parallel key and value lists. A dictionary enumerates Keys and
    /// Values in the same order, so index i pairs them back up on the receiving side.
    /// </summary>
    private void SendClientData()
    {
        // Verificar si el cliente está conectado antes de enviar los datos
        if (!NetworkClient.isConnected)
        {
            infoText.text = "<color=red>Error L_MM_08</color>";
            Debug.LogError("Error L_MM_08: No se puede enviar datos: el cliente no está conectado.");
            loadScene.CancelMatchMaking();
            return;
        }

        // Enviar los datos del cliente al servidor
        NetworkClient.Send(new ClientDataMessage
        {
            playerName = playerStats.playerName,
            playerAvatar = playerStats.playerAvatar,
            playerRank = playerStats.rank,
            equippedItemsKeys = new List<string>(playerStats.equippedItems.Keys),
            equippedItemsValues = new List<int>(playerStats.equippedItems.Values),
            primaryColor = playerStats.primaryColor,
            secondaryColor = playerStats.secondaryColor,
            playerCardKeys = playerDecks.player1CardKeys // Pasar los códigos de barajas del cliente
        }, 0);

        // Marcar que se han enviado los datos
        Debug.Log("Datos del cliente enviados al servidor.");
    }

    /// <summary>
    /// Runs on the joining client, which fills the slots as the host sees them: the host is player1
    /// and this client is player2. Both final colors come from the message, so the random pick made
    /// once on the host matches on both sides.
    /// </summary>
    private void OnClientDataReceived(ClientDataMessage confirmMsg)
    {
        Debug.Log("Datos del cliente recibidos.");

        // Reconstruir equippedItems como un diccionario
        Dictionary<string, int> reconstructedEquippedItems = new Dictionary<string, int>();
        if (confirmMsg.equippedItemsKeys != null && confirmMsg.equippedItemsValues != null)
        {
            // Pairs keys and values by index up to the shorter list, so extra entries are dropped.
            // Null keys are skipped, and a repeated key keeps the last value.
            int itemCount = Math.Min(confirmMsg.equippedItemsKeys.Count, confirmMsg.equippedItemsValues.Count);
            for (int i = 0; i < itemCount; i++)
            {
                if (confirmMsg.equippedItemsKeys[i] == null)
                {
                    continue;
                }
                reconstructedEquippedItems[confirmMsg.equippedItemsKeys[i]] = confirmMsg.equippedItemsValues[i];
            }
        }

        // Asignar los datos recibidos a player2
        playerDecks.player2Name = playerStats.playerName;
        playerDecks.player2Avatar = playerStats.playerAvatar;
        playerDecks.player2EquippedItems = playerStats.equippedItems;
        playerDecks.player2Rank = playerStats.rank;
        playerDecks.player2PrimaryColor = playerStats.primaryColor;
        playerDecks.player2SecondaryColor = playerStats.secondaryColor;
        playerDecks.player2Color = confirmMsg.player2Color;
        // This copies this client's own deck into player2 before the next block overwrites
        // player1CardKeys with the host's deck. Swapping the two blocks would give both slots the
        // host's deck.
        playerDecks.player2CardKeys = playerDecks.player1CardKeys;

        // Asignar los datos recibidos a player1
        playerDecks.player1Name = confirmMsg.playerName;
        playerDecks.player1Avatar = confirmMsg.playerAvatar;
        playerDecks.player1Rank = confirmMsg.playerRank;
        playerDecks.player1EquippedItems = reconstructedEquippedItems;
        playerDecks.player1PrimaryColor = confirmMsg.primaryColor;
        playerDecks.player1SecondaryColor = confirmMsg.secondaryColor;
        playerDecks.player1Color = confirmMsg.player1Color;
        playerDecks.player1CardKeys = confirmMsg.playerCardKeys;

        SavePlayerDecks();

        Debug.Log("Datos del cliente asignados y guardados.");

        // Marcar que el cliente recibió los datos del servidor
        DataReceivedFromServer = true;

        // Agregar un log para saber si se cumple la condición
        Debug.Log("DataReceivedFromServer: " + DataReceivedFromServer);
    }

    /// <summary>
    /// Runs on the host. The remote client goes into player2 and the host's own stats into player1.
    /// Colors are decided here once and sent back so the client uses the same pair.
    /// </summary>
    private void OnServerDataReceived(NetworkConnection conn, ClientDataMessage msg)
    {
        Debug.Log("Datos del cliente recibidos en el servidor.");

        // Reconstruir equippedItems como un diccionario
        Dictionary<string, int> reconstructedEquippedItems = new Dictionary<string, int>();
        if (msg.equippedItemsKeys != null && msg.equippedItemsValues != null)
        {
            int itemCount = Math.Min(msg.equippedItemsKeys.Count, msg.equippedItemsValues.Count);
            for (int i = 0; i < itemCount; i++)
            {
                if (msg.equippedItemsKeys[i] == null)
                {
                    continue;
                }
                reconstructedEquippedItems[msg.equippedItemsKeys[i]] = msg.equippedItemsValues[i];
            }
        }

        // Asignar los datos recibidos del cliente a player2
        playerDecks.player2Name = msg.playerName;
        playerDecks.player2Avatar = msg.playerAvatar;
        playerDecks.player2Rank = msg.playerRank;
        playerDecks.player2EquippedItems = reconstructedEquippedItems;
        playerDecks.player2PrimaryColor = msg.primaryColor;
        playerDecks.player2SecondaryColor = msg.secondaryColor;
        playerDecks.player2CardKeys = msg.playerCardKeys; // Reconstruir el mazo del jugador 2

        // Asignar los datos del host a player1
        playerDecks.player1Name = playerStats.playerName;
        playerDecks.player1Avatar = playerStats.playerAvatar;
        playerDecks.player1EquippedItems = playerStats.equippedItems;
        playerDecks.player1Rank = playerStats.rank;
        playerDecks.player1PrimaryColor = playerStats.primaryColor;
        playerDecks.player1SecondaryColor = playerStats.secondaryColor;

        // Ahora que los datos están asignados, asignar los colores finales
        AssignPlayerColors();

        SavePlayerDecks();

        // Enviar los datos del host al cliente para asegurar consistencia
        var confirmMsg = new ClientDataMessage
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

        // Enviar la confirmación de datos al cliente
        conn.Send(confirmMsg);
        Debug.Log("Confirmación de datos enviada al cliente.");

        // Marcar que el servidor recibió los datos del cliente
        isClientDataReceived = true;

        Debug.Log("Datos del cliente confirmados y procesados.");
    }

    /// <summary>
    /// When both primaries are equal, a coin flip decides who switches to their secondary. For
    /// example, with both primaries red and a roll of 0.7, player1 keeps red and player2 takes its
    /// secondary. Distinct primaries are used unchanged.
    /// </summary>
    void AssignPlayerColors()
    {
        // Si ambos jugadores tienen el mismo primaryColor
        if (playerDecks.player1PrimaryColor == playerDecks.player2PrimaryColor)
        {
            float randomChoice = Random.value;
            if (randomChoice > 0.5f)
            {
                playerDecks.player1Color = playerDecks.player1PrimaryColor;
                playerDecks.player2Color = playerDecks.player2SecondaryColor;
            }
            else
            {
                playerDecks.player1Color = playerDecks.player1SecondaryColor;
                playerDecks.player2Color = playerDecks.player2PrimaryColor;
            }
        }
        else
        {
            // Asignar los colores normalmente
            playerDecks.player1Color = playerDecks.player1PrimaryColor;
            playerDecks.player2Color = playerDecks.player2PrimaryColor;
        }
    }


    void SavePlayerDecks()
    {
        DeckSaveLoadManager.SaveDecks(playerDecks); // Save the deck to the JSON file
    }

    /// <summary>
    /// True only after PlayerVsAi or PlayerVsPlayer has finished; both set isReadyOk and clear
    /// isSearching.
    /// </summary>
    public bool IsReady()
    {
        return !isSearching && isReadyOk; // Returns true if the search is complete
    }

    /// <summary>
    /// Redraws the timer while searching. For example, 42.7 seconds shows as "42", and 75.4 seconds
    /// shows as "01:15". An average wait of 37.9 shows as "37".
    /// </summary>
    private void FixedUpdate()
    {
        if (isSearching)
        {
            // Calculate minutes and seconds
            var minutes = Mathf.FloorToInt(elapsedTime / 60);
            var seconds = Mathf.FloorToInt(elapsedTime % 60);

            string averageText = $"<size=80%><color=#B5B5B5>({LeanLocalization.GetTranslationText("Avg. wait time")}</color> <b>{Mathf.FloorToInt(averageWaitTime):D2}</b>)</size>";

            // Update the timer text
            if (elapsedTime < 60)
            {
                // Show only seconds
                timerText.text = $"<color=#B5B5B5>{LeanLocalization.GetTranslationText("Wait time")}</color> <b>{Mathf.FloorToInt(elapsedTime):D2}</b>\r\n{averageText}";
            }
            else
            {
                // Show minutes and seconds
                timerText.text = $"<color=#B5B5B5>{LeanLocalization.GetTranslationText("Wait time")}</color> <b>{minutes:D2}:{seconds:D2}</b>\r\n{averageText}";
            }
        }
    }

    /// <summary>
    /// The decks are saved before the ready flag is set, so a reader that sees IsReady true loads
    /// the AI match.
    /// </summary>
    private IEnumerator PlayerVsAi()
    {
        yield return new WaitForSeconds(1f);

        playerDecks.player2IsAI = true; // Mark that the game is against AI
        playerDecks.tutorial = false; // Set tutorial mode to false
        playerDecks.friendVsFriend = false;

        AssignAIDeckAndStats(); // Assign AI deck and stats

        SavePlayerDecks(); // Save the updated decks to a file

        infoText.text = LeanLocalization.GetTranslationText("Ready"); // Update UI message

        isReadyOk = true; // Mark that the game is ready to be recognized by another script
        isSearching = false; // End the search
        // An AI match needs no network session, so the Mirror connection and Steam lobby are
        // closed.
        CloseLobby(); // Close the lobby if an AI match is found

    }

    /// <summary>
    /// Unlike PlayerVsAi, this keeps the Mirror connection and Steam lobby open for the match.
    /// </summary>
    private IEnumerator PlayerVsPlayer()
    {
        yield return new WaitForSeconds(1f);

        playerDecks.player2IsAI = false; // Mark that the game is against a human player
        playerDecks.tutorial = false; // Set tutorial mode to false
        playerDecks.friendVsFriend = false; // Set friendVsFriend mode to false
        SavePlayerDecks(); // Save the updated decks to a file
        
        infoText.text = LeanLocalization.GetTranslationText("Ready"); // Update UI message
        isReadyOk = true; 
        isSearching = false; // End the search
    }

    // Context menu method to debug all fields in playerDecks
    [ContextMenu("Debug Player Decks")]
    public void DebugPlayerDecks()
    {
        Debug.Log("Player 1 Name: " + playerDecks.player1Name);
        Debug.Log("Player 2 Name: " + playerDecks.player2Name);
        Debug.Log("Player 1 Rank: " + playerDecks.player1Rank);
        Debug.Log("Player 2 Rank: " + playerDecks.player2Rank);
        Debug.Log("Player 1 Primary Color: " + playerDecks.player1PrimaryColor);
        Debug.Log("Player 2 Primary Color: " + playerDecks.player2PrimaryColor);
        Debug.Log("Player 1 Secondary Color: " + playerDecks.player1SecondaryColor);
        Debug.Log("Player 2 Secondary Color: " + playerDecks.player2SecondaryColor);
        Debug.Log("Player 1 Color: " + playerDecks.player1Color);
        Debug.Log("Player 2 Color: " + playerDecks.player2Color);
        Debug.Log("Player 2 Is AI: " + playerDecks.player2IsAI);

        Debug.Log("Player 1 Card Keys: ");
        foreach (var key in playerDecks.player1CardKeys)
        {
            Debug.Log(key);
        }

        Debug.Log("Player 2 Card Keys: ");
        foreach (var key in playerDecks.player2CardKeys)
        {
            Debug.Log(key);
        }

        Debug.Log("Player 1 Equipped Items: ");
        foreach (var item in playerDecks.player1EquippedItems)
        {
            Debug.Log(item.Key + ": " + item.Value);
        }

        Debug.Log("Player 2 Equipped Items: ");
        foreach (var item in playerDecks.player2EquippedItems)
        {
            Debug.Log(item.Key + ": " + item.Value);
        }
    }
}
