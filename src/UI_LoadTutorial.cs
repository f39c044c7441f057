using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Mirror;
using Steamworks;
using Random = UnityEngine.Random;
using System.Linq;


/// <summary>
/// Builds a tutorial match against a computer opponent: checks the saved deck against owned cards,
/// fills the player2 slots with a fixed deck, name, avatar and colours, saves the result and loads
/// scene 3.
/// </summary>
public class UI_LoadTutorial : MonoBehaviour
{
    public PlayerDecks playerDecks; // Variable que se transmitirá a la escena del juego
    PlayerStats playerStats;
    private List<string> names;
    private List<byte[]> avatars; // Almacena los avatares ya en formato JPG.
    public CardDictionary cardDictionary;
    public bool isSceneLoading = false;
    /// <summary>
    /// Each entry maps a card key to its copy count; this single deck adds up to 40 cards
    /// (4+3+3+2+4+2+2+2+2+3+2+4+2+2+3).
    /// </summary>
    public List<Dictionary<string, int>> aiDecks = new List<Dictionary<string, int>>
    {
        // Agrupa
        new Dictionary<string, int>
    {
        { "102", 4 }, { "108", 3 }, { "109", 3 }, { "116", 2 }, { "118", 4 }, 
        { "119", 2 }, { "120", 2 }, { "121", 2 }, { "128", 2 }, { "131", 3 }, 
        { "146", 2 }, { "608", 4 }, { "609", 2 }, { "607", 2 }, { "604", 3 }
    }
  
    
    };
    /// <summary>
    /// Every category starts with -1, which has no rank entry and falls to the default case of
    /// CheckItemRequirements, so it is never picked.
    /// </summary>
    private Dictionary<string, int[]> itemCategories = new Dictionary<string, int[]>
    {
        { "2", new int[] { -1, 200, 201, 202, 203, 204, 205 } },
        { "3", new int[] { -1, 300, 301, 302, 303, 304, 305, 306, 307, 308, 309 } },
        { "4", new int[] { -1, 400, 401, 402, 403, 404, 405 } },
        { "5", new int[] { -1, 500, 501, 502, 503, 504 } }
    };
    private Dictionary<int, int> colorRankRequirements = new Dictionary<int, int>
    {
        { 0, 0 }
    };
    private Dictionary<int, string> availableColors = new Dictionary<int, string>
    {
        { 0, "#BABABA" }
    };

    /// <summary>
    /// Stops with a log and without saving if decks are missing, fewer than 40 cards are listed, or
    /// any card is used more often than the player owns it.
    /// </summary>
    public void StartTutorial()
    {
        // Load the player's decks
        playerDecks = DeckSaveLoadManager.LoadDecks();
        playerStats = StatsSaveLoadManager.LoadStats();

        // Check if the player has a valid 40-card deck
        if (playerDecks == null || playerDecks.player1CardKeys == null)
        {
            Debug.LogError("Error L_MM_03: No se pudo cargar los mazos de los jugadores.");
            return; // Exit if there's no data
        }

        // Only a lower bound is checked here, so decks above 40 cards pass.
        if (playerDecks.player1CardKeys.Count < 40)
        {
            Debug.LogWarning("Error L_MM_04: El mazo del jugador no tiene suficientes cartas.");
            return; // Exit if the deck is incomplete
        }

        // Verificar si el mazo tiene más copias de una carta de las que el jugador tiene
        var decksCount = new Dictionary<string, int>();

        foreach (var cardKey in playerDecks.player1CardKeys)
        {
            // Contar cuántas veces aparece cada carta en el mazo
            if (decksCount.ContainsKey(cardKey))
            {
                decksCount[cardKey]++;
            }
            else
            {
                decksCount[cardKey] = 1;
            }

            // Comprobar si el jugador tiene suficientes copias de la carta
            if (!playerStats.playerCards.ContainsKey(cardKey) || playerStats.playerCards[cardKey] < decksCount[cardKey])
            {
                Debug.LogError($"Error L_MM_10: El mazo contiene más copias de la carta '{cardKey}' de las que el jugador ha adquirido.");
                return; // Si el mazo tiene más copias de una carta de las que el jugador tiene, salir
            }
        }



        
        // Update player decks info
        playerDecks.player2IsAI = true;
        playerDecks.tutorial = true;
        playerDecks.friendVsFriend = false;
        AssignAIDeckAndStats();
        // The decks are saved before the scene loads, so the flags and AI data written above must
        // be set by this point.
        DeckSaveLoadManager.SaveDecks(playerDecks);

        // Change state
        StartCoroutine(CheckMatchMakingStatus());
    }


    private IEnumerator CheckMatchMakingStatus()
    {
        // The fixed two second wait runs before the audio stop and the scene load.
        yield return new WaitForSeconds(2f);

        Debug.LogWarning("✅ Neither NetworkServer nor NetworkClient are active. Running in offline mode.");

        // Stop any previously active bus event
        FMODUnity.RuntimeManager.GetBus("bus:/").stopAllEvents(FMOD.Studio.STOP_MODE.ALLOWFADEOUT);

        Debug.LogWarning("✅ Matchmaking is ready! Loading scene 3.");
        yield return LoadSceneAsync(3);

    }

    /// <summary>
    /// isSceneLoading stays true from the load request until Unity reports the scene as done.
    /// </summary>
    IEnumerator LoadSceneAsync(int sceneIndex)
    {
        isSceneLoading = true;

        AsyncOperation asyncOperation = SceneManager.LoadSceneAsync(sceneIndex);
        while (!asyncOperation.isDone)
        {
            yield return null;
        }

        isSceneLoading = false;
    }

    void AssignAIDeckAndStats()
    {
        // Obtiene un mazo aleatorio de la IA y sus estadísticas
        List<string> aiDeck = GetAiDeck();
        // The deck is chosen first because the equipped items depend on which cards it holds.
        L_AiNamesAvatar.AIStats aiStats = GetRandomAIStats(aiDeck);

        // Crear un PlayerDecks de la IA y asignar sus valores
        PlayerDecks ai = new PlayerDecks
        {
            player1CardKeys = aiDeck,
            player1Name = aiStats.Name,
            player1Avatar = aiStats.Avatar,
            player1Rank = aiStats.Rank,
            player1EquippedItems = aiStats.EquippedItems,
            player1PrimaryColor = aiStats.PrimaryColor,
            player1SecondaryColor = aiStats.SecondaryColor
        };
        // Llamar a la función unificada para asignar los datos del jugador
        AssignPlayerDataInternal(ai, playerStats);

        Debug.Log($"AI Rank: {aiStats.Rank}");
    }

    /// <summary>
    /// deck1 fills the player2 slots and deck2 (the saved stats) fills player1; the deck of player1
    /// is left as loaded.
    /// </summary>
    void AssignPlayerDataInternal(PlayerDecks deck1, PlayerStats deck2)
    {
        // Asigna los datos al segundo jugador (invertido respecto a player1)
        playerDecks.player2CardKeys = deck1.player1CardKeys;
        playerDecks.player2Name = deck1.player1Name;
        playerDecks.player2Avatar = deck1.player1Avatar;
        playerDecks.player2Rank = deck1.player1Rank;
        playerDecks.player2EquippedItems = deck1.player1EquippedItems;
        playerDecks.player2PrimaryColor = deck1.player1PrimaryColor;
        playerDecks.player2SecondaryColor = deck1.player1SecondaryColor;

        // Asigna los datos al primer jugador
        playerDecks.player1Name = deck2.playerName;
        playerDecks.player1Avatar = deck2.playerAvatar;
        playerDecks.player1EquippedItems = deck2.equippedItems;
        playerDecks.player1Rank = deck2.rank;
        playerDecks.player1PrimaryColor = deck2.primaryColor;
        playerDecks.player1SecondaryColor = deck2.secondaryColor;

        // Verifica y asigna colores para evitar colisiones
        AssignPlayerColors();

    }
    /// <summary>
    /// With equal primaries, one side is moved to its secondary colour at random; otherwise both
    /// keep their primaries.
    /// </summary>
    void AssignPlayerColors()
    {
        if (playerDecks.player1PrimaryColor == playerDecks.player2PrimaryColor)
        {
            if (Random.value > 0.5f) // 50% probabilidad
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


    public List<string> GetAiDeck()
    {
        // Load the player's stats to determine which deck to give the IA
        PlayerStats stats = StatsSaveLoadManager.LoadStats();

        // Determine which deck to send based on the next index
        int selectedDeckIndex = stats.GetNextAIDeck(aiDecks.Count);

        // Convert the Dictionary deck to a List<string>
        List<string> aiDeckList = new List<string>();
        // Expands counts into repeated keys, so { "102", 4 } adds "102" four times.
        foreach (var kvp in aiDecks[selectedDeckIndex])
        {
            // Add the card Key as many times as the quantity specified
            for (int i = 0; i < kvp.Value; i++)
            {
                aiDeckList.Add(kvp.Key);
            }
        }

        return aiDeckList;
    }

    public L_AiNamesAvatar.AIStats GetRandomAIStats(List<string> aiDeck)
    {
        // Initialize AIStats struct
        L_AiNamesAvatar.AIStats aiStats = new L_AiNamesAvatar.AIStats();

        // Load the appropriate list of names
        names = GetNames();

        // Load all the avatars
        avatars = LoadAvatars();

        // Load current AI stats
        PlayerStats stats = StatsSaveLoadManager.LoadStats();

        // Get the next AI name based on the tutorial's value
        string name = stats.GetNextAIName(names);

        // Update the AI Avatar and get the next AI Avatar based on the tutorial's value
        byte[] avatar = stats.GetNextAIAvatar(avatars);



        aiStats.Name = name;
        aiStats.Avatar = LoadRandomAvatar();
        // At rank 0 every item ID in the rank table is out of reach (765 and up), so the AI gets
        // no equipped items.
        aiStats.Rank = 0; // All decks are ranked 0 from the beginning
        aiStats.EquippedItems = GenerateRandomEquippedItems(aiStats.Rank, aiDeck);
        aiStats.PrimaryColor = GetColor();
        aiStats.SecondaryColor = GetColor();

        return aiStats;


    }
    /// <summary>
    /// Picks at most one item for each category from those the rank and deck allow; a category with
    /// no valid item is left out of the result.
    /// </summary>
    private Dictionary<string, int> GenerateRandomEquippedItems(int aiRank, List<string> aiDeckList)
    {
        // Convertir el mazo de la IA en un diccionario con cantidad de cada carta
        Dictionary<string, int> aiDeckDict = new Dictionary<string, int>();
        // Folds the card list back into counts so the requirement checks can add up copies.
        foreach (string cardKey in aiDeckList)
        {
            if (aiDeckDict.ContainsKey(cardKey))
                aiDeckDict[cardKey]++;
            else
                aiDeckDict[cardKey] = 1;
        }

        // Diccionario final de items equipados
        Dictionary<string, int> equippedItems = new Dictionary<string, int>();

        // Seleccionar un item por categoría
        foreach (var category in itemCategories)
        {
            string categoryName = category.Key;
            int[] items = category.Value;
            List<int> validItems = new List<int>();

            foreach (int item in items)
            {
                // Verificar si el rango de la IA es suficiente y si cumple con el requisito de cartas
                if (GetRequiredRankForItem(item) <= aiRank &&
                    CheckItemRequirements(item, aiDeckDict))
                {
                    validItems.Add(item);
                }
            }

            // Si hay items válidos, elegir uno al azar
            if (validItems.Count > 0)
            {
                // Random.Range with int bounds leaves out the maximum, so any index of validItems
                // can come up.
                int randomItem = validItems[Random.Range(0, validItems.Count)];
                equippedItems[categoryName] = randomItem;
            }
        }

        return equippedItems;
    }


    /// <summary>
    /// Any ID missing from the table returns int.MaxValue, so -1 and unknown IDs never meet a rank
    /// check.
    /// </summary>
    private int GetRequiredRankForItem(int itemId)
    {
        // Diccionario con los rangos requeridos para los items válidos del mazo de la IA.
        // Items con rango 0 no se incluyen aquí.
        var itemRankMapping = new Dictionary<int, int>
    {
        // Artworks
        {200, 1069},
        {201, 1069},
        {202, 1069},
        {203, 1069},
        {204, 1069},
        {205, 1069},

        // Avatars
        {300, 765},
        {301, 765},
        {302, 765},
        {303, 765},
        {304, 765},
        {305, 765},
        {306, 765},
        {307, 765},
        {308, 765},
        {309, 765},

        // Frames
        {400, 985},
        {401, 985},
        {402, 985},
        {403, 985},
        {404, 985},
        {405, 985},

        // Card Backs
        {500, 1170},
        {501, 1170},
        {502, 1170},
        {503, 1170},
        {504, 1170}
    };

        return itemRankMapping.ContainsKey(itemId) ? itemRankMapping[itemId] : int.MaxValue;
    }



    /// <summary>
    /// Type, subtype and period values are compared as stored in the Card data; the result is an AI
    /// deck copy count across matching keys.
    /// </summary>
    private bool CheckItemRequirements(int itemId, Dictionary<string, int> aiDeck)
    {
        switch (itemId)
        {
            // Artworks requerirían al menos 2 cartas del tipo correspondiente y del mismo periodo
            case 200: // Spell Artwork
                return CountCardsOfTypeAndPeriod(aiDeck, 1, 0) >= 2;
            case 201: // Medieval Artwork
                return CountCardsOfTypeAndPeriod(aiDeck, 1, 1) >= 2;
            case 202: // Renaissance Artwork
                return CountCardsOfTypeAndPeriod(aiDeck, 1, 2) >= 2;
            case 203: // Modern Artwork
                return CountCardsOfTypeAndPeriod(aiDeck, 1, 3) >= 2;
            case 204: // Contemporary Artwork
                return CountCardsOfTypeAndPeriod(aiDeck, 1, 4) >= 2;
            case 205: // Futuristic Artwork
                return CountCardsOfTypeAndPeriod(aiDeck, 1, 5) >= 2;

            // Avatars requerirían al menos 5 cartas del subtipo correspondiente
            case 300: // Renegade Avatar
                return CountCardsOfTypeAndPeriod(aiDeck, 2, 0) >= 5;
            case 301: // Activist Avatar
                return CountCardsOfSubType(aiDeck, 3) >= 5;
            case 302: // Medieval Avatar
                return CountCardsOfTypeAndPeriod(aiDeck, 2, 1) >= 5;
            case 303: // Monarchist Avatar
                return CountCardsOfTypeAndPeriod(aiDeck, 2, 4) >= 5;
            case 304: // Politician Avatar
                return CountCardsOfSubType(aiDeck, 4) >= 5;
            case 305: // Renaissance Avatar
                return CountCardsOfTypeAndPeriod(aiDeck, 2, 2) >= 5;
            case 306: // Spy Avatar
                return CountCardsOfSubType(aiDeck, 5) >= 5;
            case 307: // Modern Avatar
                return CountCardsOfTypeAndPeriod(aiDeck, 2, 3) >= 5;
            case 308: // Independent Avatar
                return CountCardsOfTypeAndPeriod(aiDeck, 2, 4) >= 5;
            case 309: // Futuristic Avatar
                return CountCardsOfTypeAndPeriod(aiDeck, 2, 5) >= 5;

            // Frames requerirían al menos 2 cartas del tipo correspondiente y del mismo periodo
            case 400: // Spell Frame
                return CountCardsOfTypeAndPeriod(aiDeck, 1, 0) >= 2;
            case 401: // Medieval Frame
                return CountCardsOfTypeAndPeriod(aiDeck, 1, 1) >= 2;
            case 402: // Renaissance Frame
                return CountCardsOfTypeAndPeriod(aiDeck, 1, 2) >= 2;
            case 403: // Modern Frame
                return CountCardsOfTypeAndPeriod(aiDeck, 1, 3) >= 2;
            case 404: // Contemporary Frame
                return CountCardsOfTypeAndPeriod(aiDeck, 1, 4) >= 2;
            case 405: // Futuristic Frame
                return CountCardsOfTypeAndPeriod(aiDeck, 1, 5) >= 2;

            // Card Backs requerirían al menos 20 cartas de su periodo
            case 500: // Spell Card Back
                return CountCardsOfPeriod(aiDeck, 0) >= 20;
            case 501: // Medieval Card Back
                return CountCardsOfPeriod(aiDeck, 1) >= 20;
            case 502: // Renaissance Card Back
                return CountCardsOfPeriod(aiDeck, 2) >= 20;
            case 503: // Modern Card Back
                return CountCardsOfPeriod(aiDeck, 3) >= 20;
            case 504: // Contemporary Card Back
                return CountCardsOfPeriod(aiDeck, 4) >= 20;
            case 505: // Futuristic Card Back
                return CountCardsOfPeriod(aiDeck, 5) >= 20;

            default:
                return false; // Desconocido o sin requisitos
        }
    }


    // Cuenta las cartas de un tipo específico y periodo
    private int CountCardsOfTypeAndPeriod(Dictionary<string, int> aiDeck, int type, int period)
    {
        int count = 0;
        // Keys missing from cardDictionary add nothing to the count.
        foreach (var cardKey in aiDeck.Keys)
        {
            // Obtener la carta desde el CardDictionary
            Card card = cardDictionary.GetCardByNameKey(cardKey);
            if (card != null && card.cardTypeN == type && card.cardPeriodN == period)
            {
                count += aiDeck[cardKey]; // Sumar la cantidad de copias de la carta
            }
        }
        return count;
    }

    // Cuenta las cartas de un subtipo específico
    private int CountCardsOfSubType(Dictionary<string, int> aiDeck, int subType)
    {
        int count = 0;
        foreach (var cardKey in aiDeck.Keys)
        {
            // Obtener la carta desde el CardDictionary
            Card card = cardDictionary.GetCardByNameKey(cardKey);
            if (card != null && card.cardSubtypeN == subType)
            {
                count += aiDeck[cardKey]; // Sumar la cantidad de copias de la carta
            }
        }
        return count;
    }

    // Cuenta las cartas de un periodo específico
    private int CountCardsOfPeriod(Dictionary<string, int> aiDeck, int period)
    {
        int count = 0;
        foreach (var cardKey in aiDeck.Keys)
        {
            // Obtener la carta desde el CardDictionary
            Card card = cardDictionary.GetCardByNameKey(cardKey);
            if (card != null && card.cardPeriodN == period)
            {
                count += aiDeck[cardKey]; // Sumar la cantidad de copias de la carta
            }
        }
        return count;
    }






    // Colors
    string GetColor()
    {
        // Create a list to store the colors for easy retrieval
        List<string> colorList = new List<string>();

        foreach (var color in availableColors)
        {
            colorList.Add(color.Value);
        }

        return colorList[0];
    }


    // Names
    List<string> GetNames()
    {
        List<string> names = new List<string>();

        names.Add("Maestro");


        return names;
    }
    




    // Load the avatars

    byte[] LoadRandomAvatar()
    {
        Texture2D[] avatars = Resources.LoadAll<Texture2D>("AiAvatarTutorial");

        if (avatars.Length == 0)
        {
            Debug.LogError("No avatars found in Resources/AiAvatarTutorial.");
            return null;
        }

        // Choose a random avatar
        Texture2D selectedAvatar = avatars[Random.Range(0, avatars.Length)];

        // Flip the texture (vertical)
        Texture2D flippedTexture = FlipTexture(selectedAvatar);

        // EncodeToJPG needs readable texture data; FlipTexture returns a new CPU-side texture, so
        // the asset's own import settings are not relied on here.
        return flippedTexture.EncodeToJPG();
    }

    // Helper method to flip a texture
    private Texture2D FlipTexture(Texture2D original)
    {
        // Each y is written to height - y - 1: on a 4-pixel-tall image, row 0 goes to row 3 and
        // row 3 to row 0.
        Texture2D flipped = new Texture2D(original.width, original.height);

        for (int x = 0; x < original.width; x++)
        {
            for (int y = 0; y < original.height; y++)
            {
                flipped.SetPixel(x, original.height - y - 1, original.GetPixel(x, y)); // Invert vertical
            }
        }

        // SetPixel changes only the CPU copy; Apply uploads it before the texture is encoded.
        flipped.Apply(); // Update texture data
        return flipped;
    }

    /// <summary>
    /// Flips and encodes every tutorial avatar, which costs a full pixel pass per texture.
    /// </summary>
    private List<byte[]> LoadAvatars()
    {
        List<byte[]> avatarBytesList = new();

        // Load all textures from Resources/AiAvatarTutorial
        Texture2D[] avatars = Resources.LoadAll<Texture2D>("AiAvatarTutorial");


        foreach (Texture2D avatar in avatars)
        {
            // Flip the texture
            Texture2D flippedTexture = FlipTexture(avatar);

            // Convert the texture to JPG format and add to the list
            byte[] avatarBytes = flippedTexture.EncodeToJPG();
            avatarBytesList.Add(avatarBytes);
        }

        return avatarBytesList; // Return the list of avatars
    }
}
