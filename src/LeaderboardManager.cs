/*
 * Finds a Steam leaderboard by name at start, then downloads its top global entries and fills a
 * scroll view with one prefab row per entry. Start creates the two CallResult objects before any
 * request, so each asynchronous Steam call handle can be bound to a callback. The find callback
 * stores the leaderboard handle, which both the first download and every later refresh reuse. A
 * successful download replaces the earlier rows. Each row's avatar loads in its own coroutine,
 * which polls Steam until the image exists and then shows it as a vertically flipped texture.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Steamworks;

public class LeaderboardManager : MonoBehaviour
{
    public GameObject leaderboardEntryPrefab; // Prefab para mostrar cada entrada (placement single player)
    public Transform leaderboardContent;  // Content del ScrollView
    public Button refreshButton; // Download Leaderboard Elements

    /// <summary>
    /// Rows built by the last successful download, kept so the next one can destroy them.
    /// </summary>
    private List<GameObject> leaderboardEntries = new List<GameObject>();

    /// <summary>
    /// Stays at its default zero value until a find succeeds, which is what UpdateLeaderboard tests
    /// for.
    /// </summary>
    private SteamLeaderboard_t leaderboard;
    private CallResult<LeaderboardFindResult_t> findResult;
    private CallResult<LeaderboardScoresDownloaded_t> scoresDownloaded;

    /// <summary>
    /// Downloads request global ranks 1 through MaxEntries inclusive, so at most 10 rows appear.
    /// </summary>
    private const int MaxEntries = 10;

    private void Start()
    {
        // Both CallResults must exist before FindLeaderboard below, since Set needs them to bind
        // the returned handles.
        findResult = CallResult<LeaderboardFindResult_t>.Create(OnLeaderboardFindResult);
        scoresDownloaded = CallResult<LeaderboardScoresDownloaded_t>.Create(OnLeaderboardScoresDownloaded);

        // Listeners Buttons
        refreshButton.onClick.AddListener(UpdateLeaderboard);

        // Find
        SteamAPICall_t handle = SteamUserStats.FindLeaderboard("Leaderboard");
        // The lookup is asynchronous; OnLeaderboardFindResult runs later, once Steam reports the
        // result.
        findResult.Set(handle);
    }

    private void OnLeaderboardFindResult(LeaderboardFindResult_t pCallback, bool bIOFailure)
    {
        // m_bLeaderboardFound is a byte flag where 0 means not found; on either failure the handle
        // stays zero, so refresh presses only log an error.
        if (bIOFailure || pCallback.m_bLeaderboardFound == 0)
        {
            Debug.LogError("Failed to find leaderboard.");
            return;
        }

        leaderboard = pCallback.m_hSteamLeaderboard;

        // Start download
        SteamAPICall_t apiCall = SteamUserStats.DownloadLeaderboardEntries(leaderboard, ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobal, 1, MaxEntries);
        // Starting the first download here fills the board without waiting for the refresh button.
        scoresDownloaded.Set(apiCall);
    }

    public void UpdateLeaderboard()
    {
        // Blocks refreshes issued before the find completes or after it failed.
        if (leaderboard.m_SteamLeaderboard == 0)
        {
            Debug.LogError("Leaderboard not initialized.");
            return;
        }

        SteamAPICall_t apiCall = SteamUserStats.DownloadLeaderboardEntries(leaderboard, ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobal, 1, MaxEntries);
        scoresDownloaded.Set(apiCall);
    }

    private void OnLeaderboardScoresDownloaded(LeaderboardScoresDownloaded_t pCallback, bool bIOFailure)
    {
        // An empty result is handled like a failure, so the rows from the previous download stay
        // on screen.
        if (bIOFailure || pCallback.m_cEntryCount == 0)
        {
            Debug.LogError("Failed to download leaderboard scores.");
            return;
        }

        // Clearing only after a successful download keeps old rows visible when a refresh fails.
        ClearLeaderboardEntries(); // Limpiar antes de añadir nuevas entradas

        for (int i = 0; i < pCallback.m_cEntryCount; i++)
        {
            LeaderboardEntry_t entry;
            // Entries are read by index 0 through count minus 1; null and 0 ask for no extra
            // detail values.
            SteamUserStats.GetDownloadedLeaderboardEntry(pCallback.m_hSteamLeaderboardEntries, i, out entry, null, 0);

            GameObject go = Instantiate(leaderboardEntryPrefab, leaderboardContent);
            LeaderboardPlayer player = go.GetComponent<LeaderboardPlayer>();

            // Actualizar la información en la entrada
            player.position.text = $"{entry.m_nGlobalRank}";
            player.playerName.text = SteamFriends.GetFriendPersonaName(entry.m_steamIDUser);
            player.rank.text = $"{entry.m_nScore}";

            // Cargar el avatar de Steam
            StartCoroutine(SetPlayerAvatar(player.avatar, entry.m_steamIDUser));

            // Añadir la entrada a la lista de entradas
            leaderboardEntries.Add(go);
        }
    }

    /// <summary>
    /// GetLargeFriendAvatar returns -1 while the image is still loading, so the loop retries once
    /// per frame. It then copies four bytes per pixel, e.g. 184 by 184 gives 135424 bytes, into an
    /// RGBA32 texture.
    /// </summary>
    private IEnumerator SetPlayerAvatar(Image avatarImage, CSteamID steamID)
    {
        int avatarInt = SteamFriends.GetLargeFriendAvatar(steamID);
        while (avatarInt == -1)
        {
            yield return null; // Wait for image to be ready
            avatarInt = SteamFriends.GetLargeFriendAvatar(steamID);
        }

        uint width;
        uint height;
        SteamUtils.GetImageSize(avatarInt, out width, out height);
        byte[] avatarBytes = new byte[width * height * 4];
        SteamUtils.GetImageRGBA(avatarInt, avatarBytes, (int)(width * height * 4));

        Texture2D avatar = new Texture2D((int)width, (int)height, TextureFormat.RGBA32, false);
        avatar.LoadRawTextureData(avatarBytes);
        avatar.Apply();

        // Steam image rows run top to bottom, while raw Texture2D data starts at the bottom row,
        // so the copy is mirrored before display.
        Texture2D flippedAvatar = FlipTexture(avatar);
        avatarImage.sprite = Sprite.Create(flippedAvatar, new Rect(0, 0, flippedAvatar.width, flippedAvatar.height), new Vector2(0.5f, 0.5f));
    }

    /// <summary>
    /// Mirrors rows only: pixel (x, y) moves to (x, height - 1 - y), so with height 184 row 0
    /// becomes row 183.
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

    /// <summary>
    /// Destroy takes effect at the end of the frame, but the list is emptied at once, so new rows
    /// are tracked cleanly.
    /// </summary>
    private void ClearLeaderboardEntries()
    {
        foreach (var entry in leaderboardEntries)
        {
            Destroy(entry);
        }
        leaderboardEntries.Clear();
    }
}
