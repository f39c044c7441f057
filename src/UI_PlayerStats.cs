/*
 * Resets the saved match-mode flags when this component wakes, leaves any Steam lobby tracked from
 * a previous match, and shows the saved clap count and the build version. Start finds the
 * SyncManager before CloseSteamLobby runs, because that method destroys the manager's object;
 * OnStatsChanged reloads the stats for the clap texts.
 */
using UnityEngine;
using TMPro;
using Mirror;
using UnityEngine.SceneManagement;
using Steamworks;
using System;

public class UI_PlayerStats : MonoBehaviour
{
    public TextMeshProUGUI[] clapsText;
    [SerializeField] TextMeshProUGUI versionText; // Reference to Version TextMeshProUGUI component
    private PlayerStats stats;
    SyncManager syncManager;
    /// <summary>
    /// Reads and writes the static lobby id on L_MatchMaking, so resetting it here changes that
    /// shared field.
    /// </summary>
    private CSteamID createdLobbyID { get => L_MatchMaking.createdLobbyID; set => L_MatchMaking.createdLobbyID = value; }

    void Awake()
    {
        PlayerDecks decks = DeckSaveLoadManager.LoadDecks();

        // All three mode flags are cleared and saved, so each start of this scene begins with none
        // of them set.
        decks.friendVsFriend = false;
        decks.tutorial = false;
        decks.campaign = false;
        
        DeckSaveLoadManager.SaveDecks(decks);
    }

    private void Start()
    {
        syncManager = FindFirstObjectByType<SyncManager>();
        CloseSteamLobby();

        LoadAndUpdateStats();
        
        // Display version text
        if (versionText != null)
        {
            string version = Application.version; // Get the current version from Unity settings
            versionText.text = "v" + version;
        }
        else
        {
            Debug.LogError("Version TextMeshProUGUI component is not assigned.");
        }
    }

    private void LoadAndUpdateStats()
    {
        // A null result leaves the clap texts as they were and only logs an error.
        stats = StatsSaveLoadManager.LoadStats();
        if (stats != null)
        {
            UpdateStatsUI();
        }
        else
        {
            Debug.LogError("Failed to load player stats.");
        }
    }

    private void UpdateStatsUI()
    {
        foreach (var text in clapsText)
        {
            text.text = stats.claps.ToString();
        }
    }

    /// <summary>
    /// Reloads the stats from storage before redrawing the clap texts.
    /// </summary>
    public void OnStatsChanged()
    {
        LoadAndUpdateStats();
        UpdateStatsUI();
    }

    private void CloseSteamLobby()
    {
        
        // Only the lobby owner enters this block; it calls LeaveLobby for the id of each other
        // member and then for the lobby itself.
        if (SteamMatchmaking.GetLobbyOwner(createdLobbyID) == SteamUser.GetSteamID())
        {
            int numMembers = SteamMatchmaking.GetNumLobbyMembers(createdLobbyID);
            for (int i = 0; i < numMembers; i++)
            {
                CSteamID memberID = SteamMatchmaking.GetLobbyMemberByIndex(createdLobbyID, i);
                if (memberID.IsValid() && memberID != SteamUser.GetSteamID())
                {
                    SteamMatchmaking.LeaveLobby(memberID);
                }
            }

            SteamMatchmaking.LeaveLobby(createdLobbyID);
            Debug.Log("Lobby creado cerrado.");
        }

        
        // Any valid id is left and then reset to Nil, so a later call finds nothing to leave.
        if (createdLobbyID.IsValid())
        {
            SteamMatchmaking.LeaveLobby(createdLobbyID);
            Debug.Log("Se dejó el lobby creado.");
            
            createdLobbyID = CSteamID.Nil;
        }

        int numLobbies = SteamMatchmaking.GetNumLobbyMembers(createdLobbyID);
        for (int i = 0; i < numLobbies; i++)
        {
            CSteamID lobbyID = SteamMatchmaking.GetLobbyByIndex(i);
            if (lobbyID.IsValid())
            {
                SteamMatchmaking.LeaveLobby(lobbyID);
                Debug.Log("Dejando lobby adicional: " + lobbyID);
            }
        }

        // Destroys the whole GameObject carrying the SyncManager found in Start.
        if (syncManager != null)
        {
            Debug.Log("LoadScene CloseLobby - Destroying SyncManager");
            Destroy(syncManager.gameObject);
        }
        
    }
}
