/*
 * Shows or hides each player's equipped item objects in the scene, using saved deck data, when the
 * component starts. Start loads the decks, and the two per-player initializers walk each
 * category-to-item entry: a value of -1 hides every object of that category, while any other value
 * hides the category and then shows the one object found by item ID. Category numbers 2 to 5
 * select the same object groups as item IDs 200–205, 300–309, 400–405 and 500–504. Activating an
 * item in category 2, 3 or 4 also writes a localized bonus message to the game log. Player 1 and
 * player 2 go through mirrored methods that differ in which fields they touch and in the order of
 * player names in the messages.
 */
using System.Collections.Generic;
using Lean.Localization;
using UnityEngine;

public class ItemsManager : MonoBehaviour
{
    /// <summary>
    /// Objects for item IDs 200–205, the group hidden as category 2; the player-2 block below
    /// mirrors every player-1 field one for one.
    /// </summary>
    public GameObject player1TheEarlofSalisbury;
    public GameObject player1AirOntheGString;
    public GameObject player1EineKleineNachtmusik;
    public GameObject player1NocturnoEnMiB2;
    public GameObject player1Gimnopedía1;
    public GameObject player1Mikrokosmos;

    /// <summary>
    /// Objects for item IDs 300–309, hidden together as category 3.
    /// </summary>
    public GameObject player1LutePrefab;
    public GameObject player1ViolinPrefab;
    public GameObject player1ViolaPrefab;
    public GameObject player1PiccoloPrefab;
    public GameObject player1FlutePrefab;
    public GameObject player1ClarinetPrefab;
    public GameObject player1TrumpetPrefab;
    public GameObject player1HornPrefab;
    public GameObject player1GlockenspielPrefab;
    public GameObject player1TrianglePrefab;

    /// <summary>
    /// Objects for item IDs 400–405, hidden together as category 4; activating one of them logs the
    /// single-player bonus message.
    /// </summary>
    public GameObject player1MotetPrefab;
    public GameObject player1FuguePrefab;
    public GameObject player1SonataPrefab;
    public GameObject player1LiedPrefab;
    public GameObject player1BranchPrefab;
    public GameObject player1LeitmotivPrefab;

    /// <summary>
    /// Objects for item IDs 500–504, hidden together as category 5; activating one of them logs no
    /// message.
    /// </summary>
    public GameObject player1BoardRenaissancePrefab;
    public GameObject player1BoardBaroquePrefab;
    public GameObject player1BoardClassicalPrefab;
    public GameObject player1BoardRomanticPrefab;
    public GameObject player1BoardImpresionismPrefab;


    public GameObject player2TheEarlofSalisbury;
    public GameObject player2AirOntheGString;
    public GameObject player2EineKleineNachtmusik;
    public GameObject player2NocturnoEnMiB2;
    public GameObject player2Gimnopedía1;
    public GameObject player2Mikrokosmos;

    public GameObject player2LutePrefab;
    public GameObject player2ViolinPrefab;
    public GameObject player2ViolaPrefab;
    public GameObject player2PiccoloPrefab;
    public GameObject player2FlutePrefab;
    public GameObject player2ClarinetPrefab;
    public GameObject player2TrumpetPrefab;
    public GameObject player2HornPrefab;
    public GameObject player2GlockenspielPrefab;
    public GameObject player2TrianglePrefab;

    public GameObject player2MotetPrefab;
    public GameObject player2FuguePrefab;
    public GameObject player2SonataPrefab;
    public GameObject player2LiedPrefab;
    public GameObject player2BranchPrefab;
    public GameObject player2LeitmotivPrefab;

    public GameObject player2BoardRenaissancePrefab;
    public GameObject player2BoardBaroquePrefab;
    public GameObject player2BoardClassicalPrefab;
    public GameObject player2BoardRomanticPrefab;
    public GameObject player2BoardImpresionismPrefab;

    /// <summary>
    /// Taken from the same GameObject in Start and used only to get the coloured player names for
    /// log messages, so a GameManager must sit on that object before any item in categories 2–4 is
    /// activated.
    /// </summary>
    private GameManager gameManager;
    
    void Start()
    {
        // This must come before the items are initialized, because the activation methods read
        // gameManager while building log messages.
        gameManager = GetComponent<GameManager>();
        // Načítanie balíčkov z DeckSaveLoadManager
        PlayerDecks loadedDecks = DeckSaveLoadManager.LoadDecks();

        // Inicializuj hráčske itemy na základe načítaných dát
        InitializePlayerItems(loadedDecks);
    }

    public void InitializePlayerItems(PlayerDecks playerDecks)
    {
        // If either player's dictionary is missing, neither player is set up, so the scene objects
        // keep whatever active state they already had.
        if (playerDecks == null || playerDecks.player1EquippedItems == null || playerDecks.player2EquippedItems == null)
        {
            return;
        }


        // Inicializácia itemov pre Player1
        InitializePlayer1Items(playerDecks.player1EquippedItems);

        // Inicializácia itemov pre Player2
        InitializePlayer2Items(playerDecks.player2EquippedItems);
    }



    /// <summary>
    /// Applies saved entries in dictionary enumeration order. Each entry is handled on its own, so
    /// a category missing from the dictionary is left untouched rather than hidden.
    /// </summary>
    private void InitializePlayer1Items(Dictionary<string, int> equippedItems)
    {
        // Iterácia cez všetky kategórie pre Player1
        foreach (var kvp in equippedItems)
        {
            // Keys are category numbers stored as strings, for example "3". A key that is not an
            // integer makes int.Parse throw, and any entries after it are not applied.
            int categoryId = int.Parse(kvp.Key);
            int itemID = kvp.Value;
            // -1 marks an empty slot. Other negative values fall through to ActivatePlayer1Item,
            // which returns without hiding anything.
            if (itemID == -1)
            {
                
                // Deaktivuj všetky itemy v tejto kategórii
                DeactivateAllPlayer1ItemsInCategory(categoryId);
            }
            else
            {
                // Aktivuj vybraný item
                ActivatePlayer1Item(categoryId,itemID);
            }
        }
    }

    private void InitializePlayer2Items(Dictionary<string, int> equippedItems)
    {
        // Iterácia cez všetky kategórie pre Player2
        foreach (var kvp in equippedItems)
        {
           
            // Same parsing rule as for player 1: a non-numeric key throws and stops the loop.
            int categoryId = int.Parse(kvp.Key);
            int itemID = kvp.Value;
            if (itemID == -1)
            {
                // Deaktivuj všetky itemy v tejto kategórii
                DeactivateAllPlayer2ItemsInCategory(categoryId);
            }
            else
            {
                // Aktivuj vybraný item
                ActivatePlayer2Item(categoryId,itemID);
            }
        }
    }

    /// <summary>
    /// Logs the bonus message, hides every object in categoryId's group, then shows the object
    /// mapped to itemId. The group that is hidden depends only on categoryId, and the object that
    /// is shown depends only on itemId.
    /// </summary>
    private void ActivatePlayer1Item(int categoryId, int itemId)
    {
        // Returns before logging or hiding, so a negative ID leaves the category's current objects
        // as they were.
        if (categoryId < 0 || itemId < 0)
        {
            return; // Nevalidné ID kategórie alebo itemu, preskoč
        }
        
        // The double format receives four arguments: item name, this player's name, the opponent's
        // name, and the short description. Localization keys are built from the ID, so item 301
        // reads "I_N301" and "I_D301".
        if (categoryId == 2 || categoryId == 3)
        {
            // The description is cut at its first period and a period is put back. For example,
            // "Adds one point. Lasts a turn." becomes "Adds one point.", and a description with no
            // period is used whole with "." appended.
            GameLogger.Instance.Log(string.Format(LeanLocalization.GetTranslationText("BonusInfoDouble"), LeanLocalization.GetTranslationText("I_N" + itemId.ToString()), gameManager.GetColoredPlayerName(1), gameManager.GetColoredPlayerName(2), LeanLocalization.GetTranslationText("I_D" + itemId.ToString()).Split('.')[0] + ".") );
        }

        if (categoryId == 4)
        {
            // Category 4 uses the single format, which receives only this player's name.
            GameLogger.Instance.Log(string.Format(LeanLocalization.GetTranslationText("BonusInfoSingle"), LeanLocalization.GetTranslationText("I_N" + itemId.ToString()), gameManager.GetColoredPlayerName(1), LeanLocalization.GetTranslationText("I_D" + itemId.ToString()).Split('.')[0] + ".") );
        }

        // Hiding the whole group first keeps at most one object of the category visible after this
        // call.
        DeactivateAllPlayer1ItemsInCategory(categoryId);

        // Nájde GameObject podľa itemId a aktivuje ho
        GameObject item = GetPlayer1GameObjectByItemId(itemId);
        if (item != null)
        {
            item.SetActive(true);
        }
        else
        {
            // An item ID outside the table, or one whose field is unassigned, only logs this
            // error; the category stays fully hidden.
            Debug.LogError($"GameObject for itemId {itemId} not found.");
        }
    }

    private void ActivatePlayer2Item(int categoryId, int itemId)
    {
        if (categoryId < 0 || itemId < 0)
        {
            return; // Nevalidné ID kategórie alebo itemu, preskoč
        }
        
        if (categoryId == 2 || categoryId == 3)
        {
            // Mirrors player 1 with the names swapped, so player 2 is named first and player 1 is
            // named as the opponent.
            GameLogger.Instance.Log(string.Format(LeanLocalization.GetTranslationText("BonusInfoDouble"), LeanLocalization.GetTranslationText("I_N" + itemId.ToString()), gameManager.GetColoredPlayerName(2), gameManager.GetColoredPlayerName(1), LeanLocalization.GetTranslationText("I_D" + itemId.ToString()).Split('.')[0] + ".") );
        }

        if (categoryId == 4)
        {
            GameLogger.Instance.Log(string.Format(LeanLocalization.GetTranslationText("BonusInfoSingle"), LeanLocalization.GetTranslationText("I_N" + itemId.ToString()), gameManager.GetColoredPlayerName(2), LeanLocalization.GetTranslationText("I_D" + itemId.ToString()).Split('.')[0] + ".") );
        }


        DeactivateAllPlayer2ItemsInCategory(categoryId);

        // Nájde GameObject podľa itemId a aktivuje ho
        GameObject item = GetPlayer2GameObjectByItemId(itemId);
        // Unlike the player-1 path, an ID that is unknown or unassigned is skipped with no error
        // logged, and the category stays hidden.
        if (item != null)
        {
            item.SetActive(true);
        }
    }

  /// <summary>
  /// Builds a fresh lookup table on every call, so changes to the fields take effect on the next
  /// lookup. The hundreds digit of each ID matches the category number whose group contains that
  /// object.
  /// </summary>
  private GameObject GetPlayer1GameObjectByItemId(int itemId)
    {
        var itemDictionary = new Dictionary<int, GameObject>
        {
            // Prevencia im
            { 200, player1TheEarlofSalisbury },   // player1TheEarlofSalisburyId            
            { 201, player1AirOntheGString },      // player1AirOntheGStringId
            { 202, player1EineKleineNachtmusik }, // player1EineKleineNachtmusikId
            { 203, player1NocturnoEnMiB2 },       // player1NocturnoEnMiB2Id
            { 204, player1Gimnopedía1 },          // player1Gimnopedia1Id
            { 205, player1Mikrokosmos },          // player1MikrokosmosId

            // Devotion
            { 300, player1LutePrefab },           // player1LuteId
            { 301, player1ViolinPrefab },         // player1ViolinId
            { 302, player1ViolaPrefab },          // player1ViolaId
            { 303, player1PiccoloPrefab },        // player1PiccoloId
            { 304, player1FlutePrefab },          // player1FluteId
            { 305, player1ClarinetPrefab },       // player1ClarinetId
            { 306, player1TrumpetPrefab },        // player1TrumpetId
            { 307, player1HornPrefab },           // player1HornId
            { 308, player1GlockenspielPrefab },   // player1GlockenspielId
            { 309, player1TrianglePrefab },       // player1TriangleId

            // Tempo
            { 400, player1MotetPrefab },          // player1MotetId
            { 401, player1FuguePrefab },          // player1FugueId            
            { 402, player1SonataPrefab },         // player1SonataId
            { 403, player1LiedPrefab },         // player1LiedId
            { 404, player1BranchPrefab },         // player1BranchId
            { 405, player1LeitmotivPrefab },       //player1LeitmotivId
 
             // Boards
            { 500, player1BoardRenaissancePrefab },       
            { 501, player1BoardBaroquePrefab },       
            { 502, player1BoardClassicalPrefab },       
            { 503, player1BoardRomanticPrefab },       
            { 504, player1BoardImpresionismPrefab },   
        };


        // Returns null for an ID that is not in the table. It also returns null when the key
        // exists but the matching field was never assigned, and the caller's null check treats
        // both cases the same way.
        return itemDictionary.ContainsKey(itemId) ? itemDictionary[itemId] : null;
    }


    /// <summary>
    /// Same ID layout as the player-1 table, so a saved item ID means the same item for either
    /// player.
    /// </summary>
    private GameObject GetPlayer2GameObjectByItemId(int itemId)
    {
        var itemDictionary = new Dictionary<int, GameObject>
        {
            // Prevencia im
            { 200, player2TheEarlofSalisbury },   // player2TheEarlofSalisburyId            
            { 201, player2AirOntheGString },      // player2AirOntheGStringId
            { 202, player2EineKleineNachtmusik }, // player2EineKleineNachtmusikId
            { 203, player2NocturnoEnMiB2 },       // player2NocturnoEnMiB2Id
            { 204, player2Gimnopedía1 },          // player2Gimnopedia1Id
            { 205, player2Mikrokosmos },          // player2MikrokosmosId

            // Devotion
            { 300, player2LutePrefab },           // player2LuteId
            { 301, player2ViolinPrefab },         // player2ViolinId
            { 302, player2ViolaPrefab },          // player2ViolaId
            { 303, player2PiccoloPrefab },        // player2PiccoloId
            { 304, player2FlutePrefab },          // player2FluteId
            { 305, player2ClarinetPrefab },       // player2ClarinetId
            { 306, player2TrumpetPrefab },        // player2TrumpetId
            { 307, player2HornPrefab },           // player2HornId
            { 308, player2GlockenspielPrefab },   // player2GlockenspielId
            { 309, player2TrianglePrefab },       // player2TriangleId

            // Tempo
            { 400, player2MotetPrefab },          // player2MotetId
            { 401, player2FuguePrefab },          // player2FugueId            
            { 402, player2SonataPrefab },         // player2SonataId
            { 403, player2LiedPrefab },         // player2LiedId
            { 404, player2BranchPrefab },         // player2BranchId
            { 405, player2LeitmotivPrefab },       //player2LeitmotivId
 
             // Boards
            { 500, player2BoardRenaissancePrefab },       
            { 501, player2BoardBaroquePrefab },       
            { 502, player2BoardClassicalPrefab },       
            { 503, player2BoardRomanticPrefab },       
            { 504, player2BoardImpresionismPrefab },   
        };

        // Unknown IDs give null, which the player-2 caller ignores.
        return itemDictionary.ContainsKey(itemId) ? itemDictionary[itemId] : null;
    }

    /// <summary>
    /// Each case lists the same objects as one hundred-range of the lookup table. Category 2 hides
    /// IDs 200–205, category 3 hides 300–309, category 4 hides 400–405 and category 5 hides
    /// 500–504.
    /// </summary>
    private void DeactivateAllPlayer1ItemsInCategory(int categoryId)
    {
        switch (categoryId)
        {
            case 2: // Careful
                DeactivateGameObjects(new GameObject[]
                {
                    player1TheEarlofSalisbury,
                    player1AirOntheGString,
                    player1EineKleineNachtmusik,
                    player1NocturnoEnMiB2,
                    player1Gimnopedía1,
                    player1Mikrokosmos
                });
                break;
            case 3: // Devotion
                DeactivateGameObjects(new GameObject[]
                {
                    player1LutePrefab,
                    player1ViolinPrefab,
                    player1ViolaPrefab,
                    player1PiccoloPrefab,
                    player1FlutePrefab,
                    player1ClarinetPrefab,
                    player1TrumpetPrefab,
                    player1HornPrefab,
                    player1GlockenspielPrefab,
                    player1TrianglePrefab
                });
                break;
            case 4: // Tempo
                DeactivateGameObjects(new GameObject[]
                {
                    player1MotetPrefab,
                    player1FuguePrefab,
                    player1SonataPrefab,
                    player1LiedPrefab,
                    player1BranchPrefab,
                    player1LeitmotivPrefab
                });
                break;
            case 5: // Boards
                DeactivateGameObjects(new GameObject[]
                {
                    player1BoardRenaissancePrefab,
                    player1BoardBaroquePrefab,
                    player1BoardClassicalPrefab,
                    player1BoardRomanticPrefab,
                    player1BoardImpresionismPrefab
                });
                break;
            // Category numbers other than 2–5 hide nothing. ActivatePlayer1Item still goes on to
            // show the item, so a category such as 1 only shows its object without clearing any
            // others.
            default:
                break;
        }
    }

    /// <summary>
    /// Player-2 counterpart with the same category-to-group mapping; changes to a group have to be
    /// made in both switches and in both lookup tables.
    /// </summary>
    private void DeactivateAllPlayer2ItemsInCategory(int categoryId)
    {
        switch (categoryId)
        {
            case 2: // Careful
                DeactivateGameObjects(new GameObject[]
                {
                    player2TheEarlofSalisbury,
                    player2AirOntheGString,
                    player2EineKleineNachtmusik,
                    player2NocturnoEnMiB2,
                    player2Gimnopedía1,
                    player2Mikrokosmos
                });
                break;
            case 3: // Devotion
                DeactivateGameObjects(new GameObject[]
                {
                    player2LutePrefab,
                    player2ViolinPrefab,
                    player2ViolaPrefab,
                    player2PiccoloPrefab,
                    player2FlutePrefab,
                    player2ClarinetPrefab,
                    player2TrumpetPrefab,
                    player2HornPrefab,
                    player2GlockenspielPrefab,
                    player2TrianglePrefab
                });
                break;
            case 4: // Tempo
                DeactivateGameObjects(new GameObject[]
                {
                    player2MotetPrefab,
                    player2FuguePrefab,
                    player2SonataPrefab,
                    player2LiedPrefab,
                    player2BranchPrefab,
                    player2LeitmotivPrefab
                });
                break;
            case 5: // Boards
                DeactivateGameObjects(new GameObject[]
                {
                    player2BoardRenaissancePrefab,
                    player2BoardBaroquePrefab,
                    player2BoardClassicalPrefab,
                    player2BoardRomanticPrefab,
                    player2BoardImpresionismPrefab
                });
                break;
            // Unlisted categories are ignored here as well.
            default:
                break;
        }
    }

    /// <summary>
    /// Unassigned fields are skipped, so a group with empty slots in the inspector still hides its
    /// remaining objects.
    /// </summary>
    private void DeactivateGameObjects(GameObject[] gameObjects)
    {
        foreach (var gameObject in gameObjects)
        {
            if (gameObject != null)
            {
                gameObject.SetActive(false);
            }
        }
    }
}
