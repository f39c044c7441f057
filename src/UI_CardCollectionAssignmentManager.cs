/*
 * Shows the player's card collection by switching prebuilt card objects under the scroll view
 * content on and off, rather than creating them. After a short delay, initialization wires the
 * period and type filter toggles and indexes the existing UI_CardDetail children by cardNameKey.
 * It then fills each indexed card's texts and sprites from the CardDictionary and the saved stats.
 * A card is shown only when the player owns it and both its period toggle and its type toggle are
 * on. UpdateCardsCollection reruns the full refresh only when owned counts differ from a stored
 * snapshot, and each refresh also recomputes and saves the collection percentages.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UI_CardCollectionAssignmentManager : MonoBehaviour
{
    public GameObject cardPrefab; // Prefab de tu carta
    public Transform scrollViewContent; // Dónde se instanciarán las cartas
    public CardDictionary cardDictionary; // Referencia al CardDictionary
    public TextMeshProUGUI cardsAmountText;

    // Toggles para la era
    public Toggle toggleRenaissance;
    public Toggle toggleBaroque;
    public Toggle toggleClassical;
    public Toggle toggleRomantic;
    public Toggle toggleImpressionism;
    public Toggle toggleModernism;
    public Toggle toggleConductor;

    // Toggles para el tipo
    public Toggle toggleComposer;
    public Toggle toggleSheetMusic;
    public Toggle toggleInstrument;
    public Toggle toggleAction;

    // Panel de detalle de carta
    public GameObject uiCardDetailPanel;

    // Diccionarios para mapear los toggles por índice
    private Dictionary<int, Toggle> periodToggles = new Dictionary<int, Toggle>();
    /// <summary>
    /// Both maps are keyed by the card's numeric period or type, so a card number with no entry
    /// here can never pass the filter.
    /// </summary>
    private Dictionary<int, Toggle> typeToggles = new Dictionary<int, Toggle>();

    // Lista de cartas instanciadas
    private List<GameObject> instantiatedCards = new List<GameObject>();

    // Diccionario para almacenar los conteos previos de las cartas
    private Dictionary<string, int> previousCardCounts = new Dictionary<string, int>();

    // Reutilizar las mismas instancias de cartas
    private Queue<GameObject> cardPool = new Queue<GameObject>();

    // Cache para almacenar los componentes UI_CardDetail
    private Dictionary<GameObject, UI_CardDetail> cardDetailsCache = new Dictionary<GameObject, UI_CardDetail>();

    // Nuevo diccionario para almacenar todas las cartas instanciadas por su cardNameKey
    private Dictionary<string, GameObject> allCards = new Dictionary<string, GameObject>();

    // Caché para Sprites
    private Dictionary<string, Sprite> spriteCache = new Dictionary<string, Sprite>();

    /// <summary>
    /// The two coroutines run side by side: the panel stays forced hidden for 2 seconds, which
    /// covers initialization starting at 0.25 seconds.
    /// </summary>
    private void Start()
    {
        StartCoroutine(DisableUICardDetailPanelForSeconds(2f));
        StartCoroutine(Initialization(0.25f));
    }

    /// <summary>
    /// Re-hides the panel every frame, not just once, so anything that opens it during the window
    /// is undone; afterwards it may open normally.
    /// </summary>
    private IEnumerator DisableUICardDetailPanelForSeconds(float seconds)
    {
        uiCardDetailPanel.SetActive(false);

        // Mantener el panel oculto durante el tiempo indicado
        float endTime = Time.time + seconds;
        // For example, starting at Time.time 3.0 with seconds 2, the panel is held hidden until
        // 5.0.
        while (Time.time < endTime)
        {
            if (uiCardDetailPanel.activeSelf)
            {
                uiCardDetailPanel.SetActive(false);
            }
            yield return null;
        }
    }

    private IEnumerator Initialization(float seconds)
    {
        yield return new WaitForSeconds(seconds);

        // Order matters: the visibility pass inside SetupToggles runs while allCards is still
        // empty, so cards are first shown by UpdateCards after CacheAllCards fills the index.
        SetupToggles();
        CacheAllCards();
        UpdateCards();
    }

    public void UpdateCardsCollection()
    {
        // The comparison is cheap next to a full refresh, which reloads stats and rebuilds every
        // card.
        if (HasCardChanges())
        {
            UpdateCards();
        }
    }

    /// <summary>
    /// Updates the previousCardCounts snapshot as it compares, so a second call against unchanged
    /// stats returns false. For example, snapshot {A:1} against stats {A:2} reports a change and
    /// stores A as 2.
    /// </summary>
    private bool HasCardChanges()
    {
        PlayerStats playerStats = StatsSaveLoadManager.LoadStats();
        bool hasChanges = false;

        // Comparar el estado actual de las cartas con el estado previo
        foreach (var card in cardDictionary.cards)
        {
            if (playerStats.playerCards.TryGetValue(card.cardNameKey, out int amount))
            {
                // A key never seen before or a changed amount counts as a change.
                if (!previousCardCounts.ContainsKey(card.cardNameKey) || previousCardCounts[card.cardNameKey] != amount)
                {
                    hasChanges = true;
                    previousCardCounts[card.cardNameKey] = amount;
                }
            }
            else if (previousCardCounts.ContainsKey(card.cardNameKey))
            {
                // The card is no longer owned, so it leaves the snapshot.
                hasChanges = true;
                previousCardCounts.Remove(card.cardNameKey);
            }
        }

        // Catches keys the loop above never visits, such as owned keys missing from
        // cardDictionary; the snapshot is then replaced by a copy of the stats.
        if (previousCardCounts.Count != playerStats.playerCards.Count)
        {
            hasChanges = true;
            previousCardCounts = new Dictionary<string, int>(playerStats.playerCards);
        }

        return hasChanges;
    }

    /// <summary>
    /// Dictionary.Add throws on duplicate keys, so this may run only once, as Initialization does.
    /// </summary>
    private void SetupToggles()
    {
        // Inicializar los toggles de período
        periodToggles.Add(0, toggleRenaissance);
        periodToggles.Add(1, toggleBaroque);
        periodToggles.Add(2, toggleClassical);
        periodToggles.Add(3, toggleRomantic);
        periodToggles.Add(4, toggleImpressionism);
        periodToggles.Add(5, toggleModernism);
        periodToggles.Add(6, toggleConductor);

        // Inicializar los toggles de tipo
        typeToggles.Add(0, toggleComposer);
        typeToggles.Add(1, toggleSheetMusic);
        typeToggles.Add(2, toggleInstrument);
        typeToggles.Add(3, toggleAction);

        // Añadir listeners para actualizar la visibilidad de las cartas
        foreach (var toggle in periodToggles.Values)
        {
            // Each toggle change reloads the stats and reapplies both filters to every indexed
            // card.
            toggle.onValueChanged.AddListener(delegate { UpdateCardVisibility(); });
        }

        foreach (var toggle in typeToggles.Values)
        {
            toggle.onValueChanged.AddListener(delegate { UpdateCardVisibility(); });
        }

        // Inicializa la visibilidad de las cartas según el estado inicial de los toggles
        UpdateCardVisibility();
    }

    /// <summary>
    /// Cards whose key is missing from cardDictionary are left untouched. SetupCard already handles
    /// owned cards; the else branch here is what resets an unowned card to "0" with its flags
    /// hidden.
    /// </summary>
    private void UpdateCardData()
    {
        PlayerStats playerStats = StatsSaveLoadManager.LoadStats();

        // Solo actualiza los datos, no los añade a la lista de visibilidad
        foreach (KeyValuePair<string, GameObject> entry in allCards)
        {
            string cardNameKey = entry.Key;
            GameObject cardInstance = entry.Value;
            UI_CardDetail cardDetail = cardInstance.GetComponent<UI_CardDetail>();

            // A linear scan of the dictionary for each card.
            Card cardDetails = cardDictionary.cards.FirstOrDefault(c => c.cardNameKey == cardNameKey);
            if (cardDetails != null)
            {
                SetupCard(cardDetails, cardDetail);

                if (playerStats.playerCards.TryGetValue(cardDetails.cardNameKey, out int amount))
                {
                    cardDetail.amountText.text = amount.ToString();

                    // Copy markers appear only for duplicates: an amount of 1 hides them, while 3
                    // shows "3" with the flags.
                    bool shouldShow = amount > 1;

                    foreach (Image flag in cardDetail.flagImage)
                    {
                        flag.gameObject.SetActive(shouldShow);
                    }
                    cardDetail.amountText.gameObject.SetActive(shouldShow);
                }
                else
                {
                    cardDetail.amountText.text = "0";

                    foreach (Image flag in cardDetail.flagImage)
                    {
                        flag.gameObject.SetActive(false);
                    }
                    cardDetail.amountText.gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Card data comes first, then visibility; the count text runs last and saves the stats.
    /// </summary>
    private void UpdateCards()
    {
        UpdateCardData();
        UpdateCardVisibility();
        UpdateCardsAmountText();
    }

    private void UpdateCardList()
    {
    }

    /// <summary>
    /// Passing true includes inactive children, so cards that are currently hidden are indexed too.
    /// </summary>
    private void CacheAllCards()
    {
        // Limpia el diccionario antes de llenarlo
        allCards.Clear();

        // Asume que las cartas son hijas del scrollViewContent y están desactivadas inicialmente
        UI_CardDetail[] cachedCardDetails = scrollViewContent.GetComponentsInChildren<UI_CardDetail>(true);

        foreach (var cardDetail in cachedCardDetails)
        {
            if (cardDetail != null)
            {
                string cardNameKey = cardDetail.cardNameKey;

                if (string.IsNullOrEmpty(cardNameKey))
                {
                    Debug.LogWarning($"Card game object {cardDetail.gameObject.name} does not have cardNameKey assigned.");
                    continue;
                }

                // With duplicate keys, the last object found replaces the earlier one.
                allCards[cardNameKey] = cardDetail.gameObject;
            }
        }
    }

    /// <summary>
    /// Cards that have no matching entry in cardDictionary keep whatever active state they already
    /// had.
    /// </summary>
    private void UpdateCardVisibility()
    {
        PlayerStats playerStats = StatsSaveLoadManager.LoadStats();

        // Itera sobre todas las cartas en allCards
        foreach (KeyValuePair<string, GameObject> entry in allCards)
        {
            string cardNameKey = entry.Key;
            GameObject cardInstance = entry.Value;

            // Obtener los detalles de la carta
            UI_CardDetail cardDetail = cardInstance.GetComponent<UI_CardDetail>();
            Card cardDetails = cardDictionary.cards.FirstOrDefault(c => c.cardNameKey == cardNameKey);

            if (cardDetails != null)
            {
                bool isCardInCollection = playerStats.playerCards.ContainsKey(cardDetails.cardNameKey);
                bool shouldShow = isCardInCollection && IsCardVisible(cardDetails);

                cardInstance.SetActive(shouldShow);
            }
        }
    }

    /// <summary>
    /// Both filters must pass, for example a Baroque composer card needs toggleBaroque and
    /// toggleComposer on.
    /// </summary>
    private bool IsCardVisible(Card card)
    {
        bool isPeriodVisible = periodToggles.ContainsKey(card.cardPeriodN) && periodToggles[card.cardPeriodN].isOn;
        bool isTypeVisible = typeToggles.ContainsKey(card.cardTypeN) && typeToggles[card.cardTypeN].isOn;

        return isPeriodVisible && isTypeVisible;
    }

    /// <summary>
    /// Type 3 gets a blank concert points text and the action card background. For example, period
    /// 1 and type 0 load "Cards BG/UI Card Baroque". The stats are reloaded for every card.
    /// </summary>
    private void SetupCard(Card card, UI_CardDetail details)
    {
        if (details != null)
        {
            details.cardNameKey = card.cardNameKey;
            details.cardName.text = card.cardName;
            details.cardType.text = card.cardType;
            details.cardSubtype.text = card.cardSubtype;
            details.cardConcertPoints.text = card.cardTypeN == 3 ? "" : card.cardConcertPoints.ToString();
            details.cardInspirationPoints.text = card.cardInspirationPoints.ToString();
            details.cardDescription.text = card.cardDescription;

            string artworkPath = $"Artwork/{card.cardNameKey}";
            details.artworkImage.sprite = LoadSprite(artworkPath);

            string cardType = card.cardTypeN == 3 ? "Cards BG/UI Action Card" : "Cards BG/UI Card";
            string backgroundPath = $"{cardType} {GetPeriodName(card.cardPeriodN)}";
            details.cardBackgroundImage.sprite = LoadSprite(backgroundPath);

            // Only owned cards are updated here; for an unowned card, the amount display is left
            // as it was until UpdateCardData resets it.
            if (StatsSaveLoadManager.LoadStats().playerCards.TryGetValue(card.cardNameKey, out int amount))
            {
                details.amountText.text = amount.ToString();

                bool shouldShow = amount > 1;

                foreach (Image flag in details.flagImage)
                {
                    flag.gameObject.SetActive(shouldShow);
                }
                details.amountText.gameObject.SetActive(shouldShow);
            }
        }
    }

    /// <summary>
    /// Both percentages are written into the stats and saved on every call, not only when they
    /// change.
    /// </summary>
    public void UpdateCardsAmountText()
    {
        if (cardsAmountText == null)
        {
            return;
        }

        PlayerStats playerStats = StatsSaveLoadManager.LoadStats();

        // Obtener el número de cartas obtenidas
        int cardsObtained = playerStats.playerCards.Count;

        // Número total de cartas disponibles
        int totalAvailableCards = cardDictionary.cards.Count;

        // Actualizar el texto
        cardsAmountText.text = $"{cardsObtained} <b>/</b> {totalAvailableCards}";

        // The float cast keeps the fraction: 30 owned of 120 gives 0.25, so cardCollection becomes
        // 25, where integer division would give 0.
        playerStats.cardCollection = Mathf.RoundToInt(((float)cardsObtained / totalAvailableCards) * 100);

        // Calcular la suma de todos los valores del diccionario
        int totalCardSum = 0;
        foreach (var amount in playerStats.playerCards.Values)
        {
            totalCardSum += amount;
        }

        // Calcular el valor de playerStats.totalCards como un porcentaje
        float cardPercentage = ((float)totalCardSum / (totalAvailableCards * PlayerStats.MaxCardsPerType)) * 100;
        // Measures copies held, not distinct cards: the sum of all amounts is compared with every
        // card at its per-type maximum.
        playerStats.totalCards = Mathf.RoundToInt(cardPercentage);

        StatsSaveLoadManager.SaveStats(playerStats);
    }

    // Método de carga de Sprite con caché
    private Sprite LoadSprite(string resourcePath)
    {
        // Misses are cached as null too, so a missing resource warns only once per path.
        if (!spriteCache.TryGetValue(resourcePath, out Sprite sprite))
        {
            sprite = Resources.Load<Sprite>(resourcePath);

            if (sprite == null)
            {
                Debug.LogWarning($"No se encontró el recurso en {resourcePath}");
            }

            spriteCache[resourcePath] = sprite;
        }
        return sprite;
    }

    /// <summary>
    /// The returned name ends the background sprite path built in SetupCard; "Unknown" leads to a
    /// failed load and a single warning.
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

    private void OnDestroy()
    {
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
    }
}
