/*
 * Applies both players' saved profiles to the match UI. On Awake it loads the decks, writes names
 * and colours to the text fields and builds a vertically flipped avatar sprite for each player. It
 * then passes the names to the GameManager on the same object. On Start it tints materials and
 * images. Any colour string that ColorUtility cannot parse leaves the element's current colour
 * unchanged.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PlayerNamesManager : MonoBehaviour
{
    /// <summary>
    /// These texts get both the name and the colour; vplayer1 and splayer2 only get the colour.
    /// </summary>
    public TextMeshProUGUI[] player1;
    public TextMeshProUGUI[] player2;
    public TextMeshProUGUI[] vplayer1;
    public TextMeshProUGUI[] splayer2;
    public string colorPlayer1;
    public string colorPlayer2;
    public string namePlayer1;
    public string namePlayer2;
    public Image[] imagePlayer1;
    public Image[] imagePlayer2;
    public Material[] materialColorPlayer1;
    public Material[] materialColorPlayer2;
    public Image[] avatarPlayer1;
    public Image[] avatarPlayer2;
    private GameManager gameManager;

    private void Awake()
    {
        gameManager = GetComponent<GameManager>();
        PlayerDecks deck = DeckSaveLoadManager.LoadDecks();

        colorPlayer1 = deck.player1Color;
        colorPlayer2 = deck.player2Color;
        namePlayer1 = deck.player1Name;
        namePlayer2 = deck.player2Name;

        foreach (var tmp in player1)
        {
            tmp.text = namePlayer1;
            // TryParseHtmlString accepts forms such as "#RRGGBB" or colour names; on failure the
            // text keeps the colour it already had.
            tmp.color = ColorUtility.TryParseHtmlString(colorPlayer1, out var color) ? color : tmp.color;
        }
        foreach (var textComponent in player2)
        {
            textComponent.text = namePlayer2;
            textComponent.color = ColorUtility.TryParseHtmlString(colorPlayer2, out var color) ? color : textComponent.color;
        }
        foreach (var textComponent in vplayer1)
        {
            textComponent.color = ColorUtility.TryParseHtmlString(colorPlayer1, out var color) ? color : textComponent.color;
        }
        foreach (var textComponent in splayer2)
        {
            textComponent.color = ColorUtility.TryParseHtmlString(colorPlayer2, out var color) ? color : textComponent.color;
        }

         // Each avatar is decoded from the saved bytes and flipped. It is wrapped in a sprite that
         // covers the whole texture, with its pivot at the centre, and all of that player's images
         // share this one sprite.
         Texture2D originalTexture1 = Texture2DExtensions.FromByteArray(deck.player1Avatar);
        Texture2D flippedTexture1 = FlipTexture(originalTexture1);
        Sprite avatarSprite1 = Sprite.Create(flippedTexture1,
                                            new Rect(0, 0, flippedTexture1.width, flippedTexture1.height),
                                            new Vector2(0.5f, 0.5f));
        foreach (Image avatarImage in avatarPlayer1)
        {
            avatarImage.sprite = avatarSprite1;
        }

        Texture2D originalTexture2 = Texture2DExtensions.FromByteArray(deck.player2Avatar);
        Texture2D flippedTexture2 = FlipTexture(originalTexture2);
        Sprite avatarSprite2 = Sprite.Create(flippedTexture2,
                                            new Rect(0, 0, flippedTexture2.width, flippedTexture2.height),
                                            new Vector2(0.5f, 0.5f));
        foreach (Image avatarImage in avatarPlayer2)
        {
            avatarImage.sprite = avatarSprite2;
        }

        gameManager.SetPlayerNames(namePlayer1, namePlayer2);
    }

    private void Start()
    {
        // Setting material.color changes the Material objects in these arrays, so every renderer
        // using them takes the player's colour.
        foreach (var material in materialColorPlayer1)
        {
            material.color = ColorUtility.TryParseHtmlString(colorPlayer1, out var color) ? color : material.color;
        }
        foreach (var material in materialColorPlayer2)
        {
            material.color = ColorUtility.TryParseHtmlString(colorPlayer2, out var color) ? color : material.color;
        }

        foreach (var image in imagePlayer1)
        {
            image.color = ColorUtility.TryParseHtmlString(colorPlayer1, out var color) ? color : image.color;
        }
        foreach (var image in imagePlayer2)
        {
            image.color = ColorUtility.TryParseHtmlString(colorPlayer2, out var color) ? color : image.color;
        }
    }

    /// <summary>
    /// Flips the texture vertically: each pixel in row y moves to row height - y - 1, so with
    /// height 4, row 0 goes to row 3 and row 3 to row 0. Apply uploads the written pixels, and the
    /// new texture uses the constructor's defaults.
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
    /// ContextMenu lets this run from the component's inspector menu. It reloads the decks and logs
    /// every profile field, card key and equipped item without changing the scene.
    /// </summary>
    [ContextMenu("Debug Player Decks")]
    public void DebugPlayerDecks()
    {
        PlayerDecks decks = DeckSaveLoadManager.LoadDecks();

        Debug.Log("Player 1 Name: " + decks.player1Name);
        Debug.Log("Player 2 Name: " + decks.player2Name);
        Debug.Log("Player 1 Rank: " + decks.player1Rank);
        Debug.Log("Player 2 Rank: " + decks.player2Rank);
        Debug.Log("Player 1 Primary Color: " + decks.player1PrimaryColor);
        Debug.Log("Player 2 Primary Color: " + decks.player2PrimaryColor);
        Debug.Log("Player 1 Secondary Color: " + decks.player1SecondaryColor);
        Debug.Log("Player 2 Secondary Color: " + decks.player2SecondaryColor);
        Debug.Log("Player 1 Color: " + decks.player1Color);
        Debug.Log("Player 2 Color: " + decks.player2Color);
        Debug.Log("Player 2 Is AI: " + decks.player2IsAI);

        Debug.Log("Player 1 Card Keys: ");
        foreach (var cardKey in decks.player1CardKeys)
        {
            Debug.Log(cardKey);
        }

        Debug.Log("Player 2 Card Keys: ");
        foreach (var cardKey in decks.player2CardKeys)
        {
            Debug.Log(cardKey);
        }

        Debug.Log("Player 1 Equipped Items: ");
        foreach (var kvp in decks.player1EquippedItems)
        {
            Debug.Log(kvp.Key + ": " + kvp.Value);
        }

        Debug.Log("Player 2 Equipped Items: ");
        foreach (var kvp in decks.player2EquippedItems)
        {
            Debug.Log(kvp.Key + ": " + kvp.Value);
        }
    }
}
