/*
 * Runs one card in a two-player card game. It tracks where the card is (deck, hand, board or
 * discard), whether it is active or deactivated, its concert and inspiration points and its
 * protections. It mirrors that state into render layers, animators, FMOD sounds, tutorial prompts
 * and a shared hover detail panel. Deactivation zeroes concert points and stores them in
 * beforeDesactiveConcertPoints, and reactivation restores them. Protections are kept per source id
 * and counted down on every GameManager.OnTurnEnd. Clicks are filtered by turn phase and targeting
 * mode, passed to CardsManager, and echoed to the other peer as a Mirror message.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Mirror;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using FMODUnity;
using Lean.Localization;
using System.Linq;

/// <summary>
/// Update only watches the card while it is InGame: it compares current values with snapshots on a
/// timer and writes game-log lines for changes in state, protection and points.
/// </summary>
public class CardManager : MonoBehaviour
{
    public string cardId;
    public string cardNameKey;
    [Header("Enums")]
    public Player currentPlayer;
    /// <summary>
    /// Set in Start to 1 for Player.one and 2 for Player.two, and passed to GetColoredPlayerName
    /// for every log line.
    /// </summary>
    public int currentNumberPlayer;
    public InGameState currentInGameState;
    public ProtectionLevel currentProtectionLevel;
    public CardState currentState;
    public CardPeriod currentPeriod;
    public CardType currentType;
    public CardSubtype currentSubtype;

    [Header("Concert Points")]
    public int inspirationPoints;
    public int concertPoints;
    /// <summary>
    /// Baseline for the concert-point text colour and for TextAnimationCpUpdate, and the value
    /// copied into beforeDesactiveConcertPoints when the card enters the hand.
    /// </summary>
    public int originalConcertPoints;
    public int originalInspirationPoints;
    public int permanentBonusConcertPoints;
    /// <summary>
    /// Points to restore when the card is reactivated. Entering the hand resets it to the printed
    /// value, and every deactivation of an active card overwrites it with the current points before they are zeroed.
    /// </summary>
    public int beforeDesactiveConcertPoints;
    public bool appliedBonus = false;
    /// <summary>
    /// Set by activateProtection and cleared by either desactivate method. DesactivateCard goes
    /// ahead only when this is false or the level is DiscardProtect.
    /// </summary>
    public bool isProtected = false;
    public bool isFreeInspirationPoints;

    [Header("Protection")]
    public int protectionTurnsLeft = 0;
    /// <summary>
    /// Keyed by the id passed as sourceCardId; calling activateProtection again with the same id
    /// replaces that entry instead of adding one.
    /// </summary>
    public Dictionary<string, ProtectionDetails> protectionSources = new Dictionary<string, ProtectionDetails>();
    public GameObject protectedObject;
    public Animator shieldAnim;
    public GameObject[] chainedObject;
    public Animator[] chainedAnim;
    public GameObject timmerObject;
    public TextMeshProUGUI protectionTurnsLeftText;
    public Animator protectionTurnsLeftAnim;

    [Header("Desactivation")]
    public Animator desactiveX;
    public Animator desactiveImage;
    public GameObject backgroundDesactivatedCard;
    /// <summary>
    /// Chooses the X overlay over the tacet image, and blocks ActivateCard unless isDeepActivation
    /// is passed. Only ResetDeepDeactivation clears it, and desactivateAllProtection calls that
    /// method.
    /// </summary>
    public bool deepDeactivated;

    [Header("Selection")]
    public bool cardSelected;
    public GameObject imageCardSelected;
    public Image selectedImage;
    public Image artworkImage;
    public Image cardBackgroundImage;
    public GameObject imageTargetSelected;
    public Image targetImage;
    public GameObject canvas;
    public GameObject cardRender;
    public GameObject cardOpponentRender;
    public GameObject p1Check;
    public GameObject p2Check;

    /// <summary>
    /// Slots for up to three status icons in the detail panel, filled in order by
    /// UpdateImagePositions.
    /// </summary>
    public Vector3 position1 = new Vector3(43f, 55.2f, 0f);
    public Vector3 position2 = new Vector3(27.7f, 55.2f, 0f);
    public Vector3 position3 = new Vector3(12.4f, 55.2f, 0f);

    [Header("UI")]
    public TextMeshProUGUI cardName;
    public TextMeshProUGUI cardType;
    public TextMeshProUGUI cardSubtype;
    public TextMeshProUGUI cardConcertPoints;
    public TextMeshProUGUI cardInspirationPoints;
    public TextMeshProUGUI cardDescription;

    public GameObject textAnimConcertPoints;
    public TextMeshProUGUI textAnimConPoints;
    public Animator textAnimConcertPointsAnimator;
    public GameObject textAnimCpUpdate;
    public TextMeshProUGUI textCpUpdate;
    public Animator textAnimCpUpdateAnimator;
    /// <summary>
    /// Handle of the pending DelayedCpUpdate, kept so Update can stop it before starting a new one.
    /// </summary>
    private Coroutine delayedCpUpdateCoroutine;

    public TextMeshProUGUI actionDoneFail;
    public Animator actionDoneFailAnimator;

    private CardsManager cardsManager;
    private GameManager gameManager;
    private PlayerNamesManager playerNamesManager;
    private TempoManager tempoManager;

    private TutorialManager tutorialManager;

    [Header("Card Detail")]
    public GameObject cardDetailPlayer1;
    public GameObject cardDetailPlayer2;
    private CardDetailUI cardDetailUIP1;
    private CardDetailUI cardDetailUIP2;

    public Color playerColor;

    /// <summary>
    /// Starts at 1.1 seconds and resets to 0.9 after each check, so log checks run about once per
    /// 0.9 seconds of InGame time.
    /// </summary>
    private float stateCheckTimer = 1.1f;
    private InGameState previousInGameState;
    private ProtectionLevel previousProtectionLevel;
    /// <summary>
    /// Last concert-point value written to the log. AssignInitialConcertPoints sets it one second
    /// after Start, and each logged change updates it.
    /// </summary>
    private int previousConcertPoints;

    void Awake()
    {
        // Cached once. These lookups return null when no such object is in the scene, and later
        // calls would then fail.
        cardsManager = FindFirstObjectByType<CardsManager>();
        gameManager = FindFirstObjectByType<GameManager>();
        playerNamesManager = FindFirstObjectByType<PlayerNamesManager>();
        tempoManager = FindFirstObjectByType<TempoManager>();
        tutorialManager = FindFirstObjectByType<TutorialManager>();

        // Takes the first run of digits in the object name. An object named "Card (12)" owned by
        // Player.one gets the id "one12"; a name with no digits gives an id of just the player
        // name.
        string objectNumber = Regex.Match(gameObject.name, @"\d+").Value;
        cardId = currentPlayer.ToString() + objectNumber;

        // Seeding the snapshots from the inspector values keeps the first timer tick from logging
        // them as changes.
        previousInGameState = currentInGameState;
        previousProtectionLevel = currentProtectionLevel;
    }

    void Start()
    {
        // The owner's hex colour from PlayerNamesManager tints the selection, timer, shield and
        // chain images; SetObjectColor leaves them as they are if the string fails to parse.
        if (currentPlayer == Player.one)
        {
            SetObjectColor(playerNamesManager.colorPlayer1);
            currentNumberPlayer = 1;
        }
        else if (currentPlayer == Player.two)
        {
            SetObjectColor(playerNamesManager.colorPlayer2);
            currentNumberPlayer = 2;
        }

        cardDetailUIP1 = cardDetailPlayer1.GetComponent<CardDetailUI>();
        cardDetailUIP2 = cardDetailPlayer2.GetComponent<CardDetailUI>();

        imageTargetSelected.SetActive(false);
        imageCardSelected.SetActive(false);
        timmerObject.SetActive(false);

        // The one-second delay makes points assigned during setup the logging baseline instead of
        // a logged change.
        StartCoroutine(AssignInitialConcertPoints());

        // InDeck has no case in ChangeState, so this only records the state.
        ChangeState(CardState.InDeck);

        // Static event subscription; OnDestroy removes it so destroyed cards stop receiving
        // turn-end calls.
        GameManager.OnTurnEnd += UpdateProtectionTurns;
    }

    void Update()
    {
        // Nothing is tracked outside InGame: the timer pauses, and changes made in hand or discard
        // are not logged.
        if (currentState == CardState.InGame)
        {
            // On any frame where points differ from the last logged snapshot, the pending
            // coroutine is stopped and a new one starts. The snapshot only catches up on the timer
            // tick, so until then the coroutine restarts every frame.
            if (concertPoints != previousConcertPoints)
            {
                if (delayedCpUpdateCoroutine != null)
                {
                    StopCoroutine(delayedCpUpdateCoroutine);
                }
                delayedCpUpdateCoroutine = StartCoroutine(DelayedCpUpdate());
            }

            stateCheckTimer -= Time.deltaTime;

            if (stateCheckTimer <= 0f)
            {
                // Both state comparisons below only see the value at each tick. A card deactivated
                // and reactivated within one interval logs nothing.
                stateCheckTimer = 0.9f;

                if (previousInGameState != currentInGameState)
                {
                    string stateKey = (currentInGameState == InGameState.Active) ? "CardActivated" : "CardDeactivated";
                    GameLogger.Instance.Log(string.Format(LeanLocalization.GetTranslationText(stateKey), gameManager.GetColoredPlayerName(currentNumberPlayer), cardName.text));
                }

                if (previousProtectionLevel != currentProtectionLevel)
                {
                    // All four ProtectionLevel values are mapped. The empty key only stays for a
                    // value outside the enum, and then nothing is logged.
                    string protectionMessageKey = "";
                    switch (currentProtectionLevel)
                    {
                        case ProtectionLevel.None:
                            protectionMessageKey = "CardProtectionRemoved";
                            break;
                        case ProtectionLevel.DesactiveProtect:
                            protectionMessageKey = "CardProtectedFromDeactivation";
                            break;
                        case ProtectionLevel.DiscardProtect:
                            protectionMessageKey = "CardProtectedFromDiscard";
                            break;
                        case ProtectionLevel.FullProtect:
                            protectionMessageKey = "CardFullyProtected";
                            break;
                    }

                    if (!string.IsNullOrEmpty(protectionMessageKey))
                    {
                        GameLogger.Instance.Log(string.Format(LeanLocalization.GetTranslationText(protectionMessageKey), gameManager.GetColoredPlayerName(currentNumberPlayer), cardName.text));
                    }
                }

                if (concertPoints != previousConcertPoints)
                {
                    // Going from 5 to 8 gives +3, logged in green as "+3". Going from 5 to 2 gives
                    // -3, logged in red, with the minus sign coming from the number itself.
                    int difference = concertPoints - previousConcertPoints;
                    string formattedDifference;

                    if (difference > 0)
                    {
                        formattedDifference = string.Format(LeanLocalization.GetTranslationText("ConcertPointsIncreased"), gameManager.GetColoredPlayerName(currentNumberPlayer), cardName.text, $"<color=green>+{difference}</color>");
                    }
                    else
                    {
                        formattedDifference = string.Format(LeanLocalization.GetTranslationText("ConcertPointsDecreased"), gameManager.GetColoredPlayerName(currentNumberPlayer), cardName.text, $"<color=red>{difference}</color>");
                    }

                    GameLogger.Instance.Log(formattedDifference);
                    previousConcertPoints = concertPoints;
                }

                // Snapshots are refreshed on every tick, even when nothing changed, so each change
                // is logged once.
                previousInGameState = currentInGameState;
                previousProtectionLevel = currentProtectionLevel;
            }
        }
    }

    /// <summary>
    /// Records the new location, then sets layers, check markers, counters and tutorial prompts for
    /// it.
    /// </summary>
    public void ChangeState(CardState newState)
    {
        currentState = newState;

        switch (newState)
        {
            case CardState.InHand:
                // Resets the restore value to the printed points so a card back in hand does not
                // carry an earlier deactivation value.
                beforeDesactiveConcertPoints = originalConcertPoints;

                cardOpponentRender.SetActive(true);

                // The owner's card face, canvas and render go on the owner's UI layer, and the
                // opponent render goes on the other player's layer. The check object of the
                // non-owner is hidden.
                if (currentPlayer == Player.one)
                {
                    gameObject.layer = LayerMask.NameToLayer("UI Player 1");
                    canvas.layer = LayerMask.NameToLayer("UI Player 1");
                    cardRender.layer = LayerMask.NameToLayer("UI Player 1");
                    cardOpponentRender.layer = LayerMask.NameToLayer("UI Player 2");
                    p2Check.SetActive(false);
                }

                if (currentPlayer == Player.two)
                {
                    gameObject.layer = LayerMask.NameToLayer("UI Player 2");
                    canvas.layer = LayerMask.NameToLayer("UI Player 2");
                    cardRender.layer = LayerMask.NameToLayer("UI Player 2");
                    cardOpponentRender.layer = LayerMask.NameToLayer("UI Player 1");
                    p1Check.SetActive(false);
                }

                if (gameManager.tutorial && !gameManager.gameOver)
                {
                    tutorialManager.TriggerTutorial("T12_CardInHand", LeanLocalization.GetTranslationText("T12_CardInHand"));
                }

                break;

            case CardState.InGame:
            // On the board, all renders go back to the Default layer, the opponent render is
            // hidden, and both check objects show again.
            cardOpponentRender.SetActive(false);
            gameObject.layer = LayerMask.NameToLayer("Default");
            canvas.layer = LayerMask.NameToLayer("Default");
            cardRender.layer = LayerMask.NameToLayer("Default");
            p1Check.SetActive(true);
            p2Check.SetActive(true);

                // Chooses one prompt by card type. Action cards prompt only for the Instant or
                // Passive subtype, and any other subtype prompts nothing.
                if (gameManager.tutorial && !gameManager.gameOver && currentType == CardType.Composer)
                {
                    tutorialManager.TriggerTutorial("T16_Composers", LeanLocalization.GetTranslationText("T16_Composers"));
                }
                else if (gameManager.tutorial && !gameManager.gameOver && currentType == CardType.SheetMusic)
                {
                    tutorialManager.TriggerTutorial("T15_SheetMusic", LeanLocalization.GetTranslationText("T15_SheetMusic"));
                }
                else if (gameManager.tutorial && !gameManager.gameOver && currentType == CardType.Instrument)
                {
                    tutorialManager.TriggerTutorial("T17_Instruments", LeanLocalization.GetTranslationText("T17_Instruments"));
                }
                else if (gameManager.tutorial && !gameManager.gameOver && currentType == CardType.Action)
                {
                    if (currentSubtype == CardSubtype.Instant)
                    {
                        tutorialManager.TriggerTutorial("T18_InstantActions", LeanLocalization.GetTranslationText("T18_InstantActions"));
                    }
                    else if (currentSubtype == CardSubtype.Passive)
                    {
                        tutorialManager.TriggerTutorial("T19_PassiveActions", LeanLocalization.GetTranslationText("T19_PassiveActions"));
                    }
                }

                break;

            case CardState.InDiscard:
                cardOpponentRender.SetActive(false);
                gameObject.layer = LayerMask.NameToLayer("Default");
                canvas.layer = LayerMask.NameToLayer("Default");
                cardRender.layer = LayerMask.NameToLayer("Default");
                p1Check.SetActive(true);
                p2Check.SetActive(true);

                // Each call adds one to the owner's discard count and raises the shared
                // discardPosition offset by 0.0005. It must therefore run exactly once per card
                // entering the discard.
                if (currentPlayer == Player.one)
                {
                    cardsManager.cardsInDiscardPlayer1++;
                    cardsManager.discardPosition += 0.0005f;
                }
                else if (currentPlayer == Player.two)
                {
                    cardsManager.cardsInDiscardPlayer2++;
                    cardsManager.discardPosition += 0.0005f;
                }

                if (gameManager.tutorial && !gameManager.gameOver)
                {
                    tutorialManager.TriggerTutorial("T14_CardInDiscard", LeanLocalization.GetTranslationText("T14_CardInDiscard"));
                }

                break;
        }
    }

    /// <summary>
    /// Action cards show no number, but the colour below is still applied and is copied into the
    /// detail panel.
    /// </summary>
    public void UpdateConcertPointsTextColor()
    {
        if(currentType == CardType.Action)
            cardConcertPoints.text = "";
        else
            cardConcertPoints.text = concertPoints.ToString();

        // Colour is set relative to the printed value. With a printed 4, a deactivated card
        // showing 0 turns dark red, a bonus to 6 turns green and starts the concert-points
        // tutorial, and exactly 4 stays black.
        if (concertPoints > originalConcertPoints)
        {
            cardConcertPoints.color = new Color32(0, 84, 21, 255);

            if (gameManager.tutorial && !gameManager.gameOver)
            {
                tutorialManager.TriggerTutorial("T21_ConcertPoints", LeanLocalization.GetTranslationText("T21_ConcertPoints"));
            }
        }
        else if (concertPoints < originalConcertPoints)
        {
            cardConcertPoints.color = new Color32(126, 1, 1, 255);
        }
        else
        {
            cardConcertPoints.color = Color.black;
        }
    }

    /// <summary>
    /// The colours run the other way from concert points: a cost below the printed value is green
    /// and a higher cost is red.
    /// </summary>
    public void UpdateInspirationPointsTextColor()
    {
        if (isFreeInspirationPoints)
            inspirationPoints = 0;

        cardInspirationPoints.text = inspirationPoints.ToString();

        if (inspirationPoints < originalInspirationPoints)
        {
            cardInspirationPoints.color = new Color32(0, 255, 1, 255);
        }
        else if (inspirationPoints > originalInspirationPoints)
        {
            cardInspirationPoints.color = new Color32(255, 0, 0, 255);
        }
        else
        {
            cardInspirationPoints.color = Color.white;
        }
    }

    /// <summary>
    /// Copies the card face's current text, colours and sprites into a detail panel. It must run
    /// after the face is refreshed by the two colour methods.
    /// </summary>
    private void UpdateCardDetailsUI(CardDetailUI cardDetailUI)
    {
        cardDetailUI.gameObject.SetActive(true);
        cardDetailUI.cardName.text = cardName.text;
        cardDetailUI.cardType.text = cardType.text;
        cardDetailUI.cardSubtype.text = cardSubtype.text;
        if (currentType == CardType.Action)
        {
            cardDetailUI.cardConcertPoints.text = "";
            cardDetailUI.cardConcertPoints.color = cardConcertPoints.color;
        }
        else
        {
            cardDetailUI.cardConcertPoints.text = cardConcertPoints.text;
            cardDetailUI.cardConcertPoints.color = cardConcertPoints.color;
        }
        cardDetailUI.cardInspirationPoints.text = cardInspirationPoints.text;
        cardDetailUI.cardInspirationPoints.color = cardInspirationPoints.color;
        cardDetailUI.cardDescription.text = cardDescription.text;
        cardDetailUI.artworkImage.sprite = artworkImage.sprite;
        cardDetailUI.cardBackgroundImage.sprite = cardBackgroundImage.sprite;

        // Protection icons win over deactivation. A card that is protected and also deactivated
        // shows only its shield or chains, never the tacet or X image.
        if (currentProtectionLevel == ProtectionLevel.FullProtect)
        {
            cardDetailUI.shieldImage.gameObject.SetActive(true);
            cardDetailUI.shieldImage.color = playerColor;
            cardDetailUI.chainImage.gameObject.SetActive(true);
            cardDetailUI.chainImage.color = playerColor;
            cardDetailUI.xImage.gameObject.SetActive(false);
            cardDetailUI.tacetImage.gameObject.SetActive(false);
        }
        else if (currentProtectionLevel == ProtectionLevel.DiscardProtect)
        {
            cardDetailUI.chainImage.gameObject.SetActive(true);
            cardDetailUI.chainImage.color = playerColor;
            cardDetailUI.shieldImage.gameObject.SetActive(false);
            cardDetailUI.xImage.gameObject.SetActive(false);
            cardDetailUI.tacetImage.gameObject.SetActive(false);
        }
        else if (currentProtectionLevel == ProtectionLevel.DesactiveProtect)
        {
            cardDetailUI.shieldImage.gameObject.SetActive(true);
            cardDetailUI.shieldImage.color = playerColor;
            cardDetailUI.chainImage.gameObject.SetActive(false);
            cardDetailUI.xImage.gameObject.SetActive(false);
            cardDetailUI.tacetImage.gameObject.SetActive(false);
        }
        else if (currentInGameState == InGameState.Desactive)
        {
            if (!deepDeactivated)
            {
                cardDetailUI.tacetImage.gameObject.SetActive(true);
                cardDetailUI.xImage.gameObject.SetActive(false);
            }
            else
            {
                cardDetailUI.xImage.gameObject.SetActive(true);
                cardDetailUI.tacetImage.gameObject.SetActive(false);
            }
            cardDetailUI.shieldImage.gameObject.SetActive(false);
            cardDetailUI.chainImage.gameObject.SetActive(false);
            cardDetailUI.timmerImage.gameObject.SetActive(false);
        }
        else
        {
            cardDetailUI.shieldImage.gameObject.SetActive(false);
            cardDetailUI.chainImage.gameObject.SetActive(false);
            cardDetailUI.timmerImage.gameObject.SetActive(false);
            cardDetailUI.xImage.gameObject.SetActive(false);
            cardDetailUI.tacetImage.gameObject.SetActive(false);
        }

        // Runs after the branches above, so the timer icon follows timmerObject whatever
        // protection branch was taken.
        if (timmerObject.activeSelf)
        {
            cardDetailUI.timmerImage.gameObject.SetActive(true);
            cardDetailUI.timmerImage.color = playerColor;
            cardDetailUI.timmerText.text = protectionTurnsLeft.ToString();
        }
        else
        {
            cardDetailUI.timmerImage.gameObject.SetActive(false);
            cardDetailUI.timmerText.text = "";
        }
        // Repositioning comes last because it reads the final visibility of each icon.
        UpdateImagePositions(cardDetailUI);
    }

    /// <summary>
    /// Packs the visible icons into fixed slots in the order shield, chain, timer. FullProtect
    /// without a timer puts the shield at position1 and the chain at position2. DiscardProtect with
    /// a timer puts the chain at position1 and the timer at position2. The X and tacet images are
    /// not moved.
    /// </summary>
    void UpdateImagePositions(CardDetailUI cardDetailUI)
    {
        List<GameObject> activeImages = new List<GameObject>();

        if (cardDetailUI.shieldImage.gameObject.activeSelf)
        {
            activeImages.Add(cardDetailUI.shieldImage.gameObject);
        }
        if (cardDetailUI.chainImage.gameObject.activeSelf)
        {
            activeImages.Add(cardDetailUI.chainImage.gameObject);
        }
        if (cardDetailUI.timmerImage.gameObject.activeSelf)
        {
            activeImages.Add(cardDetailUI.timmerImage.gameObject);
        }

        if (activeImages.Count > 0)
        {
            activeImages[0].transform.localPosition = position1;
        }
        if (activeImages.Count > 1)
        {
            activeImages[1].transform.localPosition = position2;
        }
        if (activeImages.Count > 2)
        {
            activeImages[2].transform.localPosition = position3;
        }
    }

    public void DesactivateCard(bool isDeepDeactivation = false)
    {
        // The condition reduces to "not protected, or DiscardProtect". DiscardProtect does not
        // stop deactivation, but DesactiveProtect and FullProtect do.
        if (!isProtected || (isProtected && currentProtectionLevel == ProtectionLevel.DiscardProtect))
        {
            tempoManager.UnlockTempoIfNeeded(cardId);
            DesactivateCardSfx();
            // Checked before the state is overwritten, so a repeat deactivation can be told apart
            // from the first one.
            bool wasDesactive = currentInGameState == InGameState.Desactive;
            currentInGameState = InGameState.Desactive;

            if (isDeepDeactivation)
            {
                deepDeactivated = true;

                if (gameManager.tutorial && !gameManager.gameOver)
                {
                    tutorialManager.TriggerTutorial("T22_CardDeactivation", LeanLocalization.GetTranslationText("T22_CardDeactivation"));
                }
            }

            // Bonuses are recalculated before UpdateCardInGameState saves and zeroes the points.
            cardsManager.RecalculateBonuses();
            // UpdateCardInGameState copies the current points into beforeDesactiveConcertPoints.
            // On a card that is already deactivated those points are 0, so the saved value is put
            // back. A card at 6 deactivated once stores 6. Deactivated again as a deep
            // deactivation, it would store 0 without this restore, and it keeps 6 with it.
            int savedConcertPoints = beforeDesactiveConcertPoints;
            UpdateCardInGameState();
            if (wasDesactive)
            {
                beforeDesactiveConcertPoints = savedConcertPoints;
            }

            if (gameManager.tutorial && !gameManager.gameOver)
            {
                tutorialManager.TriggerTutorial("T10_DeactivateCard", LeanLocalization.GetTranslationText("T10_DeactivateCard"));
            }
        }
    }

    public void ActivateCard(bool isDeepActivation = false, bool tutorialCheck = true)
    {
        // A deep-deactivated card reactivates only through isDeepActivation. This does not clear
        // deepDeactivated, because only ResetDeepDeactivation does that. Calling it on an already
        // active card still sets concertPoints from beforeDesactiveConcertPoints.
        if (!deepDeactivated || isDeepActivation)
        {
            currentInGameState = InGameState.Active;
            cardsManager.RecalculateBonuses();
            UpdateCardInGameState();

            if (gameManager.tutorial && !gameManager.gameOver && tutorialCheck)
            {
                tutorialManager.TriggerTutorial("T9_ActivateCard", LeanLocalization.GetTranslationText("T9_ActivateCard"));
            }
        }
    }

    /// <summary>
    /// Inspector context-menu entries that run the deep variants, so they act regardless of
    /// deepDeactivated.
    /// </summary>
    [ContextMenu("Desactivate Card")]
    public void DesactivateCardContextMenu()
    {
        DesactivateCard(true);
    }

    [ContextMenu("Activate Card")]
    public void ActivateCardContextMenu()
    {
        ActivateCard(true);
    }

    public void ResetDeepDeactivation()
    {
        deepDeactivated = false;
    }

    /// <summary>
    /// The level from the latest call becomes currentProtectionLevel, even when another source set
    /// a higher one. Only instant protections start the turn timer, and turns defaults to 0.
    /// </summary>
    public void activateProtection(string sourceCardId, bool isInstant, ProtectionLevel protectionLevel, int turns = 0)
    {
        protectionSources[sourceCardId] = new ProtectionDetails(protectionLevel, isInstant, turns);
        isProtected = true;
        currentProtectionLevel = protectionLevel;

        if (isInstant)
        {
            protectionTurnsLeft = turns;
            protectionTurnsLeftText.text = protectionTurnsLeft.ToString();
            protectionTurnsLeftAnim.SetBool("IsActive", true);
            timmerObject.SetActive(true);
        }

        // FullProtect raises both shield and chains, DiscardProtect only the chains, and
        // DesactiveProtect only the shield, each with its own sound.
        if (currentProtectionLevel == ProtectionLevel.FullProtect)
        {
            shieldAnim.SetBool("IsActive", true);
            RuntimeManager.PlayOneShotAttached("event:/SFX/Cards/Shield", gameObject);

            foreach (var anim in chainedAnim)
            {
                anim.SetBool("IsActive", true);
            }
            RuntimeManager.PlayOneShotAttached("event:/SFX/Cards/Chain", gameObject);
        }
        else if (currentProtectionLevel == ProtectionLevel.DiscardProtect)
        {
            foreach (var anim in chainedAnim)
            {
                anim.SetBool("IsActive", true);
            }
            RuntimeManager.PlayOneShotAttached("event:/SFX/Cards/Chain", gameObject);
        }
        else if (currentProtectionLevel == ProtectionLevel.DesactiveProtect)
        {
            shieldAnim.SetBool("IsActive", true);
            RuntimeManager.PlayOneShotAttached("event:/SFX/Cards/Shield", gameObject);
        }

        if (gameManager.tutorial && !gameManager.gameOver)
        {
            tutorialManager.TriggerTutorial("T11_ActivateProtection", LeanLocalization.GetTranslationText("T11_ActivateProtection"));
        }
    }

    /// <summary>
    /// An unknown id does nothing. Removing any one source clears the flag, the level and every
    /// icon, even when other entries remain in protectionSources.
    /// </summary>
    public void desactivateProtection(string sourceCardId)
    {
        if (protectionSources.ContainsKey(sourceCardId))
        {
            protectionSources.Remove(sourceCardId);
            isProtected = false;
            currentProtectionLevel = ProtectionLevel.None;
            protectionTurnsLeftAnim.SetBool("IsActive", false);
            timmerObject.SetActive(false);
            shieldAnim.SetBool("IsActive", false);

            foreach (var anim in chainedAnim)
            {
                anim.SetBool("IsActive", false);
            }

            cardsManager.UpdateInstrumentCardsState();
        }
    }

    /// <summary>
    /// Unlike desactivateProtection, this also clears the deep-deactivation flag and does not call
    /// UpdateInstrumentCardsState. The card's active state is left as it is.
    /// </summary>
    public void desactivateAllProtection()
    {
        protectionSources.Clear();
        isProtected = false;
        currentProtectionLevel = ProtectionLevel.None;
        protectionTurnsLeftAnim.SetBool("IsActive", false);
        timmerObject.SetActive(false);
        shieldAnim.SetBool("IsActive", false);

        foreach (var anim in chainedAnim)
        {
            anim.SetBool("IsActive", false);
        }

        ResetDeepDeactivation();
    }

    /// <summary>
    /// Runs on each turn end. Decrementing works in place because ProtectionDetails is a class held
    /// by reference. Protection given with 2 turns reads 1 after the first turn end and 0 after the
    /// second, when it is removed. Instant protection given with 0 turns is removed at the first
    /// turn end.
    /// </summary>
    public void UpdateProtectionTurns()
    {
        List<string> protectionsToRemove = new List<string>();

        // Iterates a copy of the keys. Removals are collected and applied afterwards because
        // desactivateProtection changes the dictionary.
        foreach (var source in protectionSources.Keys.ToList())
        {
            var details = protectionSources[source];
            if (details.isInstant)
            {
                details.turnsRemaining--;
                if (details.turnsRemaining <= 0)
                {
                    protectionsToRemove.Add(source);
                }
            }
        }

        foreach (var source in protectionsToRemove)
        {
            desactivateProtection(source);
        }

        if (protectionSources.Any())
        {
            // DefaultIfEmpty(0) covers the case where only non-instant sources remain, so Max does
            // not throw on an empty sequence.
            var maxProtectionTurns = protectionSources.Values
                .Where(details => details.isInstant)
                .Select(details => details.turnsRemaining)
                .DefaultIfEmpty(0)
                .Max();

            protectionTurnsLeft = maxProtectionTurns;
            protectionTurnsLeftText.text = protectionTurnsLeft.ToString();
        }
        else
        {
            protectionTurnsLeft = 0;
            protectionTurnsLeftText.text = protectionTurnsLeft.ToString();
        }
    }

    /// <summary>
    /// Deactivation saves the current points, shows the tacet image or the X for a deep
    /// deactivation, and sets the points to 0. Activation hides both overlays and restores the
    /// saved points.
    /// </summary>
    public void UpdateCardInGameState()
    {
        if (currentInGameState == InGameState.Desactive)
        {
            beforeDesactiveConcertPoints = concertPoints;

            if (!deepDeactivated)
            {
                desactiveImage.SetBool("IsActive", true);
            }
            else
            {
                desactiveX.SetBool("IsActive", true);
            }

            backgroundDesactivatedCard.SetActive(true);
            concertPoints = 0;
            UpdateConcertPointsTextColor();
        }
        else if (currentInGameState == InGameState.Active)
        {
            desactiveX.SetBool("IsActive", false);
            desactiveImage.SetBool("IsActive", false);
            backgroundDesactivatedCard.SetActive(false);
            concertPoints = beforeDesactiveConcertPoints;
            UpdateConcertPointsTextColor();
        }
    }

    public void HighlightCardForSelection(bool highlight)
    {
        if (highlight)
        {
            imageTargetSelected.SetActive(true);
            targetImage.color = Color.yellow;
        }
        else
        {
            imageTargetSelected.SetActive(false);
        }
    }

    /// <summary>
    /// If parsing fails, playerColor and every image keep their existing colours.
    /// </summary>
    private void SetObjectColor(string colorHex)
    {
        if (ColorUtility.TryParseHtmlString(colorHex, out Color color))
        {
            playerColor = color;
            selectedImage.color = color;
            timmerObject.GetComponent<UnityEngine.UI.Image>().color = color;
            protectedObject.GetComponent<UnityEngine.UI.Image>().color = color;

            foreach (GameObject lockObject in chainedObject)
            {
                lockObject.GetComponent<UnityEngine.UI.Image>().color = color;
            }
        }
    }

    /// <summary>
    /// Zero shows nothing; positive values show green and negative values red.
    /// </summary>
    public void TextAnimationConcertPoints()
    {
        if (concertPoints == 0)
            return;

        textAnimConPoints.text = concertPoints.ToString();

        Color32 greenColor = new Color32(8, 149, 0, 255);
        Color32 redColor = new Color32(149, 11, 0, 255);

        if (concertPoints > 0)
        {
            textAnimConPoints.color = greenColor;
        }
        else if (concertPoints < 0)
        {
            textAnimConPoints.color = redColor;
        }

        textAnimConcertPointsAnimator.SetTrigger("PlayAnimation");
    }

    /// <summary>
    /// Skips values equal to the printed points or zero. With a printed 5, rising to 7 shows a
    /// green 7 and plays the update sound, while a deactivation to 0 shows nothing.
    /// </summary>
    public void TextAnimationCpUpdate()
    {
        if (concertPoints == originalConcertPoints || concertPoints == 0)
            return;

        textCpUpdate.text = concertPoints.ToString();

        Color32 greenColor = new Color32(8, 149, 0, 255);
        Color32 redColor = new Color32(149, 11, 0, 255);

        if (concertPoints > 0)
        {
            textCpUpdate.color = greenColor;
        }
        else if (concertPoints < 0)
        {
            textCpUpdate.color = redColor;
        }

        textAnimCpUpdateAnimator.SetTrigger("PlayAnimation");
        RuntimeManager.PlayOneShotAttached("event:/SFX/Board/Concert Points Update", gameObject);
    }

    /// <summary>
    /// Waits a random 20 to 50 ms and animates only if the points did not change during the wait,
    /// so a burst of changes shows just the settled value.
    /// </summary>
    private System.Collections.IEnumerator DelayedCpUpdate()
    {
        int initialConcertPoints = concertPoints;
        yield return new WaitForSeconds(UnityEngine.Random.Range(0.02f, 0.05f));

        if (concertPoints == initialConcertPoints)
        {
            TextAnimationCpUpdate();
        }

        delayedCpUpdateCoroutine = null;
    }


    public void ActionDoneFailCardText(bool Done)
    {
        if (Done)
        {
            actionDoneFail.color = new Color32(0, 255, 1, 255);
            actionDoneFail.text = LeanLocalization.GetTranslationText("Done!");
            DoneCardSfx();
        }
        else
        {
            actionDoneFail.color = new Color32(255, 0, 0, 255);
            actionDoneFail.text = LeanLocalization.GetTranslationText("Fail!");
            FailCardSfx();
        }
        actionDoneFailAnimator.SetTrigger("PlayAnimation");
    }

    /// <summary>
    /// Clicks on player two's turn are ignored when that player is the AI. Targeting mode is
    /// checked before normal selection, and the playerClick value is only checked for normal
    /// selection.
    /// </summary>
    public void HandleMouseDown(CheckPlayerClick.PlayerClick playerClick, bool isLeftClick)
    {
        if (gameManager.currentState == GameManager.GameState.Player2GamePhase && gameManager.aiPlayer.player2IsAI)
        {
            return;
        }

        if (cardsManager.isSelectingTargetForInstantAction)
        {
            if (cardsManager.selectOpponentCardsTarget)
            {
                // Opponent targeting accepts only a card owned by the other side from the action
                // card's owner, and only during that owner's phase.
                if ((cardsManager.selectedInstantActionCard.currentPlayer == Player.two && currentPlayer == Player.one && gameManager.currentState == GameManager.GameState.Player2GamePhase) ||
                    (cardsManager.selectedInstantActionCard.currentPlayer == Player.one && currentPlayer == Player.two && gameManager.currentState == GameManager.GameState.Player1GamePhase))
                {
                    cardsManager.ApplyInstantActionEffect(this);
                    SendCardClickInfo(1);
                }
            }
            else if (cardsManager.selectHandCardsTarget)
            {
                // Hand targeting accepts only the acting player's own card that is in hand.
                if (((currentPlayer == Player.one && gameManager.currentState == GameManager.GameState.Player1GamePhase) ||
                    (currentPlayer == Player.two && gameManager.currentState == GameManager.GameState.Player2GamePhase)) &&
                    (currentState == CardState.InHand))
                {
                    cardsManager.ApplyInstantActionEffect(this);
                    SendCardClickInfo(1);
                }
            }
            else
            {
                // Any other targeting mode accepts any card of the player whose phase it is,
                // wherever the card is.
                if ((currentPlayer == Player.one && gameManager.currentState == GameManager.GameState.Player1GamePhase) ||
                    (currentPlayer == Player.two && gameManager.currentState == GameManager.GameState.Player2GamePhase))
                {
                    cardsManager.ApplyInstantActionEffect(this);
                    SendCardClickInfo(1);
                }
            }
        }
        else if ((playerClick == CheckPlayerClick.PlayerClick.oneClick && currentPlayer == Player.one && gameManager.currentState == GameManager.GameState.Player1GamePhase) ||
                (playerClick == CheckPlayerClick.PlayerClick.twoClick && currentPlayer == Player.two && gameManager.currentState == GameManager.GameState.Player2GamePhase))
        {
            // The first click selects the card. A left click on the selected card plays it, and a
            // right click on it does nothing.
            if (!cardSelected)
            {
                cardsManager.SelectCard(this);
                SendCardClickInfo(0);

                if (gameManager.tutorial && !gameManager.gameOver)
                {
                    tutorialManager.TriggerTutorial("T8_SelectCard", LeanLocalization.GetTranslationText("T8_SelectCard"));
                }
            }
            else
            {
                if (isLeftClick)
                {
                    cardsManager.PlayCard();
                    SendCardClickInfo(2);
                }
            }
        }
    }

    public void HandleMouseEnter(CheckPlayerClick.PlayerClick playerClick)
    {
        HoverCardSfx();

        // Deck cards are neither lifted nor shown in a detail panel.
        bool isCardInHand = currentState == CardState.InHand;
        bool isCardInGameOrDiscard = currentState == CardState.InGame || currentState == CardState.InDiscard;

        if (isCardInHand)
        {
            // Raises the hand card's canvas and render along local z while hovered;
            // HandleMouseExit moves them back to 0.
            canvas.transform.localPosition = new Vector3(canvas.transform.localPosition.x, 0.0003f, 0.03062f);
            cardRender.transform.localPosition = new Vector3(cardRender.transform.localPosition.x, 0f, 0.0306f);
        }

        // Hand cards always use their owner's panel. Board and discard cards use the panel of the
        // player whose click source is hovering.
        if ((currentPlayer == Player.one && isCardInHand) || playerClick == CheckPlayerClick.PlayerClick.oneClick && isCardInGameOrDiscard)
        {
            UpdateCardDetailsUI(cardDetailUIP1);
        }
        else if ((currentPlayer == Player.two && isCardInHand) || (playerClick == CheckPlayerClick.PlayerClick.twoClick && isCardInGameOrDiscard))
        {
            UpdateCardDetailsUI(cardDetailUIP2);
        }
    }

    /// <summary>
    /// Hides both detail panels, whichever one was opened.
    /// </summary>
    public void HandleMouseExit()
    {
        canvas.transform.localPosition = new Vector3(canvas.transform.localPosition.x, 0.0003f, 0f);
        cardRender.transform.localPosition = new Vector3(cardRender.transform.localPosition.x, 0f, 0f);
        cardDetailPlayer1.SetActive(false);
        cardDetailPlayer2.SetActive(false);
    }

    public void SendCardClickInfo(int clickType) // 0 = select, 1 = instant, 2 = play
    {
        // Any other clickType leaves isPlay and isInstant at their default values.
        O_CardMessage cardMessage = new O_CardMessage
        {
            cardId = cardId,
            cardNameKey = cardNameKey,
            cardClicking = true
        };

        if (clickType == 0)
        {
            cardMessage.isPlay = false;
            cardMessage.isInstant = false;
        }
        else if (clickType == 1)
        {
            cardMessage.isPlay = false;
            cardMessage.isInstant = true;
        }
        else if (clickType == 2)
        {
            cardMessage.isPlay = true;
            cardMessage.isInstant = false;
        }

        // The host sends to every connection except its own local one, and a client sends to the
        // server. If neither is active, nothing is sent.
        if (NetworkServer.active)
        {
            foreach (var conn in NetworkServer.connections.Values)
            {
                if (conn != NetworkServer.localConnection)
                {
                    conn.Send(cardMessage);
                    Debug.Log("SendCardClickInfo: Message sent to client");
                }
            }
        }
        else if (NetworkClient.active)
        {
            NetworkClient.Send(cardMessage);
            Debug.Log("SendCardClickInfo: Message sent to server");
        }
    }

    private System.Collections.IEnumerator AssignInitialConcertPoints()
    {
        yield return new WaitForSeconds(1f);
        previousConcertPoints = concertPoints;
    }

    /// <summary>
    /// Each sound is a one-shot FMOD event attached to this card's GameObject, so it plays from the
    /// card's position.
    /// </summary>
    public void DrawCardSfx()
    {
        RuntimeManager.PlayOneShotAttached("event:/SFX/Cards/Draw Card", gameObject);
    }

    public void PlaceCardSfx()
    {
        RuntimeManager.PlayOneShotAttached("event:/SFX/Cards/Place Card", gameObject);
    }

    public void DiscardCardSfx()
    {
        RuntimeManager.PlayOneShotAttached("event:/SFX/Cards/Discard Card", gameObject);
    }

    public void SelectCardSfx()
    {
        RuntimeManager.PlayOneShotAttached("event:/SFX/Cards/Select Card", gameObject);
    }

    public void DoneCardSfx()
    {
        RuntimeManager.PlayOneShotAttached("event:/SFX/Cards/Done", gameObject);
    }

    public void FailCardSfx()
    {
        RuntimeManager.PlayOneShotAttached("event:/SFX/Cards/Fail", gameObject);
    }

    public void InvalidCardSfx()
    {
        RuntimeManager.PlayOneShotAttached("event:/SFX/Cards/Invalid", gameObject);
    }

    public void HoverCardSfx()
    {
        RuntimeManager.PlayOneShotAttached("event:/SFX/Cards/Hover", gameObject);
    }

    public void DesactivateCardSfx()
    {
        RuntimeManager.PlayOneShotAttached("event:/SFX/Cards/Deactivate", gameObject);
    }

    /// <summary>
    /// A class rather than a struct, so UpdateProtectionTurns can change turnsRemaining in place
    /// inside protectionSources.
    /// </summary>
    [Serializable]
    public class ProtectionDetails
    {
        public ProtectionLevel level;
        public bool isInstant;
        public int turnsRemaining;

        public ProtectionDetails(ProtectionLevel level, bool isInstant, int turnsRemaining = 0)
        {
            this.level = level;
            this.isInstant = isInstant;
            this.turnsRemaining = turnsRemaining;
        }
    }

    private void OnDestroy()
    {
        GameManager.OnTurnEnd -= UpdateProtectionTurns;
    }

    public enum Player
    {
        one,
        two
    }

    public enum InGameState
    {
        Active,
        Desactive
    }

    /// <summary>
    /// In the code shown, DesactiveProtect and FullProtect stop DesactivateCard, and DiscardProtect
    /// does not.
    /// </summary>
    public enum ProtectionLevel
    {
        None,
        DesactiveProtect,
        DiscardProtect,
        FullProtect
    }

    /// <summary>
    /// ChangeState handles InHand, InGame and InDiscard. InDeck only records the state.
    /// </summary>
    public enum CardState
    {
        InDeck,
        InHand,
        InGame,
        InDiscard
    }

    public enum CardPeriod
    {
        Renaissance,
        Baroque,
        Classical,
        Romantic,
        Impressionism,
        Modernism,
        Conductor,
        Medieval
    }

    public enum CardType
    {
        SheetMusic,
        Composer,
        Instrument,
        Action
    }

    public enum CardSubtype
    {
        None,
        Instant,
        Passive,
        String,
        Woodwind,
        Brass,
        Percussion,
        Choir,
        Keyboard,
        Adagio,
        Andante,
        Moderato,
        Allegro,
        Presto
    }
}
