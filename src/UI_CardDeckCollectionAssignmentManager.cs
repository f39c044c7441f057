/*
 * Drives a deck-building screen: each card in the card dictionary gets one pre-built collection
 * object, and a pool of 40 deck-card objects shows the selected deck's cards in order. Card
 * ownership and deck contents are read from and written to the stats save on nearly every
 * operation, while availableCollectionCards holds owned counts minus the selected deck's counts in
 * memory. Clicking a collection card adds it to the deck, double-clicking a deck card removes it,
 * and dragging a deck card reorders the deck; each path saves stats, then refreshes the collection
 * list, filters, stats panel and deck visual over successive frames. Period and type toggles
 * filter which available collection cards are shown. Complete 40-card decks fill the dropdown, and
 * SaveCurrentDeck debounces writing the selected deck to the deck save.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using Lean.Localization;

/// <summary>
/// The scene must assign every serialized reference; Start stops setup when stats fail to load, and
/// most other methods expect LoadStats to return data with non-null deck dictionaries.
/// </summary>
public class UI_CardDeckCollectionAssignmentManager : MonoBehaviour
{
    //Main Collection and Deck ScrollViewContent Variables

    public GameObject collectionCardPrefab;
    public GameObject deckCardPrefab;
    public Transform collectionScrollViewContent;
    public Transform deckScrollViewContent;
    public CardDictionary cardDictionary;
    public UI_DeckManager deckManager;
    public GameObject uiCardDetailPanel;

    //Main Period and Type Variables

    public Toggle toggleRenaissance;
    public Toggle toggleBaroque;
    public Toggle toggleClassical;
    public Toggle toggleRomantic;
    public Toggle toggleImpressionism;
    public Toggle toggleModernism;
    public Toggle toggleConductor;
    public Toggle toggleComposer;
    public Toggle toggleSheetMusic;
    public Toggle toggleInstrument;
    public Toggle toggleAction;
    /// <summary>
    /// Keys 0 to 6 match Card.cardPeriodN, so a card's period number looks up its filter toggle
    /// directly; filled once by SetupToggles.
    /// </summary>
    private Dictionary<int, Toggle> periodToggles = new Dictionary<int, Toggle>();
    /// <summary>
    /// Keys 0 to 3 match Card.cardTypeN and the type cases counted in UpdateDeckStatsUI.
    /// </summary>
    private Dictionary<int, Toggle> typeToggles = new Dictionary<int, Toggle>();

    //Main Deck Dropdown Variables

    public TMP_Dropdown deckDropdown;
    /// <summary>
    /// Deck save data loaded in Start; its player1CardKeys list is overwritten with the selected
    /// deck's ordered keys before each deck save.
    /// </summary>
    private PlayerDecks playerDecks;
    private List<GameObject> instantiatedCollectionCards = new List<GameObject>();
    /// <summary>
    /// Deck-card objects currently active for the selected deck, in the order they were activated;
    /// FindDeckCardObject searches it from the end.
    /// </summary>
    private List<GameObject> instantiatedDeckCards = new List<GameObject>();
    /// <summary>
    /// Owned count minus the count already in the selected deck, per card key; keys whose remainder
    /// drops to zero or below are removed from the map.
    /// </summary>
    private Dictionary<string, int> availableCollectionCards = new Dictionary<string, int>();
    /// <summary>
    /// Maximum gap in seconds between two clicks on a deck card for OnCardClick to treat them as a
    /// double click.
    /// </summary>
    private float clickTimeThreshold = 0.25f;
    /// <summary>
    /// One pre-built collection object per card key, created once and afterwards only shown or
    /// hidden.
    /// </summary>
    private Dictionary<string, GameObject> allCollectionCards = new Dictionary<string, GameObject>();
    /// <summary>
    /// Fixed pool of 40 deck-card objects matching the deck size; GetInactiveDeckCard hands out its
    /// inactive entries.
    /// </summary>
    private List<GameObject> allDeckCards = new List<GameObject>();
    /// <summary>
    /// Last option list given to the dropdown, kept so UpdateDeckDropdown rebuilds the options only
    /// when the deck names change.
    /// </summary>
    private List<TMP_Dropdown.OptionData> cachedOptions = new List<TMP_Dropdown.OptionData>();

    //Deck Stats Variables

    public TextMeshProUGUI deckNameText;
    public GameObject separator;
    public TextMeshProUGUI totalCardsText;
    public TextMeshProUGUI composerCountText;
    public TextMeshProUGUI sheetMusicCountText;
    public TextMeshProUGUI instrumentCountText;
    public TextMeshProUGUI actionCountText;
    public GameObject renaissancePeriodImage;
    public GameObject baroquePeriodImage;
    public GameObject classicalPeriodImage;
    public GameObject romanticPeriodImage;
    public GameObject impressionismPeriodImage;
    public GameObject modernismPeriodImage;
    public GameObject conductorPeriodImage;
    /// <summary>
    /// Objects shown while the selected deck holds fewer than 40 cards.
    /// </summary>
    public GameObject[] needMoreCards;

    //Deck ScrollView Variables

    private UI_Deck selectedDeck;
    /// <summary>
    /// Deck-card object being dragged, set at drag start and cleared at drag end; the drag handlers
    /// log and return while it is null.
    /// </summary>
    private GameObject draggedCard;
    private int originalCardIndex;
    /// <summary>
    /// Time of the last single click on a deck card; reset to zero when a drag starts.
    /// </summary>
    private float lastClickTime;

    //Cache Variables

    private UI_DeckVisual deckVisual;
    /// <summary>
    /// Sprites by resource path, including null results for missing resources, so each path goes
    /// through Resources.Load once.
    /// </summary>
    private Dictionary<string, Sprite> spriteCache = new Dictionary<string, Sprite>();

    //DeckSaveVariables

    private bool needsSave = false;
    /// <summary>
    /// Running DelayedSave coroutine, or null when none is pending; SaveCurrentDeck starts a new
    /// one only while this is null.
    /// </summary>
    private Coroutine saveCoroutine = null;

    /// <summary>
    /// Caches the deck visual and loads both saves, then defers the rest of the setup to a
    /// coroutine. If stats fail to load, setup stops here and no cards, toggles or dropdown options
    /// are built.
    /// </summary>
    private void Start()
    {
        // Cache components

        deckVisual = deckManager.GetComponent<UI_DeckVisual>();

        // Load player data

        PlayerStats playerStats = StatsSaveLoadManager.LoadStats();
        // A missing deck save is replaced with an empty PlayerDecks so later writes to
        // player1CardKeys have an object to use.
        playerDecks = DeckSaveLoadManager.LoadDecks() ?? new PlayerDecks();

        if (playerStats == null)
        {
            Debug.LogError("Failed to load player stats.");
            return;
        }

        // Start coroutine to finish initialization

        StartCoroutine(DelayStart());
    }

    /// <summary>
    /// Waits 0.2 seconds, then builds the screen in dependency order: toggles before filtering,
    /// collection objects before the collection list is filled, and the deck pool before a deck is
    /// selected through the dropdown.
    /// </summary>
    private IEnumerator DelayStart()
    {
        yield return new WaitForSeconds(.2f);

        SetupToggles();
        CacheAllCollectionCards();
        CacheAllDeckCards();
        UpdateCardsCollection();
        // Fills the dropdown and, through RestoreLastSelectedDeck, selects a deck; the selection
        // coroutine runs up to its first yield at once, so the deck view is filled by the time the
        // loop below runs.
        UpdateDeckDropdown();

        // Re-registers drag events on the deck cards just activated; AddCardEventTriggers clears
        // existing entries first, so the triggers added in CacheAllDeckCards are replaced rather
        // than doubled.
        foreach (GameObject deckCard in instantiatedDeckCards)
        {
            AddCardEventTriggers(deckCard); // Assign drop events
        }
    }

    /// <summary>
    /// Builds one hidden collection object per card in the dictionary. availableCollectionCards is
    /// still empty here, so SetupCard leaves every count flag off; UpdateCollectionCardList later
    /// sets counts and visibility. If two cards share a cardNameKey, the later one replaces the map
    /// entry and the earlier object stays hidden and untracked.
    /// </summary>
    private void CacheAllCollectionCards()
    {
        foreach (Card card in cardDictionary.cards)
        {
            GameObject cardObject = Instantiate(collectionCardPrefab, collectionScrollViewContent);
            UI_CardDetail cardDetail = cardObject.GetComponent<UI_CardDetail>();
            SetupCard(card, cardDetail, true);

            allCollectionCards[card.cardNameKey] = cardObject;
            cardObject.SetActive(false);
        }
    }

    /// <summary>
    /// Pre-builds 40 hidden deck-card objects with drag events, one per deck slot, so adding a card
    /// reuses an object instead of instantiating one.
    /// </summary>
    private void CacheAllDeckCards()
    {
        for (int i = 0; i < 40; i++)
        {
            GameObject deckCardObject = Instantiate(deckCardPrefab, deckScrollViewContent);
            deckCardObject.GetComponent<UI_CardDetail>();
            deckCardObject.SetActive(false);
            allDeckCards.Add(deckCardObject);
            AddCardEventTriggers(deckCardObject); // Assign drop events
        }
    }

    /// <summary>
    /// Recomputes the available counts, for the selected deck if there is one or as the whole owned
    /// collection otherwise, then refreshes the collection objects and the filters. Its body
    /// matches UpdateCardsCollection.
    /// </summary>
    public void UpdateCardsButton()
    {
        PlayerStats playerStats = StatsSaveLoadManager.LoadStats();

        if (playerStats == null)
        {
            Debug.LogError("Failed to load player stats.");
            return;
        }

        if (playerStats.playerCards == null)
        {
            playerStats.playerCards = new Dictionary<string, int>();
        }

        if (selectedDeck != null)
        {
            string selectedDeckName = selectedDeck.GetDeckName();

            if (!playerStats.playerDeckCards.ContainsKey(selectedDeckName))
            {
                playerStats.playerDeckCards[selectedDeckName] = new Dictionary<string, int>();
            }

            UpdateAvailableCollectionCards(selectedDeckName);
        }
        else
        {
            // With no deck selected, every owned copy counts as available.
            availableCollectionCards = new Dictionary<string, int>(playerStats.playerCards);
        }

        UpdateCollectionCardList();
        UpdateCardVisibility();
    }

    /// <summary>
    /// Lists only decks whose card counts sum to exactly 40, in the order of the playerDecks keys;
    /// a deck holding 38 cards, for example, is left out until it reaches 40. It then restores the
    /// selection and requests a deck save.
    /// </summary>
    public void UpdateDeckDropdown()
    {
        if (!deckDropdown)
        {
            return;
        }

        PlayerStats playerStats = StatsSaveLoadManager.LoadStats();

        // Create a new list of options based on the current state

        List<TMP_Dropdown.OptionData> currentOptions = new List<TMP_Dropdown.OptionData>();

        foreach (string deckName in playerStats.playerDecks.Keys)
        {
            int deckCardCount = playerStats.playerDeckCards.ContainsKey(deckName)
                ? playerStats.playerDeckCards[deckName].Values.Sum()
                : 0;

            // A deck with no count map sums to 0 and is skipped like any incomplete deck.
            if (deckCardCount == 40)
            {
                currentOptions.Add(new TMP_Dropdown.OptionData(deckName));
            }
        }

        // Check if the current options are different from the cached options

        if (!AreDropdownOptionsEqual(currentOptions, cachedOptions))
        {
            // Clear the dropdown and add the new options

            deckDropdown.ClearOptions();
            deckDropdown.AddOptions(currentOptions);
            cachedOptions = currentOptions; // Update the cache
        }

        // Ensure the event listener is added only once

        deckDropdown.onValueChanged.RemoveListener(DeckDropdownChanged);
        // Removing first keeps exactly one registration when this method runs again, as it does
        // from DelayedSave when a newly completed deck is missing from the options.
        deckDropdown.onValueChanged.AddListener(DeckDropdownChanged);

        // Runs on every call, so the selected deck is reloaded even when the options did not
        // change.
        RestoreLastSelectedDeck();
        SaveCurrentDeck();
    }

    /// <summary>
    /// Compares options by text and position; the same names in another order count as different,
    /// which forces a rebuild.
    /// </summary>
    private bool AreDropdownOptionsEqual(List<TMP_Dropdown.OptionData> list1, List<TMP_Dropdown.OptionData> list2)
    {
        if (list1.Count != list2.Count)
        {
            return false;
        }

        for (int i = 0; i < list1.Count; i++)
        {
            if (list1[i].text != list2[i].text)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Selects the last deck the player chose if it is still among the options, else the first
    /// option; with no options nothing is selected and selectedDeck keeps its value.
    /// </summary>
    private void RestoreLastSelectedDeck()
    {
        PlayerStats playerStats = StatsSaveLoadManager.LoadStats();
        if (!string.IsNullOrEmpty(playerStats.lastSelectedDeckName) &&
        deckDropdown.options.Any(option => option.text == playerStats.lastSelectedDeckName))
        {
            int lastDeckIndex = deckDropdown.options.FindIndex(option => option.text == playerStats.lastSelectedDeckName);
            if (lastDeckIndex != -1)
            {
                // SetValueWithoutNotify keeps the dropdown listener from firing, so the explicit
                // DeckDropdownChanged call below loads the deck exactly once.
                deckDropdown.SetValueWithoutNotify(lastDeckIndex);
                deckDropdown.RefreshShownValue();
                DeckDropdownChanged(lastDeckIndex);
            }
        }

        else if (deckDropdown.options.Count > 0)
        {
            // Falls back to the first complete deck when the remembered name is empty or no longer
            // listed.
            deckDropdown.SetValueWithoutNotify(0);
            deckDropdown.RefreshShownValue();
            DeckDropdownChanged(0);
        }
    }

    /// <summary>
    /// Stores the chosen name as lastSelectedDeckName before loading it, so RestoreLastSelectedDeck
    /// picks the same deck next time.
    /// </summary>
    private void DeckDropdownChanged(int index)
    {
        string selectedDeckName = deckDropdown.options[index].text;

        // Update PlayerStats

        PlayerStats playerStats = StatsSaveLoadManager.LoadStats();
        playerStats.lastSelectedDeckName = selectedDeckName;
        StatsSaveLoadManager.SaveStats(playerStats);

        // Reload the deck with optimized asynchronous handling

        StartCoroutine(LoadSelectedDeck(selectedDeckName));
    }

    /// <summary>
    /// Switches the highlighted deck in the deck manager, then selects it here, which recomputes
    /// availability and redraws the deck view and stats. The yields spread the stats panel and deck
    /// visual refresh over later frames.
    /// </summary>
    private IEnumerator LoadSelectedDeck(string selectedDeckName)
    {
        UI_Deck newSelectedDeck = deckManager.GetDeckByName(selectedDeckName);

        // The previous deck is deselected before the new one is selected, so only one deck is
        // marked at a time.
        if (selectedDeck != null)
        {
            selectedDeck.Deselect();
        }

        deckManager.selectedDeck = newSelectedDeck;
        deckManager.selectedDeck.Select();
        SelectDeck(newSelectedDeck);
        yield return null;

        UpdateDeckStatsUI();
        deckVisual.UpdateDeckVisual(selectedDeck);
        yield return null;

        SaveCurrentDeck();
    }

    /// <summary>
    /// Looks up a deck by name and hands it to the deck manager's selection; an unknown name does
    /// nothing.
    /// </summary>
    private void SelectDeckByName(string deckName)
    {
        UI_Deck deckToSelect = deckManager.GetDeckByName(deckName);

        if (deckToSelect != null)
        {
            deckManager.SelectDeck(deckToSelect);
        }
    }

    /// <summary>
    /// Rebuilds availableCollectionCards, then refreshes counts, flags and filter visibility of
    /// every collection object; same steps as UpdateCardsButton.
    /// </summary>
    public void UpdateCardsCollection()
    {
        PlayerStats playerStats = StatsSaveLoadManager.LoadStats();

        if (playerStats == null)
        {
            Debug.LogError("Failed to load player stats.");
            return;
        }

        if (playerStats.playerCards == null)
        {
            playerStats.playerCards = new Dictionary<string, int>();
        }

        if (selectedDeck != null)
        {
            string selectedDeckName = selectedDeck.GetDeckName();

            if (!playerStats.playerDeckCards.ContainsKey(selectedDeckName))
            {
                playerStats.playerDeckCards[selectedDeckName] = new Dictionary<string, int>();
            }

            UpdateAvailableCollectionCards(selectedDeckName);
        }
        else
        {
            availableCollectionCards = new Dictionary<string, int>(playerStats.playerCards);
        }

        UpdateCollectionCardList();
        UpdateCardVisibility();
    }

    /// <summary>
    /// Maps each toggle to its period or type number and makes any change re-run the filter.
    /// Dictionary.Add throws on a repeated key, so this must run once; DelayStart calls it.
    /// </summary>
    public void SetupToggles()
    {
        periodToggles.Add(0, toggleRenaissance);
        periodToggles.Add(1, toggleBaroque);
        periodToggles.Add(2, toggleClassical);
        periodToggles.Add(3, toggleRomantic);
        periodToggles.Add(4, toggleImpressionism);
        periodToggles.Add(5, toggleModernism);
        periodToggles.Add(6, toggleConductor);

        typeToggles.Add(0, toggleComposer);
        typeToggles.Add(1, toggleSheetMusic);
        typeToggles.Add(2, toggleInstrument);
        typeToggles.Add(3, toggleAction);

        // Assign event listeners

        foreach (Toggle toggle in periodToggles.Values)
        {
            // The listener ignores the toggle's new value and re-reads every toggle through
            // IsCardVisible.
            toggle.onValueChanged.AddListener(delegate { UpdateCardVisibility(); });
        }

        foreach (Toggle toggle in typeToggles.Values)
        {
            toggle.onValueChanged.AddListener(delegate { UpdateCardVisibility(); });
        }

        UpdateCardVisibility();
    }

    /// <summary>
    /// Copies the owned counts and subtracts the deck's counts. For example, owning 3 of a card
    /// with 2 in the deck leaves 1 available; with 3 in the deck the key is removed. Deck cards the
    /// player does not own are ignored.
    /// </summary>
    private void UpdateAvailableCollectionCards(string deckName)
    {
        PlayerStats playerStats = StatsSaveLoadManager.LoadStats();

        availableCollectionCards = new Dictionary<string, int>(playerStats.playerCards);

        if (!playerStats.playerDeckCards.ContainsKey(deckName))
        {
            playerStats.playerDeckCards[deckName] = new Dictionary<string, int>();
        }

        foreach (var card in playerStats.playerDeckCards[deckName])
        {
            if (availableCollectionCards.ContainsKey(card.Key))
            {
                availableCollectionCards[card.Key] -= card.Value;
                if (availableCollectionCards[card.Key] <= 0)
                {
                    availableCollectionCards.Remove(card.Key);
                }
            }
        }
    }

    /// <summary>
    /// Applies availableCollectionCards to every collection object: an available card shows its
    /// count and flags only when more than one copy remains and is shown if it passes the filters;
    /// an unavailable card is cleared and hidden. An amount of 1 gives empty text and hidden flags,
    /// while 3 gives "3" with flags shown.
    /// </summary>
    private void UpdateCollectionCardList()
    {
        PlayerStats playerStats = StatsSaveLoadManager.LoadStats();

        foreach (var kvp in allCollectionCards)
        {
            string cardNameKey = kvp.Key;
            GameObject cardObject = kvp.Value;
            UI_CardDetail cardDetail = cardObject.GetComponent<UI_CardDetail>();

            if (availableCollectionCards.ContainsKey(cardNameKey))
            {
                int amount = availableCollectionCards[cardNameKey];
                cardDetail.amountText.text = amount > 1 ? amount.ToString() : "";
                bool showFlag = amount > 1;

                foreach (var flagImage in cardDetail.flagImage)
                {
                    flagImage.gameObject.SetActive(showFlag);
                }
                cardObject.SetActive(IsCardVisible(cardDictionary.GetCardByNameKey(cardNameKey)));
            }

            else
            {
                foreach (var flagImage in cardDetail.flagImage)
                {
                    flagImage.gameObject.SetActive(false);
                }
                cardDetail.amountText.text = "";
                cardObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Re-applies the filters without touching counts or flags; cards with no available copies stay
    /// hidden whatever the toggles say.
    /// </summary>
    private void UpdateCardVisibility()
    {
        foreach (var kvp in allCollectionCards)
        {
            string cardNameKey = kvp.Key;
            GameObject cardObject = kvp.Value;

            if (availableCollectionCards.ContainsKey(cardNameKey))
            {
                Card card = cardDictionary.GetCardByNameKey(cardNameKey);
                bool isVisible = IsCardVisible(card);
                cardObject.SetActive(isVisible);
            }
            else
            {
                cardObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// A card is shown only when both its period toggle and its type toggle are on. For example,
    /// period 2 and type 1 need toggleClassical and toggleSheetMusic on; a period outside 0 to 6 or
    /// a type outside 0 to 3 hides it. The card must be non-null.
    /// </summary>
    private bool IsCardVisible(Card card)
    {
        bool periodVisible = periodToggles.ContainsKey(card.cardPeriodN) && periodToggles[card.cardPeriodN].isOn;
        // The toggle is found by position in the key list once ContainsKey has confirmed the type
        // number is a key.
        bool typeVisible = typeToggles.ContainsKey(card.cardTypeN) && typeToggles[typeToggles.Keys.ToList()[card.cardTypeN]].isOn;
        return periodVisible && typeVisible;
    }

    /// <summary>
    /// Fills a card object's texts and sprites from the card definition and wires its button:
    /// collection objects add the card on click, deck objects go through the double-click check. A
    /// null card or detail leaves the object untouched.
    /// </summary>
    private void SetupCard(Card card, UI_CardDetail cardDetail, bool isFromCollection)
    {
        if (card == null)
        {
            return;
        }

        if (cardDetail == null)
        {
            return;
        }

        cardDetail.cardNameKey = card.cardNameKey;

        cardDetail.cardName.text = card.cardName;
        cardDetail.cardType.text = card.cardType;
        cardDetail.cardSubtype.text = card.cardSubtype;
        // Type 3 cards show no concert points.
        cardDetail.cardConcertPoints.text = card.cardTypeN == 3 ? "" : card.cardConcertPoints.ToString();
        cardDetail.cardInspirationPoints.text = card.cardInspirationPoints.ToString();
        cardDetail.cardDescription.text = card.cardDescription;
        // Artwork is loaded by card key from Resources under Artwork, through the sprite cache.
        cardDetail.artworkImage.sprite = LoadSprite("Artwork/" + card.cardNameKey);
        cardDetail.cardBackgroundImage.sprite = LoadSprite(GetBackgroundPath(card));

        // Deck objects never show count flags; collection objects show them only when more than
        // one copy is available.
        bool showFlag = isFromCollection && availableCollectionCards.ContainsKey(card.cardNameKey) && availableCollectionCards[card.cardNameKey] > 1;

        foreach (var flagImage in cardDetail.flagImage)
        {
            flagImage.gameObject.SetActive(showFlag);
        }

        cardDetail.amountText.text = showFlag ? availableCollectionCards[card.cardNameKey].ToString() : "";

        Button cardButton = cardDetail.GetComponent<Button>();
        // Clearing first keeps one click handler per object, since pooled deck objects are set up
        // again for each new card.
        cardButton.onClick.RemoveAllListeners();

        if (isFromCollection)
        {
            cardButton.onClick.AddListener(() => AddCardToDeck(card));
        }
        else
        {
            cardButton.onClick.AddListener(() => OnCardClick(card, cardDetail.gameObject));
        }
    }

    /// <summary>
    /// Treats a second click within clickTimeThreshold as a double click and removes the card.
    /// Clicks at 10.0 and 10.2 seconds are 0.2 apart, within 0.25, so the card is removed; clicks
    /// at 10.0 and 10.4 only record 10.4 as the new first click.
    /// </summary>
    private void OnCardClick(Card card, GameObject cardObject)
    {
        if (Time.time - lastClickTime <= clickTimeThreshold)
        {
            RemoveCardFromDeck(card);
        }

        else
        {
            lastClickTime = Time.time;
        }
    }

    /// <summary>
    /// Requires a selected deck and at least one available copy; the 40-card limit is checked
    /// inside the coroutine.
    /// </summary>
    private void AddCardToDeck(Card card)
    {
        if (selectedDeck != null && availableCollectionCards.ContainsKey(card.cardNameKey) && availableCollectionCards[card.cardNameKey] > 0)
        {
            StartCoroutine(AddCardToDeckCoroutine(card));
        }
    }

    /// <summary>
    /// Updates and saves the stats first, then activates a pooled deck object and refreshes the
    /// collection, filters, stats panel and deck visual one frame apart. Both the ordered key list
    /// and the count map in the stats are updated so they stay in step.
    /// </summary>
    private IEnumerator AddCardToDeckCoroutine(Card card)
    {
        PlayerStats playerStats = StatsSaveLoadManager.LoadStats();

        string selectedDeckName = selectedDeck.GetDeckName();

        if (!playerStats.playerDeckCards.ContainsKey(selectedDeckName))
        {
            playerStats.playerDeckCards[selectedDeckName] = new Dictionary<string, int>();
        }

        if (!playerStats.playerDecks.ContainsKey(selectedDeckName))
        {
            playerStats.playerDecks[selectedDeckName] = new List<string>();
        }

        var deckCards = playerStats.playerDeckCards[selectedDeckName];

        // The limit uses the ordered key list, not the count map; a full deck shows the localized
        // CardLimit message and changes nothing.
        if (playerStats.playerDecks[selectedDeckName].Count >= 40)
        {
            deckManager.SetLogText(LeanLocalization.GetTranslationText("CardLimit"));
            yield break;
        }

        // Appending puts the new card at the end of the deck order.
        playerStats.playerDecks[selectedDeckName].Add(card.cardNameKey);

        if (deckCards.ContainsKey(card.cardNameKey))
        {
            deckCards[card.cardNameKey]++;
        }

        else
        {
            deckCards[card.cardNameKey] = 1;
        }

        // The copy is taken from the in-memory map only; the next UpdateAvailableCollectionCards
        // recomputes it from the saved stats.
        availableCollectionCards[card.cardNameKey]--;

        if (availableCollectionCards[card.cardNameKey] <= 0)
        {
            availableCollectionCards.Remove(card.cardNameKey);
        }

        // Saved before any UI change, so the refresh steps below, which load stats again, see the
        // new deck contents.
        StatsSaveLoadManager.SaveStats(playerStats);

        yield return null;

        // Null when all 40 pool objects are active; the stats are still updated but no deck object
        // appears.
        GameObject deckCardObject = GetInactiveDeckCard();

        if (deckCardObject != null)
        {
            UI_CardDetail cardDetail = deckCardObject.GetComponent<UI_CardDetail>();
            SetupCard(card, cardDetail, false);
            deckCardObject.SetActive(true);
            // Added at the end of the tracking list, matching the append to the ordered keys.
            instantiatedDeckCards.Add(deckCardObject);
            Button cardButton = cardDetail.GetComponent<Button>();
            cardButton.onClick.RemoveAllListeners();
            cardButton.onClick.AddListener(() => OnCardClick(card, deckCardObject));
        }

        UpdateCollectionCardList();
        yield return null;

        UpdateCardVisibility();
        yield return null;

        UpdateDeckStatsUI();
        yield return null;

        deckVisual.UpdateDeckVisual(selectedDeck);

        // Requests a debounced deck save, which writes the deck save only when the deck has
        // exactly 40 keys.
        SaveCurrentDeck();

        // Asignar los EventTriggers

        if (deckCardObject != null)
        {
            // The object is set up again and gets its drag events here, so a newly added card can
            // be reordered like the ones built at selection time.
            UI_CardDetail cardDetail = deckCardObject.GetComponent<UI_CardDetail>();
            SetupCard(card, cardDetail, false);
            deckCardObject.SetActive(true);
            AddCardEventTriggers(deckCardObject);
            Button cardButton = cardDetail.GetComponent<Button>();
            cardButton.onClick.RemoveAllListeners();
            cardButton.onClick.AddListener(() => OnCardClick(card, deckCardObject));
        }
    }

    /// <summary>
    /// Returns the first inactive pool object in pool order, or null after logging when every
    /// object is active.
    /// </summary>
    private GameObject GetInactiveDeckCard()
    {
        foreach (GameObject card in allDeckCards)
        {
            if (card != null && !card.activeSelf)
            {
                return card;
            }
        }

        Debug.LogError("No inactive deck cards available.");

        return null;
    }

    /// <summary>
    /// Does nothing without a selected deck; the coroutine updates the stats, returns the copy to
    /// the available counts and hides one matching deck object.
    /// </summary>
    private void RemoveCardFromDeck(Card card)
    {
        if (selectedDeck != null)
        {
            StartCoroutine(RemoveCardFromDeckCoroutine(card));
        }
    }

    /// <summary>
    /// Decrements the count map and drops the key at zero, removes one entry from the ordered list,
    /// and saves before touching the UI. A key absent from the deck leaves the stats unchanged but
    /// still adds one available copy.
    /// </summary>
    private IEnumerator RemoveCardFromDeckCoroutine(Card card)
    {
        PlayerStats playerStats = StatsSaveLoadManager.LoadStats();

        string selectedDeckName = selectedDeck.GetDeckName();

        if (playerStats.playerDeckCards.ContainsKey(selectedDeckName))
        {
            var deckCards = playerStats.playerDeckCards[selectedDeckName];
            if (deckCards.ContainsKey(card.cardNameKey))
            {
                deckCards[card.cardNameKey]--;

                if (deckCards[card.cardNameKey] <= 0)
                {
                    deckCards.Remove(card.cardNameKey);
                }
            }
        }

        if (playerStats.playerDecks.ContainsKey(selectedDeckName))
        {
            // List.Remove drops the first entry with this key in deck order.
            playerStats.playerDecks[selectedDeckName].Remove(card.cardNameKey);
        }

        // Restaurar la carta en la colección

        if (availableCollectionCards.ContainsKey(card.cardNameKey))
        {
            // A card whose available count reached zero was removed from the map, so it comes back
            // with a count of 1.
            availableCollectionCards[card.cardNameKey]++;
        }

        else
        {
            availableCollectionCards[card.cardNameKey] = 1;
        }

        StatsSaveLoadManager.SaveStats(playerStats);

        yield return null;

        // Encontrar la carta específica del mazo y desactivarla

        GameObject specificDeckCard = FindDeckCardObject(card.cardNameKey);

        // FindDeckCardObject searches from the end, so the most recently activated matching object
        // is hidden; a null result leaves the view unchanged.
        if (specificDeckCard != null)
        {
            specificDeckCard.SetActive(false);
            instantiatedDeckCards.Remove(specificDeckCard);
        }

        UpdateCollectionCardList();
        yield return null;

        UpdateCardVisibility();
        yield return null;

        UpdateDeckStatsUI();
        yield return null;

        deckVisual.UpdateDeckVisual(selectedDeck);

        SaveCurrentDeck();
    }

    /// <summary>
    /// Scans the active tracked deck objects from last to first and returns the first whose key
    /// matches, or null when none does.
    /// </summary>
    private GameObject FindDeckCardObject(string cardNameKey)
    {
        for (int i = instantiatedDeckCards.Count - 1; i >= 0; i--)
        {
            GameObject card = instantiatedDeckCards[i];

            if (card.activeSelf)
            {
                UI_CardDetail detail = card.GetComponent<UI_CardDetail>();

                if (detail.cardNameKey == cardNameKey)
                {
                    return card;
                }
            }
        }
        return null;
    }

    //DeckManager and Selected Deck UpdateDeckView

    public void SelectDeck(UI_Deck deck)
    {
        // The deck must be non-null, since its name is read at once; DeselectDeck is the way to
        // clear the selection.
        selectedDeck = deck;

        UpdateAvailableCollectionCards(deck.GetDeckName());
        UpdateDeckView();
        UpdateDeckStatsUI();
    }

    /// <summary>
    /// Only clears the reference; the deck view, stats panel and available counts keep their last
    /// state.
    /// </summary>
    public void DeselectDeck()
    {
        selectedDeck = null;
    }

    /// <summary>
    /// Hides the whole pool, then activates one pool object per key of the selected deck in deck
    /// order. The ordered key list is used when it has entries; otherwise one is rebuilt from the
    /// count map and saved, and with neither the view stays empty after a warning.
    /// </summary>
    public void UpdateDeckView()
    {
        foreach (GameObject card in allDeckCards)
        {
            if (card != null)
            {
                card.SetActive(false);
            }
        }

        // Emptied before refilling so the tracking list holds exactly the objects activated below.
        instantiatedDeckCards.Clear();

        if (selectedDeck != null)
        {
            PlayerStats playerStats = StatsSaveLoadManager.LoadStats();

            string selectedDeckName = selectedDeck.GetDeckName();
            List<string> cardKeys = null;

            // The ordered list is the source of the deck order; an empty list falls through to the
            // count map.
            if (playerStats.playerDecks.ContainsKey(selectedDeckName) && playerStats.playerDecks[selectedDeckName].Count > 0)
            {
                cardKeys = playerStats.playerDecks[selectedDeckName];
            }

            else if (playerStats.playerDeckCards.ContainsKey(selectedDeckName))
            {
                // Rebuilds order from counts by repeating each key by its count; counts of 2 and 1
                // give three entries, the first key twice, in the map's enumeration order.
                cardKeys = new List<string>();
                foreach (var cardPair in playerStats.playerDeckCards[selectedDeckName])
                {
                    for (int i = 0; i < cardPair.Value; i++)
                    {
                        cardKeys.Add(cardPair.Key);
                    }
                }

                // Saving the rebuilt list lets later loads use the ordered list directly.
                playerStats.playerDecks[selectedDeckName] = cardKeys;
                StatsSaveLoadManager.SaveStats(playerStats);
            }

            else
            {
                Debug.LogWarning($"El mazo '{selectedDeckName}' no tiene datos en 'playerDecks' ni en 'playerDeckCards'.");
                return;
            }

            int index = 0;
            foreach (string cardKey in cardKeys)
            {
                // Keys beyond the 40 pool objects are not shown.
                if (index >= allDeckCards.Count) break;

                Card card = cardDictionary.GetCardByNameKey(cardKey);
                GameObject deckCard = allDeckCards[index];

                if (deckCard != null)
                {
                    UI_CardDetail cardDetail = deckCard.GetComponent<UI_CardDetail>();
                    SetupCard(card, cardDetail, false);
                    deckCard.SetActive(true);
                    instantiatedDeckCards.Add(deckCard);
                    // Pool objects are reused in pool order, so their sibling position is set to
                    // match the deck order that SaveCardOrder later reads back.
                    deckCard.transform.SetSiblingIndex(index);
                    index++;
                }
            }

            // Forces the layout to recompute now so the cards are placed in this frame.
            LayoutRebuilder.ForceRebuildLayoutImmediate(deckScrollViewContent.GetComponent<RectTransform>());
        }
    }

    /// <summary>
    /// Reads the selected deck's count map from the saved stats and fills the stats panel: total
    /// against 40, counts per type and one icon per period present. With no deck selected or no
    /// count map for it, it logs and leaves the panel as it was.
    /// </summary>
    public void UpdateDeckStatsUI()
    {
        if (selectedDeck == null)
        {
            Debug.LogWarning("No deck selected.");
            return;
        }

        PlayerStats playerStats = StatsSaveLoadManager.LoadStats();
        string selectedDeckName = selectedDeck.GetDeckName();

        if (!playerStats.playerDeckCards.ContainsKey(selectedDeckName))
        {
            Debug.LogWarning($"Deck '{selectedDeckName}' no tiene un conjunto asociado en 'playerDeckCards'.");
            return;
        }

        var deck = playerStats.playerDeckCards[selectedDeckName];

        // The total includes every card, even one of a type outside 0 to 3 that no counter below
        // picks up.
        int totalCards = deck.Values.Sum();
        int composerCount = 0;
        int sheetMusicCount = 0;
        int instrumentCount = 0;
        int actionCount = 0;
        // One flag per period number 0 to 6, in the same order as periodImages below.
        bool[] periodsFound = new bool[7];

        foreach (var cardPair in deck)
        {
            Card card = cardDictionary.GetCardByNameKey(cardPair.Key);

            if (card != null)
            {
                switch (card.cardTypeN)
                {
                    case 0:
                        composerCount += cardPair.Value;
                        break;

                    case 1:
                        sheetMusicCount += cardPair.Value;
                        break;

                    case 2:
                        instrumentCount += cardPair.Value;
                        break;

                    case 3:
                        actionCount += cardPair.Value;
                        break;
                }

                // Cards not found in the dictionary, or with a period outside 0 to 6, add to the
                // total but mark no period.
                if (card.cardPeriodN >= 0 && card.cardPeriodN < periodsFound.Length)
                {
                    periodsFound[card.cardPeriodN] = true;
                }
            }
        }

        foreach (GameObject deckObject in needMoreCards)
        {
            deckObject.SetActive(totalCards < 40);
        }

        deckNameText.text = selectedDeckName;

        // Red total text marks an incomplete deck, in step with the needMoreCards objects above.
        if (totalCards < 40)
        {
            totalCardsText.color = Color.red;
        }
        else
        {
            totalCardsText.color = Color.white;
        }

        separator.SetActive(true);
        totalCardsText.text = LeanLocalization.GetTranslationText("Cards") + ": " + totalCards + "/40";
        composerCountText.text = LeanLocalization.GetTranslationText("Composer") + ": " + composerCount;
        sheetMusicCountText.text = LeanLocalization.GetTranslationText("Sheet Music") + ": " + sheetMusicCount;
        instrumentCountText.text = LeanLocalization.GetTranslationText("Instrument") + ": " + instrumentCount;
        actionCountText.text = LeanLocalization.GetTranslationText("Action") + ": " + actionCount;

        GameObject[] periodImages = {
            renaissancePeriodImage, baroquePeriodImage, classicalPeriodImage,
            romanticPeriodImage, impressionismPeriodImage, modernismPeriodImage, conductorPeriodImage
        };

        // Icons of the periods present are packed left to right in 150-unit steps from -450. A
        // deck with only period 1 and period 3 cards shows the Baroque icon at -450 and the
        // Romantic icon at -300, with the rest hidden.
        Vector3[] xPositions = {
            new Vector3(-450, 0, 0), new Vector3(-300, 0, 0), new Vector3(-150, 0, 0),
            new Vector3(0, 0, 0), new Vector3(150, 0, 0), new Vector3(300, 0, 0), new Vector3(450, 0, 0)
        };

        int activePosition = 0;
        for (int i = 0; i < periodsFound.Length; i++)
        {
            if (periodsFound[i])
            {
                periodImages[i].SetActive(true);
                periodImages[i].transform.localPosition = xPositions[activePosition++];
            }

            else
            {
                periodImages[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Empties every stats text and hides the separator, the needMoreCards objects and all period
    /// icons; nothing is read from the save.
    /// </summary>
    public void ClearDeckStatsUI()
    {
        deckNameText.text = "";
        totalCardsText.text = "";
        composerCountText.text = "";
        sheetMusicCountText.text = "";
        instrumentCountText.text = "";
        actionCountText.text = "";
        separator.SetActive(false);

        foreach (GameObject deckObject in needMoreCards)
        {
            deckObject.SetActive(false);
        }

        GameObject[] allPeriodImages = {
            renaissancePeriodImage, baroquePeriodImage, classicalPeriodImage,
            romanticPeriodImage, impressionismPeriodImage, modernismPeriodImage, conductorPeriodImage
        };

        foreach (GameObject periodImage in allPeriodImages)
        {
            periodImage.SetActive(false);
        }
    }

    /// <summary>
    /// Hides every child of the deck content and forgets the tracked objects; the pool objects stay
    /// in allDeckCards for GetInactiveDeckCard to reuse.
    /// </summary>
    public void ClearDeckScrollView()
    {
        foreach (Transform child in deckScrollViewContent)
        {
            child.gameObject.SetActive(false);
        }

        instantiatedDeckCards.Clear();
    }

    /// <summary>
    /// Builds a Resources path from type and period: a type 3 card of period 1 gives "Cards BG/UI
    /// Action Card Baroque", and any other type of period 0 gives "Cards BG/UI Card Renaissance".
    /// </summary>
    private string GetBackgroundPath(Card card)
    {
        string basePath = card.cardTypeN == 3 ? "Cards BG/UI Action Card" : "Cards BG/UI Card";
        return basePath + " " + GetPeriodName(card.cardPeriodN);
    }

    /// <summary>
    /// Period numbers outside 0 to 6 map to "Unknown", which LoadSprite then looks up like any
    /// other path.
    /// </summary>
    private string GetPeriodName(int periodN)
    {
        switch (periodN)
        {
            case 0: return "Renaissance";
            case 1: return "Baroque";
            case 2: return "Classical";
            case 3: return "Romantic";
            case 4: return "Impressionism";
            case 5: return "Modernism";
            case 6: return "Conductor";
            default: return "Unknown";
        }
    }

    /// <summary>
    /// Returns the cached sprite for a path or loads and caches it. A failed load logs a warning
    /// once and the null result is cached, so the same path returns null later without another
    /// lookup.
    /// </summary>
    private Sprite LoadSprite(string resourcePath)
    {
        if (!spriteCache.TryGetValue(resourcePath, out Sprite sprite))
        {
            sprite = Resources.Load<Sprite>(resourcePath);

            if (sprite == null)
            {
                Debug.LogWarning("No se encontró el recurso en " + resourcePath);
            }

            spriteCache[resourcePath] = sprite;
        }

        return sprite;
    }

    /// <summary>
    /// Marks a save as pending and starts DelayedSave only if none is running, so several calls in
    /// quick succession produce one save half a second after the first.
    /// </summary>
    private void SaveCurrentDeck()
    {
        needsSave = true;

        if (saveCoroutine == null)
        {
            saveCoroutine = StartCoroutine(DelayedSave());
        }
    }

    /// <summary>
    /// After the delay, copies the selected deck's ordered keys into the deck save and writes it
    /// only when there are exactly 40. With no selected deck or no ordered list for it, nothing is
    /// written; the flags are cleared either way so the next request starts a new delay.
    /// </summary>
    private IEnumerator DelayedSave()
    {
        yield return new WaitForSeconds(0.5f);

        // Both flags are read after the wait, so requests made during the delay are covered by
        // this run and the deck written is the one selected when the delay ends.
        if (needsSave && selectedDeck != null)
        {
            PlayerStats playerStats = StatsSaveLoadManager.LoadStats();
            string selectedDeckName = selectedDeck.GetDeckName();

            if (playerStats.playerDecks.ContainsKey(selectedDeckName))
            {
                List<string> cardKeys = playerStats.playerDecks[selectedDeckName];
                // player1CardKeys is overwritten even when the count is not 40 and the file write
                // is skipped.
                playerDecks.player1CardKeys = new List<string>(cardKeys);

                // Verificar que el mazo tiene exactamente 40 cartas

                if (playerDecks.player1CardKeys.Count == 40)
                {
                    DeckSaveLoadManager.SaveDecks(playerDecks);
                    Debug.Log($"Mazo '{selectedDeckName}' guardado con 40 cartas.");
                    // A deck that just reached 40 cards is not yet in the dropdown, so the options
                    // are rebuilt to include it; that rebuild also reselects a deck and requests
                    // another save.
                    if (!deckDropdown.options.Exists(option => option.text == selectedDeckName))
                    {
                        UpdateDeckDropdown();
                    }
                }
                else
                {
                    Debug.LogWarning($"El mazo '{selectedDeckName}' tiene {playerDecks.player1CardKeys.Count} cartas y no se guardará porque no tiene exactamente 40 cartas.");
                }
            }
        }

        needsSave = false;
        saveCoroutine = null;
    }

    void OnDestroy()
    {
        // Unregister the method that responds to the toggle.

        toggleRenaissance.onValueChanged.RemoveListener(delegate { UpdateCardVisibility(); });
        toggleBaroque.onValueChanged.RemoveListener(delegate { UpdateCardVisibility(); });
        toggleClassical.onValueChanged.RemoveListener(delegate { UpdateCardVisibility(); });
        toggleRomantic.onValueChanged.RemoveListener(delegate { UpdateCardVisibility(); });
        toggleImpressionism.onValueChanged.RemoveListener(delegate { UpdateCardVisibility(); });
        toggleModernism.onValueChanged.RemoveListener(delegate { UpdateCardVisibility(); });
        toggleConductor.onValueChanged.RemoveListener(delegate { UpdateCardVisibility(); });

        toggleComposer.onValueChanged.RemoveListener(delegate { UpdateCardVisibility(); });
        toggleSheetMusic.onValueChanged.RemoveListener(delegate { UpdateCardVisibility(); });
        toggleInstrument.onValueChanged.RemoveListener(delegate { UpdateCardVisibility(); });
        toggleAction.onValueChanged.RemoveListener(delegate { UpdateCardVisibility(); });

        // DeckDropdownChanged is passed as the same method group registered in UpdateDeckDropdown,
        // so this removes that registration.
        deckDropdown.onValueChanged.RemoveListener(DeckDropdownChanged);
    }

    /// <summary>
    /// Gives a card object begin-drag, drag and end-drag handlers bound to that object. An existing
    /// EventTrigger is emptied first, so calling this again on a pooled object replaces the
    /// handlers instead of adding more.
    /// </summary>
    private void AddCardEventTriggers(GameObject card)
    {
        EventTrigger trigger = card.GetComponent<EventTrigger>();

        if (trigger == null)
        {
            trigger = card.AddComponent<EventTrigger>();
        }

        else
        {
            trigger.triggers.Clear();
        }

        // Evento de inicio de arrastre

        EventTrigger.Entry beginDrag = new EventTrigger.Entry { eventID = EventTriggerType.BeginDrag };
        beginDrag.callback.AddListener((eventData) => OnBeginCardDrag(card));
        trigger.triggers.Add(beginDrag);

        // Evento de arrastre

        EventTrigger.Entry drag = new EventTrigger.Entry { eventID = EventTriggerType.Drag };
        // The drag handler needs the pointer position and press camera, so the event data is cast
        // to PointerEventData.
        drag.callback.AddListener((eventData) => OnCardDrag(card, (PointerEventData)eventData));
        trigger.triggers.Add(drag);

        // Evento de fin de arrastre

        EventTrigger.Entry endDrag = new EventTrigger.Entry { eventID = EventTriggerType.EndDrag };
        endDrag.callback.AddListener((eventData) => OnEndCardDrag(card));
        trigger.triggers.Add(endDrag);
    }

    /// <summary>
    /// Records the dragged object and its starting sibling index; resetting the click time keeps a
    /// click that follows the drag from completing a double click.
    /// </summary>
    private void OnBeginCardDrag(GameObject card)
    {
        draggedCard = card;
        originalCardIndex = card.transform.GetSiblingIndex();
        lastClickTime = 0f;  // Reinicia el timer del doble click.
    }

    /// <summary>
    /// Moves the card with the pointer and, when the pointer is over another active deck card,
    /// moves the dragged card to that card's sibling index so the layout shifts the others. Only
    /// the first hit is used per event.
    /// </summary>
    private void OnCardDrag(GameObject card, PointerEventData eventData)
    {
        if (draggedCard == null)
        {
            Debug.LogWarning("draggedCard is null in OnCardDrag.");
            return;
        }

        // Follows the pointer in screen coordinates until OnEndCardDrag resets it.
        draggedCard.transform.position = eventData.position;

        for (int i = 0; i < deckScrollViewContent.childCount; i++)
        {
            Transform child = deckScrollViewContent.GetChild(i);
            if (child.gameObject == draggedCard) continue; // Evita comparar con la propia carta.

            if (child.gameObject.activeSelf &&
                RectTransformUtility.RectangleContainsScreenPoint(child.GetComponent<RectTransform>(), eventData.position, eventData.pressEventCamera))
            {
                int newIndex = child.GetSiblingIndex();
                if (draggedCard.transform.GetSiblingIndex() == newIndex)
                    break;

                draggedCard.transform.SetSiblingIndex(newIndex);
                break;
            }
        }
    }

    private void OnEndCardDrag(GameObject card)
    {
        if (draggedCard == null)
        {
            Debug.LogWarning("draggedCard is null in OnEndCardDrag.");
            return;
        }

        draggedCard.transform.localPosition = Vector3.zero;
        LayoutRebuilder.ForceRebuildLayoutImmediate(deckScrollViewContent.GetComponent<RectTransform>());
        // Must follow the sibling changes and layout rebuild, since SaveCardOrder reads the order
        // from the deck content's children.
        SaveCardOrder();
        draggedCard = null;
    }

    /// <summary>
    /// Rebuilds the selected deck from the active children of the deck content in sibling order,
    /// replacing both the ordered key list and the count map in the stats, then requests a
    /// debounced deck save. A selected deck is required. Dragging the third card to the front, for
    /// example, makes it the first saved key while the counts stay the same.
    /// </summary>
    private void SaveCardOrder()
    {
        PlayerStats playerStats = StatsSaveLoadManager.LoadStats();
        string selectedDeckName = selectedDeck.GetDeckName();

        List<string> updatedCardKeys = new List<string>();
        Dictionary<string, int> updatedCardCounts = new Dictionary<string, int>();

        for (int i = 0; i < deckScrollViewContent.childCount; i++)
        {
            Transform child = deckScrollViewContent.GetChild(i);
            // Hidden pool objects are skipped, so only cards in the deck are saved.
            if (child.gameObject.activeSelf)
            {
                UI_CardDetail cardDetail = child.GetComponent<UI_CardDetail>();
                string cardNameKey = cardDetail.cardNameKey;

                updatedCardKeys.Add(cardNameKey);

                if (updatedCardCounts.ContainsKey(cardNameKey))
                {
                    updatedCardCounts[cardNameKey]++;
                }

                else
                {
                    updatedCardCounts[cardNameKey] = 1;
                }
            }
        }

        playerStats.playerDecks[selectedDeckName] = updatedCardKeys;
        playerStats.playerDeckCards[selectedDeckName] = updatedCardCounts;

        // The deck save copy is updated at once; DelayedSave writes it after the delay if it has
        // 40 keys.
        playerDecks.player1CardKeys = new List<string>(updatedCardKeys);

        StatsSaveLoadManager.SaveStats(playerStats);
        SaveCurrentDeck();
    }
}
