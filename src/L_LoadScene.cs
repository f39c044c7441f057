using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Mirror;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using Steamworks;
using Lean.Localization;
using FMODUnity;
using FMOD.Studio;

/// <summary>
/// Waiting screen. It loads scene 3 (the match) once matchmaking is ready. Cancelling tears down
/// the network and Steam lobby state, then loads scene 1.
/// </summary>
public class L_LoadScene : MonoBehaviour
{
    public Button cancelButton;
    public L_MatchMaking matchMaking;  // Referencia al script L_MatchMaking
    private CSteamID createdLobbyID { get => L_MatchMaking.createdLobbyID; set => L_MatchMaking.createdLobbyID = value; }   // Para almacenar el ID del lobby creado
    public bool isSceneLoading = false;
    public SyncManager syncManager;    // Referencia al SyncManager

    public bool waitingForScene = false;
    public bool serverInScene3 = false;

    private void Start()
    {
        // Busca el SyncManager en la escena
        syncManager = FindFirstObjectByType<SyncManager>();

        // Asigna el script L_MatchMaking (asumiendo que está en el mismo objeto)
        matchMaking = GetComponent<L_MatchMaking>();

        // Asignar el listener al botón de cancelar
        if (cancelButton != null)
        {
            cancelButton.onClick.AddListener(CancelMatchMaking);
        }

        // ReplaceHandler rather than RegisterHandler, so entering this scene again swaps the
        // handler instead of adding a second one for the same message.
        NetworkClient.ReplaceHandler<SceneResponseMessage>(result => {
            OnSceneResponseReceived(result);
        });

        StartCoroutine(CheckMatchMakingStatus());
    }

    // Función que maneja mensajes de matchmaking en la escena
    private IEnumerator CheckMatchMakingStatus()
    {
        // Gives the rest of the scene two seconds to set up before the network role is read. The
        // role is read only once, so a later change of role is not seen by this coroutine.
        yield return new WaitForSeconds(2f);

        Debug.Log("CheckMatchMakingStatus started.");


        if (NetworkServer.active)
        {
            Debug.LogWarning(" Running on NetworkServer.");
            while (true)
            {
                // isSceneLoading keeps this from starting a second load while one is in progress.
                // The loop has no exit of its own.
                if (!isSceneLoading && matchMaking != null && matchMaking.IsReady())
                {
                    // Every FMOD event under the master bus is stopped immediately, so no menu
                    // sound carries into the match.
                    Bus masterBus = FMODUnity.RuntimeManager.GetBus("bus:/");
                    masterBus.stopAllEvents(FMOD.Studio.STOP_MODE.IMMEDIATE);
                    Debug.LogWarning(" Matchmaking is ready! Loading scene 3.");
                    yield return LoadSceneAsync(3);

                }
                yield return null;
            }

        }

        else if (NetworkClient.active)
        {
            Debug.LogWarning(" Running on NetworkClient.");
            // Check de Escena para no saltar antes que el host
            StartSceneCheck();
            while (true)
            {
                // A client also needs serverInScene3, so it never loads the match before the host
                // reports being in scene 3.
                if (!isSceneLoading && matchMaking != null && matchMaking.IsReady() && serverInScene3)
                {
                    Bus masterBus = FMODUnity.RuntimeManager.GetBus("bus:/");
                    masterBus.stopAllEvents(FMOD.Studio.STOP_MODE.IMMEDIATE);
                    Debug.LogWarning(" Matchmaking is ready! Loading scene 3.");
                    yield return LoadSceneAsync(3);

                }
                yield return null;
            }

        }

        else
        {
            Debug.LogWarning(" Neither NetworkServer nor NetworkClient are active. Running in offline mode.");
            while (true)
            {
                if (!isSceneLoading && matchMaking != null && matchMaking.IsReady())
                {
                    Bus masterBus = FMODUnity.RuntimeManager.GetBus("bus:/");
                    masterBus.stopAllEvents(FMOD.Studio.STOP_MODE.IMMEDIATE);
                    Debug.LogWarning(" Matchmaking is ready! Loading scene 3.");
                    yield return LoadSceneAsync(3);
                }
                yield return null;
            }
        }
    }

    public void CancelMatchMaking()
    {
        // Cancel is ignored once a scene load has begun, so it cannot cut into the move to the
        // match.
        if (!isSceneLoading)
        {
            // Cierra el lobby
            CloseLobby();
            
            // The two delays add up, so scene 1 starts loading 0.5 + 1.5 = 2 seconds after the
            // lobby is closed.
            StartCoroutine(CancelAndLoadSceneWithDelay(0.5f, 1.5f));
        }

    }

    private IEnumerator CancelAndLoadSceneWithDelay(float closeLobbyDelay, float loadSceneDelay)
    {
        yield return new WaitForSeconds(closeLobbyDelay);
        yield return new WaitForSeconds(loadSceneDelay);

        // Carga la escena
        StartCoroutine(LoadSceneAsync(1));
    }

    IEnumerator LoadSceneAsync(int sceneIndex)
    {
        // Stays true until the async load reports isDone. It gates both the matchmaking loop and
        // cancellation.
        isSceneLoading = true;
        AsyncOperation asyncOperation = SceneManager.LoadSceneAsync(sceneIndex);
        while (!asyncOperation.isDone)
        {
            yield return null;
        }
        isSceneLoading = false;
    }

    public void StartSceneCheck()
    {
        waitingForScene = true;
        StartCoroutine(RequestServerScene());
    }

    private IEnumerator RequestServerScene()
    {
        // Requests are resent every second until a response reporting scene 3 clears
        // waitingForScene.
        while (waitingForScene)
        {
            // Enviar el mensaje con el `requestedScene`

            NetworkClient.Send(new SceneRequestMessage
            {
                
                requestedScene = 3
            });

            yield return new WaitForSeconds(1f); // Reintento cada segundo
        }
    }

    public void OnSceneResponseReceived(SceneResponseMessage msg)
    {
        // Only scene 3 ends the wait. Any other scene leaves serverInScene3 false, so the client
        // keeps waiting.
        if (msg.currentScene == 3)
        {
            serverInScene3 = true; // Indica que el servidor está en la escena 3
            waitingForScene = false;
        }
        else
        {


            // The "Loading" text is shown only once this client is itself ready, so the player
            // sees why nothing happens yet.
            if (NetworkClient.active && !isSceneLoading && matchMaking != null && matchMaking.IsReady())
            {
                matchMaking.infoText.text = LeanLocalization.GetTranslationText("Loading");
                Debug.Log("El servidor no está en la escena correcta aún. Esperando...");
            }

            // Esperar a que el servidor confirme que está en la escena 3
        }
    }

    // Función para cerrar el lobby
    private void CloseLobby()
    {
        // A host stops both server and client. A plain client only disconnects itself.
        if (NetworkServer.active)
        {
            // Si es el host, detenemos el host para cerrar el servidor y liberar la sala
            NetworkManager.singleton.StopHost();
            UnityEngine.Debug.Log("Host detenido y lobby cerrado.");
        }
        else if (NetworkClient.active)
        {
            // Si es un cliente, detenemos el cliente para desconectarse del servidor
            NetworkManager.singleton.StopClient();
            UnityEngine.Debug.Log("Cliente detenido y lobby cerrado.");
        }

        if (createdLobbyID.IsValid())
        {
            SteamMatchmaking.LeaveLobby(createdLobbyID);
            UnityEngine.Debug.Log("Se dejó el lobby creado.");
            // Resetting to Nil makes the later IsValid checks skip this lobby.
            createdLobbyID = CSteamID.Nil;
        }

        // RECONTADOR DEL KEYDECK
        PlayerDecks decks = DeckSaveLoadManager.LoadDecks();

        // Limpiar llaves de mazos
        decks.player1CardKeys = new List<string>();
        decks.player2CardKeys = new List<string>();

        DeckSaveLoadManager.SaveDecks(decks);



        if (SteamMatchmaking.GetLobbyOwner(createdLobbyID) == SteamUser.GetSteamID())
        {
            int memberCount = SteamMatchmaking.GetNumLobbyMembers(createdLobbyID);
            for (int i = 0; i < memberCount; i++)
            {
                CSteamID member = SteamMatchmaking.GetLobbyMemberByIndex(createdLobbyID, i);
                if (member.IsValid() && member != SteamUser.GetSteamID())
                {
                    SteamMatchmaking.LeaveLobby(member);
                }
            }
            SteamMatchmaking.LeaveLobby(createdLobbyID);
            Debug.Log("Lobby creado cerrado.");
        }

        // Salir del lobby creado si es válido
        if (createdLobbyID.IsValid())
        {
            SteamMatchmaking.LeaveLobby(createdLobbyID);
            Debug.Log("Se dejó el lobby creado.");
            createdLobbyID = CSteamID.Nil;  // Reiniciar la referencia al lobby
        }

        // Si encontramos un lobby, también debemos dejarlo
        int lobbyCount = SteamMatchmaking.GetNumLobbyMembers(createdLobbyID);
        for (int i = 0; i < lobbyCount; i++)
        {
            CSteamID lobbyToLeave = SteamMatchmaking.GetLobbyByIndex(i);
            if (lobbyToLeave.IsValid())
            {
                SteamMatchmaking.LeaveLobby(lobbyToLeave);
                Debug.Log("Dejando lobby adicional: " + lobbyToLeave);
            }
        }


        // SyncManager is destroyed here so it does not outlive the cancelled session.
        if (syncManager != null)
        {
            UnityEngine.Debug.Log("L_LoadScene CloseLobby - Destroying SyncManager");
            Destroy(syncManager.gameObject);  // Destruye el objeto SyncManager
        }

        // Detener manualmente handlers en NetworkManager
        NetworkHandlerManager.UnregisterHandlers();  // Detener los handlers
        // Runs after StopHost/StopClient and the handler removal, so both Mirror sides are reset
        // before scene 1 loads.
        NetworkServer.Shutdown(); // Cerrar el servidor
        NetworkClient.Shutdown(); // Cerrar el cliente si es necesario

        UnityEngine.Debug.Log("Mirror NetworkManager cerrado y reiniciado.");

    }

    /// <summary>
    /// Removes the listener added in Start, so the button holds no reference to a destroyed
    /// component.
    /// </summary>
    private void OnDestroy()
    {
        // Verificar si el botón es válido
        if (cancelButton != null)
        {
            // Quitar el listener del botón
            cancelButton.onClick.RemoveListener(CancelMatchMaking);
        }
    }

}
