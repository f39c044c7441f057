/*
 * Shows the local player's name, avatar and colors on the profile UI and tints the mouse cursor
 * with the primary color. Awake fills a missing name or avatar from the Steam account, pushes both
 * to the UI, and saves the stats so the filled values persist. Start reloads the colors and
 * recolors text, images and cursor. Color strings are parsed as HTML color codes, and a string
 * that fails to parse leaves the existing color in place.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Steamworks;

public class C_PlayerNamesManager : MonoBehaviour
{
    public TextMeshProUGUI[] player;
    public Image[] avatar;
    public string colorPrimary, colorSecondary;
    public string namePlayer;
    public GameObject itemSelectMenu;
    public Image[] imagePrimary, imageSecondary;

    private SteamLeaderboard_t leaderboard;
    private CallResult<LeaderboardFindResult_t> findResult;
    private CallResult<LeaderboardScoreUploaded_t> uploadResult;

    public Texture2D cursorBaseTexture;
    public Vector2 cursorHotspot = Vector2.zero;

    private Dictionary<int, string> colorCodes = new Dictionary<int, string>
    {
        { 0, "#B18928" }, 
        { 1, "#2874B1" }, 
        { 2, "#298723" }, 
        { 3, "#7F28B1" }, 
        { 4, "#28B195" }, 
        { 5, "#B13628" }, 
        { 6, "#3946DB" }, 
        { 7, "#B12895" }, 
        { 8, "#B16B28" }, 
        { 9, "#BABABA" } 
    };

    private Dictionary<int, int> colorRankRequirements = new Dictionary<int, int>
    {
        { 0, 0 }, 
        { 1, 0 }, 
        { 2, 150 }, 
        { 3, 300 }, 
        { 4, 600 }, 
        { 5, 1200 }, 
        { 6, 2400 },
        { 7, 4800 }, 
        { 8, 9600 }, 
        { 9, 19200 } 
    };

    public GameObject curtain;
    public CurtainController curtainController;
    /// <summary>
    /// The curtain is shown at once and opened one second later by OpenCurtainAfterDelay, which
    /// runs alongside the loading below.
    /// </summary>
    private void Awake()
    {
        curtain.SetActive(true);
        StartCoroutine(OpenCurtainAfterDelay(1f));

        PlayerStats playerStats = StatsSaveLoadManager.LoadStats();
        colorPrimary = playerStats.primaryColor;
        colorSecondary = playerStats.secondaryColor;

        if (string.IsNullOrEmpty(playerStats.playerName))
        {
            // Keeps at most the first 16 characters of the Steam persona name: a 20-character name
            // becomes its first 16, and a shorter one is kept whole.
            playerStats.playerName = SteamFriends.GetPersonaName().Substring(0, Mathf.Min(16, SteamFriends.GetPersonaName().Length));
        }
        namePlayer = playerStats.playerName;

        if (playerStats.playerAvatar == null || playerStats.playerAvatar.Length == 0)
        {
            int avatarInt = SteamFriends.GetLargeFriendAvatar(SteamUser.GetSteamID());
            // A handle of -1 skips conversion. A failed conversion stores null. Either way the
            // avatar stays empty, and Awake tries again the next time it runs.
            if (avatarInt != -1)
            {
                var avatarTexture = GetSteamImageAsTexture(avatarInt);
                playerStats.playerAvatar = avatarTexture != null ? avatarTexture.ToByteArray() : null;
            }
        }

        Texture2D convertedTexture = Texture2DExtensions.FromByteArray(playerStats.playerAvatar);
        UpdateAvatars(convertedTexture);
        UpdatePlayerName();
        // Saving after the UI update keeps a name or avatar taken from Steam in the stats file.
        StatsSaveLoadManager.SaveStats(playerStats);
    }

    private void Start()
    {
        LoadPlayerColors();

        UpdateCursorColor(colorPrimary);
    }

    private IEnumerator OpenCurtainAfterDelay(float delay)
    {
        yield return new WaitForSeconds(delay);
        curtainController.OpenCurtain();
    }

    public void LoadPlayerColors()
    {
        PlayerStats playerStats = StatsSaveLoadManager.LoadStats();

        colorPrimary = playerStats.primaryColor;
        colorSecondary = playerStats.secondaryColor;

        UpdateUIColor();
    }

    /// <summary>
    /// Parses the color string once per element, so a bad string leaves every element's current
    /// color. The cursor is then retinted with the primary color.
    /// </summary>
    private void UpdateUIColor()
    {
        foreach (var p in player)
        {
            p.color = ColorUtility.TryParseHtmlString(colorPrimary, out Color parsedColor) ? parsedColor : p.color;
        }

        foreach (var img in imagePrimary)
        {
            img.color = ColorUtility.TryParseHtmlString(colorPrimary, out Color parsedColor) ? parsedColor : img.color;
        }

        foreach (var img in imageSecondary)
        {
            img.color = ColorUtility.TryParseHtmlString(colorSecondary, out Color parsedColor) ? parsedColor : img.color;
        }

        UpdateCursorColor(colorPrimary);
    }

    /// <summary>
    /// Builds a new RGBA32 cursor by multiplying each base pixel by the tint. White pixels take the
    /// tint exactly, and with an opaque tint a pixel of alpha 0.5 keeps alpha 0.5. GetPixel
    /// requires cursorBaseTexture to be readable.
    /// </summary>
    private void UpdateCursorColor(string hexColor)
    {
        if (ColorUtility.TryParseHtmlString(hexColor, out Color color))
        {
            Texture2D coloredCursorTexture = new Texture2D(cursorBaseTexture.width, cursorBaseTexture.height, TextureFormat.RGBA32, false);
            // Point filtering keeps pixel edges sharp, and clamping stops edge colors wrapping to
            // the opposite border.
            coloredCursorTexture.filterMode = FilterMode.Point;
            coloredCursorTexture.wrapMode = TextureWrapMode.Clamp;

            for (int y = 0; y < coloredCursorTexture.height; y++)
            {
                for (int x = 0; x < coloredCursorTexture.width; x++)
                {
                    Color pixelColor = cursorBaseTexture.GetPixel(x, y);
                    Color tintedPixel = pixelColor * color;
                    coloredCursorTexture.SetPixel(x, y, tintedPixel);
                }
            }

            coloredCursorTexture.Apply();
            Cursor.SetCursor(coloredCursorTexture, cursorHotspot, CursorMode.Auto);
        }
        else
        {
            Debug.LogError("Failed to parse color for cursor.");
        }
    }

    private void UpdatePlayerName()
    {
        foreach (var p in player)
        {
            p.text = namePlayer;
        }
    }

    /// <summary>
    /// A null texture leaves the avatar sprites unchanged. Otherwise one sprite with a centered
    /// pivot is shared by every avatar image.
    /// </summary>
    private void UpdateAvatars(Texture2D avatarTexture)
    {
        if (avatarTexture != null)
        {
            Texture2D flippedTexture = FlipTexture(avatarTexture);
            Sprite avatarSprite = Sprite.Create(flippedTexture, new Rect(0, 0, flippedTexture.width, flippedTexture.height), new Vector2(0.5f, 0.5f));

            foreach (var img in avatar)
            {
                img.sprite = avatarSprite;
            }
        }
    }

    /// <summary>
    /// Mirrors rows vertically: row y goes to height - y - 1, so in a 64-pixel-high texture row 0
    /// lands on row 63.
    /// </summary>
    private Texture2D FlipTexture(Texture2D original)
    {
        Texture2D flippedTexture = new Texture2D(original.width, original.height);

        for (int x = 0; x < original.width; x++)
        {
            for (int y = 0; y < original.height; y++)
            {
                flippedTexture.SetPixel(x, original.height - y - 1, original.GetPixel(x, y));
            }
        }

        flippedTexture.Apply();
        return flippedTexture;
    }

    /// <summary>
    /// Copies a Steam image into a new texture. The buffer holds 4 bytes per pixel, so a 64 x 64
    /// image needs 16384 bytes. Either Steam call failing logs an error and returns null.
    /// </summary>
    private Texture2D GetSteamImageAsTexture(int imageID)
    {
        uint imageWidth, imageHeight;
        bool success = SteamUtils.GetImageSize(imageID, out imageWidth, out imageHeight);

        if (!success)
        {
            Debug.LogError("Failed to get Steam image size.");
            return null;
        }

        byte[] imageData = new byte[imageWidth * imageHeight * 4]; // RGBA

        success = SteamUtils.GetImageRGBA(imageID, imageData, (int)(imageWidth * imageHeight * 4));
        if (!success)
        {
            Debug.LogError("Failed to get Steam image RGBA.");
            return null;
        }

        Texture2D texture = new Texture2D((int)imageWidth, (int)imageHeight, TextureFormat.RGBA32, false);
        texture.LoadRawTextureData(imageData);
        texture.Apply();

        return texture;
    }

    /// <summary>
    /// Toggles the item menu: hides it when active, shows it otherwise.
    /// </summary>
    public void OpenCloseItemsMenu()
    {
        if (itemSelectMenu.activeSelf)
        {
            itemSelectMenu.SetActive(false);
            return;
        }

        if (!itemSelectMenu.activeSelf)
        {
            itemSelectMenu.SetActive(true);
        }
    }
}
