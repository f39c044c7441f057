/*
 * Offers three reward cards, lets the player pick one, animates the choice and adds one copy of
 * the picked card to the saved collection. ShowRewardOptions fills the three card objects from
 * CardDictionary entries looked up by key and hooks each card's button to OnCardSelected. A pick
 * disables the card buttons, fades the other two, moves the chosen card to card2's position and
 * enables the accept button. Start keeps that button disabled until then.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using FMODUnity;

public class C_Rewards : MonoBehaviour
{   
    public string cardKey1;
    public string cardKey2;
    public string cardKey3;

    public GameObject card1;
    public GameObject card2;
    public GameObject card3;

    private List<GameObject> rewardCards = new List<GameObject>(); // Lista para almacenar las cartas generadas como recompensas

    public CardDictionary cardDictionary;
    public Button acceptButton;
    public TextMeshProUGUI rewardText;

    private void Start()
    {
        acceptButton.interactable = false; // Desactiva el botón al inicio
    }

    /// <summary>
    /// Run once the three keys are set. Card objects and card data share indices 0 to 2, so
    /// cardKey1 fills card1, and so on.
    /// </summary>
    public void ShowRewardOptions()
    {
        // Añadir las cartas a la lista de rewardCards
        rewardCards.Add(card1);
        rewardCards.Add(card2);
        rewardCards.Add(card3);

        // Buscar los datos de las cartas por su key
        List<Card> rewardCardsData = new List<Card>
        {
            FindCardByKey(cardKey1),
            FindCardByKey(cardKey2),
            FindCardByKey(cardKey3)
        };

        for (int i = 0; i < rewardCards.Count; i++)
        {
            GameObject cardObject = rewardCards[i];
            C_CardDetail cardDetails = cardObject.GetComponent<C_CardDetail>();

            SetupCard(rewardCardsData[i], cardDetails);

            Button cardButton = cardObject.GetComponent<Button>();
            // Copying i into a local gives each listener its own index. Capturing i directly would
            // hand every listener the final value 3.
            int index = i;
            cardButton.onClick.AddListener(() => OnCardSelected(cardObject, index));
        }
    }

    /// <summary>
    /// Searches the cards in order by cardNameKey and returns the first match. No match logs an
    /// error and returns null.
    /// </summary>
    private Card FindCardByKey(string key)
    {
        foreach (Card card in cardDictionary.cards)
        {
            if (card.cardNameKey == key)
            {
                return card;
            }
        }
        Debug.LogError("No se encontró la carta con la key: " + key);
        return null;
    }

    /// <summary>
    /// A card object without a C_CardDetail component is left untouched.
    /// </summary>
    private void SetupCard(Card card, C_CardDetail details)
    {
        if (details != null)
        {
            details.cardNameKey = card.cardNameKey;
            details.cardName.text = card.cardName;
            details.cardType.text = card.cardType;
            details.cardSubtype.text = card.cardSubtype;
            // Cards with cardTypeN 3 get an empty concert-points text and the action-card
            // background.
            details.cardConcertPoints.text = card.cardTypeN == 3 ? "" : card.cardConcertPoints.ToString();
            details.cardInspirationPoints.text = card.cardInspirationPoints.ToString();
            details.cardDescription.text = card.cardDescription;

            // Cargar artwork y fondo
            string artworkPath = $"Artwork/{card.cardNameKey}";
            details.artworkImage.sprite = Resources.Load<Sprite>(artworkPath);

            // Example: cardTypeN 3 with period 0 loads "Cards BG/UI Action Card Renaissance", and
            // cardTypeN 1 with period 2 loads "Cards BG/UI Card Classical".
            string bgPath = $"{(card.cardTypeN == 3 ? "Cards BG/UI Action Card" : "Cards BG/UI Card")} {GetPeriodName(card.cardPeriodN)}";
            details.cardBackgroundImage.sprite = Resources.Load<Sprite>(bgPath);
        }
    }

    /// <summary>
    /// Every card button is disabled first, so a second click cannot award another card. The
    /// collection is reloaded, updated and saved here, so the reward is kept even if Accept is
    /// never pressed.
    /// </summary>
    private void OnCardSelected(GameObject selectedCard, int selectedIndex)
    {
        RuntimeManager.PlayOneShot("event:/SFX/UI/UI Done");

        // Desactivar botones de todas las cartas
        foreach (var card in rewardCards)
        {
            card.GetComponent<Button>().interactable = false;
        }

        // Transicionar a la posición y tamaño especificados para la carta seleccionada
        for (int i = 0; i < rewardCards.Count; i++)
        {
            if (i != selectedIndex)
            {
                StartCoroutine(FadeOutCard(rewardCards[i]));
            }
            else
            {
                // The chosen card moves to card2's position and grows by 5%. If card2 itself is
                // picked, it only grows.
                StartCoroutine(MoveAndResizeCard(selectedCard, card2.transform.position, 1.05f));
            }
        }

        // Activar el botón Accept
        acceptButton.interactable = true;

        // Añadir la carta a la colección del jugador
        C_CardDetail cardDetails = selectedCard.GetComponent<C_CardDetail>();
        if (cardDetails != null)
        {
            string cardKey = cardDetails.cardNameKey;
            PlayerStats stats = StatsSaveLoadManager.LoadStats();
            stats.AddCard(cardKey, 1);
            StatsSaveLoadManager.SaveStats(stats);
            Debug.Log("Carta " + cardKey + " agregada a la colección del jugador.");
        }
    }

    /// <summary>
    /// Adds a CanvasGroup when missing, fades alpha from 1 to 0 over 0.5 s, then deactivates the
    /// card. With a 0.1 s frame, the first step gives alpha 0.8.
    /// </summary>
    private IEnumerator FadeOutCard(GameObject card)
    {
        CanvasGroup canvasGroup = card.GetComponent<CanvasGroup>();
        if (canvasGroup == null)
        {
            canvasGroup = card.AddComponent<CanvasGroup>();
        }

        float duration = 0.5f;
        float elapsedTime = 0.0f;

        while (elapsedTime < duration)
        {
            elapsedTime += Time.deltaTime;
            canvasGroup.alpha = Mathf.Lerp(1.0f, 0.0f, elapsedTime / duration);
            yield return null;
        }

        canvasGroup.alpha = 0.0f;
        card.SetActive(false);
    }

    /// <summary>
    /// Interpolates by the elapsed fraction t: after 0.25 s, t = 0.5 puts position and scale
    /// halfway between start and target.
    /// </summary>
    private IEnumerator MoveAndResizeCard(GameObject card, Vector3 targetPosition, float targetScaleMultiplier)
    {
        float duration = 0.5f;
        float elapsedTime = 0.0f;
        Vector3 startPosition = card.transform.position;
        Vector3 startScale = card.transform.localScale;
        Vector3 targetScale = startScale * targetScaleMultiplier;

        while (elapsedTime < duration)
        {
            elapsedTime += Time.deltaTime;
            float t = elapsedTime / duration;
            card.transform.position = Vector3.Lerp(startPosition, targetPosition, t);
            card.transform.localScale = Vector3.Lerp(startScale, targetScale, t);
            yield return null;
        }

        // Asegurar posición y escala exactas al final
        card.transform.position = targetPosition;
        card.transform.localScale = targetScale;
    }

    /// <summary>
    /// Turns a period number (0-6) into the name used in background sprite paths; any other value
    /// gives "Unknown".
    /// </summary>
    private string GetPeriodName(int periodN)
    {
        switch (periodN)
        {
            case 0:
                return "Renaissance";
            case 1:
                return "Baroque";
            case 2:
                return "Classical";
            case 3:
                return "Romantic";
            case 4:
                return "Impressionism";
            case 5:
                return "Modernism";
            case 6:
                return "Conductor";
            default:
                return "Unknown";
        }
    }
}
