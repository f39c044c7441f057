/*
 * Shows two players' names, avatars and colours on UI elements. Player 1 is filled from saved
 * stats on Start and can be replaced through LoadPlayer1Data, while player 2 is only filled
 * through LoadPlayer2Data, which compares against player 1's stored colour so the two players
 * don't share one colour. Avatars are decoded from image bytes into vertically flipped sprites,
 * and colour strings are parsed as HTML colours with white as the fallback.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class F_PlayersNameManager : MonoBehaviour
{
    public TMP_Text namePlayer1;
    public TMP_Text namePlayer2;
    public Image avatarPlayer1;
    public Image avatarPlayer2;
    public TMP_Text vPlayer1;
    public TMP_Text sPlayer2;
    public Image framePlayer1;
    public Image framePlayer2;

    /// <summary>
    /// Kept so LoadPlayer2Data can compare against player 1's primary colour.
    /// </summary>
    private PlayerStats playerStats1;
    private PlayerStats playerStats2;

    private void Start()
    {
        StartLoadPlayer1Data();
    }

    private void StartLoadPlayer1Data()
    {
        playerStats1 = StatsSaveLoadManager.LoadStats();

        namePlayer1.text = playerStats1.playerName;
        avatarPlayer1.sprite = LoadSpriteFromBytes(playerStats1.playerAvatar);

        Color playerColorValue = ParseColor(playerStats1.primaryColor);
        vPlayer1.color = playerColorValue;
        framePlayer1.color = playerColorValue;
        namePlayer1.color = playerColorValue;

        // Ustawienie koloru avatar na biały
        avatarPlayer1.color = Color.white;
    }

    /// <summary>
    /// Replaces player 1's stats and redraws the same elements Start fills, so later
    /// LoadPlayer2Data calls compare against these stats.
    /// </summary>
    public void LoadPlayer1Data(PlayerStats playerStats)
    {
        playerStats1 = playerStats;

        namePlayer1.text = playerStats1.playerName;
        avatarPlayer1.sprite = LoadSpriteFromBytes(playerStats1.playerAvatar);

        Color playerColorValue = ParseColor(playerStats1.primaryColor);
        vPlayer1.color = playerColorValue;
        framePlayer1.color = playerColorValue;
        namePlayer1.color = playerColorValue;

        // Ustawienie koloru avatar na biały
        avatarPlayer1.color = Color.white;
    }

    public void LoadPlayer2Data(PlayerStats playerStats)
    {
        playerStats2 = playerStats;

        namePlayer2.text = playerStats2.playerName;
        avatarPlayer2.sprite = LoadSpriteFromBytes(playerStats2.playerAvatar);

        Color playerColorValue = ParseColor(playerStats2.primaryColor);

        // Needs playerStats1 already set by Start or LoadPlayer1Data. Unparseable strings both
        // become white, so two bad primary colours count as a clash and the secondary colour is
        // used.
        if (playerColorValue == ParseColor(playerStats1.primaryColor))
        {
            playerColorValue = ParseColor(playerStats2.secondaryColor);
        }

        sPlayer2.color = playerColorValue;
        framePlayer2.color = playerColorValue;
        namePlayer2.color = playerColorValue;

        // Ustawienie koloru avatar na biały
        avatarPlayer2.color = Color.white;
    }

    private Sprite LoadSpriteFromBytes(byte[] imageBytes)
    {
        // The 2x2 size is only a starting size, because LoadImage resizes the texture to the
        // decoded image.
        Texture2D texture = new Texture2D(2, 2);
        texture.LoadImage(imageBytes);

        // Odwrócenie tekstury
        texture = FlipTextureVertically(texture);

        return Sprite.Create(texture, new Rect(0.0f, 0.0f, texture.width, texture.height), new Vector2(0.5f, 0.5f));
    }

    private Color ParseColor(string colorString)
    {
        if (ColorUtility.TryParseHtmlString(colorString, out Color color))
        {
            return color;
        }

        return Color.white; // Default color in case of parse failure
    }

    private Texture2D FlipTextureVertically(Texture2D original)
    {
        Texture2D flipped = new Texture2D(original.width, original.height);

        for (int y = 0; y < original.height; y++)
        {
            for (int x = 0; x < original.width; x++)
            {
                // Row y moves to row height - y - 1, so with height 4, row 0 lands on row 3 and
                // row 3 on row 0.
                flipped.SetPixel(x, original.height - y - 1, original.GetPixel(x, y));
            }
        }

        // SetPixel changes stay on the CPU copy until Apply uploads them, so without it the sprite
        // would show stale pixels.
        flipped.Apply();
        return flipped;
    }
}
