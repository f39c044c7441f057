/*
 * On start, leaves any Steam lobby recorded in L_MatchMaking, clears that record and destroys the
 * SyncManager object. It then shows the saved claps count on every counter text. OnStatsChanged
 * reloads the stats file and redraws the counters.
 */
using Steamworks;
using TMPro;
using UnityEngine;

public class C_PlayerStats : MonoBehaviour
{
    private PlayerStats stats;

    public TextMeshProUGUI[] clapsText;

    private SyncManager syncManager;
    /// <summary>
    /// Reads and writes the static L_MatchMaking.createdLobbyID, so a change here is seen by every
    /// other user of that field.
    /// </summary>
    private CSteamID createdLobbyID { get => L_MatchMaking.createdLobbyID; set => L_MatchMaking.createdLobbyID = value; }

    private void Start()
    {
        // The SyncManager has to be found before CloseSteamLobby runs, because that method
        // destroys its game object.
        syncManager = FindFirstObjectByType<SyncManager>();
        CloseSteamLobby();
        LoadAndUpdateStats();
    }

    /// <summary>
    /// A null result from LoadStats only logs an error and leaves the counter texts as they were.
    /// </summary>
    private void LoadAndUpdateStats()
    {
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
        foreach (var clapsCounter in clapsText)
        {
            clapsCounter.text = stats.claps.ToString();
        }
    }

    public void OnStatsChanged()
    {
        LoadAndUpdateStats();
        UpdateStatsUI();
    }

    private void CloseSteamLobby()
    {
        // Runs only when the local user owns the recorded lobby. Either way, a valid lobby ID is
        // left and cleared just below.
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

        if (createdLobbyID.IsValid())
        {
            SteamMatchmaking.LeaveLobby(createdLobbyID);
            Debug.Log("Se dejó el lobby creado.");
            // Resetting to CSteamID.Nil stops later code from treating the old lobby as still
            // created.
            createdLobbyID = CSteamID.Nil;
        }

        int availableLobbies = SteamMatchmaking.GetNumLobbyMembers(createdLobbyID);
        for (int i = 0; i < availableLobbies; i++)
        {
            CSteamID lobby = SteamMatchmaking.GetLobbyByIndex(i);
            if (lobby.IsValid())
            {
                SteamMatchmaking.LeaveLobby(lobby);
                Debug.Log($"Dejando lobby adicional: {lobby}");
            }
        }

        if (syncManager != null)
        {
            Debug.Log("LoadScene CloseLobby - Destroying SyncManager");
            Destroy(syncManager.gameObject);
        }
    }
}
