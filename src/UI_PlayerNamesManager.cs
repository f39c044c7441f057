/*
 * Loads the saved player profile, fills in a missing name and avatar from Steam, and shows the
 * name, the avatar and a panel of statistics that it turns into a rank. Awake reads the stats,
 * completes them and writes them back before anything else runs. Start then looks up the Steam
 * leaderboard, and the lookup's callback waits two seconds and runs UpdateStats. UpdateStats
 * recomputes the rank, saves it, and pushes it to a Steam stat, the leaderboard and achievements.
 * Color toggles pick a primary and a secondary hex color from a fixed table; each color is gated
 * by playerRank, the two picks may not match, and each accepted pick is saved and applied to
 * texts, images and a tinted cursor. Each handler loads the saved PlayerStats afresh and saves
 * them back, so those stats are the state shared between methods.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TMPro;
using Mirror;
using Steamworks;
using System.IO;
using System.Collections;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using Lean.Localization;
using System.Linq;

public class UI_PlayerNamesManager : MonoBehaviour
{
    public CardDictionary cardDictionary;
    public UI_ItemList uI_ItemList;
    /// <summary>
    /// Each of these texts shows the same player name and is tinted with the primary color.
    /// </summary>
    public TextMeshProUGUI[] player;
    public Image[] avatar;
    public TMP_InputField nameInputField;
    public Button confirmNameButton;
    public string colorPrimary;
    public string colorSecondary;
    /// <summary>
    /// True only while LoadPlayerColors sets toggles from code, so the change handlers ignore the
    /// events those assignments raise.
    /// </summary>
    private bool isInitializing;

    public string namePlayer;

    // Rank variables
    public Image[] imagePrimary;
    public Image[] imageSecondary;
    public TextMeshProUGUI rank;
    public TextMeshProUGUI clapsRecived;
    public TextMeshProUGUI matchesWon;
    public TextMeshProUGUI imminentvictory;
    public TextMeshProUGUI matchesLost;
    public TextMeshProUGUI matchesPlayed;
    public TextMeshProUGUI winRate;
    public TextMeshProUGUI averageTimePerMatch;
    public TextMeshProUGUI timePlayed;
    public TextMeshProUGUI cardCollection;
    public TextMeshProUGUI totalCards;
    public TextMeshProUGUI itemCollection;
    public TextMeshProUGUI cardPacksOpened;
    public TextMeshProUGUI campaignFinished;
    /// <summary>
    /// Last rank computed by UpdateStats. It stays 0 until that runs, so toggles refreshed earlier
    /// unlock only the colors whose requirement is 0.
    /// </summary>
    public int playerRank;
    /// <summary>
    /// Handle set by OnLeaderboardFindResult. UploadLeaderboardScore checks it for zero to tell
    /// whether the lookup has finished.
    /// </summary>
    private SteamLeaderboard_t leaderboard;
    /// <summary>
    /// Kept as fields so the pending Steam calls keep their handlers while they wait.
    /// </summary>
    private CallResult<LeaderboardFindResult_t> findResult;
    private CallResult<LeaderboardScoreUploaded_t> uploadResult;

    // Toggles para colores
    public Toggle[] PrimaryColorsToggles;
    public Toggle[] SecondaryColorsToggles;
    public GameObject[] PrimaryColorsLocks;
    public GameObject[] SecondaryColorsLocks;
    public TextMeshProUGUI rankRequirementText;

    // Cursor custom
    public Texture2D cursorBaseTexture;
    public Vector2 cursorHotspot = Vector2.zero;

    /// <summary>
    /// Index i is shared by every color array: toggle i in either row selects colorCodes[i], and
    /// lock i covers it. Colors are compared as these exact strings, so saved colors only match
    /// when they are spelled the same way.
    /// </summary>
    private Dictionary<int, string> colorCodes = new Dictionary<int, string>()
    {
        {0, "#B18928"},
        {1, "#2874B1"},
        {2, "#298723"},
        {3, "#7F28B1"},
        {4, "#28B195"},
        {5, "#B13628"},
        {6, "#3946DB"},
        {7, "#B12895"},
        {8, "#B16B28"},
        {9, "#BABABA"}
    };

    /// <summary>
    /// Rank needed for the color with the same index. The first two are free, then the requirement
    /// doubles from 150 up to 19200.
    /// </summary>
    private Dictionary<int, int> colorRankRequirements = new Dictionary<int, int>()
    {
        {0, 0},
        {1, 0},
        {2, 150},
        {3, 300},
        {4, 600},
        {5, 1200},
        {6, 2400},
        {7, 4800},
        {8, 9600},
        {9, 19200}
    };

    void Awake()
    {
        PlayerStats stats = StatsSaveLoadManager.LoadStats();
        colorPrimary = stats.primaryColor;
        colorSecondary = stats.secondaryColor;

        if (string.IsNullOrEmpty(stats.playerName))
        {
            // Cuts the Steam persona name to at most 16 characters; a 20-character name keeps its
            // first 16.
            stats.playerName = SteamFriends.GetPersonaName().Substring(0, Mathf.Min(16, SteamFriends.GetPersonaName().Length));
        }

        namePlayer = stats.playerName;
        nameInputField.text = namePlayer;

        Texture2D steamAvatarTexture;
        // Steam is asked only when no avatar is stored, so a saved avatar takes precedence over
        // the current Steam one.
        if (stats.playerAvatar == null || stats.playerAvatar.Length == 0)
        {
            int avatarInt = SteamFriends.GetLargeFriendAvatar(SteamUser.GetSteamID());
            // A handle of -1 leaves the stored avatar unset.
            if (avatarInt != -1)
            {
                Texture2D avatarTexture = GetSteamImageAsTexture(avatarInt);
                stats.playerAvatar = avatarTexture != null ? avatarTexture.ToByteArray() : null;
            }
        }

        steamAvatarTexture = stats.playerAvatar.FromByteArray();

        UpdateAvatars(steamAvatarTexture);
        UpdatePlayerName();

        // Persists any name or avatar filled in above, so later loads skip the Steam lookups.
        StatsSaveLoadManager.SaveStats(stats);

        // Both finishing the edit and pressing the button go through OnNameChanged.
        nameInputField.onEndEdit.AddListener(OnNameChanged);
        confirmNameButton.onClick.AddListener(OnConfirmNameButtonClicked);
    }

    // Call this method when the script starts
    void Start()
    {
        // The call results are created before FindLeaderboard, so the returned call can be bound
        // to its handler right away.
        findResult = CallResult<LeaderboardFindResult_t>.Create(OnLeaderboardFindResult);
        uploadResult = CallResult<LeaderboardScoreUploaded_t>.Create(OnLeaderboardScoreUploaded);

        // Find the leaderboard
        SteamAPICall_t findCall = SteamUserStats.FindLeaderboard("Leaderboard");
        findResult.Set(findCall);

        // Add listeners to toggles
        for (int i = 0; i < PrimaryColorsToggles.Length; i++)
        {
            // Copy of i for the closures; capturing the loop variable itself would give every
            // listener the value it has after the loop ends.
            int index = i;
            PrimaryColorsToggles[i].onValueChanged.AddListener((bool value) => OnPrimaryColorChanged(index));
            // The secondary toggles and both lock arrays are indexed by the primary array's
            // length, and colorRankRequirements has keys 0 to 9, so all four arrays need the same
            // length of at most ten.
            SecondaryColorsToggles[i].onValueChanged.AddListener((bool value) => OnSecondaryColorChanged(index));

            // Añadir componentes de evento para los locks
            AddLockHoverEvent(PrimaryColorsLocks[i], colorRankRequirements[i]);
            AddLockHoverEvent(SecondaryColorsLocks[i], colorRankRequirements[i]);
        }

        // Colors are applied 0.55 seconds after Start rather than immediately.
        StartCoroutine(Initialization(0.55f));
    }

    IEnumerator Initialization(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        LoadPlayerColors();
    }

    // Callback for leaderboard find result
    private void OnLeaderboardFindResult(LeaderboardFindResult_t pCallback, bool bIOFailure)
    {
        // On failure nothing schedules UpdateStats from here, and leaderboard stays zero, so
        // uploads are skipped.
        if (bIOFailure || pCallback.m_bLeaderboardFound == 0)
        {
            Debug.LogError("Failed to find leaderboard.");
            return;
        }

        leaderboard = pCallback.m_hSteamLeaderboard;
        StartCoroutine(DelayUpdateStats());
    }

    IEnumerator DelayUpdateStats()
    {
        // UpdateStats ends by uploading the rank to the leaderboard found just before.
        yield return new WaitForSeconds(2f);
        UpdateStats();
    }

    // Add hover event to lock objects
    private void AddLockHoverEvent(GameObject lockObject, int rankRequirement)
    {
        // Adds a new EventTrigger to the lock each time it is called, with an enter entry that
        // shows the requirement and an exit entry that hides it.
        EventTrigger trigger = lockObject.AddComponent<EventTrigger>();

        EventTrigger.Entry entryEnter = new EventTrigger.Entry
        {
            eventID = EventTriggerType.PointerEnter
        };
        entryEnter.callback.AddListener((eventData) => { OnLockMouseEnter(rankRequirement); });
        trigger.triggers.Add(entryEnter);

        EventTrigger.Entry entryExit = new EventTrigger.Entry
        {
            eventID = EventTriggerType.PointerExit
        };
        entryExit.callback.AddListener((eventData) => { OnLockMouseExit(); });
        trigger.triggers.Add(entryExit);
    }

    private void OnLockMouseEnter(int rankRequirement)
    {
        // Appends the number to the localized prefix, e.g. 600 for the fifth color.
        rankRequirementText.text = LeanLocalization.GetTranslationText("RankRequired") + rankRequirement.ToString();
        rankRequirementText.gameObject.SetActive(true);
    }

    private void OnLockMouseExit()
    {
        rankRequirementText.gameObject.SetActive(false);
    }

    /// <summary>
    /// Rebuilds every statistic text from the saved stats, stores the two collection percentages
    /// and the rank, and reports the rank and any reached achievements to Steam.
    /// </summary>
    public void UpdateStats()
    {
        PlayerStats stats = StatsSaveLoadManager.LoadStats();

        clapsRecived.text = stats.clapsRecived.ToString();
        matchesWon.text = stats.matchesWon.ToString();
        imminentvictory.text = stats.imminentvictory.ToString();
        matchesLost.text = stats.matchesLost.ToString();
        matchesPlayed.text = stats.matchesPlayed.ToString();
        
        // The float cast keeps the fraction: 7 wins of 10 played give 70.
        int winRatePercentage = Mathf.RoundToInt((float)stats.matchesWon / stats.matchesPlayed * 100);
        // A negative result is shown as 0%.
        if(winRatePercentage < 0)
        {
            winRate.text = 0.ToString() + "%";
        }
        else
        {
            winRate.text = winRatePercentage.ToString() + "%";            
        }   
        
        // Calculate average time per match
        if (stats.timePerMatch.Count > 0)
        {
            // Integer average, so the fraction is dropped: 250 s over 2 matches gives 125 s, shown
            // as 2m 5s.
            int averageSeconds = stats.timePerMatch.Sum() / stats.timePerMatch.Count;
            int minutes = averageSeconds / 60;
            int seconds = averageSeconds % 60;
            averageTimePerMatch.text = string.Format("{0}m {1}s", minutes, seconds);
        }
        else
        {
            averageTimePerMatch.text = "0m 0s";
        }

        // Total play time is the sum of all match times; 100000 s gives 1d 3h 46m. The days value
        // also feeds the rank below.
        int totalTimePlayedSeconds = stats.timePerMatch.Sum();
        int days = totalTimePlayedSeconds / 86400;
        int hours = (totalTimePlayedSeconds % 86400) / 3600;
        int totalMinutes = (totalTimePlayedSeconds % 3600) / 60;
        timePlayed.text = string.Format("{0}d {1}h {2}m", days, hours, totalMinutes);
        
        // Calculate collection progress
        int uniqueCards = stats.playerCards.Keys.Count;
        int totalCardsInDictionary = cardDictionary.cards.Count;
        float collectionProgress = ((float)uniqueCards / totalCardsInDictionary) * 100;
        // Stored rounded, and this rounded value is what CalculateRank receives as the card
        // percentage.
        stats.cardCollection = Mathf.RoundToInt(collectionProgress);
        cardCollection.text = string.Format("{0}% ({1}/{2})", Mathf.RoundToInt(collectionProgress), uniqueCards, totalCardsInDictionary);
        if(collectionProgress >= 50)
        {
            SteamUserStats.SetAchievement("ACH_50_UNIQUE_CARDS");
            // Every SetAchievement here is followed by StoreStats so Steam keeps the unlock.
            SteamUserStats.StoreStats();
        }
        if(collectionProgress >= 100)
        {
            SteamUserStats.SetAchievement("ACH_100_UNIQUE_CARDS");
            SteamUserStats.StoreStats();
        }

        int totalPlayerCards = stats.playerCards.Values.Sum();
        // The maximum counts every card at PlayerStats.MaxCardsPerType copies.
        int maxTotalCards = cardDictionary.cards.Count * PlayerStats.MaxCardsPerType;
        float totalCardsProgress = ((float)totalPlayerCards / maxTotalCards) * 100;
        stats.totalCards = Mathf.RoundToInt(totalCardsProgress);
        // Only the shown percentage is clamped to 0–100; stats.totalCards keeps the unclamped
        // rounded value.
        totalCards.text = string.Format("{0}% ({1}/{2})", Mathf.Clamp(Mathf.RoundToInt(totalCardsProgress), 0, 100), totalPlayerCards, maxTotalCards);
        if(totalCardsProgress >= 50)
        {
            SteamUserStats.SetAchievement("ACH_50_CARD_COLLECTION");
            SteamUserStats.StoreStats();
        }
        if(totalCardsProgress >= 100)
        {
            SteamUserStats.SetAchievement("ACH_100_CARD_COLLECTION");
            SteamUserStats.StoreStats();
        }

        // stats.itemCollection is read as a count of unique items here, and the same count is what
        // CalculateRank receives for items.
        int uniqueItems = stats.itemCollection;
        int totalItems = uI_ItemList.maxItemCollection;
        float itemCollectionProgress = ((float)uniqueItems / totalItems) * 100;
        itemCollection.text = string.Format("{0}% ({1}/{2})", Mathf.RoundToInt(itemCollectionProgress), uniqueItems, totalItems);
        if(itemCollectionProgress >= 100)
        {
            SteamUserStats.SetAchievement("ACH_100_ITEMS");
            SteamUserStats.StoreStats();
        }

        cardPacksOpened.text = stats.cardPacksOpened.ToString();

        campaignFinished.text = stats.campaignFinished.ToString();

        // Calculate rank based on win-loss ratio, days played, card collection, item collection, card packs opened, claps received and campaigns finished
        float rankValue = CalculateRank(stats.matchesWon, stats.matchesLost, days, stats.cardCollection, stats.itemCollection, stats.cardPacksOpened, stats.clapsRecived, stats.campaignFinished);
        // Rounded to the nearest whole number; this value gates the color toggles.
        playerRank = Mathf.RoundToInt(rankValue);
        rank.text = playerRank.ToString();

        // Save the calculated rank to PlayerStats
        stats.rank = playerRank;
        // Saves the collection percentages set above together with the rank.
        StatsSaveLoadManager.SaveStats(stats);

        // Upload player's rank to Steam
        SteamUserStats.SetStat("player_rank", playerRank);
        SteamUserStats.StoreStats();

        // Upload score to leaderboard
        UploadLeaderboardScore(playerRank);

        // Checked after the upload, so the achievement is set in the same pass as the score.
        if(playerRank >= 10000)
        {
            SteamUserStats.SetAchievement("ACH_REACH_RANK_10000");
            SteamUserStats.StoreStats();
        }
    }

    // Method to upload score to leaderboard
    private void UploadLeaderboardScore(int score)
    {
        // Zero until the find callback has run, so a call before that only logs an error.
        if (leaderboard.m_SteamLeaderboard == 0)
        {
            Debug.LogError("Leaderboard not initialized.");
            return;
        }

        // Upload the player's high score to the leaderboard
        SteamAPICall_t uploadCall = SteamUserStats.UploadLeaderboardScore(leaderboard, ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodForceUpdate, score, null, 0);
        // The ForceUpdate method above replaces the stored score even when the new rank is lower.
        uploadResult.Set(uploadCall, OnLeaderboardScoreUploaded);
    }

    // Callback method to handle leaderboard score upload result
    private void OnLeaderboardScoreUploaded(LeaderboardScoreUploaded_t pCallback, bool bIOFailure)
    {
        if (bIOFailure || pCallback.m_bSuccess == 0)
        {
            Debug.LogError("Failed to upload leaderboard score.");
            return;
        }

        Debug.Log("Leaderboard score uploaded successfully.");
    }

    /// <summary>
    /// Each win adds 10 and each loss subtracts 10, then weighted terms are added. Example: 7 wins,
    /// 3 losses, 2 days, 50% cards, 4 items, 5 packs, 500 claps and 1 campaign give 40 + 10 + 750 +
    /// 60 + 50 + 10 + 250 = 1170. Many losses can make the result negative.
    /// </summary>
    private float CalculateRank(int matchesWon, int matchesLost, float daysPlayed, float cardCollectionPercentage, float itemCollectionPercentage, int cardPacksOpened, int clapsReceived, int campaignFinished)
    {
        // Define rank calculation constants
        int totalMatches = matchesWon + matchesLost;
        int baseRank = 0; // Starting rank
        int winPointValue = 20; // Points for each win

        // Calculate rank based on win-loss ratio
        float rank = baseRank;
        float winLossOffset = 0.5f;

        // Iterates wins first and then losses; the net change is 20 × 0.5 × (matchesWon −
        // matchesLost).
        for (int i = 0; i < totalMatches; i++)
        {
            float result = (i < matchesWon) ? 1 : 0;
            rank += winPointValue * (result - winLossOffset);
        }

        rank += (daysPlayed * 5.0f); // Add points for playtime
        rank += (cardCollectionPercentage * 15.0f); // Add points for card collection percentage
        rank += (itemCollectionPercentage * 15.0f); // Add points for item collection percentage
        rank += (cardPacksOpened * 10); // Add points for pack opened
        rank += (clapsReceived * 0.02f); // Add points for claps received
        rank += (campaignFinished * 250); // Add points for campaign finished

        return rank;
    }

    /// <summary>
    /// Turning a toggle on picks colorCodes[index]. A pick equal to the secondary color is switched
    /// back off, and that assignment runs this handler again with the toggle off, which only
    /// refreshes interactivity.
    /// </summary>
    private void OnPrimaryColorChanged(int index)
    {
        if (isInitializing) return;

        if (PrimaryColorsToggles[index].isOn)
        {
            string primaryColor = colorCodes[index];
            if (primaryColor == colorSecondary)
            {
                PrimaryColorsToggles[index].isOn = false;
                return;
            }

            this.colorPrimary = primaryColor;
            SavePlayerColors();
            UpdateUIColor();
        }

        // Runs on both on and off events, so the matching toggle in the other row is re-enabled or
        // disabled.
        UpdateTogglesInteractivity();
    }

    /// <summary>
    /// Mirror of OnPrimaryColorChanged for the secondary row, rejecting a pick equal to the primary
    /// color.
    /// </summary>
    private void OnSecondaryColorChanged(int index)
    {
        if (isInitializing) return;

        if (SecondaryColorsToggles[index].isOn)
        {
            string secondaryColor = colorCodes[index];
            if (secondaryColor == colorPrimary)
            {
                SecondaryColorsToggles[index].isOn = false;
                return;
            }

            this.colorSecondary = secondaryColor;
            SavePlayerColors();
            UpdateUIColor();
        }

        UpdateTogglesInteractivity();
    }

    /// <summary>
    /// A toggle is usable when playerRank meets its requirement and its color isn't already used by
    /// the other slot; the lock is shown exactly when the rank is too low.
    /// </summary>
    public void UpdateTogglesInteractivity()
    {
        for (int i = 0; i < PrimaryColorsToggles.Length; i++)
        {
            bool isColorUnlocked = playerRank >= colorRankRequirements[i];

            PrimaryColorsToggles[i].interactable = isColorUnlocked && colorCodes[i] != colorSecondary;
            PrimaryColorsLocks[i].SetActive(!isColorUnlocked);
            if(!isColorUnlocked)
            {
                AddLockHoverEvent(PrimaryColorsLocks[i], colorRankRequirements[i]);
            }
        }

        for (int i = 0; i < SecondaryColorsToggles.Length; i++)
        {
            bool isColorUnlocked = playerRank >= colorRankRequirements[i];

            SecondaryColorsToggles[i].interactable = isColorUnlocked && colorCodes[i] != colorPrimary;
            SecondaryColorsLocks[i].SetActive(!isColorUnlocked);
            if(!isColorUnlocked)
            {
                AddLockHoverEvent(SecondaryColorsLocks[i], colorRankRequirements[i]);
            }
        }

        // Finds the table index of the current primary color; with no match the default pair
        // yields key 0.
        int primaryIndex = colorCodes.FirstOrDefault(x => x.Value == colorPrimary).Key;
        if (primaryIndex >= 0 && primaryIndex < SecondaryColorsToggles.Length)
        {
            // The secondary toggle for the primary's color is disabled even if the rank unlocks
            // it.
            SecondaryColorsToggles[primaryIndex].interactable = false;
        }

        int secondaryIndex = colorCodes.FirstOrDefault(x => x.Value == colorSecondary).Key;
        if (secondaryIndex >= 0 && secondaryIndex < PrimaryColorsToggles.Length)
        {
            PrimaryColorsToggles[secondaryIndex].interactable = false;
        }
    }

    /// <summary>
    /// Load, change and save keeps every other saved field as it was.
    /// </summary>
    private void SavePlayerColors()
    {
        PlayerStats stats = StatsSaveLoadManager.LoadStats();
        stats.primaryColor = this.colorPrimary;
        stats.secondaryColor = this.colorSecondary;
        StatsSaveLoadManager.SaveStats(stats);
    }

    /// <summary>
    /// Restores both saved colors onto the toggles, then applies them to the UI and refreshes which
    /// toggles can be used.
    /// </summary>
    public void LoadPlayerColors()
    {
        isInitializing = true;
        PlayerStats stats = StatsSaveLoadManager.LoadStats();
        this.colorPrimary = stats.primaryColor;
        this.colorSecondary = stats.secondaryColor;

        // Set initial toggle states
        for (int i = 0; i < PrimaryColorsToggles.Length; i++)
        {
            // Only the toggle whose color string equals the saved one is switched on; if the saved
            // string matches no entry, the whole row is off.
            PrimaryColorsToggles[i].isOn = colorCodes[i] == this.colorPrimary;
        }
        for (int i = 0; i < SecondaryColorsToggles.Length; i++)
        {
            SecondaryColorsToggles[i].isOn = colorCodes[i] == this.colorSecondary;
        }

        // Cleared before the refresh calls, which change toggles only through interactable and so
        // raise no change events.
        isInitializing = false;
        UpdateUIColor();
        UpdateTogglesInteractivity();
    }

    /// <summary>
    /// An unparsable color string leaves each text or image color unchanged.
    /// </summary>
    private void UpdateUIColor()
    {
        // Actualizar color de texto en nombres de jugadores
        foreach (var playerName in player)
        {
            Color color;
            playerName.color = ColorUtility.TryParseHtmlString(colorPrimary, out color) ? color : playerName.color;
        }

        // Actualizar colores de imágenes primarias y secundarias
        foreach (var img in imagePrimary)
        {
            Color color;
            img.color = ColorUtility.TryParseHtmlString(colorPrimary, out color) ? color : img.color;
        }

        foreach (var img in imageSecondary)
        {
            Color color;
            img.color = ColorUtility.TryParseHtmlString(colorSecondary, out color) ? color : img.color;
        }

        // Actualizar color del cursor
        UpdateCursorColor(colorPrimary);
    }

    /// <summary>
    /// Builds a new cursor texture on every call by multiplying each pixel of cursorBaseTexture by
    /// the color, channel by channel: white becomes the color, black stays black, and alpha is kept
    /// because a parsed #RRGGBB color has alpha 1. GetPixel needs the base texture to be readable.
    /// </summary>
    private void UpdateCursorColor(string hexColor)
    {
        Color newColor;
        if (ColorUtility.TryParseHtmlString(hexColor, out newColor))
        {
            Texture2D newCursorTexture = new Texture2D(cursorBaseTexture.width, cursorBaseTexture.height, TextureFormat.RGBA32, false);
            // Point filtering keeps the cursor's pixel edges sharp.
            newCursorTexture.filterMode = FilterMode.Point;
            newCursorTexture.wrapMode = TextureWrapMode.Clamp;

            for (int y = 0; y < newCursorTexture.height; y++)
            {
                for (int x = 0; x < newCursorTexture.width; x++)
                {
                    Color pixelColor = cursorBaseTexture.GetPixel(x, y) * newColor;
                    newCursorTexture.SetPixel(x, y, pixelColor);
                }
            }

            newCursorTexture.Apply();
            Cursor.SetCursor(newCursorTexture, cursorHotspot, CursorMode.Auto);
        }
        else
        {
            Debug.LogError("Failed to parse color for cursor.");
        }
    }

    private void UpdatePlayerName()
    {
        foreach (var playerName in player)
        {
            playerName.text = this.namePlayer;
        }
    }

    /// <summary>
    /// Empty input is ignored, so the name keeps its previous value; this method applies no length
    /// limit.
    /// </summary>
    private void OnNameChanged(string newName)
    {
        if (!string.IsNullOrEmpty(newName))
        {
            this.namePlayer = newName;
            PlayerStats stats = StatsSaveLoadManager.LoadStats();
            stats.playerName = this.namePlayer;
            StatsSaveLoadManager.SaveStats(stats);
            UpdatePlayerName();
        }
    }

    private void OnConfirmNameButtonClicked()
    {
        OnNameChanged(nameInputField.text);
    }

    /// <summary>
    /// A null texture leaves the avatar images unchanged.
    /// </summary>
    private void UpdateAvatars(Texture2D avatarTexture)
    {
        if (avatarTexture != null)
        {
            // One sprite, pivoted at its center, is shared by all avatar images.
            Texture2D correctedTexture = FlipTexture(avatarTexture);
            Sprite avatarSprite = Sprite.Create(correctedTexture, new Rect(0, 0, correctedTexture.width, correctedTexture.height), new Vector2(0.5f, 0.5f));
            foreach (var img in avatar)
            {
                img.sprite = avatarSprite;
            }
        }
    }

    /// <summary>
    /// Mirrors rows vertically: pixel (x, y) moves to (x, height − 1 − y), so in a 4-pixel-high
    /// image row 0 becomes row 3.
    /// </summary>
    private Texture2D FlipTexture(Texture2D original)
    {
        Texture2D flipped = new Texture2D(original.width, original.height);
        for (int x = 0; x < original.width; x++)
        {
            for (int y = 0; y < original.height; y++)
            {
                flipped.SetPixel(x, original.height - y - 1, original.GetPixel(x, y));
            }
        }
        flipped.Apply();
        return flipped;
    }

    private Texture2D GetSteamImageAsTexture(int imageID)
    {
        uint width, height;
        bool success = SteamUtils.GetImageSize(imageID, out width, out height);
        if (!success)
        {
            Debug.LogError("Failed to get Steam image size.");
            return null;
        }

        // Four bytes per pixel in RGBA order; a 64×64 image needs 16384 bytes.
        byte[] imageBuffer = new byte[width * height * 4];
        success = SteamUtils.GetImageRGBA(imageID, imageBuffer, (int)(width * height * 4));
        if (!success)
        {
            Debug.LogError("Failed to get Steam image RGBA.");
            return null;
        }

        Texture2D texture = new Texture2D((int)width, (int)height, TextureFormat.RGBA32, false);
        // The buffer's first row becomes the texture's bottom row, which is why UpdateAvatars
        // flips the result.
        texture.LoadRawTextureData(imageBuffer);
        texture.Apply();
        return texture;
    }
}
