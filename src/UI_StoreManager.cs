using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using TMPro;
using Lean.Localization;
using Mirror;
using FMODUnity;
using Steamworks;

/// <summary>
/// Store panel. It lists the items of one category at a time, previews the selected item's model
/// and sells it for claps. Stats are reloaded from disk on each query, so the shown state always
/// follows the last save.
/// </summary>
public class UI_StoreManager : MonoBehaviour
{
    public List<Category> categories; // Lista de categorías con items
    public Button[] categoryButtons; // Botones de categorías
    public Transform itemsParent; // Parent colo el que instanciarán la prefab de botones a la derecha
    public GameObject itemPrefab; // Prefab de los botones que veremos a la derecha
    public GameObject descriptionImage; // Imagen descriptiva del item (se ven, nombre y precio)
    public TMP_Text itemNameText; // Name del item seleccionado
    public TMP_Text itemDescriptionText; // Descripción del item seleccionado
    public TMP_Text itemPriceText; // Precio del item seleccionado
    public TMP_Text itemRequirementText; // Requisitos del item seleccionado
    public Button purchaseButton;

    private GameObject currentModel;

    public GameObject bought; // Panel "adquirido"

    public List<string> playerItems; // Elementos que ha comprado el jugador

    public UI_ItemList itemListScript;
    public CardDictionary cardDictionary; // Cartas disponibles

    public UI_PlayerStats uiPlayerStats;
    public UI_ItemsManager itemsManager;
    public UI_CardDeckCollectionAssignmentManager cardDeckCollectionManager;
    public UI_CardCollectionAssignmentManager cardCollectionManager;

    public List<Button> itemButtons = new List<Button>(); // Lista de botones que representan los items



    // Se genera un mazo de CARTAS
    private Dictionary<string, int> GetDeckCards(int itemId)
    {
        // Keys are card ids and values are copies. Each preset deck adds up to 40 cards, e.g.
        // 2+2+1+...+2 = 40 for item 100. A new dictionary is built on every call, so callers may
        // modify it freely.
        switch (itemId)
        {
            // Mazo Carlos
            case 100:

                Dictionary<string, int> CarlosCards = new Dictionary<string, int>()
                {
                    { "003", 2 },
                    { "004", 2 },
                    { "010", 1},
                    { "011", 2},
                    { "012", 1},
                    { "013", 2},
                    { "022", 3},
                    { "023", 3},
                    { "024", 1},
                    { "025", 2},
                    { "026", 2},
                    { "028", 2},
                    { "030", 1},
                    { "032", 1},
                    { "037", 2},
                    { "040", 1},
                    { "046", 1},
                    { "031", 2},
                    { "608", 4},
                    { "609", 3},
                    { "607", 2}
                };
                return CarlosCards;

            // Mazo Club de las Aves
            case 101:

                Dictionary<string, int> BirdCards = new Dictionary<string, int>()
                {
                    { "102", 2 },
                    { "104", 2 },
                    { "108", 2 },
                    { "109", 2 },
                    { "112", 2 },
                    { "118", 6 },
                    { "119", 2 },
                    { "120", 2 },
                    { "121", 2 },
                    { "127", 1 },
                    { "116", 1 },
                    { "131", 2 },
                    { "143", 2 },
                    { "147", 1 },
                    { "148", 1 },
                    { "135", 1 },
                    { "137", 1 },
                    { "604", 1 },
                    { "608", 4 },
                    { "609", 2 },
                    { "607", 1 }
                };
                return BirdCards;

            // Mazo Compositores
            case 102:

                Dictionary<string, int> ComposerCards = new Dictionary<string, int>()
                {
                    { "201", 2 },
                    { "205", 2 },
                    { "206", 3 },
                    { "215", 3 },
                    { "222", 2 },
                    { "230", 2 },
                    { "226", 1 },
                    { "216", 2 },
                    { "217", 2 },
                    { "218", 2 },
                    { "219", 2 },
                    { "221", 1 },
                    { "240", 1 },
                    { "242", 2 },
                    { "245", 2 },
                    { "232", 1 },
                    { "247", 1 },
                    { "233", 1 },
                    { "237", 1 },
                    { "234", 2 },
                    { "608", 2 },
                    { "609", 1 },
                    { "607", 2 }
                };
                return ComposerCards;

            // Any item id without a preset deck gets null. PurchaseItem takes that to mean "grant
            // no cards".
            default:
                return null;
        }



    }

    // Inicializa el panel del catálogo de productos
    void Start()
    {
        // Deberíamos ya de tener la lista de categorías con sus items, rellenados desde el item list script
        categories = itemListScript.categories;

        // Arrancar el panel con el primer botón de categoría activo
        ToggleCategory(0);
    }

    /// <summary>
    /// categoryId is used both to look up the category and as an index into categoryButtons. Button
    /// order in the inspector must therefore match the category ids.
    /// </summary>
    public void ToggleCategory(int categoryId)
    {
        // Destroy is deferred to the end of the frame, but itemButtons is cleared right away, so
        // the new buttons start at index 0.
        ClearItems(); // Esto borra los items de la pestaña anterior e instancia los nuevos
        Category selectedCategory = categories.Find(cat => cat.categoryId == categoryId);
        if (selectedCategory != null && selectedCategory.items != null)
        {
            foreach (Item item in selectedCategory.items) // Se rellenan los botones de todos los items de la categoría
            {
                GameObject newButton = Instantiate(itemPrefab, itemsParent);
                Button itemButton = newButton.GetComponentInChildren<Button>();
                itemButton.GetComponentInChildren<TMP_Text>().text = item.itemName;

                // foreach gives each iteration its own item variable, so every button selects its
                // own item and not the last one.
                itemButton.onClick.AddListener(() => SelectItem(item, itemButton));
                itemButton.interactable = true;  // Asegúrate de que el botón está activo al principio

                itemButtons.Add(itemButton);  // Agrega el botón a la lista
            }

            // Poner el botón del primer producto seleccionado
            if (selectedCategory.items.Count > 0)
            {
                // itemButtons[0] is the button for items[0] because buttons are added in item
                // order right after the clear.
                SelectItem(selectedCategory.items[0], itemButtons[0]);
                UpdateItemButtons(selectedCategory.items[0]);
            }
        }
        UpdateCategoryButtons(categoryId); // Actualiza los botones de categoría para reflejar la selección
    }

    private void UpdateCategoryButtons(int activeCategoryId)
    {
        for (int i = 0; i < categoryButtons.Length; i++)
        {
            categoryButtons[i].interactable = (i != activeCategoryId); // Desactiva el botón de la categoría activa
        }
    }

    private void UpdateItemButtons(Item activeItem)
    {
        foreach (Button button in itemButtons)
        {
            // Buttons are matched by their label. Two items with the same name would both be
            // disabled.
            button.interactable = (button.GetComponentInChildren<TMP_Text>().text != activeItem.itemName); // Desactiva el botón del item activo
        }
    }

    private void ClearItems() // Esto es lo de borrar los items de la categoría anterior
    {
        foreach (Transform child in itemsParent)
        {
            Destroy(child.gameObject);
        }
        itemButtons.Clear();  // Limpia la lista de botones
        // Models belong to the items and are reused, so they are hidden here rather than
        // destroyed.
        if (currentModel != null)
        {
            currentModel.SetActive(false);
            currentModel = null;
        }
        descriptionImage.SetActive(false);
    }
    public void SelectItem(Item item, Button selectedButton)
    {
        // Carga las estadísticas del jugador al principio del método
        PlayerStats playerStats = StatsSaveLoadManager.LoadStats();

        // Limpia el modelo anterior y su script ItemRotator
        if (currentModel != null)
        {
            currentModel.SetActive(false);

            if (currentModel.GetComponent<ItemRotator>() != null)
            {
                // The rotator is removed from the old model so only the visible model reacts to
                // mouse drags.
                Destroy(currentModel.GetComponent<ItemRotator>());
            }
        }

        // Asigna y activa el nuevo modelo
        currentModel = item.model;
        if (currentModel != null)
        {
            currentModel.SetActive(true);

            if (currentModel.GetComponent<ItemRotator>() == null)
            {
                currentModel.AddComponent<ItemRotator>();
            }

            // Resetea la rotación del modelo al abrir la prefab
            currentModel.transform.rotation = Quaternion.identity;
        }

        // Si es un Pack, entonces su descripción cambia por tema de los sobres que tenemos
        if (item.itemId == 0)
        {
            // Item 0 shows how many basic packs the player already holds next to its name.
            itemNameText.text = LeanLocalization.GetTranslationText("I_N000") + " (" + playerStats.basicPack.ToString() + ")";
        }
        else
        {
            itemNameText.text = item.itemName;
        }

        // Actualiza la información del item en la UI
        itemDescriptionText.text = item.description;
        itemPriceText.text = string.Format("{0}", item.price);
        int item_category = FindCategoryIdByItem(item);
        // Only categories 4 and 5 show the player's current count of cards from the required
        // period.
        if (item_category == 4 || item_category == 5)
        {
            int cardCount = GetRequirementCardCount(item);
            itemRequirementText.text = item.requirement + LeanLocalization.GetTranslationText("YouHave") + cardCount.ToString();
        }
        else
        {
            itemRequirementText.text = item.requirement;
        }

        // Only one purchase handler is kept, bound to the item selected last. Older selections do
        // not also buy.
        purchaseButton.onClick.RemoveAllListeners();
        purchaseButton.onClick.AddListener(() => PurchaseItem(item));

        descriptionImage.SetActive(true);

        // Actualiza la interactividad de todos los botones
        foreach (Button button in itemButtons)
        {
            button.interactable = (button != selectedButton);
        }

        // This must run before UpdatePurchaseButtonState. It may set quantity to 0, which hides
        // the buy button.
        CheckIfItemOwned(item);
        UpdateItemButtons(item);
        UpdateCategoryButtons(FindCategoryIdByItem(item));
        UpdatePurchaseButtonState(item);
    }

    private void CheckIfItemOwned(Item item)
    {
        PlayerStats playerStats = StatsSaveLoadManager.LoadStats();
        if (playerStats.playerItems.ContainsKey(item.itemId) && playerStats.playerItems[item.itemId] >= 1)
        {
            // This changes the shared Item, so an owned item stays marked as bought for the rest
            // of the session.
            item.quantity = 0;
            bought.SetActive(true);
        }
        else
        {
            bought.SetActive(false);
        }
    }

    public void PurchaseItem(Item item)
    {
        // Carga las estadísticas del jugador y actualiza la UI
        PlayerStats playerStats = StatsSaveLoadManager.LoadStats();
        // Verifica si el jugador cumple los requisitos y tiene suficientes claps
        int category_id = FindCategoryIdByItem(item);
        // Both the requirements and the balance are checked against freshly loaded stats. A
        // failure spends nothing.
        if (CheckRequirements(item) && playerStats.claps >= item.price)
        {

            bool updateCategory11Cards = false; // Indica si se compró un mazo para actualizar las cartas
            // Resta los claps y añade el item
            playerStats.RemoveClaps((int)item.price);
            playerStats.AddItem(item.itemId, 1); // Aumentar la cantidad del jugador si ya tiene un ítem

            // Si se ha comprado un mazo, añade las cartas del mazo
            if (category_id == 1)
            {
                Dictionary<string, int> deckCards = GetDeckCards(item.itemId);
                if (deckCards != null)
                {
                    UpdatePlayerCards(playerStats, deckCards);
                    string deckName = item.itemName;
                    UpdatePlayerDeckCards(playerStats, deckName, deckCards); // Guarda el mazo en decks de playerStats
                    uiPlayerStats.OnStatsChanged(); // Actualiza estadísticas del jugador en la UI
                    updateCategory11Cards = true; // Marca que se ha comprado un mazo
                }
            }

            // Saving comes before StartCoroutine, because a coroutine's first step runs
            // immediately. Anything that reads stored stats in that step then sees the purchase.
            StatsSaveLoadManager.SaveStats(playerStats); // Guarda el estado actualizado

            if (updateCategory11Cards)
            {
                StartCoroutine(UpdateCards());
            }

            Debug.Log("Purchased item: " + item.itemName);

            // Sonido de compra
            RuntimeManager.PlayOneShot("event:/SFX/UI/UI Done");

            // Actualizar estado de compra de items LOCALES
            item.quantity--;

            // Asegurar que los sobres no se bloqueen nunca
            if (category_id == 0)
            {
                // Packs never reach quantity 0, so they can be bought again any number of times.
                item.quantity = 1;
            }

            if (item.quantity == 0)
            {
                bought.SetActive(true);
            }
            UpdatePurchaseButtonState(item);

            // Actualiza la interfaz del jugador
            uiPlayerStats.OnStatsChanged();

            // Si es un Pack, entonces su descripción cambia por tema de los sobres que tenemos
            if (item.itemId == 0)
            {
                // Stats are reloaded after the save so the pack count includes this purchase.
                PlayerStats updatedStats = StatsSaveLoadManager.LoadStats();
                itemNameText.text = LeanLocalization.GetTranslationText("I_N000") + " (" + updatedStats.basicPack.ToString() + ")";
            }

            // Si es decoración de mesa o cámara, habrá que actualizar los dropdowns de Debug
            if (!(category_id == 0 || category_id == 1))
            {
                StartCoroutine(UpdateItemsDropdowns());
            }


            // Primer item comprado
            SteamUserStats.SetAchievement("ACH_FIRST_ITEM_BOUGHT");
            // Stats are stored after each achievement so every unlock is sent right away.
            SteamUserStats.StoreStats();
            // Primer mazo de partituras obtenido
            if (category_id == 2)
            {
                SteamUserStats.SetAchievement("ACH_FIRST_SHEETMUSIC_BOUGHT");
                SteamUserStats.StoreStats();
            }
                
            // Primer instrumento comprado
            if (category_id == 3)
            {
                SteamUserStats.SetAchievement("ACH_FIRST_INSTRUMENT_BOUGHT");
                SteamUserStats.StoreStats();
            }
                
            // Primera batuta comprada
            if (category_id == 4)
            {
                SteamUserStats.SetAchievement("ACH_FIRST_BATON_BOUGHT");
                SteamUserStats.StoreStats();
            }
                
            // Primera mesa comprada
            if (category_id == 5)
            {
                SteamUserStats.SetAchievement("ACH_FIRST_BOARD_BOUGHT");
                SteamUserStats.StoreStats();
            }
        }
        else
        {
            Debug.Log("Cannot purchase item, requirements not met.");

            // Sonido de fallo
            RuntimeManager.PlayOneShot("event:/SFX/UI/UI Invalid");
        }
    }

    /// <summary>
    /// Refreshes are spread across frames, one step per frame: first the deck list and the play
    /// dropdown, then the card collection, then the deck collection.
    /// </summary>
    private IEnumerator UpdateCards()
    {
        Debug.Log("Has comprado un mazo. actualizando cartas.");

        cardDeckCollectionManager.deckManager.RefreshDecksList();
        yield return null;

        cardDeckCollectionManager.UpdateDeckDropdown();
        yield return null;

        cardCollectionManager.UpdateCardsCollection();
        yield return null;

        cardDeckCollectionManager.UpdateCardsCollection();
    }

    /// <summary>
    /// The dropdowns are rebuilt one frame before the equipped items are applied to them.
    /// </summary>
    private IEnumerator UpdateItemsDropdowns()
    {
        Debug.Log("Has comprado un item. actualizando items.");
        itemsManager.InitializeDropdowns();
        yield return null;

        itemsManager.InitializeEquippedItems();
    }

    /// <summary>
    /// Three states. The item can be bought; it is owned (quantity 0, shown as bought); or it is
    /// locked, and then the requirement text is shown.
    /// </summary>
    private void UpdatePurchaseButtonState(Item item)
    {
        // Actualiza el botón de compra en función de si el usuario tiene los requisitos necesarios
        bool requirementsMet = CheckRequirements(item);
        if (requirementsMet && item.quantity > 0)
        {
            purchaseButton.gameObject.SetActive(true);
            bought.SetActive(false);
            // The requirement text is cleared once the item can be bought, so it only appears
            // while the item is locked.
            itemRequirementText.text = "";

        }
        else
        {
            purchaseButton.gameObject.SetActive(false);
            if (item.quantity == 0)
            {
                bought.SetActive(true);
                itemRequirementText.text = "";
            }
            else
            {
                bought.SetActive(false);

                if (!requirementsMet)
                {
                    int item_category = FindCategoryIdByItem(item);
                    if (item_category == 4 || item_category == 5)
                    {
                        int cardCount = GetRequirementCardCount(item);
                        itemRequirementText.text = item.requirement + LeanLocalization.GetTranslationText("YouHave") + cardCount.ToString();
                    }
                    else
                    {
                        itemRequirementText.text = item.requirement;
                    }
                }
                else
                {
                    itemRequirementText.text = "";
                }
            }
        }
    }

    private void UpdatePlayerCards(PlayerStats playerStats, Dictionary<string, int> newCards)
    {
        // Suma las cartas del mazo a las cartas del jugador
        foreach (var card in newCards)
        {
            // Card counts are added to what the player already holds. Buying a deck with 2 copies
            // of a card held 3 times gives 5.
            playerStats.AddCard(card.Key, card.Value);
        }
    }

    private void UpdatePlayerDeckCards(PlayerStats playerStats, string deckName, Dictionary<string, int> deckCards)
    {
        // Verifica si playerDecks tiene la llave, si no, la inicializamos
        if (!playerStats.playerDecks.ContainsKey(deckName))
        {
            // The deck's card-list entry is created empty, and any list already saved under that
            // name is left as is.
            playerStats.playerDecks[deckName] = new List<string>();
        }

        // Verifica si playerDeckCards tiene la llave, si no, la inicializamos
        if (!playerStats.playerDeckCards.ContainsKey(deckName))
        {
            playerStats.playerDeckCards[deckName] = new Dictionary<string, int>();
        }

        // Guarda la cantidad de cartas del deck
        foreach (var card in deckCards)
        {
            // Counts are assigned, not added. Buying a deck with an existing name overwrites its
            // counts with the preset ones.
            playerStats.playerDeckCards[deckName][card.Key] = card.Value;
        }
    }

    /// <summary>
    /// The first category whose list contains the item wins. Items in no category give -1, which
    /// matches no category-specific branch.
    /// </summary>
    public int FindCategoryIdByItem(Item item)
    {
        foreach (var category in categories)
        {
            if (category.items.Contains(item))
            {
                return category.categoryId;
            }
        }
        return -1; // Indica que el item no se encontró en ninguna categoría
    }

    /// <summary>
    /// With no requirement at all, the item passes. Otherwise every set condition must hold.
    /// Requirement text with no card id and no amount also passes.
    /// </summary>
    private bool CheckRequirements(Item item)
    {
        PlayerStats playerStats = StatsSaveLoadManager.LoadStats();

        // Verifica si el item no tiene ningún requerimiento específico
        if (string.IsNullOrEmpty(item.requirement) && string.IsNullOrEmpty(item.requirementId) && item.requirementCardAmount == 0)
        {
            // No hay requisitos específicos, retorna true, el item se puede comprar
            return true;
        }

        // Verifica que el jugador tenga la carta requerida
        if (!string.IsNullOrEmpty(item.requirementId) && !playerStats.playerCards.ContainsKey(item.requirementId))
        {
            Debug.Log("Requisito no cumplido: No se encontró la carta con ID " + item.requirementId);
            return false;
        }

        // Conteo y comparación de la cantidad de cartas del mismo periodo que tiene el usuario vs la cantidad que piden
        if (item.requirementCardAmount > 0)
        {
            int currentCount = GetRequirementCardCount(item);

            if (currentCount < item.requirementCardAmount)
            {
                Debug.Log("Requisito no cumplido: Necesitas " + item.requirementCardAmount + " cartas del periodo " + item.requirementPeriod + ", pero solo tienes " + currentCount);
                return false;
            }
        }
        return true;

    }

    /// <summary>
    /// Adds up copies, not distinct cards. 3 copies of one card from the period count as 3. Cards
    /// that cardDictionary does not know are skipped.
    /// </summary>
    private int GetRequirementCardCount(Item item)
    {
        // Conteo de la cantidad de cartas del mismo periodo que tiene el usuario
        PlayerStats playerStats = StatsSaveLoadManager.LoadStats();

        int cardCountByPeriod = 0;

        foreach (var cardEntry in playerStats.playerCards)
        {
            Card card = cardDictionary.GetCardByNameKey(cardEntry.Key);
            if (card != null && card.cardPeriodN == item.requirementPeriod)
            {
                cardCountByPeriod += cardEntry.Value;
            }
        }

        return cardCountByPeriod;
    }

    private void OnDestroy()
    {
        // Listeners added from code are removed so they do not keep the items and this manager
        // alive.
        purchaseButton.onClick.RemoveAllListeners();
    }

    /// <summary>
    /// Rotates the previewed model while it is dragged with the mouse. Unity only sends OnMouseDrag
    /// to objects with a collider.
    /// </summary>
    public class ItemRotator : MonoBehaviour
    {
        public float rotationSpeed = 500f; // Velocidad de rotación

        private void OnMouseDrag()
        {
            // Obtiene el movimiento del mouse
            float rotationY = Input.GetAxis("Mouse X") * rotationSpeed * Time.deltaTime;
            float rotationX = Input.GetAxis("Mouse Y") * rotationSpeed * Time.deltaTime;

            // Aplica la rotación
            transform.Rotate(Vector3.up, -rotationY, Space.World);
            transform.Rotate(Vector3.right, rotationX, Space.World);
        }
    }



}
