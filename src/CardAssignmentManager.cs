/*
 * Builds both players' decks from saved card keys, shuffles them, and writes each card's data,
 * text, material and sprites onto the scene's card objects. GoAhead starts a coroutine that waits
 * for the card dictionary and the Starting game state, then loads the saved key lists. On a
 * networked host with a human opponent, the shuffled order is sent to all clients as key lists so
 * each side assigns the same cards. In an offline game against the AI, decks are shuffled and
 * assigned locally. Clients apply the order they receive in OnDeckShuffleMessageReceived.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Mirror;
using TMPro;
using UnityEngine;

public class CardAssignmentManager : MonoBehaviour
{
    /// <summary>
    /// Taken from the same GameObject in Start, as is gameManager; it supplies the deckPlayer1 and
    /// deckPlayer2 object arrays that receive the cards.
    /// </summary>
    private CardsManager cardsManager;

    // Diccionario que contendrá el mapeo entre mazos y objetos de juego
    public CardDictionary cardDictionary;

    // Referencias al AIPlayer
    public AIPlayer aiPlayer;

    /// <summary>
    /// Used to return to the menu whenever assignment finds mismatched counts or a null object or
    /// card.
    /// </summary>
    public LoadScene loadScene;

    // Lista para almacenar las claves de las cartas del mazo del jugador
    public List<string> player1CardKeys = new List<string>();
    
    // Lista para almacenar las claves de las cartas del mazo del oponente
    public List<string> player2CardKeys = new List<string>();

    private GameManager gameManager;

    /// <summary>
    /// Hold the Card objects in their final shuffled order; set by DistributeCardsRandomly on the
    /// host or offline, and by OnDeckShuffleMessageReceived on clients.
    /// </summary>
    private List<Card> player1DeckList;
    private List<Card> player2DeckList;

    /// <summary>
    /// While true, a received shuffle message only updates the stored lists without touching the
    /// card objects; AssignCardsToGameObjects sets it back to false once the counts match.
    /// </summary>
    public bool isRematchRequest = false;

    void Start()
    {
        cardsManager = GetComponent<CardsManager>();

        // These lookups overwrite whatever was assigned to aiPlayer and loadScene in the
        // inspector.
        aiPlayer = FindFirstObjectByType<AIPlayer>();
        loadScene = FindFirstObjectByType<LoadScene>();
        gameManager = GetComponent<GameManager>();

        // Replaces any handler already registered for this message type, so the client reacts to
        // the host's deck order through this instance.
        NetworkClient.ReplaceHandler<O_DeckShuffleMessage>(OnDeckShuffleMessageReceived);
    }

    /// <summary>
    /// Entry point for deck setup; nothing is shuffled or assigned until this is called.
    /// </summary>
    public void GoAhead()
    {
        StartCoroutine(InitializeWhenReady());
    }

    private IEnumerator InitializeWhenReady()
    {
        // Both waits are needed because every key is resolved through cardDictionary, and the
        // decks are only dealt once the game is starting.
        yield return new WaitUntil(() => cardDictionary.IsInitialized());
        yield return new WaitUntil(() => gameManager.currentState == GameManager.GameState.Starting);

        PlayerDecks decks = DeckSaveLoadManager.LoadDecks();
        // With no saved decks nothing is dealt and the card objects keep their current contents.
        if (decks != null)
        {
            SetPlayerDecks(decks.player1CardKeys, decks.player2CardKeys);
        }
    }

    // Método para establecer las listas de claves del jugador y el oponente
    private void SetPlayerDecks(List<string> player1Deck, List<string> player2Deck)
    {
        // The lists are stored by reference, so they are the same list objects that were loaded.
        player1CardKeys = player1Deck;
        player2CardKeys = player2Deck;

        DistributeCardsRandomly();
    }

    // Método para repartir las cartas aleatoriamente
    private void DistributeCardsRandomly()
    {
        // Only a server in a game against a human shuffles and broadcasts; a client without a
        // server and without AI matches neither branch and waits for the host's message instead.
        if (NetworkServer.active && !aiPlayer.player2IsAI)
        {
            // Convierte las claves en objetos Card
            player1DeckList = player1CardKeys.ConvertAll(key => cardDictionary.GetCardByNameKey(key));
            player2DeckList = player2CardKeys.ConvertAll(key => cardDictionary.GetCardByNameKey(key));

            // Mezclar las listas de forma aleatoria
            Shuffle(player1DeckList);
            // Keys are turned into cards before shuffling and only the keys are sent out, so
            // clients rebuild the same order from their own dictionary.
            Shuffle(player2DeckList);

            // Enviar el orden de las cartas a todos los clientes
            NetworkServer.SendToAll(new O_DeckShuffleMessage
            {
                player1Deck = player1DeckList.ConvertAll(card => card.cardNameKey),
                player2Deck = player2DeckList.ConvertAll(card => card.cardNameKey)
            });

            // Asigna las cartas en el host
            AssignCardsToGameObjects(cardsManager.deckPlayer1, player1DeckList);
            // The host assigns from its own lists rather than waiting for the broadcast.
            AssignCardsToGameObjects(cardsManager.deckPlayer2, player2DeckList);      
        }
        else if(!NetworkClient.active || aiPlayer.player2IsAI)
        {
            // The outer test also lets a networked AI game through, but this inner test limits
            // local dealing to offline games against the AI.
            if (!NetworkServer.active && !NetworkClient.active && aiPlayer.player2IsAI)
            {
                // Convierte las claves en objetos Card
                player1DeckList = player1CardKeys.ConvertAll(key => cardDictionary.GetCardByNameKey(key));
                player2DeckList = player2CardKeys.ConvertAll(key => cardDictionary.GetCardByNameKey(key));

                // Mezclar las listas de forma aleatoria
                Shuffle(player1DeckList);
                Shuffle(player2DeckList);

                // Asigna las cartas en la partida local
                AssignCardsToGameObjects(cardsManager.deckPlayer1, player1DeckList);
                AssignCardsToGameObjects(cardsManager.deckPlayer2, player2DeckList);
            }
        }
    }

    // Método auxiliar para mezclar una lista
    private void Shuffle<T>(List<T> list)
    {
        // Fisher-Yates shuffle in place: position i is swapped with a random position from i to
        // the end, so each slot is fixed once visited and every ordering is possible. The integer
        // Random.Range excludes its upper bound; for a list of 3, i=0 picks from 0-2, i=1 from 1-2
        // and i=2 only 2. Empty or single-item lists come back unchanged.
        for (int i = 0; i < list.Count; i++)
        {
            T temp = list[i];
            int randomIndex = UnityEngine.Random.Range(i, list.Count);
            list[i] = list[randomIndex];
            list[randomIndex] = temp;
        }
    }

    // Callback en los clientes cuando reciben el mensaje
    private void OnDeckShuffleMessageReceived(O_DeckShuffleMessage msg)
    {
        // Convierte las claves en objetos Card
        player1DeckList = msg.player1Deck.ConvertAll(key => cardDictionary.GetCardByNameKey(key));
        // The received order is used as is, with no reshuffle, so both sides see the same deck
        // order.
        player2DeckList = msg.player2Deck.ConvertAll(key => cardDictionary.GetCardByNameKey(key));

        // While a rematch request is pending, the order is stored but not applied to the card
        // objects.
        if (!isRematchRequest){
            AssignCardsToGameObjects(cardsManager.deckPlayer1, player1DeckList);
            AssignCardsToGameObjects(cardsManager.deckPlayer2, player2DeckList);
        }
    }

    // Método para asignar las cartas a los GameObjects correspondientes
    private void AssignCardsToGameObjects(GameObject[] gameObjects, List<Card> deck)
    {
        // Función auxiliar para cargar el Sprite desde Resources
        Sprite LoadSprite(string resourcePath)
        {
            // A missing sprite is logged and returned as null, so the image is cleared rather than
            // the assignment stopping.
            Sprite sprite = Resources.Load<Sprite>(resourcePath);
            if (sprite == null)
            {
                Debug.LogWarning($"No se encontró el recurso en {resourcePath}");
            }
            return sprite;
        }

        // Each card object must get exactly one card; a size mismatch returns to the menu before
        // anything is written.
        if (gameObjects.Length != deck.Count)
        {
            Debug.LogError($"La cantidad de GameObjects no coincide con la cantidad de cartas en el mazo. {gameObjects.Length} - {deck.Count}");
            loadScene.LoadMenuScene();
            return;
        }

        // Cleared only after the count check passes, so a rejected deck leaves a pending rematch
        // request in place.
        isRematchRequest = false;
        
        for (int i = 0; i < gameObjects.Length; i++)
        {
            // A null object or card stops the loop and returns to the menu, leaving earlier
            // objects already filled in.
            if (gameObjects[i] == null)
            {
                Debug.LogError($"GameObject at index {i} is null");
                loadScene.LoadMenuScene();
                return;
            }

            // Objects without a CardManager are skipped, but their card is still used up, since
            // object i always pairs with card i.
            CardManager cardManager = gameObjects[i].GetComponent<CardManager>();
            if (cardManager != null)
            {
                Card card = deck[i];

                if (card == null)
                {
                    Debug.LogError($"Card at index {i} is null");
                    loadScene.LoadMenuScene();
                    return;
                }

                // Numeric codes from Card become CardManager enums; out-of-range codes fall back
                // to a default and log an error.
                cardManager.currentPeriod = GetCardPeriodFromNumber(card.cardPeriodN);
                cardManager.currentType = GetCardTypeFromNumber(card.cardTypeN);
                cardManager.currentSubtype = GetCardSubtypeFromNumber(card.cardSubtypeN);

                cardManager.cardNameKey = card.cardNameKey;
                cardManager.inspirationPoints = card.cardInspirationPoints;
                cardManager.concertPoints = card.cardConcertPoints;
                // The original values keep a copy of the starting points alongside the current
                // ones.
                cardManager.originalConcertPoints = card.cardConcertPoints;
                cardManager.originalInspirationPoints = card.cardInspirationPoints;

                // Asignar los datos directamente a los componentes de UI
                if (cardManager.cardName != null)
                    cardManager.cardName.text = card.cardName;

                // Like the name above, each text reference is optional and skipped when
                // unassigned.
                if (cardManager.cardDescription != null)
                    cardManager.cardDescription.text = card.cardDescription;
                
                if (cardManager.cardType != null)
                    cardManager.cardType.text = card.cardType;
                
                if (cardManager.cardSubtype != null)
                    cardManager.cardSubtype.text = card.cardSubtype;
                
                if (cardManager.cardConcertPoints != null)
                    cardManager.cardConcertPoints.text = card.cardConcertPoints.ToString();
                
                if (cardManager.cardInspirationPoints != null)
                    cardManager.cardInspirationPoints.text = card.cardInspirationPoints.ToString();

                // Cargar y asignar los materiales a la carta según el período
                var material = Resources.Load($"Materials/Cards/{(cardManager.currentType == CardManager.CardType.Action ? "Front Action Card " : "Front Card ")}{cardManager.currentPeriod}", typeof(Material)) as Material;
                // The material name joins a type prefix with the period enum name, for example
                // "Front Action Card Renaissance" for an action card or "Front Card Baroque"
                // otherwise; renderers with fewer than two material slots are left unchanged.
                if (material != null)
                {
                    Renderer renderer = cardManager.cardRender.GetComponent<MeshRenderer>();
                    if (renderer != null && renderer.materials.Length > 1)
                    {
                        // Renderer.materials returns a copy of the array, so slot 1 is changed on
                        // that copy and the whole array is assigned back.
                        Material[] materials = renderer.materials;
                        materials[1] = material; // Asignar el nuevo material a la posición 1
                        renderer.materials = materials;
                    }
                }

                // Cargar y asignar la imagen a la carta
                string artworkPath = $"Artwork/{deck[i].cardNameKey}";
                // Artwork is found by the card's key, so a key k loads the Resources path
                // "Artwork/k".
                cardManager.artworkImage.sprite = LoadSprite(artworkPath);

                // Cargar y asignar la imagen de fondo a la carta
                string backgroundFolder = cardManager.currentType == CardManager.CardType.Action ? "Cards BG/UI Action Card" : "Cards BG/UI Card";
                // The folder and period are joined with a space, giving paths such as "Cards BG/UI
                // Card Romantic" or "Cards BG/UI Action Card Modernism".
                string backgroundPath = string.Format("{0} {1}", backgroundFolder, cardManager.currentPeriod);
                cardManager.cardBackgroundImage.sprite = LoadSprite(backgroundPath);
            }
        }
    }

    // Método auxiliar para mapear un número al enum CardPeriod
    private CardManager.CardPeriod GetCardPeriodFromNumber(int cardPeriodN)
    {
        // Codes 0 to 6 map in order, for example 2 gives Classical.
        switch (cardPeriodN)
        {
            case 0:
                return CardManager.CardPeriod.Renaissance;
            case 1:
                return CardManager.CardPeriod.Baroque;
            case 2:
                return CardManager.CardPeriod.Classical;
            case 3:
                return CardManager.CardPeriod.Romantic;
            case 4:
                return CardManager.CardPeriod.Impressionism;
            case 5:
                return CardManager.CardPeriod.Modernism;
            case 6:
                return CardManager.CardPeriod.Conductor;
            default:
                Debug.LogError($"Unknown card period number: {cardPeriodN}");
                // Unknown codes log an error and fall back to Conductor.
                return CardManager.CardPeriod.Conductor; // Valor por defecto
        }
    }

    // Método auxiliar para mapear un número al enum CardType
    private CardManager.CardType GetCardTypeFromNumber(int cardTypeN)
    {
        // Codes 0 to 3 map in order, for example 3 gives Action; any other value logs an error and
        // falls back to SheetMusic.
        switch (cardTypeN)
        {
            case 0:
                return CardManager.CardType.Composer;
            case 1:
                return CardManager.CardType.SheetMusic;
            case 2:
                return CardManager.CardType.Instrument;
            case 3:
                return CardManager.CardType.Action;
            default:
                Debug.LogError($"Unknown card type number: {cardTypeN}");
                return CardManager.CardType.SheetMusic;
        }
    }

    // Método auxiliar para mapear un número al enum CardSubtype
    private CardManager.CardSubtype GetCardSubtypeFromNumber(int cardSubtypeN)
    {
        // Codes 0 to 13 map in order, for example 5 gives Brass and 12 gives Allegro; any other
        // value logs an error and falls back to None.
        switch (cardSubtypeN)
        {
            case 0:
                return CardManager.CardSubtype.None;
            case 1:
                return CardManager.CardSubtype.Instant;
            case 2:
                return CardManager.CardSubtype.Passive;
            case 3:
                return CardManager.CardSubtype.String;
            case 4:
                return CardManager.CardSubtype.Woodwind;
            case 5:
                return CardManager.CardSubtype.Brass;
            case 6:
                return CardManager.CardSubtype.Percussion;
            case 7:
                return CardManager.CardSubtype.Choir;
            case 8:
                return CardManager.CardSubtype.Keyboard;
            case 9:
                return CardManager.CardSubtype.Adagio;
            case 10:
                return CardManager.CardSubtype.Andante;
            case 11:
                return CardManager.CardSubtype.Moderato;
            case 12:
                return CardManager.CardSubtype.Allegro;
            case 13:
                return CardManager.CardSubtype.Presto;
            default:
                Debug.LogError($"Unknown card subtype number: {cardSubtypeN}");
                return CardManager.CardSubtype.None;
        }
    }
}
