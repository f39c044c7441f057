/*
 * Fills the deck preview screen. After a short delay it copies card data from CardDictionary into
 * the card UI slots in order and loads each card's artwork and period background. It then sets the
 * screen background from the period that appears most often in the deck. The cards come from the
 * saved player1CardKeys, and the title comes from the last selected deck name in the saved stats.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class L_CardDeckAssignmentManager : MonoBehaviour
{
    /// <summary>
    /// Slots are filled by index from the deck keys. Slots beyond the key count stay unchanged, and
    /// keys beyond the slot count are ignored.
    /// </summary>
    public List<GameObject> cardObjects;
    public CardDictionary cardDictionary;
    public TextMeshProUGUI deckNameText;
    public Image background;

    void Start()
    {
        // Cargar el nombre del deck y las cartas presentes en el deck seleccionado de PlayerDecks
        PlayerDecks playerDecks = DeckSaveLoadManager.LoadDecks();
        PlayerStats loadedStats = StatsSaveLoadManager.LoadStats();

        // Asegurarse de que playerDecks no sea nulo antes de continuar
        if (playerDecks != null)
        {
            StartCoroutine(SetupCards(playerDecks.player1CardKeys));
        }

        if (loadedStats != null)
        {
            UpdateDeckName(loadedStats.lastSelectedDeckName);
        }
    }

    System.Collections.IEnumerator SetupCards(List<string> cardKeys)
    {
        // The slots are filled only after this delay, not on the first frame.
        yield return new WaitForSeconds(0.3f);
        var periodCounts = new Dictionary<int, int>(); // Diccionario para contar la cantidad de cada periodo

        for (int i = 0; i < cardObjects.Count; i++)
        {
            if (i < cardKeys.Count)
            {
                l_CardDetail cardUI = cardObjects[i].GetComponent<l_CardDetail>();
                Card card = cardDictionary.GetCardByNameKey(cardKeys[i]);
                if (cardUI != null && card != null)
                {
                    // Cargar información de la carta
                    cardUI.cardName.text = card.cardName;
                    cardUI.cardType.text = card.cardType;

                    // Type-3 cards show no concert points and use the action-card background in
                    // GetBackgroundPath.
                    if (card.cardTypeN == 3)
                    {
                        cardUI.cardConcertPoints.text = "";
                    }
                    else
                    {
                        cardUI.cardConcertPoints.text = card.cardConcertPoints.ToString();
                    }
                    cardUI.cardSubtype.text = card.cardSubtype;
                    cardUI.cardInspirationPoints.text = card.cardInspirationPoints.ToString();
                    cardUI.cardDescription.text = card.cardDescription;

                    // Cargar los recursos de imagen desde Resources
                    try
                    {
                        cardUI.artworkImage.sprite = LoadSprite("Artwork/" + card.cardNameKey);
                    }
                    catch (System.Collections.Generic.KeyNotFoundException)
                    {
                        Debug.LogWarning($"No se encontró el recurso para la carta con Key '{card.cardNameKey}'");
                    }

                    string backgroundPath = GetBackgroundPath(card);
                    cardUI.cardBackgroundImage.sprite = LoadSprite(backgroundPath);

                    // Contar la cantidad de cada periodo, excluyendo el periodo 6
                    if (card.cardPeriodN != 6)
                    {
                        if (periodCounts.ContainsKey(card.cardPeriodN))
                        {
                            periodCounts[card.cardPeriodN]++;
                        }
                        else
                        {
                            periodCounts[card.cardPeriodN] = 1;
                        }
                    }
                }
            }
        }

        // Establecer el background según el periodo mayoritario
        SetBackgroundBasedOnMajorityPeriod(periodCounts);
    }


    void UpdateDeckName(string deckName)
    {
        if (deckNameText != null)
        {
            deckNameText.text = deckName;
        }
    }

    /// <summary>
    /// Returns null and logs a warning when nothing exists at the path, so the Image is left with
    /// no sprite.
    /// </summary>
    Sprite LoadSprite(string resourcePath)
    {
        Sprite sprite = Resources.Load<Sprite>(resourcePath);
        if (sprite == null)
        {
            Debug.LogWarning($"No se encontró el recurso en {resourcePath}");
        }
        return sprite;
    }

    /// <summary>
    /// For example, type 3 in period 1 gives "Cards BG/UI Action Card Baroque", and any other type
    /// gives "Cards BG/UI Card Baroque".
    /// </summary>
    string GetBackgroundPath(Card card)
    {
        string typeFolder = card.cardTypeN == 3 ? "Cards BG/UI Action Card" : "Cards BG/UI Card";
        string periodName = GetPeriodName(card.cardPeriodN);
        return $"{typeFolder} {periodName}";
    }

    /// <summary>
    /// Maps a period number to the name used in resource paths. Numbers outside 0 to 6 give
    /// "Unknown", which then becomes part of the path.
    /// </summary>
    string GetPeriodName(int periodN)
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
    /// Uses the period with the strictly highest count. With counts {0:5, 2:5, 3:1}, the top two
    /// tie, so period 0 or 2 is chosen at random. An empty count leaves the background unchanged.
    /// </summary>
    void SetBackgroundBasedOnMajorityPeriod(Dictionary<int, int> periodCounts)
    {
        if (periodCounts.Count == 0)
        {
            return;
        }

        var sortedPeriods = periodCounts.OrderByDescending(x => x.Value).ToList();
        if (sortedPeriods.Count == 1 || sortedPeriods[0].Value > sortedPeriods[1].Value)
        {
            int majorityPeriodN = sortedPeriods[0].Key;
            background.sprite = LoadSprite($"Loading Wallpaper/Loading Wallpaper {GetPeriodName(majorityPeriodN)}");
        }
        else
        {
            // Si hay empate, seleccionar aleatoriamente entre los dos periodos más comunes
            int index = UnityEngine.Random.Range(0, 2);
            int chosenPeriodN = sortedPeriods[index].Key;
            background.sprite = LoadSprite($"Loading Wallpaper/Loading Wallpaper {GetPeriodName(chosenPeriodN)}");
        }
    }
}
