using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Mirror;
using System.Linq;
using Steamworks;
using Lean.Localization;
using System.Collections.Generic;

/// <summary>
/// Must sit on the same object as GameManager and TutorialManager, which Awake fetches. It shows
/// the end screens and writes this match's result into the saved stats, decks and campaign.
/// </summary>
public class GameOverManager : MonoBehaviour
{
    private GameManager gameManager;
    private TutorialManager tutorialManager;

    public GameObject[] gameOverScreen;
    public GameObject[] namePlayer1;
    public GameObject[] namePlayer2;

    /// <summary>
    /// When true, no claps, packs or achievements are granted. Only a campaign loss is recorded,
    /// and decks are still copied and saved.
    /// </summary>
    public bool isResign;

    public TextMeshProUGUI messagePlayer1;
    public TextMeshProUGUI messagePlayer2;
    public TextMeshProUGUI rewardPlayer1;
    public TextMeshProUGUI rewardPlayer2;
    public TextMeshProUGUI crownClapsPlayer1;
    public TextMeshProUGUI crownClapsPlayer2;
    public TextMeshProUGUI audienceClapsPlayer1;
    public TextMeshProUGUI audienceClapsPlayer2;

    public TextMeshProUGUI[] rewardText;
    public TextMeshProUGUI[] audienceText;

    public GameObject crownPlayer1;
    public GameObject crownPlayer2;

    public Button[] menuUi;

    /// <summary>
    /// Whichever of these is active decides which player's result this machine records in its own
    /// save files.
    /// </summary>
    public GameObject cameraPlayer1;
    public GameObject cameraPlayer2;

    private void Awake()
    {
        // Initialize the GameManager component
        gameManager = GetComponent<GameManager>();
        tutorialManager = GetComponent<TutorialManager>();
    }

    /// <summary>
    /// Any winnerName other than playerName1, null included, counts as a player 2 win. Rewards are
    /// processed before the name objects are toggled.
    /// </summary>
    public void GameOverScreen(string winnerName)
    {
        // Enable game over screen objects
        foreach (GameObject overScreen in gameOverScreen)
        {
            overScreen.SetActive(true);
        }

        // Disable menu buttons
        foreach (Button menuButton in menuUi)
        {
            menuButton.interactable = false;
        }

        // Check if the winner is the first player or the second player
        bool isPlayer1Winner = winnerName == gameManager.playerName1;

        // Check if player one has crown
        bool isCrownPlayer1 = crownPlayer1.activeSelf;

        // Check if player two has crown
        bool isCrownPlayer2 = crownPlayer2.activeSelf;

        // Set the appropriate messages
        messagePlayer1.text = isPlayer1Winner ? LeanLocalization.GetTranslationText("WinnerMessage") : LeanLocalization.GetTranslationText("LooserMessage");
        messagePlayer2.text = !isPlayer1Winner ? LeanLocalization.GetTranslationText("WinnerMessage") : LeanLocalization.GetTranslationText("LooserMessage");

        // Process the rewards for each player
        ProcessRewards(isResign, gameManager.friendVsFriend, isPlayer1Winner, isCrownPlayer1, isCrownPlayer2, cameraPlayer1, cameraPlayer2);

        // Enable/disable game objects for player one and player two
        foreach (GameObject player1GameObject in namePlayer1)
        {
            player1GameObject.SetActive(isPlayer1Winner);
        }

        foreach (GameObject player2GameObject in namePlayer2)
        {
            player2GameObject.SetActive(!isPlayer1Winner);
        }

        // Localize the reward text using Lean Localization
        foreach (TextMeshProUGUI rewardTextObj in rewardText)
        {
            rewardTextObj.text = string.Format(LeanLocalization.GetTranslationText("RewardText"));
        }

        // Localize the audience text using Lean Localization
        foreach (TextMeshProUGUI audienceTextObj in audienceText)
        {
            audienceTextObj.text = string.Format(LeanLocalization.GetTranslationText("AudienceText"));
        }
    }

    /// <summary>
    /// Loads all three save files, edits them and always saves all three back, on resign too. Both
    /// players' figures are shown, but only the player whose camera is active is credited locally.
    /// With neither camera active nothing is credited.
    /// </summary>
    private void ProcessRewards(bool isResign, bool isFriendVsFriend, bool isPlayer1Winner, bool isPlayer1Crown, bool isPlayer2Crown, GameObject cameraPlayer1, GameObject cameraPlayer2)
    {
        // Load the PlayerStats, PlayerDecks, and PlayerCampaign
        PlayerStats playerStats = StatsSaveLoadManager.LoadStats();
        PlayerDecks playerDecks = DeckSaveLoadManager.LoadDecks();
        PlayerCampaign playerCampaign = CampaignSaveLoadManager.LoadCampaign();

        Debug.Log("Loaded PlayerStats");

        // Initialize reward to "-" and claps to "0"
        rewardPlayer1.text = "-";
        // These defaults stay on screen after a resign.
        rewardPlayer2.text = "-";
        crownClapsPlayer1.text = "0";
        crownClapsPlayer2.text = "0";
        audienceClapsPlayer1.text = "0";
        audienceClapsPlayer2.text = "0";

        if (!isResign)
        {
            int rewardCards = 1;
            // 25 claps in friend or tutorial matches, 50 otherwise, and the same for crown and
            // audience.
            int crownClaps = isFriendVsFriend || playerDecks.tutorial ? 25 : 50; // Adjust based on game mode
            int audienceClaps = isFriendVsFriend || playerDecks.tutorial ? 25 : 50; // Adjust based on game mode

            // Adjust rewards for tutorial mode
            if (playerDecks.tutorial)
            {
                // Set reward to "-"
                rewardPlayer1.text = "-";
                rewardPlayer2.text = "-";

                // Complete the tutorial for the winner or the loser
                if (isPlayer1Winner)
                {
                    // Winning and losing the tutorial both unlock the tutorial achievement.
                    tutorialManager.WinTutorial();
                    SteamUserStats.SetAchievement("ACH_TUTORIAL_COMPLETE");
                    SteamUserStats.StoreStats();
                }
                else if (!isPlayer1Winner)
                {
                    tutorialManager.LooseTutorial();
                    SteamUserStats.SetAchievement("ACH_TUTORIAL_COMPLETE");
                    SteamUserStats.StoreStats();
                }
            }
            else if (isFriendVsFriend)
            {
                // Set reward to "-"
                rewardPlayer1.text = "-";
                rewardPlayer2.text = "-";
            }
            else
            {
                // Grant a basic pack
                rewardPlayer1.text = string.Format(LeanLocalization.GetTranslationText("BasicPack"), "(1)");
                rewardPlayer2.text = string.Format(LeanLocalization.GetTranslationText("BasicPack"), "(1)");
                // One basic pack goes into the local stats once, whichever player this machine
                // shows, while the pack text is shown for both sides.
                playerStats.AddItem(0, rewardCards);
            }

            // Set crown clap values based on whether each player has a crown
            crownClapsPlayer1.text = string.Format("{0}", isPlayer1Crown ? crownClaps.ToString() : "0");
            crownClapsPlayer2.text = string.Format("{0}", isPlayer2Crown ? crownClaps.ToString() : "0");

            // Add crown reward and quest progress based on whether each player has a crown
            if (isPlayer1Crown && cameraPlayer1.activeSelf)
            {
                // Because of the else-if only one crown is credited, and with both cameras active
                // player 1 is tested first.
                playerStats.AddClaps(crownClaps);
                playerStats.Imminentvictory(1);

                Debug.Log("Player 1 has crown: Added claps and imminent victory");
            }
            else if (isPlayer2Crown && cameraPlayer2.activeSelf)
            {
                playerStats.AddClaps(crownClaps); // Add claps for player 2
                playerStats.Imminentvictory(1);   // Progress player stats for player 2

                Debug.Log("Player 2 has crown: Added claps and imminent victory");
            }

            // Set audience clap values based on whether each player wins
            audienceClapsPlayer1.text = string.Format("{0}", isPlayer1Winner ? audienceClaps.ToString() : "0");
            audienceClapsPlayer2.text = string.Format("{0}", !isPlayer1Winner ? audienceClaps.ToString() : "0");

            // Add win reward and quest progress based on the winner
            if (isPlayer1Winner && cameraPlayer1.activeSelf)
            {
                // The win and loss branches test player 1's camera first, so with both cameras
                // active only player 1's result is recorded.
                playerStats.AddClaps(audienceClaps);
                playerStats.MatchWon(1);

                SteamUserStats.SetAchievement("ACH_FIRST_WIN");
                SteamUserStats.StoreStats();

                // Checked against this player's deck keys before the single-player deck copy
                // further down overwrites the other slot.
                CheckPeriodCards(playerDecks, 1);

                Debug.Log("Player 1 won: Added claps and won match");

                if (gameManager.MaxConcertPoints >= 300)
                {
                    SteamUserStats.SetAchievement("ACH_CONCERT_POINTS_300");
                    SteamUserStats.StoreStats();
                }

                if (gameManager.matchTime < 300f)
                {
                    SteamUserStats.SetAchievement("ACH_WIN_IN_5_MINUTES");
                    SteamUserStats.StoreStats();
                }

                // Campaign progress is only written in the player 1 branches. The player 2
                // branches leave playerCampaign unchanged.
                if (playerDecks.campaign)
                {
                    playerCampaign.matchWin++;
                    playerCampaign.gameLevel++;
                    // Clearing matchStarted marks the campaign match as finished in the save.
                    playerCampaign.matchStarted = false;
                }
            }
            else if (!isPlayer1Winner && cameraPlayer1.activeSelf)
            {
                playerStats.MatchesLost(1);

                SteamUserStats.SetAchievement("ACH_FIRST_LOSS");
                SteamUserStats.StoreStats();

                Debug.Log("Player 2 won: Match lost");

                if (playerDecks.campaign)
                {
                    playerCampaign.matchLoose++;
                    playerCampaign.matchStarted = false;
                }

            }
            else if (!isPlayer1Winner && cameraPlayer2.activeSelf)
            {
                playerStats.AddClaps(audienceClaps); // Player 2 gets more claps for winning
                playerStats.MatchWon(1);             // Track the win for player 2

                SteamUserStats.SetAchievement("ACH_FIRST_WIN");
                SteamUserStats.StoreStats();

                CheckPeriodCards(playerDecks, 2);

                Debug.Log("Player 2 won: Added claps and won match");

                if (gameManager.MaxConcertPoints >= 300)
                {
                    SteamUserStats.SetAchievement("ACH_CONCERT_POINTS_300");
                    SteamUserStats.StoreStats();
                }

                if (gameManager.matchTime < 300f)
                {
                    SteamUserStats.SetAchievement("ACH_WIN_IN_5_MINUTES");
                    SteamUserStats.StoreStats();
                }
            }
            else if (isPlayer1Winner && cameraPlayer2.activeSelf)
            {
                playerStats.MatchesLost(1); // Track the loss for player 2

                SteamUserStats.SetAchievement("ACH_FIRST_LOSS");
                SteamUserStats.StoreStats();

                Debug.Log("Player 1 won: Match lost");
            }

        }

        // Add a loose to the player that has resigned
        if (isResign && playerDecks.campaign)
        {
            // Counted whichever side resigned, as long as a campaign is on.
            playerCampaign.matchLoose++;
            playerCampaign.matchStarted = false;
        }

        // Copy loaded deck if is single player
        if (!isFriendVsFriend)
        {
            // On a host NetworkServer.active is true, so the host keeps player 1's keys and a pure
            // client keeps player 2's. Afterwards both slots hold the local deck.
            if (NetworkServer.active)
            {
                playerDecks.player2CardKeys = playerDecks.player1CardKeys;
            }
            else if (NetworkClient.active)
            {
                playerDecks.player1CardKeys = playerDecks.player2CardKeys;
            }
        }

        // Runs on every match end, resigns included.
        if (playerStats.matchesWon >= 100)
        {
            SteamUserStats.SetAchievement("ACH_WIN_100_GAMES");
            SteamUserStats.StoreStats();
        }

        // Save the modified PlayerStats back to the file
        StatsSaveLoadManager.SaveStats(playerStats);
        DeckSaveLoadManager.SaveDecks(playerDecks);
        CampaignSaveLoadManager.SaveCampaign(playerCampaign);

        Debug.Log("Saved PlayerStats");
    }

    /// <summary>
    /// True only if the player's keys include at least one key starting with each of "0" to "6".
    /// Example: keys "0a", "1b", "2c", "3d", "4e", "5f", "60" pass, but drop "3d" and nothing
    /// unlocks. A key like "12" counts only for "1". An empty list never passes.
    /// </summary>
    private void CheckPeriodCards(PlayerDecks playerDecks, int player)
    {
        // Define the Radiant Visage groups by prefix
        var visagePrefixes = new List<string>
        {
            "0", "1", "2", "3", "4", "5", "6"
        };

        // Select the appropriate player's card keys
        List<string> currentPlayerCardKeys = player == 1 ? playerDecks.player1CardKeys : playerDecks.player2CardKeys;

        // Check if the current player's cards contain at least one card with each prefix
        bool allVisagesWithPeriodCards = visagePrefixes.All(prefix =>
            currentPlayerCardKeys.Any(card => card.StartsWith(prefix))
        );

        if (allVisagesWithPeriodCards)
        {
            SteamUserStats.SetAchievement("ACH_WIN_WITH_ALL_PERIODS");
            SteamUserStats.StoreStats();
        }
    }
}
