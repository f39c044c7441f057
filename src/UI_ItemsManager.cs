using UnityEngine;
using TMPro;
using Lean.Localization;
using System.Collections.Generic;

/// <summary>
/// Manages the UI for items, including descriptions and dropdowns for equipping items.
/// Handles activating, deactivating, and initializing equipped items based on the player's stats.
/// </summary>
public class UI_ItemsManager : MonoBehaviour
{
    // Dropdown components for different item categories
    public TMP_Dropdown itemSheetMusic;
    public TMP_Dropdown itemInstrument;
    public TMP_Dropdown itemBaton;
    public TMP_Dropdown itemBoard;

    // GameObjects representing different items
    public GameObject theEarlofSalisbury;
    public GameObject airOntheGString;
    public GameObject eineKleineNachtmusik;
    public GameObject nocturnoEnMiB2;
    public GameObject gimnopedía1;
    public GameObject mikrokosmos;
    public GameObject lutePrefab;
    public GameObject violinPrefab;
    public GameObject violaPrefab;
    public GameObject piccoloPrefab;
    public GameObject flutePrefab;
    public GameObject clarinetPrefab;
    public GameObject trumpetPrefab;
    public GameObject hornPrefab;
    public GameObject glockenspielPrefab;
    public GameObject trianglePrefab;
    public GameObject motetPrefab;
    public GameObject fuguePrefab;
    public GameObject sonataPrefab;
    public GameObject liedPrefab;
    public GameObject branchPrefab;
    public GameObject leitmotivPrefab;
    public GameObject boardRenaissancePrefab;
    public GameObject boardBaroquePrefab;
    public GameObject boardClassicalPrefab;
    public GameObject boardRomanticPrefab;
    public GameObject boardImpresionismPrefab;
    public UI_StoreManager storeManager;

    public TextMeshProUGUI itemsEffects;

    private Dictionary<GameObject, string> itemDescriptions;

    void Start()
    {
        // The setup waits 0.42 s so that other components have set up before this one reads them.
        // The four steps then run back to back in the same frame, so no hover can reach
        // ShowItemDescription before itemDescriptions exists.
        StartCoroutine(Initialization(0.42f));
    }

    /// <summary>
    /// Initializes the item manager with a delay to ensure all components are set up.
    /// </summary>
    IEnumerator<WaitForSeconds> Initialization(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        AssignHoverHandlers();
        InitializeItemDescriptions();
        InitializeDropdowns();
        InitializeEquippedItems();
    }

    /// <summary>
    /// Initializes the descriptions for each item using localized strings.
    /// </summary>
    void InitializeItemDescriptions()
    {
        // Each description keeps only its first sentence, with the period put back. For example,
        // "Adds tempo. Lasts 3 turns." becomes "Adds tempo.". Text with no period is kept whole
        // and gets a "." added. Every item field must be assigned and distinct, because a
        // Dictionary initializer throws on a null or duplicate key.
        itemDescriptions = new Dictionary<GameObject, string>()
        {
            {theEarlofSalisbury, LeanLocalization.GetTranslationText("I_D200").Split('.')[0]+"."},
            {airOntheGString, LeanLocalization.GetTranslationText("I_D201").Split('.')[0]+"."},
            {eineKleineNachtmusik, LeanLocalization.GetTranslationText("I_D202").Split('.')[0]+"."},
            {nocturnoEnMiB2, LeanLocalization.GetTranslationText("I_D203").Split('.')[0]+"."},
            {gimnopedía1, LeanLocalization.GetTranslationText("I_D204").Split('.')[0]+"."},
            {mikrokosmos, LeanLocalization.GetTranslationText("I_D205").Split('.')[0]+"."},
            {lutePrefab, LeanLocalization.GetTranslationText("I_D300").Split('.')[0]+"."},
            {violinPrefab, LeanLocalization.GetTranslationText("I_D301").Split('.')[0]+"."},
            {violaPrefab, LeanLocalization.GetTranslationText("I_D302").Split('.')[0]+"."},
            {piccoloPrefab, LeanLocalization.GetTranslationText("I_D303").Split('.')[0]+"."},
            {flutePrefab, LeanLocalization.GetTranslationText("I_D304").Split('.')[0]+"."},
            {clarinetPrefab, LeanLocalization.GetTranslationText("I_D305").Split('.')[0]+"."},
            {trumpetPrefab, LeanLocalization.GetTranslationText("I_D306").Split('.')[0]+"."},
            {hornPrefab, LeanLocalization.GetTranslationText("I_D307").Split('.')[0]+"."},
            {glockenspielPrefab, LeanLocalization.GetTranslationText("I_D308").Split('.')[0]+"."},
            {trianglePrefab, LeanLocalization.GetTranslationText("I_D309").Split('.')[0]+"."},
            {motetPrefab, LeanLocalization.GetTranslationText("I_D400").Split('.')[0]+"."},
            {fuguePrefab, LeanLocalization.GetTranslationText("I_D401").Split('.')[0]+"."},
            {sonataPrefab, LeanLocalization.GetTranslationText("I_D402").Split('.')[0]+"."},
            {liedPrefab, LeanLocalization.GetTranslationText("I_D403").Split('.')[0]+"."},
            {branchPrefab, LeanLocalization.GetTranslationText("I_D404").Split('.')[0]+"."},
            {leitmotivPrefab, LeanLocalization.GetTranslationText("I_D405").Split('.')[0]+"."},
            {boardRenaissancePrefab, LeanLocalization.GetTranslationText("I_D500").Split('.')[0]+"."},
            {boardBaroquePrefab, LeanLocalization.GetTranslationText("I_D501").Split('.')[0]+"."},
            {boardClassicalPrefab, LeanLocalization.GetTranslationText("I_D502").Split('.')[0]+"."},
            {boardRomanticPrefab, LeanLocalization.GetTranslationText("I_D503").Split('.')[0]+"."},
            {boardImpresionismPrefab, LeanLocalization.GetTranslationText("I_D504").Split('.')[0]+"."}
        };
    }

    /// <summary>
    /// Assigns hover handlers to all item GameObjects to display descriptions on hover.
    /// </summary>
    void AssignHoverHandlers()
    {
        AssignHoverHandler(theEarlofSalisbury);
        AssignHoverHandler(airOntheGString);
        AssignHoverHandler(eineKleineNachtmusik);
        AssignHoverHandler(nocturnoEnMiB2);
        AssignHoverHandler(gimnopedía1);
        AssignHoverHandler(mikrokosmos);
        AssignHoverHandler(lutePrefab);
        AssignHoverHandler(violinPrefab);
        AssignHoverHandler(violaPrefab);
        AssignHoverHandler(piccoloPrefab);
        AssignHoverHandler(flutePrefab);
        AssignHoverHandler(clarinetPrefab);
        AssignHoverHandler(trumpetPrefab);
        AssignHoverHandler(hornPrefab);
        AssignHoverHandler(glockenspielPrefab);
        AssignHoverHandler(trianglePrefab);
        AssignHoverHandler(motetPrefab);
        AssignHoverHandler(fuguePrefab);
        AssignHoverHandler(sonataPrefab);
        AssignHoverHandler(liedPrefab);
        AssignHoverHandler(branchPrefab);
        AssignHoverHandler(leitmotivPrefab);
        AssignHoverHandler(boardRenaissancePrefab);
        AssignHoverHandler(boardBaroquePrefab);
        AssignHoverHandler(boardClassicalPrefab);
        AssignHoverHandler(boardRomanticPrefab);
        AssignHoverHandler(boardImpresionismPrefab);
    }

    /// <summary>
    /// Assigns a hover handler to a specific item GameObject.
    /// Adds a BoxCollider if it does not already have one attached.
    /// </summary>
    void AssignHoverHandler(GameObject item)
    {
        if (item != null)
        {
            // Ensure the item has a collider
            if (item.GetComponent<BoxCollider>() == null)
            {
                item.AddComponent<BoxCollider>();
            }

            ItemHoverHandler hoverHandler = item.GetComponent<ItemHoverHandler>();
            if (hoverHandler == null)
            {
                hoverHandler = item.AddComponent<ItemHoverHandler>();
            }

            // Initialize runs even when the handler already exists, so it always points at this
            // manager and its own GameObject.
            hoverHandler.Initialize(this, item);
        }
        else
        {
            // A missing item only logs a warning, so the remaining items still get their handlers.
            Debug.LogWarning("Intento de asignar un manejador a un GameObject nulo.");
        }
    }

    /// <summary>
    /// Displays the description for the specified item on hover.
    /// </summary>
    public void ShowItemDescription(GameObject item)
    {
        // Items with no description entry clear the text instead of leaving the previous
        // description shown.
        if (itemDescriptions.TryGetValue(item, out string description))
        {
            itemsEffects.text = description;
        }
        else
        {
            itemsEffects.text = "";
        }
    }

    /// <summary>
    /// Clears the description text.
    /// </summary>
    public void ClearItemDescription()
    {
        itemsEffects.text = "";
    }

    /// <summary>
    /// Initializes the dropdowns for different item categories based on the player's owned items.
    /// </summary>
    public void InitializeDropdowns()
    {
        InitializeDropdown(itemSheetMusic, 2);  // 2 is the category number for Sheet Music
        InitializeDropdown(itemInstrument, 3);  // 3 is the category number for Instruments
        InitializeDropdown(itemBaton, 4);       // 4 is the category number for Batons
        InitializeDropdown(itemBoard, 5);       // 5 is the category number for Boards
    }

    /// <summary>
    /// Initializes a specific dropdown with items from the player's ownership.
    /// </summary>
    void InitializeDropdown(TMP_Dropdown dropdown, int categoryId)
    {
        dropdown.ClearOptions();
        // Index 0 is always the localized "None" entry, so a selectedIndex of 0 means nothing is
        // equipped. Owned items start at index 1.
        List<string> options = new List<string> { LeanLocalization.GetTranslationText("NoneText") };
        int selectedIndex = 0;

        // Verificar si categoryId es válido
        if (categoryId >= 0 && categoryId < storeManager.categories.Count)
        {
            int equippedItemId = -1;
            PlayerStats stats = StatsSaveLoadManager.LoadStats();

            // Check if there's an equipped item for this category
            if (stats.equippedItems.TryGetValue(categoryId.ToString(), out equippedItemId))
            {
                // Add the equipped item to the list and set it as the default option
                foreach (var item in storeManager.categories[categoryId].items)
                {
                    // Only items with a count above zero are listed, in the order of the store
                    // category. An item that is equipped but no longer owned is left out, and the
                    // selection falls back to "None".
                    if (stats.playerItems.ContainsKey(item.itemId) && stats.playerItems[item.itemId] > 0)
                    {
                        options.Add(item.itemName);
                        if (item.itemId == equippedItemId)
                        {
                            // The index counts the "None" entry. If the equipped item is the
                            // second owned item, for example, the index is 2.
                            selectedIndex = options.Count - 1;
                        }
                    }
                }
            }
            else
            {
                // If no item is equipped for this category, just add all owned items
                foreach (var item in storeManager.categories[categoryId].items)
                {
                    if (stats.playerItems.ContainsKey(item.itemId) && stats.playerItems[item.itemId] > 0)
                    {
                        options.Add(item.itemName);
                    }
                }
            }
        }
        else
        {
            Debug.LogError($"CategoryId {categoryId} is out of range.");
        }

        dropdown.AddOptions(options);
        // The value is set before the listener below is added, so choosing the saved item here
        // does not call EquipItem or save the stats again.
        dropdown.value = selectedIndex;
        dropdown.RefreshShownValue();

        dropdown.onValueChanged.AddListener(delegate { EquipItem(dropdown, categoryId); });
    }

    /// <summary>
    /// Equips the selected item from the dropdown and updates the player's stats.
    /// </summary>
    void EquipItem(TMP_Dropdown dropdown, int categoryId)
    {
        // Stats are reloaded on every change, so the save starts from the latest stored state.
        PlayerStats stats = StatsSaveLoadManager.LoadStats();
        if (storeManager == null || stats == null)
        {
            Debug.LogError("StoreManager or PlayerStats is not initialized.");
            return;
        }

        // The choice is matched by its shown text. An item whose name equals the localized "None"
        // text would be handled as unequipping.
        string selectedItemName = dropdown.options[dropdown.value].text;
        if (selectedItemName == LeanLocalization.GetTranslationText("NoneText"))
        {
            // Unequipping saves -1 for the category, which InitializeEquippedItems reads as
            // "deactivate everything".
            stats.EquipItem(categoryId.ToString(), -1);
            StatsSaveLoadManager.SaveStats(stats);

            // Deactivate the currently active item in this category
            DeactivateAllItemsInCategory(categoryId);
            return;
        }

        var category = storeManager.categories[categoryId];
        if (category == null)
        {
            Debug.LogError($"Category not found for categoryId: {categoryId}");
            return;
        }

        // The first item with a matching name is used, so item names must be unique within a
        // category.
        var selectedItem = category.items.Find(item => item.itemName == selectedItemName);
        int itemId = selectedItem?.itemId ?? -1;

        if (itemId == -1)
        {
            Debug.LogError("Item not found in the category.");
            return;
        }

        // This key has the same string form that InitializeDropdown uses to look up the equipped
        // item.
        string equippedItemKey = categoryId.ToString();

        // Set the new equipped item
        stats.EquipItem(equippedItemKey, itemId);
        StatsSaveLoadManager.SaveStats(stats);

        // Activar y desactivar prefabs según el item equipado
        ActivateItem(categoryId, itemId);
    }

    /// <summary>
    /// Activates the item GameObject corresponding to the specified item ID and deactivates all other items in the same category.
    /// </summary>
    void ActivateItem(int categoryId, int itemId)
    {
        if (categoryId < 0 || itemId < 0)
        {
            Debug.LogError("Invalid categoryId or itemId.");
            return;
        }

        // Deactivate all items in the category
        DeactivateAllItemsInCategory(categoryId);

        // Si itemId es -1, no se debe activar ningún item
        if (itemId == -1)
        {
            Debug.Log($"No item to activate for categoryId: {categoryId}");
            return;
        }

        // Get the GameObject corresponding to the item ID
        GameObject itemObject = GetGameObjectByItemId(itemId);
        if (itemObject != null)
        {
            itemObject.SetActive(true); // Activate the new item
        }
        else
        {
            Debug.LogError($"GameObject for itemId {itemId} not found.");
        }
    }

    /// <summary>
    /// Gets the GameObject corresponding to the specified item ID.
    /// </summary>
    GameObject GetGameObjectByItemId(int itemId)
    {
        // Item ids are grouped by hundreds to match their category: 2xx is sheet music (category
        // 2), 3xx instruments, 4xx batons and 5xx boards. This table, the description keys and the
        // lists in DeactivateAllItemsInCategory must stay in step.
        var itemObjectMap = new Dictionary<int, GameObject>
    {
            { 200, theEarlofSalisbury },
            { 201, airOntheGString },
            { 202, eineKleineNachtmusik },
            { 203, nocturnoEnMiB2 },
            { 204, gimnopedía1 },
            { 205, mikrokosmos },
            { 300, lutePrefab },
            { 301, violinPrefab },
            { 302, violaPrefab },
            { 303, piccoloPrefab },
            { 304, flutePrefab },
            { 305, clarinetPrefab },
            { 306, trumpetPrefab },
            { 307, hornPrefab },
            { 308, glockenspielPrefab },
            { 309, trianglePrefab },
            { 400, motetPrefab },
            { 401, fuguePrefab },
            { 402, sonataPrefab },
            { 403, liedPrefab },
            { 404, branchPrefab },
            { 405, leitmotivPrefab },
            { 500, boardRenaissancePrefab },
            { 501, boardBaroquePrefab },
            { 502, boardClassicalPrefab },
            { 503, boardRomanticPrefab },
            { 504, boardImpresionismPrefab }
    };

        // An id not in the table gives null, which the caller reports as an error.
        return itemObjectMap.ContainsKey(itemId) ? itemObjectMap[itemId] : null;
    }

    /// <summary>
    /// Deactivates all items in the specified category.
    /// </summary>
    void DeactivateAllItemsInCategory(int categoryId)
    {
        // Deactivate all items in the specified category
        switch (categoryId)
        {
            // These four lists must match the id ranges in GetGameObjectByItemId, so that
            // activating one item hides the others in its category.
            case 2: // Assuming 2 is the category for Sheet Music
                DeactivateGameObjects(new GameObject[] { theEarlofSalisbury, airOntheGString, eineKleineNachtmusik, nocturnoEnMiB2, gimnopedía1, mikrokosmos });
                break;
            case 3: // Assuming 3 is the category for Instruments
                DeactivateGameObjects(new GameObject[] { lutePrefab, violinPrefab, violaPrefab, piccoloPrefab, flutePrefab, clarinetPrefab, trumpetPrefab, hornPrefab, glockenspielPrefab, trianglePrefab });
                break;
            case 4: // Assuming 4 is the category for Batons
                DeactivateGameObjects(new GameObject[] { motetPrefab, fuguePrefab, sonataPrefab, liedPrefab, branchPrefab, leitmotivPrefab });
                break;
            case 5: // Assuming 5 is the category for Boards
                DeactivateGameObjects(new GameObject[] { boardRenaissancePrefab, boardBaroquePrefab, boardClassicalPrefab, boardRomanticPrefab, boardImpresionismPrefab });
                break;
            // Any other category id changes no objects and only logs an error.
            default:
                Debug.LogError($"Unknown categoryId: {categoryId}");
                break;
        }
    }

    /// <summary>
    /// Deactivates the specified GameObjects.
    /// </summary>
    void DeactivateGameObjects(GameObject[] gameObjects)
    {
        foreach (var obj in gameObjects)
        {
            // Unassigned fields are skipped, so a category can have empty slots.
            if (obj != null)
            {
                obj.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Initializes the equipped items based on the player's saved stats.
    /// </summary>
    public void InitializeEquippedItems()
    {
        PlayerStats stats = StatsSaveLoadManager.LoadStats();
        if (stats == null || stats.equippedItems == null)
        {
            Debug.LogError("PlayerStats or equippedItems is not initialized.");
            return;
        }

        // The loop runs over a copy of equippedItems, so changes to the stats dictionary during
        // the loop cannot break the enumeration.
        foreach (var equippedItem in new List<KeyValuePair<string, int>>(stats.equippedItems))
        {
            // Keys are category ids stored as strings, so a key that is not an integer throws a
            // FormatException here.
            int categoryId = int.Parse(equippedItem.Key);
            int itemId = equippedItem.Value;

            // A saved -1 means the player chose "None" for this category.
            if (itemId == -1)
            {
                // Si itemId es -1, desactiva todos los items en la categoría correspondiente
                DeactivateAllItemsInCategory(categoryId);
            }
            else
            {
                // Enciende el prefab que debe estar activo
                ActivateItem(categoryId, itemId);

                // Initialize dropdowns for each category
                switch (categoryId)
                {
                    case 2: // Assuming 2 is the category for Sheet Music
                        InitializeDropdown(itemSheetMusic, categoryId);
                        break;
                    case 3: // Assuming 3 is the category for Instruments
                        InitializeDropdown(itemInstrument, categoryId);
                        break;
                    case 4: // Assuming 4 is the category for Batons
                        InitializeDropdown(itemBaton, categoryId);
                        break;
                    case 5: // Assuming 5 is the category for Boards
                        InitializeDropdown(itemBoard, categoryId);
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Remueve todos los listeners del dropdown.
    /// </summary>
    void OnDestroy()
    {
        // Remove all listeners
        itemSheetMusic.onValueChanged.RemoveAllListeners();
        itemInstrument.onValueChanged.RemoveAllListeners();
        itemBaton.onValueChanged.RemoveAllListeners();
        itemBoard.onValueChanged.RemoveAllListeners();
    }
}
