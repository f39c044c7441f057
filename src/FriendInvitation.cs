using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Audio;
using Steamworks;
using Mirror;
using TMPro;
using Lean.Localization;

/// <summary>
/// Listens for Steam lobby invites in build scenes 1 and 4 and joins the invited lobby as a client.
/// </summary>
public class FriendInvitation : MonoBehaviour
{
    public GameObject acceptButton;
    private Callback<GameLobbyJoinRequested_t> gameLobbyJoinRequested;
    private CSteamID invitedLobbyID;
    private CSteamID createdLobbyID { get => L_MatchMaking.createdLobbyID; set => L_MatchMaking.createdLobbyID = value; }
    public bool isSceneLoading = false;
    public TMP_Text invitationText;

    private void OnEnable()
    {
        if (SteamManager.Initialized)
        {
            // No callback is registered if Steam is not yet initialized when the component is
            // enabled; it is not retried later.
            gameLobbyJoinRequested = Callback<GameLobbyJoinRequested_t>.Create(OnGameLobbyJoinRequested);
        }
    }

    // Método de desuscripción para OnDisable
    private void OnDisable()
    {
        if (gameLobbyJoinRequested != null)
        {
            gameLobbyJoinRequested.Dispose();
            gameLobbyJoinRequested = null;
        }
    }

    void Start()
    {        
        // Apagar el botón al inicio
        if (acceptButton != null)
        {
            acceptButton.SetActive(false);
        }
    }

    void Update()
    {
        if (SteamManager.Initialized)
        {
            // Steam callbacks run only when RunCallbacks is pumped; without this the invite
            // handler never fires.
            SteamAPI.RunCallbacks();  // Asegúrate de ejecutar los callbacks de Steam
        }
    }

    void OnGameLobbyJoinRequested(GameLobbyJoinRequested_t callback)
    {
        // Invites that arrive in any other scene are ignored and the accept button stays hidden.
        if (SceneManager.GetActiveScene().buildIndex == 4)
        {
            acceptButton.SetActive(true);
            invitedLobbyID = callback.m_steamIDLobby;

            // Obtener el nombre del amigo que envió la invitación
            string friendName = SteamFriends.GetFriendPersonaName(callback.m_steamIDFriend);
            invitationText.text = string.Format(LeanLocalization.GetTranslationText("Invitation"), friendName);
        }
        else if (SceneManager.GetActiveScene().buildIndex == 1)
        {
            acceptButton.SetActive(true);
            invitedLobbyID = callback.m_steamIDLobby;

            // Obtener el nombre del amigo que envió la invitación
            string friendName = SteamFriends.GetFriendPersonaName(callback.m_steamIDFriend);
            invitationText.text = string.Format(LeanLocalization.GetTranslationText("Invitation"), friendName);
        }        
    }

    public void AcceptInvitation()
    {
        if (invitedLobbyID.IsValid())
        {
            // Already in the match scene, the current session must be torn down before joining the
            // new one.
            if (SceneManager.GetActiveScene().buildIndex == 4) // if I'm already in the match scene
            {
                StartCoroutine(CloseCurrentLobbyAndJoinNew());                
            }
            else
            {
                // 0 marks this player as a non-host for the next scene load.
                PlayerPrefs.SetInt("IsHost", 0);
                PlayerPrefs.Save();
                SteamMatchmaking.JoinLobby(invitedLobbyID);
                StartCoroutine(LoadSceneAsync(4));
            }        
        }
    }

    private IEnumerator CloseCurrentLobbyAndJoinNew()
    {
        CSteamID newLobbyID = invitedLobbyID;

        // Detener el servidor y cerrar el lobby actual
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

        // Dejar el lobby si está activo
        if (createdLobbyID.IsValid())
        {
            SteamMatchmaking.LeaveLobby(createdLobbyID);
            Debug.Log("Se dejó el lobby creado.");
            createdLobbyID = CSteamID.Nil; // Reinicia el ID del lobby
        }

        // Cerrar completamente y reiniciar Mirror
        NetworkServer.Shutdown();
        NetworkClient.Shutdown();
        Debug.Log("Mirror NetworkManager cerrado y reiniciado.");

        // Retraso para asegurar que todas las operaciones se complete
        yield return new WaitForSeconds(1.0f);

        // Preparar y unirse al nuevo lobby
        PlayerPrefs.SetInt("IsHost", 0);
        PlayerPrefs.Save();

        // Unirse al nuevo lobby y cargar la escena
        SteamMatchmaking.JoinLobby(newLobbyID);
        StartCoroutine(LoadSceneAsync(4));
    }

    private IEnumerator LoadSceneAsync(int sceneIndex)
    {        
        if (SceneManager.GetActiveScene().buildIndex == 4) // if I'm already in the match scene
        {
            isSceneLoading = true;
            float minimumLoadTime = 2.0f; // Minimum time in seconds to keep the loading screen
            float startTime = Time.time;

            // Start loading the scene
            AsyncOperation asyncLoad = SceneManager.LoadSceneAsync(sceneIndex);
            // Holding activation keeps the loading screen up for at least 2 s; Unity stops
            // reporting progress at 0.9 until activation is allowed.
            asyncLoad.allowSceneActivation = false;

            // While the scene is loading, wait for the minimum load time to complete
            while (!asyncLoad.isDone)
            {
                if (Time.time - startTime >= minimumLoadTime && asyncLoad.progress >= 0.9f)
                {
                    asyncLoad.allowSceneActivation = true;
                }
                yield return null;
            }

            isSceneLoading = false;
        }
        else
        {
            isSceneLoading = true;

            // Start loading the scene
            AsyncOperation asyncLoad = SceneManager.LoadSceneAsync(sceneIndex);

            // Wait until the scene is fully loaded
            while (!asyncLoad.isDone)
            {
                yield return null;
            }

            isSceneLoading = false;
        }
    

    
        // Wait until the new scene is active
        while (SceneManager.GetActiveScene().buildIndex != sceneIndex)
        {
            yield return null;
        }

        // The client starts only after scene 4 is active, so the match scene's objects are there
        // when connecting.
        if (!NetworkClient.active)
        {
            NetworkManager.singleton.networkAddress = SteamMatchmaking.GetLobbyData(invitedLobbyID, "host_steam_id");
            NetworkManager.singleton.StartClient();
        }
    }

    private void OnDestroy()
    {
        // Asegurar la desuscripción del evento para evitar llamadas a objetos destruidos
        if (gameLobbyJoinRequested != null)
        {
            gameLobbyJoinRequested.Dispose();
            gameLobbyJoinRequested = null;
        }
    }
}
