/*
 * Runs the campaign screen. It marks the saved deck data as a campaign match, checks player 1's
 * deck against the cards the player owns, copies the player's profile into the deck data, and then
 * loads another scene by build index. Every step reloads decks or stats through the save managers
 * rather than reusing field copies. The exit and reset buttons start delayed coroutines that share
 * isSceneLoading with LoadSceneAsync. The reset path also deletes the campaign save file at the
 * path built in Awake.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using FMODUnity;

public class C_LoadScene : MonoBehaviour
{
    public PlayerDecks playerDecks;
    private PlayerStats playerStats;
    private List<string> names;
    private List<byte[]> avatars;
    public CardDictionary cardDictionary;
    /// <summary>
    /// LoadSceneAsync sets this while a load runs, and ReturnMenu and ResetCampaign ignore clicks
    /// while it is true.
    /// </summary>
    public bool isSceneLoading = false;

    public Button exitButton;
    public Button[] resetButton;

    private string path;

    /// <summary>
    /// Writes campaign = true back to disk as soon as the scene starts, so the saved deck data
    /// carries the flag before any match begins.
    /// </summary>
    private void Awake()
    {
        playerDecks = DeckSaveLoadManager.LoadDecks();

        playerDecks.campaign = true;
        DeckSaveLoadManager.SaveDecks(playerDecks);

        path = Application.persistentDataPath + "/campaign.sav";
    }

    private void Start()
    {
        if (exitButton != null)
        {
            exitButton.onClick.AddListener(ReturnMenu);
        }

        if (resetButton != null)
        {
            foreach (var button in resetButton) 
            {   if (button != null)
                {
                    button.onClick.AddListener(ResetCampaign);
                }
            }
        }
    }

    /// <summary>
    /// Rejects the deck if it is missing, has fewer than 40 cards, or uses more copies of a card
    /// than the player owns. Each rejection logs and returns without saving anything; only a deck
    /// that passes gets its match flags saved and the delayed load started.
    /// </summary>
    public void StartCampaignMatch()
    {
        RuntimeManager.PlayOneShot("event:/SFX/Board/Start Match");

        // Load player decks and stats
        playerDecks = DeckSaveLoadManager.LoadDecks();
        playerStats = StatsSaveLoadManager.LoadStats();

        // Check if we have a valid deck before continuing
        if (playerDecks == null || playerDecks.player1CardKeys == null)
        {
            Debug.LogError("Error L_MM_03: No se pudo cargar los mazos de los jugadores.");
            return;
        }

        // Verify whether the player1's deck contains at least 40 cards
        if (playerDecks.player1CardKeys.Count < 40)
        {
            Debug.LogWarning("Error L_MM_04: El mazo del jugador no tiene suficientes cartas.");
            return;
        }

        // Verify whether the player1's deck contains cards that are not in the player's unlocked cards
        Dictionary<string, int> deckCardCount = new Dictionary<string, int>();

        // The check uses the running count, so the first copy over the owned amount fails.
        // Example: a deck with three copies of one key and 2 owned passes the first two copies and
        // fails on the third.
        foreach (string cardKey in playerDecks.player1CardKeys)
        {
            if (deckCardCount.ContainsKey(cardKey))
            {
                deckCardCount[cardKey]++;
            }
            else
            {
                deckCardCount[cardKey] = 1;
            }

            if (!playerStats.playerCards.ContainsKey(cardKey) || playerStats.playerCards[cardKey] < deckCardCount[cardKey])
            {
                Debug.LogError($"Error L_MM_10: El mazo contiene más copias de la carta '{cardKey}' de las que el jugador ha adquirido.");
                return;
            }
        }

        // Flags to determine where the match takes place
        playerDecks.player2IsAI = true;
        playerDecks.campaign = true;
        playerDecks.tutorial = false;
        playerDecks.friendVsFriend = false;

        // Must run before SaveDecks so the copied profile and chosen colors are part of the saved
        // data.
        AssignStats();
        DeckSaveLoadManager.SaveDecks(playerDecks);

        StartCoroutine(CheckMatchMakingStatus());
    }

    /// <summary>
    /// Waits 2 seconds and stops every FMOD event on the master bus with fade-out. It then records
    /// matchStarted in the campaign save before scene 3 starts loading.
    /// </summary>
    private IEnumerator CheckMatchMakingStatus()
    {
        yield return new WaitForSeconds(2f);

        Debug.LogWarning("Neither NetworkServer nor NetworkClient are active. Running in offline mode.");

        RuntimeManager.GetBus("bus:/").stopAllEvents(FMOD.Studio.STOP_MODE.ALLOWFADEOUT);
        Debug.LogWarning("Matchmaking is ready! Loading scene 3.");

        PlayerCampaign campaign = CampaignSaveLoadManager.LoadCampaign();
        campaign.matchStarted = true;
        CampaignSaveLoadManager.SaveCampaign(campaign);

        yield return LoadSceneAsync(3);
    }

    public void ReturnMenu()
    {
        if (!isSceneLoading)
        {
            StartCoroutine(CancelAndLoadSceneWithDelay(0.5f, 1.5f));
        }
    }

    public void ResetCampaign()
    {
        if (!isSceneLoading)
        {
            StartCoroutine(CancelAndResetCampaignWithDelay(0.5f, 1.5f));
        }
    }

    /// <summary>
    /// Waits both delays in turn, 0.5 s then 1.5 s as ReturnMenu passes them, before loading scene
    /// 1.
    /// </summary>
    private IEnumerator CancelAndLoadSceneWithDelay(float closeLobbyDelay, float loadSceneDelay)
    {
        yield return new WaitForSeconds(closeLobbyDelay);

        yield return new WaitForSeconds(loadSceneDelay);

        StartCoroutine(LoadSceneAsync(1));
    }


    /// <summary>
    /// The save file is deleted between the two waits. A missing file only logs a warning, and
    /// audio is still stopped and scene 5 still loaded.
    /// </summary>
    private IEnumerator CancelAndResetCampaignWithDelay(float closeLobbyDelay, float loadSceneDelay)
    {
        yield return new WaitForSeconds(closeLobbyDelay);

        if (File.Exists(path))
        {
            File.Delete(path);
            Debug.Log("Archivo de campaña eliminado. La campaña se ha reiniciado.");   
        }
        else
        {
            Debug.LogWarning("El archivo de campaña no existe, no se ha eliminado nada.");
        }

        yield return new WaitForSeconds(loadSceneDelay);

        RuntimeManager.GetBus("bus:/").stopAllEvents(FMOD.Studio.STOP_MODE.ALLOWFADEOUT);
        PlayerPrefs.SetInt("MainThemePlaying", 0);
        StartCoroutine(LoadSceneAsync(5));
    }

    /// <summary>
    /// Polls the operation once per frame until it reports done, with isSceneLoading true in
    /// between.
    /// </summary>
    private IEnumerator LoadSceneAsync(int sceneIndex)
    {
        isSceneLoading = true;
        AsyncOperation asyncOperation = SceneManager.LoadSceneAsync(sceneIndex);

        while (!asyncOperation.isDone)
        {
            yield return null;
        }

        isSceneLoading = false;
    }

    private void AssignStats()
    {
        AssignPlayerDataInternal(playerStats);
    }

    /// <summary>
    /// Player 1's colors must be copied before AssignPlayerColors, which compares them with player
    /// 2's.
    /// </summary>
    private void AssignPlayerDataInternal(PlayerStats deck1)
    {
        playerDecks.player1Name = deck1.playerName;
        playerDecks.player1Avatar = deck1.playerAvatar;
        playerDecks.player1EquippedItems = deck1.equippedItems;
        playerDecks.player1Rank = deck1.rank;
        playerDecks.player1PrimaryColor = deck1.primaryColor;
        playerDecks.player1SecondaryColor = deck1.secondaryColor;

        AssignPlayerColors();
    }

    /// <summary>
    /// When both primaries match, Random.value decides which player switches to its secondary, so
    /// only one keeps the shared primary. Example: equal primaries and a value of 0.7 give player 1
    /// its primary and player 2 its secondary. Otherwise each player keeps its primary.
    /// </summary>
    private void AssignPlayerColors()
    {
        if (playerDecks.player1PrimaryColor == playerDecks.player2PrimaryColor)
        {
            if (Random.value > 0.5f)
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
            playerDecks.player1Color = playerDecks.player1PrimaryColor;
            playerDecks.player2Color = playerDecks.player2PrimaryColor;
        }
    }
}
