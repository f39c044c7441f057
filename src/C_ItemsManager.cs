using TMPro;
using UnityEngine;
using Lean.Localization;
using System.Collections;

/// <summary>
/// Fills one dropdown per item category, 2 to 5, with "None" plus the owned items, and saves the
/// chosen item as equipped.
/// </summary>
public class C_ItemsManager : MonoBehaviour
{
    public TMP_Dropdown itemSheetMusic;
    public TMP_Dropdown itemInstrument;
    public TMP_Dropdown itemBaton;
    public TMP_Dropdown itemBoard;
    public UI_ItemList itemList;
    PlayerStats playerStats;

    void Start()
    {
        playerStats = StatsSaveLoadManager.LoadStats();

        if (itemList == null)
        {
            Debug.LogError("UI_ItemList no está asignado en C_ItemsManager.");
            return;
        }

        // Espera a que itemList esté listo (por ejemplo, hasta que categories se inicialice)
        StartCoroutine(InitializeWhenReady());
    }

    IEnumerator InitializeWhenReady()
    {
        // Espera hasta que itemList tenga categories inicializado y con elementos
        while (itemList.categories == null || itemList.categories.Count == 0)
        {
            yield return null; // Espera un frame y revisa nuevamente
        }

        // Inicializa los dropdowns
        InitializeDropdown(itemSheetMusic, 2);
        InitializeDropdown(itemInstrument, 3);
        InitializeDropdown(itemBaton, 4);
        InitializeDropdown(itemBoard, 5);

        // Conecta los eventos onValueChanged
        itemSheetMusic.onValueChanged.AddListener((int index) => EquipItem(itemSheetMusic, 2));
        itemInstrument.onValueChanged.AddListener((int index) => EquipItem(itemInstrument, 3));
        itemBaton.onValueChanged.AddListener((int index) => EquipItem(itemBaton, 4));
        itemBoard.onValueChanged.AddListener((int index) => EquipItem(itemBoard, 5));
    }


    void InitializeDropdown(TMP_Dropdown dropdown, int categoryId)
    {
        dropdown.ClearOptions(); // Para limpiar el dropdown en caso que se sobrescriba
        // "None" is always index 0, and 0 stays selected when no owned item matches the equipped
        // id.
        System.Collections.Generic.List<string> itemString = new System.Collections.Generic.List<string>{ LeanLocalization.GetTranslationText("NoneText") }; // Agrega la opción "None"
        int currentIndex = 0; // Índice seleccionado

        // categoryId is used as a list index, so categories must be stored in id order.
        if (categoryId >= 0 && categoryId < itemList.categories.Count)
        {
            int equippedItemId = -1;
            playerStats = StatsSaveLoadManager.LoadStats();

            if (playerStats.equippedItems.TryGetValue(categoryId.ToString(), out equippedItemId))
            {
                // Recorrer los ítems y marcar el índice del equipado
                for (int i = 0; i < itemList.categories[categoryId].items.Count; i++)
                {
                    Item item = itemList.categories[categoryId].items[i];
                    // Only items with a count above 0 are listed. Owned items are shown in catalog
                    // order.
                    if (playerStats.playerItems.ContainsKey(item.itemId) && playerStats.playerItems[item.itemId] > 0)
                    {
                        itemString.Add(item.itemName);

                        // Si es el ítem actualmente equipado, marca el índice
                        if (item.itemId == equippedItemId)
                        {
                            currentIndex = itemString.Count - 1;
                        }
                    }
                }
            }
            else
            {
                foreach (Item item in itemList.categories[categoryId].items)
                {
                    if (playerStats.playerItems.ContainsKey(item.itemId) && playerStats.playerItems[item.itemId] > 0)
                    {
                        itemString.Add(item.itemName);
                    }
                }
            }
        }
        else
        {
            Debug.LogError("CategoryId " + categoryId + " is out of range.");
        }

        // Agregar opciones y configurar el dropdown
        dropdown.AddOptions(itemString);
        dropdown.value = currentIndex;
        dropdown.RefreshShownValue(); // Actualizar la visualización
    }

    void EquipItem(TMP_Dropdown dropdown, int categoryId)
    {
        playerStats = StatsSaveLoadManager.LoadStats();

        // Verifica si la lista de ítems y las estadísticas están inicializadas
        if (itemList == null || playerStats == null)
        {
            Debug.LogError("ItemList o PlayerStats no están inicializados.");
            return;
        }

        // Items are recognized by their display text. A translated "None" that equals an item
        // name, or two items sharing a name, would pick the wrong item.
        string selectedItemName = dropdown.options[dropdown.value].text;

        if (selectedItemName == LeanLocalization.GetTranslationText("NoneText"))
        {
            // Si se selecciona "None", desequipa el ítem
            playerStats.EquipItem(categoryId.ToString(), -1);

            StatsSaveLoadManager.SaveStats(playerStats);
            return;
        }

        Category selectedCategory = itemList.categories[categoryId];  // Accede a la categoría por ID
        if (selectedCategory == null)
        {
            Debug.LogError("Categoría no encontrada para el CategoryId: " + categoryId);
            return;
        }

        int selectedItemId = selectedCategory.items.Find(item => item.itemName == selectedItemName)?.itemId ?? -1;

        // Verificar que el ítem seleccionado existe
        if (selectedItemId == -1)
        {
            Debug.LogError("Ítem no encontrado en la categoría.");
            return;
        }

        // Equipa el ítem seleccionado
        string categoryIdString = categoryId.ToString();
        playerStats.EquipItem(categoryIdString, selectedItemId);

        StatsSaveLoadManager.SaveStats(playerStats);
    }
}
