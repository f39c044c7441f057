/*
 * Chooses which of the player's decks the campaign uses and writes its cards into player 1's deck
 * save. Only decks whose card counts add up to exactly 40 are offered. On start, a campaign that
 * already has a deck with stored cards restores it into the dropdown; otherwise a panel asks for
 * an initial deck. Each later switch to a different deck spends one playerChangeDeck, and the
 * dropdown is locked once none are left. The campaign keeps its own copy of each deck's card
 * counts, separate from the player's stats.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Linq;
using Lean.Localization;

public class C_DeckManager : MonoBehaviour
{
    public TMP_Dropdown deckDropdown;
    public GameObject selectInitialDeckPanel;
    public TMP_Dropdown initialDeckDropdown;
    public TMP_Text selectedDeckText;
    PlayerStats playerStats;
    /// <summary>
    /// Names of the 40-card decks from the stats, plus the saved campaign deck if it is missing
    /// from them; dropdown indexes map directly onto this list.
    /// </summary>
    private List<string> availableDecks = new List<string>();
    private string selectedDeck;
    public C_CampaignItems campaignItems;
    /// <summary>
    /// Reloaded before most writes so the saved copy is current; OnDeckSelected compares against it
    /// to decide whether a change is spent.
    /// </summary>
    PlayerCampaign campaignData;

    void Start()
    {
        campaignItems = GetComponent<C_CampaignItems>();
        playerStats = StatsSaveLoadManager.LoadStats();
        InitializeDecks();

        campaignData = CampaignSaveLoadManager.LoadCampaign();

        // Verifica si ya hay un mazo asociado a la campaña
        if (!string.IsNullOrEmpty(campaignData.selectedCampaignDeck) &&
            campaignData.campaignDeckCards.ContainsKey(campaignData.selectedCampaignDeck))
        {
            // The card-count dictionary is expanded into one key per copy, e.g. {A:2, B:1} gives
            // A, A, B in the dictionary's enumeration order, replacing player 1's saved list.
            PlayerDecks player = DeckSaveLoadManager.LoadDecks();
            player.player1CardKeys = campaignData.campaignDeckCards[campaignData.selectedCampaignDeck].
                SelectMany(kv => Enumerable.Repeat(kv.Key, kv.Value)).ToList();

            DeckSaveLoadManager.SaveDecks(player);
        }

        if (campaignData.playerChangeDeck == 0)
        {
            deckDropdown.interactable = false;
        }
        else
        {
            deckDropdown.interactable = true;
        }

        if (!string.IsNullOrEmpty(campaignData.selectedCampaignDeck) &&
            campaignData.campaignDeckCards.ContainsKey(campaignData.selectedCampaignDeck))
        {
            //Restaura el mazo desde la campaña guardada
            if (!availableDecks.Contains(campaignData.selectedCampaignDeck))
            {
                // Keeps the campaign deck selectable even when its stats version no longer sums to
                // 40 cards or is absent.
                availableDecks.Add(campaignData.selectedCampaignDeck);
            }

            UpdateDeckDropdown();
            // The listener is added after the list is filled, so selecting index 0 there spends
            // nothing. RestoreLastSelectedDeck then selects the saved deck; if that fires the
            // listener, the name equals the saved one, so no change is spent.
            deckDropdown.onValueChanged.AddListener(OnDeckSelected);
            RestoreLastSelectedDeck();
        }
        else
        {
            selectInitialDeckPanel.SetActive(true);

            // Si no está en la campaña, selecciona de los mazos disponibles
            SetupInitialDeckDropdown();
        }
    }

    void SetupInitialDeckDropdown()
    {
        initialDeckDropdown.ClearOptions();
        initialDeckDropdown.AddOptions(availableDecks);
        initialDeckDropdown.onValueChanged.AddListener(OnInitialDeckSelected);
        // OnInitialDeckSelected ignores indexes outside the list, such as -1.
        initialDeckDropdown.value = -1; // Sin valor seleccionado inicialmente
    }

    void OnInitialDeckSelected(int index)
    {
        if (index >= 0 && index < availableDecks.Count)
        {
            selectedDeck = availableDecks[index];
            Debug.Log("Mazo inicial seleccionado: " + selectedDeck);

            if (playerStats.playerDeckCards.ContainsKey(selectedDeck))
            {
                campaignData = CampaignSaveLoadManager.LoadCampaign();
                // Copies the dictionary, so later stats edits do not alter the campaign copy.
                campaignData.campaignDeckCards[selectedDeck] = new Dictionary<string, int>(playerStats.playerDeckCards[selectedDeck]);
                campaignData.selectedCampaignDeck = selectedDeck;

                PlayerDecks player = DeckSaveLoadManager.LoadDecks();
                player.player1CardKeys = campaignData.campaignDeckCards[selectedDeck].
                    SelectMany(kv => Enumerable.Repeat(kv.Key, kv.Value)).ToList();

                DeckSaveLoadManager.SaveDecks(player);

                CampaignSaveLoadManager.SaveCampaign(campaignData);
            }
            else
            {
                Debug.LogWarning("El mazo seleccionado '" + selectedDeck + "' no está disponible en PlayerStats.");
            }

            selectedDeckText.text = string.Format(LeanLocalization.GetTranslationText("Selected Deck"), selectedDeck);
            deckDropdown.onValueChanged.RemoveListener(OnDeckSelected);
            UpdateDeckDropdown();
            // The OnDeckSelected listener is detached while the list is refilled and attached
            // once afterwards, so choosing again keeps a single listener.
            deckDropdown.onValueChanged.AddListener(OnDeckSelected);
            RestoreLastSelectedDeck();
        }
    }

    void InitializeDecks()
    {
        if (playerStats.playerDecks != null && playerStats.playerDecks.Count > 0)
        {
            foreach (var deck in playerStats.playerDecks)
            {
                int cardCount = playerStats.playerDeckCards.ContainsKey(deck.Key) ?
                                playerStats.playerDeckCards[deck.Key].Values.Sum() : 0;

                // Exactly 40: a deck with 39 or 41 cards, or with no card entry at all (counted as
                // 0), is not offered.
                if (cardCount == 40)
                    availableDecks.Add(deck.Key);
            }
        }
        else
        {
            Debug.LogWarning("No hay mazos disponibles en PlayerStats.");
        }
    }

    /// <summary>
    /// Refills the dropdown and selects index 0; callers that must not spend a deck change keep the
    /// OnDeckSelected listener detached while this runs.
    /// </summary>
    void UpdateDeckDropdown()
    {
        deckDropdown.ClearOptions();
        deckDropdown.AddOptions(availableDecks);

        //Selecciona el primer mazo disponible by default
        if (availableDecks.Count > 0)
        {
            deckDropdown.value = 0; // Establece explícitamente el índice 0 como seleccionado
            selectedDeck = availableDecks[0];
            deckDropdown.RefreshShownValue();
        }
    }

    /// <summary>
    /// Switching to a deck other than the saved campaign deck spends one change, floored at 0, and
    /// updates the change icons; reselecting the same deck costs nothing. The deck's campaign cards
    /// are then written to player 1 and the dropdown locks when no changes remain, e.g. with 1
    /// change left, picking another deck leaves 0 and disables it.
    /// </summary>
    void OnDeckSelected(int index)
    {
        if (index >= 0 && index < availableDecks.Count)
        {
            selectedDeck = availableDecks[index];
            Debug.Log("Mazo seleccionado para Campaña: " + selectedDeck);

            // Descontar un cambio de mazo si el mazo seleccionado no coincide con el guardado en la campaña
            if (selectedDeck != campaignData.selectedCampaignDeck)
            {
                campaignData = CampaignSaveLoadManager.LoadCampaign(); // Cargar datos de la campaña
                campaignData.playerChangeDeck--;
                FMODUnity.RuntimeManager.PlayOneShot("event:/SFX/Board/Campaign Loose Item");

                if (campaignData.playerChangeDeck < 0)
                {
                    campaignData.playerChangeDeck = 0; // Evitar valores negativos
                }

                Debug.Log("Change Deck perdido. Ahora tienes: " + campaignData.playerChangeDeck);
                CampaignSaveLoadManager.SaveCampaign(campaignData);

                // Set after the save above, so it is persisted by the final save at the end of
                // this method.
                campaignData.selectedCampaignDeck = selectedDeck;

                campaignItems.SetChangeDecks(campaignData.playerChangeDeck);
            }

            // Registrar el mazo en PlayerCampaign, copiando las cartas
            if (playerStats.playerDeckCards.ContainsKey(selectedDeck))
            {
                // Cards are copied only the first time a deck joins the campaign. Later stats
                // edits do not change a deck already copied; returning to such a deck plays its
                // campaign copy.
                if (!campaignData.campaignDeckCards.ContainsKey(selectedDeck))
                {
                    // Crear una copia de las cartas del mazo
                    campaignData.campaignDeckCards[selectedDeck] = playerStats.playerDeckCards[selectedDeck]
                        .ToDictionary(entry => entry.Key, entry => entry.Value);
                }

                PlayerDecks player = DeckSaveLoadManager.LoadDecks();
                player.player1CardKeys = campaignData.campaignDeckCards[selectedDeck].
                    SelectMany(kv => Enumerable.Repeat(kv.Key, kv.Value)).ToList();

                DeckSaveLoadManager.SaveDecks(player);
            }
            else
            {
                Debug.LogWarning("El mazo seleccionado '" + selectedDeck + "' no está disponible en PlayerStats.");
            }

            deckDropdown.interactable = campaignData.playerChangeDeck > 0;

            CampaignSaveLoadManager.SaveCampaign(campaignData);
        }
    }

    /// <summary>
    /// Picks the deck to show in three steps: the campaign's saved deck, else the stats' last
    /// selected deck, else the first listed deck. The last two also store that choice and a fresh
    /// copy of the deck's cards from the stats, replacing any earlier campaign copy under that
    /// name.
    /// </summary>
    void RestoreLastSelectedDeck()
    {
        campaignData = CampaignSaveLoadManager.LoadCampaign();

        // Si se tiene un mazo seleccionado en la campaña, úsalo
        if (!string.IsNullOrEmpty(campaignData.selectedCampaignDeck) && availableDecks.Contains(campaignData.selectedCampaignDeck))
        {
            int savedDeckIndex = availableDecks.IndexOf(campaignData.selectedCampaignDeck);

            deckDropdown.value = savedDeckIndex;
            selectedDeck = availableDecks[savedDeckIndex];
            deckDropdown.RefreshShownValue();
        }
        else if (!string.IsNullOrEmpty(playerStats.lastSelectedDeckName) && availableDecks.Contains(playerStats.lastSelectedDeckName))
        {
            // Si no, usa el último mazo seleccionado en PlayerStats
            int savedDeckIndex = availableDecks.IndexOf(playerStats.lastSelectedDeckName);

            deckDropdown.value = savedDeckIndex;
            selectedDeck = availableDecks[savedDeckIndex];
            deckDropdown.RefreshShownValue();

            // Guarda en PlayerCampaign
            campaignData.selectedCampaignDeck = selectedDeck;
            campaignData.campaignDeckCards[selectedDeck] =
                new Dictionary<string, int>(playerStats.playerDeckCards[selectedDeck]);

            CampaignSaveLoadManager.SaveCampaign(campaignData);
        }
        else if (availableDecks.Count > 0)
        {
            // Si no hay selección previa, elige el primer mazo disponible
            deckDropdown.value = 0;
            selectedDeck = availableDecks[0];
            deckDropdown.RefreshShownValue();

            // Guarda en PlayerCampaign
            campaignData.selectedCampaignDeck = selectedDeck;
            campaignData.campaignDeckCards[selectedDeck] =
                new Dictionary<string, int>(playerStats.playerDeckCards[selectedDeck]);
            CampaignSaveLoadManager.SaveCampaign(campaignData);
        }
    }
}
