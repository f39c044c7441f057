using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Drives player 2 as a coroutine: wait, discard, clear negative points, play sheet music, play the
/// rest, discard again, play again, then end the turn. Cards are identified only by their
/// cardNameKey strings in the sets below.
/// </summary>
public class AIPlayer : MonoBehaviour
{
    // Referencias a componentes esenciales del juego que la IA controlará
    private GameManager gameManager;
    private CardsManager cardsManager;
    public TurnButton turnButtonP2;
    private TempoManager tempoManager;
    private GameOverManager gameOverManager;

    // Diccionario para rastrear las cartas en juego y su estado
    private Dictionary<GameObject, CardManager> cardManagers;

    // Bandera para controlar si el jugador 2 es la IA
    public bool player2IsAI;

    // Cámara e interfaz del jugador 2, que se desactivan cuando la IA controla al jugador 2
    public GameObject camera2;
    public Canvas player2UI;

    // Bandera para activar o desactivar la IA.
    private bool isAIActive = true;

    // Sets with cards that advantage any tempo
    private static readonly HashSet<string> adagioBeneficialCards = new HashSet<string>
    {
        "010", "011", "012", "013", "106", "112",
        "113", "115", "210", "212", "314", "408",
        "409", "410", "411", "508", "514"
    };

    private static readonly HashSet<string> andanteBeneficialCards = new HashSet<string>
    {
        "006", "007", "009", "014", "015", "107",
        "112", "214", "309", "406", "412"
    };

    private static readonly HashSet<string> moderatoBeneficialCards = new HashSet<string>
    {
        "109", "110", "111", "112", "114", "206",
        "215", "308", "310", "312", "407", "415",
        "510"
    };

    private static readonly HashSet<string> allegroBeneficialCards = new HashSet<string>
    {
        "008", "108", "112", "207", "208", "211",
        "213", "306", "315", "413", "414", "506",
        "507", "511", "513", "515"
    };

    private static readonly HashSet<string> prestoBeneficialCards = new HashSet<string>
    {
        "112", "209", "307", "311", "313", "509",
        "512"
    };

    // Change tempo cards
    private static readonly HashSet<string> changeTempoCards = new HashSet<string>
    {
        "031", "131", "231", "245", "332", "431",
        "531", "601", "602", "603", "604", "605"
    };

    // Cards that changes the actual tempo into a beneficial tempo
    private static readonly HashSet<string> adagioChangeTempoCards = new HashSet<string>
    {
        "031", "601"
    };

    private static readonly HashSet<string> andanteChangeTempoCards = new HashSet<string>
    {
        "431", "602"
    };

    private static readonly HashSet<string> moderatoChangeTempoCards = new HashSet<string>
    {
        "131", "603"
    };

    private static readonly HashSet<string> allegroChangeTempoCards = new HashSet<string>
    {
        "231", "604"
    };

    private static readonly HashSet<string> prestoChangeTempoCards = new HashSet<string>
    {
        "332", "605"
    };

    private static readonly HashSet<string> classicChangeTempoCards = new HashSet<string>
    {
        "245"
    };

    private static readonly HashSet<string> modernistChangeTempoCards = new HashSet<string>
    {
        "531"
    };

    // Sheet music cards with special conditions
    private static readonly HashSet<string> specialConditionCards = new HashSet<string>
    {
        "003", "031", "032", "042", "045", "102",
        "131", "132", "142", "231", "232", "242",
        "245", "332", "333", "343", "347", "349",
        "431", "432", "438", "442", "445", "502",
        "531", "532", "545", "546"
    };

    // Cards that must return opponent cards to hand
    private static readonly HashSet<string> exchangeCards = new HashSet<string>
    {
        "035", "045", "135", "235", "336", "435", "535"
    };

    // Cards that give or take inspiration points
    private static readonly HashSet<string> inspirationPointsCards = new HashSet<string>
    {
        "037", "137", "338", "347", "437"
    };

    // Cards that require minimum instruments in game
    private static readonly HashSet<string> minimumChoirCardsInGame = new HashSet<string>
    {
        "001", "027", "038", "105"
    };

    private static readonly HashSet<string> minimumStringCardsInGame = new HashSet<string>
    {
        "127", "138", "301", "305", "404"
    };

    private static readonly HashSet<string> minimumKeyboardCardsInGame = new HashSet<string>
    {
        "101", "145", "302"
    };

    private static readonly HashSet<string> minimumWoodwindsCardsInGame = new HashSet<string>
    {
        "238", "327", "329"
    };

    private static readonly HashSet<string> minimumBrassCardsInGame = new HashSet<string>
    {
        "227", "323", "339"
    };

    private static readonly HashSet<string> minimumPercussionCardsInGame = new HashSet<string>
    {
        "303", "323", "402", "424", "538"
    };

    // Passive action cards that target opponent cards
    private static readonly HashSet<string> opponentPassiveActionTargetCards = new HashSet<string>
    {
        "040", "140", "240", "247", "129", "230",
        "341", "440", "447", "540"
    };

    // Cards that prolongs tempo changes
    private static readonly HashSet<string> keepTempoInGame = new HashSet<string>
    {
        "005", "042", "046", "142", "242", "343",
        "442", "542"
    };

    // Cards that protects from discarding
    private static readonly HashSet<string> discardProtectPassiveCards = new HashSet<string>
    {
        "044", "101", "105", "144", "244", "345",
        "444", "544", "547", "611"
    };

    // Método inicial que recupera referencias de otros componentes del juego
    void Awake()
    {
        // References are resolved in Awake. Start reads cardsManager.cardManagers, and Unity runs
        // every Awake before any Start, so that dictionary lookup is deferred to Start.
        gameManager = FindFirstObjectByType<GameManager>();
        cardsManager = FindFirstObjectByType<CardsManager>();
        tempoManager = FindFirstObjectByType<TempoManager>();
        gameOverManager = FindFirstObjectByType<GameOverManager>();

        // Recupera la configuración guardada de los decks y establece si el jugador 2 es IA
        PlayerDecks savedDecks = DeckSaveLoadManager.LoadDecks();
        // The saved deck setting overwrites whatever player2IsAI was set to in the inspector.
        player2IsAI = savedDecks.player2IsAI;
    }

    // Método que se ejecuta al iniciar el juego
    void Start()
    {
        // Obtiene el diccionario de cartas del gestor de cartas
        cardManagers = cardsManager.cardManagers;

        // Si el jugador 2 es la IA, desactiva su cámara y su interfaz de usuario
        if (player2IsAI)
        {
            // camera2 and player2UI must be assigned in the inspector when player 2 is the AI, or
            // Start throws.
            camera2.SetActive(false);
            player2UI.gameObject.SetActive(false);
        }
    }

    public void StopAI()
    {
        isAIActive = false; // Establece una bandera que indica que la IA debe detener su ejecución
    }

    public void StartTurn()
    {
        StartCoroutine(PlayTurn()); // Inicia la ejecución de la IA del turno
    }

    private IEnumerator PlayTurn()
    {
        // Resets the flag at the start of each turn, so a StopAI call from an earlier turn does
        // not cancel this one.
        isAIActive = true;

        // Normally runs once per turn, because EndTurn clears isAIActive before the loop condition
        // is checked again.
        while (isAIActive)
        {
            // Espera un tiempo aleatorio antes de realizar el siguiente movimiento
            yield return new WaitForSeconds(Random.Range(0.5f, 2.5f));
            // Every wait is followed by a check, because StopAI can be called while the coroutine
            // is suspended.
            if (!isAIActive) yield break; // Verifica si debe detenerse

            // Descarta cartas innecesarias si es necesario
            yield return StartCoroutine(DiscardUnnecessaryCards(1));
            if (!isAIActive) yield break; // Verifica si debe detenerse

            // Si quedan puntos de concierto negativos, descarta las cartas que tengan estos puntos
            yield return StartCoroutine(DiscardNegativeConcertPointsCards());
            if (!isAIActive) yield break; // Verifica si debe detenerse

            // Si hay cartas de cambio de tempo y el tempo está bloqueado por el rival, juega una carta instantánea con objetivo
            var cardsInHandPlayer2 = cardsManager.currentHandPlayer2.Select(c => cardManagers[c]).ToList();
            if (cardsInHandPlayer2.Any(c => changeTempoCards.Contains(c.cardNameKey)))
            {
                if (IsTempoLockedByOpponent())
                {
                    var card = cardsInHandPlayer2
                        .FirstOrDefault(card => cardsManager.DoesInstantActionCardRequireTarget(card.cardNameKey) &&
                        !exchangeCards.Contains(card.cardNameKey) && gameManager.inspirationPointsPlayer2 >= card.inspirationPoints);

                    if (card != null)
                    {
                        SelectAndPlayCard(card);
                        yield return new WaitForSeconds(Random.Range(0.5f, 1.5f));
                    } 
                }
            }
            
            var playableCards = new List<CardManager>();
            foreach (var card in cardsManager.currentHandPlayer2)
            {
                var cardManager = cardManagers[card];
                if (CanPlayCard(cardManager))
                {
                    playableCards.Add(cardManager);
                }
            }

            // Ordena las cartas jugables por puntos de concierto de mayor a menor
            playableCards.Sort((card1, card2) => card2.concertPoints.CompareTo(card1.concertPoints));

            // Se juega primero una partitura y luego las demás cartas
            foreach (var card in playableCards)
            {
                if (card.currentType == CardManager.CardType.SheetMusic) // Si la carta es una partitura
                {
                    SelectAndPlayCard(card);
                    yield return new WaitForSeconds(Random.Range(0.5f, 2.5f));
                    if (!isAIActive) yield break; // Verifica si debe detenerse
                    // Removing from the list inside its own foreach is allowed only because the
                    // break follows at once. Without the break, the next iteration would throw
                    // InvalidOperationException.
                    playableCards.Remove(card); // Remueve la carta de la lista para no jugarla dos veces
                    break; // Juega solo un Tema por turno
                }
            }

            // The list was built before any card was played this turn, so its cards are not
            // re-checked against the state left by earlier plays.
            foreach (var card in playableCards)
            {
                SelectAndPlayCard(card); // Selecciona la carta y activa su efecto
                yield return new WaitForSeconds(Random.Range(0.5f, 2.5f));
                if (!isAIActive) yield break; // Verifica si debe detenerse
            }

            // Descarta las cartas innecesarias de nuevo (segunda ronda)
            yield return StartCoroutine(DiscardUnnecessaryCards(2));
            if (!isAIActive) yield break; // Verifica si debe detenerse

            // Prueba de nuevo a jugar las cartas en mano
            // Ordena las cartas jugables por puntos de concierto de mayor a menor
            playableCards.Clear();
            foreach (var card in cardsManager.currentHandPlayer2)
            {
                var cardManager = cardManagers[card];
                if (CanPlayCard(cardManager))
                {
                    playableCards.Add(cardManager);
                }
            }

            playableCards.Sort((card1, card2) => card2.concertPoints.CompareTo(card1.concertPoints));
            foreach (var card in playableCards)
            {
                SelectAndPlayCard(card);
                yield return new WaitForSeconds(Random.Range(0.5f, 2.5f));
                if (!isAIActive) yield break; // Verifica si debe detenerse
            }

            // Verifica si alguno de los dos jugadores posee una corona activa
            // Si es así, provoca una pausa larga para dar tiempo a actuar al jugador
            if (IsAnyCrownActive())
            {
                // The long pause happens only when a crown is shown and player 2 also has an
                // active sheet music card. Both conditions are required, as IsAnyCrownActive
                // shows.
                yield return new WaitForSeconds(Random.Range(4f, 15f));
                if (!isAIActive) yield break;
            }
            else
            {
                // Pasa el turno cuando termina de jugar
                yield return new WaitForSeconds(Random.Range(0.5f, 2.5f));
                if (!isAIActive) yield break; // Verifica si debe detenerse
            }
            EndTurn();
        }
    }

    private bool IsAnyCrownActive()
    {
        // Verificar si alguna de las coronas está activa
        bool isCrownActive = gameOverManager.crownPlayer1.activeSelf || gameOverManager.crownPlayer2.activeSelf;

        // Verificar si existe alguna partitura activa en el campo del jugador 2
        bool activeSheetMusicCardPlayer2 = cardsManager.GetCardsInGame(2).Any(card =>
            card.currentType == CardManager.CardType.SheetMusic && card.currentInGameState == CardManager.InGameState.Active);

        return isCrownActive && activeSheetMusicCardPlayer2;
    }

    private bool CanPlayCard(CardManager card)
    {
        // Comprueba si hay suficientes puntos de inspiración disponibles
        if (gameManager.inspirationPointsPlayer2 < card.inspirationPoints)
        {
            return false;
        }

        // No juega la carta 610 si ya va por delante en puntos de concierto
        if (card.cardNameKey == "610" && gameManager.concertPointsPlayer2 > gameManager.concertPointsPlayer1)
        {
            return false;
        }

        // Manejo específico de partituras 
        if (card.currentType == CardManager.CardType.SheetMusic)
        {
            bool isTempoHarmful = IsTempoHarmfulForSheetMusic(card);
            // True when player 2 has no Instrument of any state in game. The sheet music card is
            // refused only when this holds and the tempo is also harmful.
            bool hasNoInstruments = cardsManager.GetCardsInGame(2).Count(c => c.currentType == CardManager.CardType.Instrument) == 0;

            if (isTempoHarmful && hasNoInstruments)
            {
                return false; // No juega la carta si el tempo no favorece y no hay instrumentos en juego.
            }
        }

        // Específico para cartas que requieren ciertas condiciones para ejecutar acciones
        if (specialConditionCards.Contains(card.cardNameKey))
        {
            // Every condition inspects only player 2's own field. A key in specialConditionCards
            // with no case here falls to true. For 347, the four keys are made distinct first, so
            // two copies of the same card count once.
            var hasValidCondition = card.cardNameKey switch
            {
                // Carta "003": Necesita no tener partituras en el campo
                "003" => !cardsManager.GetCardsInGame(2).Where(c => c.currentType == CardManager.CardType.SheetMusic && c.currentState == CardManager.CardState.InGame).Any(),

                // Carta "031": Necesita una carta de partitura activa del periodo Barroco
                "031" => cardsManager.GetCardsInGame(2).Where(c => c.currentType == CardManager.CardType.SheetMusic &&
                c.currentPeriod == CardManager.CardPeriod.Baroque &&
                c.currentInGameState == CardManager.InGameState.Active).Any(),

                // Carta "032": Necesita una carta de compositor activa del periodo Barroco
                "032" => cardsManager.GetCardsInGame(2).Where(c => c.currentType == CardManager.CardType.Composer &&
                c.currentPeriod == CardManager.CardPeriod.Baroque &&
                c.currentInGameState == CardManager.InGameState.Active).Any(),

                // Carta "042": Necesita una carta instrumento Choir (Coro) activa
                "042" => cardsManager.GetCardsInGame(2).Where(c => c.currentSubtype == CardManager.CardSubtype.Choir &&
                c.currentInGameState == CardManager.InGameState.Active).Any(),

                // Carta "045": Necesita una carta de partitura (cualquier) del periodo Barroco activa
                "045" => cardsManager.GetCardsInGame(2).Where(c => c.currentType == CardManager.CardType.SheetMusic &&
                c.currentPeriod == CardManager.CardPeriod.Baroque &&
                c.currentInGameState == CardManager.InGameState.Active).Any(),

                // Carta "102": Necesita la carta "The Swan" (118) activa en campo
                "102" => cardsManager.GetCardsInGame(2).Where(c => c.cardNameKey == "118" && c.currentInGameState == CardManager.InGameState.Active).Any(),

                // Carta "131": Necesita una partitura Barroca activa en el campo
                "131" => cardsManager.GetCardsInGame(2).Where(c => c.currentType == CardManager.CardType.SheetMusic &&
                c.currentPeriod == CardManager.CardPeriod.Baroque &&
                c.currentInGameState == CardManager.InGameState.Active).Any(),

                // Carta "132": Necesita que haya alguna de las dos cartas Bach activa en el campo
                "132" => cardsManager.GetCardsInGame(2).Where(c => (c.cardNameKey == "116" || c.cardNameKey == "117") &&
                c.currentInGameState == CardManager.InGameState.Active).Any(),

                // Carta "142": Necesita una carta barroca activa en el campo
                "142" => cardsManager.GetCardsInGame(2).Where(c => c.currentPeriod == CardManager.CardPeriod.Baroque &&
                c.currentInGameState == CardManager.InGameState.Active).Any(),

                // Carta "231": Necesita una partitura Clásica activa en el campo
                "231" => cardsManager.GetCardsInGame(2).Where(c => c.currentType == CardManager.CardType.SheetMusic &&
                c.currentPeriod == CardManager.CardPeriod.Classical &&
                c.currentInGameState == CardManager.InGameState.Active).Any(),

                // Carta "232": Necesita alguna de las cartas 216 a 219 activa en el campo
                "232" => cardsManager.GetCardsInGame(2).Where(c => (c.cardNameKey == "216" || c.cardNameKey == "217" || c.cardNameKey == "218" || c.cardNameKey == "219") &&
                c.currentInGameState == CardManager.InGameState.Active).Any(),

                // Carta "242": Necesita una carta activa del periodo Clásico
                "242" => cardsManager.GetCardsInGame(2).Where(c => c.currentPeriod == CardManager.CardPeriod.Classical &&
                c.currentInGameState == CardManager.InGameState.Active).Any(),

                // Carta "245": Necesita una carta de partitura (cualquier) del periodo Clásico activa
                "245" => cardsManager.GetCardsInGame(2).Where(c => c.currentType == CardManager.CardType.SheetMusic &&
                c.currentPeriod == CardManager.CardPeriod.Classical &&
                c.currentInGameState == CardManager.InGameState.Active).Any(),

                // Carta "332": Necesita una partitura activa del Periodo Romántico
                "332" => cardsManager.GetCardsInGame(2).Where(c => c.currentType == CardManager.CardType.SheetMusic &&
                c.currentPeriod == CardManager.CardPeriod.Romantic &&
                c.currentInGameState == CardManager.InGameState.Active).Any(),

                // Carta "333": No se juega si la carta 316 está activa en el campo
                "333" => !cardsManager.GetCardsInGame(2).Where(c => c.cardNameKey == "316" && c.currentInGameState == CardManager.InGameState.Active).Any(),

                // Carta "343": Necesita una carta activa del periodo Romántico 
                "343" => cardsManager.GetCardsInGame(2).Where(
                    c => c.currentPeriod == CardManager.CardPeriod.Romantic &&
                    c.currentInGameState == CardManager.InGameState.Active).Any(),

                // Carta "347": Necesita las cuatro cartas Brahms distintas activas
                "347" => cardsManager.GetCardsInGame(2)
                .Where(c => (c.cardNameKey == "317" || c.cardNameKey == "318" || c.cardNameKey == "319" || c.cardNameKey == "320") &&
                c.currentInGameState == CardManager.InGameState.Active).Select(c => c.cardNameKey).Distinct().Count() >= (4 - 0),

                // Carta "349": Necesita una carta de partitura activa del periodo Romántico
                "349" => cardsManager.GetCardsInGame(2).Where(
                    c => c.currentType == CardManager.CardType.SheetMusic &&
                    c.currentPeriod == CardManager.CardPeriod.Romantic &&
                    c.currentInGameState == CardManager.InGameState.Active).Any(),

                // Carta "431": Necesita una partitura activa del periodo Impresionista
                "431" => cardsManager.GetCardsInGame(2).Where(
                    c => c.currentType == CardManager.CardType.SheetMusic &&
                    c.currentPeriod == CardManager.CardPeriod.Impressionism &&
                    c.currentInGameState == CardManager.InGameState.Active).Any(),

                // Cartas "432" y "438" y "442": Necesita una carta de Impresionismo activa
                "432" or "438" or "442" => cardsManager.GetCardsInGame(2).Where(c => c.currentPeriod == CardManager.CardPeriod.Impressionism &&
                c.currentInGameState == CardManager.InGameState.Active).Any(),

                // Carta "445": Necesita que haya alguna de las cartas Debussy activas en el campo
                "445" => cardsManager.GetCardsInGame(2).Where(c => (c.cardNameKey == "419" || c.cardNameKey == "422" || c.cardNameKey == "416" || c.cardNameKey == "430") &&
                c.currentInGameState == CardManager.InGameState.Active).Any(),

                // Carta "502": Necesita una carta Instrumento Modernista activa
                "502" => cardsManager.GetCardsInGame(2).Where(c => c.currentType == CardManager.CardType.Instrument &&
                c.currentPeriod == CardManager.CardPeriod.Modernism &&
                c.currentInGameState == CardManager.InGameState.Active).Any(),

                // Carta "531": Necesita una carta de partitura activa del periodo Modernista
                "531" => cardsManager.GetCardsInGame(2).Where(c => c.currentType == CardManager.CardType.SheetMusic &&
                c.currentPeriod == CardManager.CardPeriod.Modernism &&
                c.currentInGameState == CardManager.InGameState.Active).Any(),

                // Cartas "532" y "546": Necesita una carta de acción pasiva activa
                "532" or "546" => cardsManager.GetCardsInGame(2).Where(c => c.currentSubtype == CardManager.CardSubtype.Passive &&
                c.currentInGameState == CardManager.InGameState.Active).Any(),

                // Carta "545": Necesita una carta de compositor activa
                "545" => cardsManager.GetCardsInGame(2).Where(c => c.currentType == CardManager.CardType.Composer &&
                c.currentInGameState == CardManager.InGameState.Active).Any(),

                _ => true
            };

            if (!hasValidCondition)
            {
                return false;
            }
        }

        // Verifica si hay instrumentos o coros en el juego dependiendo de la carta
        if (minimumChoirCardsInGame.Contains(card.cardNameKey))
        {
            // At least 2 active cards of the subtype are required. Because this is an else-if
            // chain, a key listed in two sets (such as 323 in both brass and percussion) is
            // checked only against the first matching set, which is brass.
            if (cardsManager.GetCardsInGame(2).Count(c => c.currentSubtype == CardManager.CardSubtype.Choir && c.currentInGameState == CardManager.InGameState.Active) < 2)
            {
                return false;
            }
        }
        else if (minimumStringCardsInGame.Contains(card.cardNameKey))
        {
            if (cardsManager.GetCardsInGame(2).Count(c => c.currentSubtype == CardManager.CardSubtype.String && c.currentInGameState == CardManager.InGameState.Active) < 2)
            {
                return false;
            }
        }
        else if (minimumKeyboardCardsInGame.Contains(card.cardNameKey))
        {
            if (cardsManager.GetCardsInGame(2).Count(c => c.currentSubtype == CardManager.CardSubtype.Keyboard && c.currentInGameState == CardManager.InGameState.Active) < 2)
            {
                return false;
            }
        }
        else if (minimumWoodwindsCardsInGame.Contains(card.cardNameKey))
        {
            if (cardsManager.GetCardsInGame(2).Count(c => c.currentSubtype == CardManager.CardSubtype.Woodwind && c.currentInGameState == CardManager.InGameState.Active) < 2)
            {
                return false;
            }
        }
        else if (minimumBrassCardsInGame.Contains(card.cardNameKey))
        {
            if (cardsManager.GetCardsInGame(2).Count(c => c.currentSubtype == CardManager.CardSubtype.Brass && c.currentInGameState == CardManager.InGameState.Active) < 2)
            {
                return false;
            }
        }
        else if (minimumPercussionCardsInGame.Contains(card.cardNameKey))
        {
            if (cardsManager.GetCardsInGame(2).Count(c => c.currentSubtype == CardManager.CardSubtype.Percussion && c.currentInGameState == CardManager.InGameState.Active) < 2)
            {
                return false;
            }
        }

        // Chequea los tempos
        // No jugar cartas de cambio de tempo si hay un tempo bloqueado
        if (changeTempoCards.Contains(card.cardNameKey) && tempoManager.tempoLockTurnsRemaining > 0)
        {
            IsTempoLockedByOpponent();
            return false;
        }

        // Sólo jugar las cartas de cambio de tempo si no se sitúa ya en ese tempo
        if (adagioChangeTempoCards.Contains(card.cardNameKey))
        {
            // These tempo branches return directly, so a tempo-change card that passes skips the
            // slot limits checked further down. Playing it is worthwhile only if player 2 has
            // sheet music benefiting from the target tempo, in any active state.
            if (tempoManager.currentTempo != TempoManager.TempoState.Adagio)
            {
                return cardsManager.GetCardsInGame(2).Where(c => c.currentType == CardManager.CardType.SheetMusic)
                    .Select(c => c.cardNameKey).Any(c => adagioBeneficialCards.Contains(c));
            }
            return false;
        }

        if (andanteChangeTempoCards.Contains(card.cardNameKey))
        {
            if (tempoManager.currentTempo != TempoManager.TempoState.Andante)
            {
                return cardsManager.GetCardsInGame(2).Where(c => c.currentType == CardManager.CardType.SheetMusic)
                    .Select(c => c.cardNameKey).Any(c => andanteBeneficialCards.Contains(c));
            }
            return false;
        }

        if (moderatoChangeTempoCards.Contains(card.cardNameKey))
        {
            if (tempoManager.currentTempo != TempoManager.TempoState.Moderato)
            {
                return cardsManager.GetCardsInGame(2).Where(c => c.currentType == CardManager.CardType.SheetMusic)
                    .Select(c => c.cardNameKey).Any(c => moderatoBeneficialCards.Contains(c));
            }
            return false;
        }

        if (allegroChangeTempoCards.Contains(card.cardNameKey))
        {
            if (tempoManager.currentTempo != TempoManager.TempoState.Allegro)
            {
                return cardsManager.GetCardsInGame(2).Where(c => c.currentType == CardManager.CardType.SheetMusic)
                    .Select(c => c.cardNameKey).Any(c => allegroBeneficialCards.Contains(c));
            }
            return false;
        }

        if (prestoChangeTempoCards.Contains(card.cardNameKey))
        {
            if (tempoManager.currentTempo != TempoManager.TempoState.Presto)
            {
                return cardsManager.GetCardsInGame(2).Where(c => c.currentType == CardManager.CardType.SheetMusic)
                    .Select(c => c.cardNameKey).Any(c => prestoBeneficialCards.Contains(c));
            }
            return false;
        }

        // Solo jugar las cartas de cambio de tempo con efecto pasivo si existe alguna partitura del periodo en el campo
        if (classicChangeTempoCards.Contains(card.cardNameKey))
        {
            // The card is accepted if any player 2 sheet music of the period is in game, whether
            // active or not.
            return cardsManager.GetCardsInGame(2)
                .Where(c => c.currentType == CardManager.CardType.SheetMusic && c.currentPeriod == CardManager.CardPeriod.Classical)
                .Select(c => c.cardNameKey).Any();
        }

        if (modernistChangeTempoCards.Contains(card.cardNameKey))
        {
            return cardsManager.GetCardsInGame(2)
                .Where(c => c.currentType == CardManager.CardType.SheetMusic && c.currentPeriod == CardManager.CardPeriod.Modernism)
                .Select(c => c.cardNameKey).Any();
        }

        // Juega cartas que evitan bajadas de tempo si dicho tempo tiene cartas beneficiosas
        if (keepTempoInGame.Contains(card.cardNameKey))
        {
            // The query is lazy and is evaluated only inside the matching case. With no recognised
            // tempo, the card is refused.
            var cardsSheetMusicPlayer2 = cardsManager.GetCardsInGame(2)
            .Where(c => c.currentType == CardManager.CardType.SheetMusic)
            .Select(c => c.cardNameKey);

            switch (tempoManager.currentTempo)
            {
                case TempoManager.TempoState.Adagio:
                    return cardsSheetMusicPlayer2.Any(c => adagioBeneficialCards.Contains(c));

                case TempoManager.TempoState.Andante:
                    return cardsSheetMusicPlayer2.Any(c => andanteBeneficialCards.Contains(c));

                case TempoManager.TempoState.Moderato:
                    return cardsSheetMusicPlayer2.Any(c => moderatoBeneficialCards.Contains(c));

                case TempoManager.TempoState.Allegro:
                    return cardsSheetMusicPlayer2.Any(c => allegroBeneficialCards.Contains(c));

                case TempoManager.TempoState.Presto:
                    return cardsSheetMusicPlayer2.Any(c => prestoBeneficialCards.Contains(c));

                default:
                    return false;
            }
        }

        // Juega las cartas que cambian inspiration points solo si hay cartas en mano con coste más alto
        if (inspirationPointsCards.Contains(card.cardNameKey))
        {
            // Only worth playing when some hand card costs more than the current inspiration. For
            // example, with 5 points and a hand card costing 7 it is played, but with every cost
            // at 5 or less it is not.
            int currentInspiration = gameManager.inspirationPointsPlayer2;
            if (cardsManager.currentHandPlayer2.Select(c => cardManagers[c]).Any(c => c.inspirationPoints > currentInspiration))
            {
                return true;
            }
            return false;
        }

        // Comprueba si hay cartas de Compositor, Partitura e Instrumentos en juego y en mano
        switch (card.currentType)
        {
            case CardManager.CardType.SheetMusic:
                // Slot limits for player 2: 1 sheet music, 4 composers, 10 instruments, 4 passive
                // actions and 1 instant action.
                if (cardsManager.cardsInSheetMusicPlayer2 >= CardsManager.MaxSheetMusic)
                    return false;
                break;
            case CardManager.CardType.Composer:
                if (cardsManager.cardsInComposerPlayer2 >= CardsManager.MaxComposers)
                    return false;
                break;
            case CardManager.CardType.Instrument:
                var cardsInGamePlayer2 = cardsManager.GetCardsInGame(2);

                // With 10 instruments in game, this check is not pure: it discards the weakest own
                // instrument when the new card has strictly more concert points. On a tie, nothing
                // is discarded and the card is refused.
                if (cardsManager.cardsInInstrumentPlayer2 >= CardsManager.MaxInstruments)
                {
                    CardManager lowestConcertPointCard = null;
                    foreach (var card1 in cardsInGamePlayer2)
                    {
                        if (card1.currentType == CardManager.CardType.Instrument)
                        {
                            if (lowestConcertPointCard == null || card1.concertPoints < lowestConcertPointCard.concertPoints)
                            {
                                lowestConcertPointCard = card1;
                            }
                        }
                    }

                    // Si la nueva carta es mejor que la de menor coste, se descarta y se juega
                    if (lowestConcertPointCard != null && card.concertPoints > lowestConcertPointCard.concertPoints)
                    {
                        SelectAndDiscardCard(lowestConcertPointCard); // Descarta la carta de menor coste
                        // The discard has already happened, even if playing the card fails
                        // afterwards.
                        return true;  // Deja que la carta pase a continuación para que pueda ser jugada
                    }
                    else
                    {
                        return false;
                    }
                }
                break;
            case CardManager.CardType.Action:
                if (card.currentSubtype == CardManager.CardSubtype.Passive &&
                    cardsManager.cardsInActionPassivePlayer2 >= CardsManager.MaxActionPassive)
                {
                    return false;
                }
                if (card.currentSubtype == CardManager.CardSubtype.Instant &&
                    cardsManager.cardsInActionInstantPlayer2 >= CardsManager.MaxActionInstant)
                {
                    return false;
                }
                break;
        }

        return true; // Si no se cumple ninguna de las condiciones anteriores, se puede jugar la carta
    }

    private IEnumerator DiscardUnnecessaryCards(int round)
    {
        // Si hay 7 o más cartas en mano, intenta liberar espacio
        if (cardsManager.cardsInHandPlayer2 >= 7)
        {
            // A snapshot taken before any replacement or discard. The round 2 pick below is made
            // from this list, not from the current hand.
            var handCards = cardsManager.currentHandPlayer2.Select(c => cardManagers[c]).ToList();

            // Sustituye instrumentos en juego por instrumentos en mano con más puntos de concierto
            if (cardsManager.cardsInInstrumentPlayer2 >= CardsManager.MaxInstruments)
            {
                var handInstruments = cardsManager.currentHandPlayer2
                .Select(c => cardManagers[c])
                .Where(c => c.currentType == CardManager.CardType.Instrument)
                .ToList();

                // Each hand instrument replaces the first weaker in-game instrument found, which
                // is not necessarily the weakest one. The break limits it to one replacement.
                foreach (var handInstrument in handInstruments)
                {
                    var cardsInGame = cardsManager.GetCardsInGame(2);
                    foreach (var cardInGame in cardsInGame)
                    {
                        if (cardInGame.currentType == CardManager.CardType.Instrument && handInstrument.concertPoints > cardInGame.concertPoints)
                        {
                            SelectAndDiscardCard(cardInGame);
                            yield return new WaitForSeconds(Random.Range(0.5f, 1.5f));

                            SelectAndPlayCard(handInstrument);
                            yield return new WaitForSeconds(Random.Range(0.5f, 1.5f));
                            break;
                        }
                    }
                }
            }

            // Descartar cartas desactivadas con desactivación profunda
            var cardsInGameDeactivated = cardsManager.GetCardsInGame(2);
            foreach (var card in cardsInGameDeactivated)
            {
                if (card.currentInGameState == CardManager.InGameState.Desactive && card.deepDeactivated)
                {
                    SelectAndDiscardCard(card);
                    yield return new WaitForSeconds(Random.Range(0.5f, 1.5f));
                }
            }

            if (round == 2)
            {
                if (cardsManager.cardsInHandPlayer2 >= 7)
                {
                    // Round 2 prefers to discard the non-sheet-music card with the fewest concert
                    // points. It falls back to the weakest sheet music only when the snapshot
                    // holds nothing else.
                    CardManager cardToDiscard = handCards.Where(c => c.currentType != CardManager.CardType.SheetMusic).OrderBy(c => c.concertPoints).FirstOrDefault();
                    
                    // Si no ha encontrado cartas para descartar, busca partituras con puntos de concierto bajos y les descarta
                    if (cardToDiscard == null)
                    {
                        cardToDiscard = handCards.Where(c => c.currentType == CardManager.CardType.SheetMusic).OrderBy(c => c.concertPoints).FirstOrDefault();
                    }
                    if (cardToDiscard != null)
                    {
                        SelectAndDiscardCard(cardToDiscard);
                        yield return new WaitForSeconds(Random.Range(0.5f, 1.5f));
                    }
                }
            }
        }

        // Descartar partituras desactivadas si hay en mano partituras con puntos de inspiración válidos
        if (cardsManager.cardsInSheetMusicPlayer2 >= CardsManager.MaxSheetMusic)
        {
            // Holds only the sheet music in hand that can be paid for with the current
            // inspiration.
            var handCards = cardsManager.currentHandPlayer2.Select(c => cardManagers[c])
            .Where(c => c.currentType == CardManager.CardType.SheetMusic && !(gameManager.inspirationPointsPlayer2 < c.inspirationPoints)).ToList();

            if (handCards.Count > 0)
            {
                var cardsInGame = cardsManager.GetCardsInGame(2).Where(c => c.currentType == CardManager.CardType.SheetMusic &&
                c.currentInGameState == CardManager.InGameState.Desactive && c.deepDeactivated).ToList();
                // Each discarded deep-deactivated sheet consumes the first entry of handCards. The
                // loop assumes there are at least as many playable hand sheets as discarded ones.
                foreach (var card in cardsInGame)
                {
                    SelectAndDiscardCard(card);
                    yield return new WaitForSeconds(Random.Range(0.5f, 1.5f));

                    SelectAndPlayCard(handCards[0]);
                    handCards.RemoveAt(0);
                    yield return new WaitForSeconds(Random.Range(0.5f, 1.5f));
                }
            }
        }

        // Descartar instrumentos inactivos por desactivación profunda si es necesario.
        if (cardsManager.cardsInInstrumentPlayer2 >= CardsManager.MaxInstruments)
        {
            var cardsInGame = cardsManager.GetCardsInGame(2).Where(c => c.currentType == CardManager.CardType.Instrument && 
            c.currentInGameState == CardManager.InGameState.Desactive && c.deepDeactivated).ToList();
            foreach (var card in cardsInGame)
            {
                SelectAndDiscardCard(card);
                yield return new WaitForSeconds(Random.Range(0.5f, 1.5f));
            }
        }

        // Descartar cartas de acción pasiva con desactivación profunda si se ha alcanzado el límite
        if (cardsManager.cardsInActionPassivePlayer2 >= CardsManager.MaxActionPassive) {
            var cardsInGame = cardsManager.GetCardsInGame(2).Where(c => c.currentType == CardManager.CardType.Action &&
            c.currentSubtype == CardManager.CardSubtype.Passive && c.currentInGameState == CardManager.InGameState.Desactive && 
            c.deepDeactivated).ToList();
            foreach (var card in cardsInGame)
            {
                SelectAndDiscardCard(card);
                yield return new WaitForSeconds(Random.Range(0.5f, 1.5f));
            }
        }

        if (cardsManager.cardsInComposerPlayer2 >= CardsManager.MaxComposers)
        {
            var cardsInGame = cardsManager.GetCardsInGame(2).Where(c => c.currentType == CardManager.CardType.Composer && 
            c.currentInGameState == CardManager.InGameState.Desactive && c.deepDeactivated).ToList();
            foreach (var card in cardsInGame)
            {
                SelectAndDiscardCard(card);
                yield return new WaitForSeconds(Random.Range(0.5f, 1.5f));
            }
        }

        // In round 2, with 7 or more cards still in hand, one more card of any type is discarded:
        // the one with the fewest concert points.
        if (round == 2) {

            // Descartar una carta adicional si el conteo de cartas es igual o mayor que 7
            if (cardsManager.cardsInHandPlayer2 >= 7)
            {
                // Lógica para descartar la carta con el concierto de menor coste
                var cardToDiscard = cardsManager.currentHandPlayer2.Select(c => cardManagers[c]).OrderBy(c => c.concertPoints).FirstOrDefault();
                if (cardToDiscard != null)
                {
                    SelectAndDiscardCard(cardToDiscard);
                    yield return new WaitForSeconds(Random.Range(0.5f, 1.5f));  // Simular retraso

                }
            }
        }
    }

    private IEnumerator DiscardNegativeConcertPointsCards()
    {
        // Obtener las cartas en mano
        var handCards = cardsManager.currentHandPlayer2.Select(c => cardManagers[c]).ToList();

        // Si el rival tiene cartas pasivas que afectan a la IA, juega una carta con objetivo contra ellas
        bool opponentHasTargetedCards = cardsManager.GetCardsInGame(1).Any(c => opponentPassiveActionTargetCards.Contains(c.cardNameKey));
        // Putting opponentHasTargetedCards inside the predicate makes the result null whenever the
        // opponent has none of those cards.
        var cardsRequiringTarget = handCards.FirstOrDefault(card => cardsManager.DoesInstantActionCardRequireTarget(card.cardNameKey) &&
            !exchangeCards.Contains(card.cardNameKey) && opponentHasTargetedCards);

        if (opponentHasTargetedCards && cardsRequiringTarget != null)
        {
            // A targeted card is played only if one of the listed opponent cards is also active,
            // not merely present.
            if (cardsManager.GetCardsInGame(1).Any(c => opponentPassiveActionTargetCards.Contains(c.cardNameKey) && c.currentInGameState == CardManager.InGameState.Active))
            {
                SelectAndPlayCard(cardsRequiringTarget);
                yield return new WaitForSeconds(Random.Range(0.5f, 1.5f));
            }
        }

        // Priorizar cartas que cambian instrumentos
        foreach (var card in handCards)
        {
            if (exchangeCards.Contains(card.cardNameKey))
            {
                int maxAttempts = 3; // Define the maximum number of attempts
                int attempts = 0; // Initialize the attempt counter

                // Carta propia en juego con los puntos de concierto negativos más bajos
                var targetCardToExchangePlayer2 = cardsManager.GetCardsInGame(2)
                .Where(c => c.concertPoints < 0).OrderBy(c => c.concertPoints).FirstOrDefault();

                // Instruments costing under 4 are candidates for exchange, and hand cards costing
                // over 4 count as high-cost. A cost of exactly 4 falls in neither group.
                var lowestCost = cardsManager.GetCardsInGame(2)
                .Where(c => c.currentType == CardManager.CardType.Instrument && c.inspirationPoints < 4)
                .OrderBy(c => c.inspirationPoints).FirstOrDefault();

                var highestCostInHand = handCards
                .Where(c => c.inspirationPoints > 4)
                .OrderByDescending(c => c.inspirationPoints).FirstOrDefault();

                // Si hay una carta propia con puntos de concierto negativos, la usa como objetivo
                if (targetCardToExchangePlayer2 != null && attempts < maxAttempts)
                {
                    SelectAndPlayCard(card, targetCardToExchangePlayer2);
                    yield return new WaitForSeconds(Random.Range(0.5f, 1.5f));  // Simular retraso
                    attempts++;
                }
                else if (lowestCost != null && attempts < maxAttempts && highestCostInHand != null)
                {
                    // Si no, cambia el instrumento de menor coste en juego si hay en mano una carta de coste alto
                    SelectAndPlayCard(card, lowestCost);
                    yield return new WaitForSeconds(Random.Range(0.5f, 1.5f));  // Simular retraso
                    attempts++;
                }
            }
        }

        // Priorizar las cartas que resten puntos al enemigo si el enemigo está ganando
        int player1ConcertPoints = gameManager.concertPointsPlayer2;
        int player2ConcertPoints = gameManager.concertPointsPlayer1;

        if (player1ConcertPoints < player2ConcertPoints && player2ConcertPoints > 50)
        {
            var scoringCardTargetPlayer2 = cardsManager.GetCardsInGame(1)
            .Where(c => c.currentType == CardManager.CardType.SheetMusic && c.currentInGameState == CardManager.InGameState.Active)
            .OrderByDescending(c => c.concertPoints).FirstOrDefault();

            if (scoringCardTargetPlayer2 != null)
            {
                var cardRequiringTargetPlayer1 = cardsManager.currentHandPlayer2
                .Select(c => cardManagers[c])
                .Where(c => cardsManager.DoesInstantActionCardRequireTarget(c.cardNameKey) && !exchangeCards.Contains(c.cardNameKey));

                // Because of the break, only the first targeting card in hand is played against
                // the opponent's strongest active sheet music.
                foreach (var card in cardRequiringTargetPlayer1)
                {
                    SelectAndPlayCard(card, scoringCardTargetPlayer2);  // Seleccionar el objetivo
                    yield return new WaitForSeconds(Random.Range(0.5f, 1.5f));  // Simular retraso
                    break;
                }
            }
        }

        // Comprobar si aún hay puntos de concierto negativos y resolver según sea necesario
        bool hasNegativeConcertPoints = true;

        // Añadir un límite de iteraciones para evitar bucles infinitos
        int maxIterations = 5;  // Máximo 5 intentos
        int currentIteration = 0;

        // At most 5 passes. Each pass rescans the field, since discards change it.
        while (hasNegativeConcertPoints && currentIteration < maxIterations)
        {
            hasNegativeConcertPoints = false;
            var ownCardsInGame = cardsManager.GetCardsInGame(2);
            bool foundProtectedNegativeCard = false;

            foreach (var card in ownCardsInGame)
            {
                if (card.concertPoints < 0)
                {
                    hasNegativeConcertPoints = true;

                    // si es una partitura, Descarta una partitura para evitar derrota por falta de puntos
                    if (card.currentType == CardManager.CardType.SheetMusic)
                    {
                        // A negative sheet music card is discarded only if player 2's total is
                        // already below zero or a payable replacement sheet is in hand.
                        var totalConcertPointsPlayer = cardsManager.GetTotalConcertPointsForPlayer(2);

                        // Comprueba si hay en mano alguna partitura que se pueda jugar
                        var hasValidCard = cardsManager.currentHandPlayer2.Select(c => cardManagers[c])
                        .Any(c => c.currentType == CardManager.CardType.SheetMusic && !(gameManager.inspirationPointsPlayer2 < c.inspirationPoints));

                        // Si el total de puntos de concierto da un valor negativo o si tiene cartas jugables, descarta la partitura
                        if (totalConcertPointsPlayer < 0 || hasValidCard)
                        {
                            SelectAndDiscardCard(card);
                            yield return new WaitForSeconds(Random.Range(0.5f, 1.5f));
                        }
                    }

                    else
                    {
                        // Si la carta con puntos negativos de concierto no tiene efecto activo de protección la descarta.
                        if (card.currentProtectionLevel == CardManager.ProtectionLevel.None ||
                            card.currentProtectionLevel == CardManager.ProtectionLevel.DesactiveProtect)
                        {
                            SelectAndDiscardCard(card);
                            yield return new WaitForSeconds(Random.Range(0.5f, 1.5f));
                        }
                        // Buscar y descartar la carta que produce un efecto de protección
                        else
                        {
                            // Si la carta con puntos negativos tiene protección contra descarte
                            foundProtectedNegativeCard = true;

                            // Discards every own card from the discard-protection set, not only
                            // the one protecting this card.
                            var cardsToDiscard = ownCardsInGame.Where(c => discardProtectPassiveCards.Contains(c.cardNameKey)).ToList();

                            foreach (var cardToDiscard in cardsToDiscard)
                            {
                                SelectAndDiscardCard(cardToDiscard);
                                yield return new WaitForSeconds(Random.Range(0.5f, 1.5f));
                            }
                        }
                    }
                }
            }

            currentIteration++;

            // Si se encontró una carta con puntos negativos protegida
            if (foundProtectedNegativeCard)
            {
                // Verificar si todavía hay alguna carta protegida con puntos negativos
                bool stillHasProtectedNegativeCard = ownCardsInGame.Any(ownCard => ownCard.concertPoints < 0 &&
                    (ownCard.currentProtectionLevel == CardManager.ProtectionLevel.FullProtect ||
                    ownCard.currentProtectionLevel == CardManager.ProtectionLevel.DiscardProtect));

                // Si todavía queda alguna carta protegida, termina
                if (stillHasProtectedNegativeCard)
                {
                    yield break;
                }
            }
        }

        // Si por alguna razón todavía quedan puntos de concierto negativos después de varios intentos, evitar el ciclo infinito
        if (currentIteration >= maxIterations)
        {
            Debug.LogWarning("Se alcanzó el número máximo de intentos para descartar cartas con puntos negativos.");
        }
    }

    // Método auxiliar para descartar de la mano una carta del tipo indicado
    void DiscardCardOfType(CardManager.CardType cardType)
    {
        foreach (var card in cardsManager.currentHandPlayer2)
        {
            var cardManager = cardManagers[card];
            if (cardManager.currentType == cardType)
            {
                SelectAndDiscardCard(cardManager);
                return;  // Descartar solo una carta del tipo especificado
            }
        }
    }

    private void SelectAndDiscardCard(CardManager card)
    {
        cardsManager.SelectCard(card); // Selecciona la carta para el descarte
        cardsManager.DiscardSelectedCard(); // Descarta la carta seleccionada
    }

    private void SelectAndPlayCard(CardManager card, CardManager target = null)
    {
        cardsManager.SelectCard(card); // Selecciona la carta para jugar

        // Si la carta requiere una acción con un objetivo, selecciona un objetivo
        if (cardsManager.DoesInstantActionCardRequireTarget(card.cardNameKey))
        {
            SelectTargetForCard(card, target); // Selecciona un objetivo para la carta si es necesario
        }
        // Si la carta está en mano, la juega directamente
        else if (card.currentState == CardManager.CardState.InHand)
        {
            cardsManager.PlayCard(); // Juega la carta
        }
    }

    // Método para seleccionar un objetivo de carta solo si el objetivo está activo y no está profundamente desactivado
    // Toma en cuenta el nivel de protección de las cartas y si pueden ser afectadas o no
    private void SelectTargetForCard(CardManager card, CardManager target = null)
    {
        var possibleTargets = new List<CardManager>();

        // Opponent targets are tried in order: active tempo-keeping cards, then passive cards that
        // hit player 2, then the rest by concert points, highest first. Tempo-keeping cards are
        // not in the passive set, so they also appear again in the last group. Targets that are
        // deep-deactivated, DesactiveProtect or FullProtect are skipped.
        if (cardsManager.selectOpponentCardsTarget)
        {
            // Selecciona los objetivos del jugador 1 según las cartas de acción
            var targetCards2 = cardsManager.GetCardsInGame(1)
            .Where(c => keepTempoInGame.Contains(c.cardNameKey) && c.currentInGameState == CardManager.InGameState.Active &&
                !c.deepDeactivated && c.currentProtectionLevel != CardManager.ProtectionLevel.DesactiveProtect &&
                c.currentProtectionLevel != CardManager.ProtectionLevel.FullProtect).ToList();

            // Solo añadir si targetCards2 tiene elementos
            if (targetCards2.Any())
            {
                possibleTargets.AddRange(targetCards2);
            }

            // Añadir las cartas pasivas del rival que afectan a las cartas propias
            var negativeConcertPointsCards = cardsManager.GetCardsInGame(1)
                .Where(c => opponentPassiveActionTargetCards.Contains(c.cardNameKey) && c.currentInGameState == CardManager.InGameState.Active &&
                    !c.deepDeactivated && c.currentProtectionLevel != CardManager.ProtectionLevel.DesactiveProtect &&
                    c.currentProtectionLevel != CardManager.ProtectionLevel.FullProtect)
                .OrderByDescending(c => c.concertPoints).ToList();

            possibleTargets.AddRange(negativeConcertPointsCards);

            // Añadir el resto de cartas a la lista
            var targetCards3 = cardsManager.GetCardsInGame(1)
                .Where(c => !opponentPassiveActionTargetCards.Contains(c.cardNameKey) && c.currentInGameState == CardManager.InGameState.Active &&
                    !c.deepDeactivated && c.currentProtectionLevel != CardManager.ProtectionLevel.DesactiveProtect &&
                    c.currentProtectionLevel != CardManager.ProtectionLevel.FullProtect)
                .OrderByDescending(c => c.concertPoints);

            possibleTargets.AddRange(targetCards3);
        }
        else if (cardsManager.selectHandCardsTarget == true)
        {
            // Añadir cartas de la mano propia
            possibleTargets.AddRange(cardsManager.currentHandPlayer2
                .Select(c => cardManagers[c])
                .OrderBy(c => Random.value)); // Colocar en lista ordenada de forma aleatoria
        }
        else
        {
            // Own-field targets are cards that are active and not deep-deactivated, or that are
            // deactivated deeply, with the fewest concert points first.
            possibleTargets.AddRange(cardsManager.GetCardsInGame(2)
                .Where(c => (c.currentInGameState == CardManager.InGameState.Active && !c.deepDeactivated)
                    || (c.currentInGameState == CardManager.InGameState.Desactive && c.deepDeactivated))
                .OrderBy(c => c.concertPoints));
        }

        // A target chosen by the caller is tried first when it is one the card may take.
        if (possibleTargets.Remove(target)) possibleTargets.Insert(0, target);

        if (exchangeCards.Contains(card.cardNameKey))
        {
            SelectSpecialCardTargets(card, possibleTargets); // Lógica especial para cartas con selección de dos objetivos
        }
        else
        {
            // Selecciona el primer objetivo disponible
            foreach (var targetCard in possibleTargets)
            {
                if (targetCard != null)
                {
                    if (cardsManager.DoesInstantActionCardRequireTarget(card.cardNameKey))
                    {
                        cardsManager.ApplyInstantActionEffect(targetCard);
                        // Leaving the hand signals that the effect resolved. Until then, each
                        // rejected target is unhighlighted and the next one is tried.
                        if (card.currentState != CardManager.CardState.InHand) break;
                        targetCard.HighlightCardForSelection(false);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Exchange cards need two targets: a field target first, then a random card from player 2's
    /// hand. Both loops stop once the card leaves the hand.
    /// </summary>
    private void SelectSpecialCardTargets(CardManager card, List<CardManager> possibleTargets)
    {
        // Selecciona los dos primeros objetivos para la carta
        foreach (var targetCard in possibleTargets)
        {
            if (targetCard != null)
            {

                if (cardsManager.DoesInstantActionCardRequireTarget(card.cardNameKey))
                {
                    cardsManager.ApplyInstantActionEffect(targetCard);
                    // Comprobar si la carta sigue en mano antes de continuar
                    if (card.currentState == CardManager.CardState.InHand)
                    {
                        var possibleHandTargets = cardsManager.currentHandPlayer2
                            .Select(c => cardManagers[c])
                            .OrderBy(c => Random.value) // Ordenar aleatoriamente
                            .ToList();

                        foreach (var possibleTarget in possibleHandTargets)
                        {
                            if (possibleTarget != null)
                            {
                                cardsManager.ApplyInstantActionEffect(possibleTarget);
                                // Salir si la carta ya fue jugada
                                if (card.currentState != CardManager.CardState.InHand) break;
                                possibleTarget.HighlightCardForSelection(false);
                            }
                        }
                    }

                    if (card.currentState != CardManager.CardState.InHand) break;
                    targetCard.HighlightCardForSelection(false);
                }
            }
        }
    }

    // Método auxiliar para determinar si el tempo actual es perjudicial para la carta
    private bool IsTempoHarmfulForSheetMusic(CardManager card)
    {
        // With no recognised tempo, no sheet music counts as harmed.
        return tempoManager.currentTempo switch
        {
            TempoManager.TempoState.Adagio => !adagioBeneficialCards.Contains(card.cardNameKey),
            TempoManager.TempoState.Andante => !andanteBeneficialCards.Contains(card.cardNameKey),
            TempoManager.TempoState.Moderato => !moderatoBeneficialCards.Contains(card.cardNameKey),
            TempoManager.TempoState.Allegro => !allegroBeneficialCards.Contains(card.cardNameKey),
            TempoManager.TempoState.Presto => !prestoBeneficialCards.Contains(card.cardNameKey),
            _ => false
        };
    }

    // Método auxiliar para comprobar si el jugador 1 tiene un efecto pasivo activo que bloquee el cambio de tempo
    private bool IsTempoLockedByOpponent()
    {
        var player1Cards = cardsManager.GetCardsInGame(1);

        foreach (var card in player1Cards)
        {
            // Only tempo-keeping cards that are active and not deep-deactivated count as a lock.
            if (keepTempoInGame.Contains(card.cardNameKey) && card.currentInGameState == CardManager.InGameState.Active && !card.deepDeactivated)
            {
                return true; // Bloquea el cambio de tempo si el jugador 1 tiene una carta pasiva activa
            }
        }

        return false;
    }

    // Método que finaliza el turno de la IA
    private void EndTurn()
    {
        // Cleared before calling into GameManager, so the PlayTurn loop exits after this call.
        isAIActive = false;
        gameManager.EndTurn(2); // Llama al método EndTurn del GameManager
        turnButtonP2.endTurnText.SetActive(false);
        // Restores the timer text's position and scale while keeping its current z.
        turnButtonP2.textTimePlayer.transform.localPosition =
        new Vector3(-13.2f, -0.61f, turnButtonP2.textTimePlayer.transform.localPosition.z);
        turnButtonP2.textTimePlayer.transform.localScale = new Vector3(1f, 1f, 1f);
    }
}
