/*
 * Lists the player's saved decks as rows in a scroll view and lets the user create, select,
 * rename, delete and drag-reorder them. Each operation loads a fresh PlayerStats, edits the
 * playerDecks and playerDeckCards dictionaries by deck name and saves, so the name shown on a row
 * is the key that ties it to saved data. Selecting a deck hands it to UI_DeckVisual and the
 * assignment manager over several frames. Rows become draggable only after a pointer press through
 * DeckHoverHandler, and a finished drag rewrites the saved deck order.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using System.Linq;
using Lean.Localization;

public class UI_DeckManager : MonoBehaviour
{
    public GameObject deckPrefab;
    public Transform decksListScrollViewContent;
    public TMP_InputField renameInputField;
    public Button renameButton;
    public Button deleteButton;
    public Button needMoreCardsButton;
    public TMP_InputField newDeckNameInputField;
    public Button newDeckButton;
    public UI_CardDeckCollectionAssignmentManager deckAssignmentManager;
    /// <summary>
    /// Row currently highlighted; null after a deletion or refresh until another deck is selected.
    /// </summary>
    public UI_Deck selectedDeck;

    /// <summary>
    /// Rows in display order, kept equal to the sibling order under decksListScrollViewContent;
    /// SaveDeckOrder persists this order.
    /// </summary>
    private List<UI_Deck> decks = new List<UI_Deck>();

    public TextMeshProUGUI logText;
    private Coroutine logCoroutine;

    /// <summary>
    /// Row being dragged between OnBeginDrag and OnEndDrag; while null, OnDrag and OnEndDrag do
    /// nothing.
    /// </summary>
    private UI_Deck draggedDeck;
    /// <summary>
    /// During a drag, the current index of draggedDeck in decks, updated after every swap.
    /// </summary>
    private int originalIndex;
    private UI_DeckVisual deckVisual;

    void Start()
    {
        deckVisual = GetComponent<UI_DeckVisual>();
        renameButton.onClick.AddListener(RenameSelectedDeck);
        deleteButton.onClick.AddListener(DeleteSelectedDeck);
        newDeckButton.onClick.AddListener(CreateNewDeck);
        needMoreCardsButton.onClick.AddListener(NeedMoreCards);

        logText.text = "";

        LoadDecksFromStats();

        foreach (var deck in decks)
        {
            AddEventTriggers(deck);
        }
    }

    /// <summary>
    /// Builds one row per saved deck, in the order playerDecks enumerates its keys, without saving
    /// anything.
    /// </summary>
    void LoadDecksFromStats()
    {
        PlayerStats playerStats = StatsSaveLoadManager.LoadStats();

        if (playerStats.playerDecks != null)
        {
            foreach (var deck in playerStats.playerDecks)
            {
                CreateDeckUI(deck.Key, false);
            }
        }
        else
        {
            playerStats.playerDecks = new Dictionary<string, List<string>>();
        }

        if (playerStats.playerDeckCards == null)
        {
            playerStats.playerDeckCards = new Dictionary<string, Dictionary<string, int>>();
        }

        // Selects the last selected deck, else the first, only when nothing is selected yet.
        if (decks.Count > 0 && selectedDeck == null)
        {
            SelectDeck(GetDeckByName(playerStats.lastSelectedDeckName) ?? decks[0]);
        }

        foreach (var deck in decks)
        {
            AddEventTriggers(deck);
        }
    }

    /// <summary>
    /// Instantiates a row under the scroll content and registers it in decks. With save true it
    /// also writes an empty card list and an empty count map under the name, overwriting any
    /// existing entry; loading passes false because that data already exists.
    /// </summary>
    void CreateDeckUI(string deckName, bool save = true)
    {
        PlayerStats playerStats = StatsSaveLoadManager.LoadStats();

        if (playerStats.playerDecks == null)
        {
            playerStats.playerDecks = new Dictionary<string, List<string>>();
        }

        if (playerStats.playerDeckCards == null)
        {
            playerStats.playerDeckCards = new Dictionary<string, Dictionary<string, int>>();
        }

        GameObject deckObject = Instantiate(deckPrefab, decksListScrollViewContent);
        UI_Deck deck = deckObject.GetComponent<UI_Deck>();
        deck.Initialize(deckName, this);
        decks.Add(deck);
        AddEventTriggers(deck);

        if (save)
        {
            playerStats.playerDecks[deckName] = new List<string>();
            playerStats.playerDeckCards[deckName] = new Dictionary<string, int>();
            StatsSaveLoadManager.SaveStats(playerStats);
        }
    }

    /// <summary>
    /// An empty name is ignored silently and a name already used as a key in playerDecks is
    /// rejected. On success the new row is selected, which also records it as the last selected
    /// deck.
    /// </summary>
    void CreateNewDeck()
    {
        PlayerStats playerStats = StatsSaveLoadManager.LoadStats();
        string deckName = newDeckNameInputField.text;
        if (!string.IsNullOrEmpty(deckName))
        {
            if (playerStats.playerDecks.ContainsKey(deckName))
            {
                SetLogText(LeanLocalization.GetTranslationText("Deck_NameInUse"));
                return;
            }
            CreateDeckUI(deckName);
            newDeckNameInputField.text = "";
            SetLogText(string.Format(LeanLocalization.GetTranslationText("Deck_NewDeck"), deckName));

            UI_Deck newDeck = GetDeckByName(deckName);
            if (newDeck != null)
            {
                SelectDeck(newDeck);
            }
        }
    }

    /// <summary>
    /// Null is ignored. The rename field is prefilled so the user edits the current name.
    /// </summary>
    public void SelectDeck(UI_Deck deck)
    {
        if (deck == null)
        {
            return;
        }

        if (selectedDeck != null)
        {
            selectedDeck.Deselect();
        }

        selectedDeck = deck;
        selectedDeck.Select();
        string deckName = deck.GetDeckName();
        renameInputField.text = deckName;

        StartCoroutine(UpdateDeckUI(deckName));
    }

    /// <summary>
    /// Updates each view one frame apart (each yield null waits a frame) and saves
    /// lastSelectedDeckName about five frames after the call. Later steps read the selectedDeck
    /// field as it is then, not the deck passed to SelectDeck, while deckName is fixed at the
    /// start.
    /// </summary>
    private IEnumerator<UnityEngine.WaitForEndOfFrame> UpdateDeckUI(string deckName)
    {
        deckVisual.UpdateDeckVisual(selectedDeck);
        yield return null;
        deckAssignmentManager.SelectDeck(selectedDeck);
        yield return null;
        deckAssignmentManager.UpdateCardsCollection();
        yield return null;
        deckAssignmentManager.UpdateDeckView();
        yield return null;
        deckAssignmentManager.UpdateDeckStatsUI();
        yield return null;
        PlayerStats playerStats = StatsSaveLoadManager.LoadStats();
        playerStats.lastSelectedDeckName = deckName;
        StatsSaveLoadManager.SaveStats(playerStats);
    }

    /// <summary>
    /// Moves both the card list and the card counts from the old key to the new one, then renames
    /// the row. Any name that is already a key is rejected, including the unchanged current name:
    /// renaming "Deck A" to "Deck A" only shows the message.
    /// </summary>
    void RenameSelectedDeck()
    {
        PlayerStats playerStats = StatsSaveLoadManager.LoadStats();
        if (selectedDeck != null)
        {
            string newDeckName = renameInputField.text;
            if (!string.IsNullOrEmpty(newDeckName))
            {
                if (playerStats.playerDecks.ContainsKey(newDeckName))
                {
                    SetLogText(LeanLocalization.GetTranslationText("Deck_NewNameToUpdate"));
                    return;
                }

                string oldDeckName = selectedDeck.GetDeckName();
                playerStats.playerDecks[newDeckName] = playerStats.playerDecks[oldDeckName];
                playerStats.playerDecks.Remove(oldDeckName);
                playerStats.playerDeckCards[newDeckName] = playerStats.playerDeckCards[oldDeckName];
                playerStats.playerDeckCards.Remove(oldDeckName);
                if (playerStats.lastSelectedDeckName == oldDeckName) playerStats.lastSelectedDeckName = newDeckName;

                selectedDeck.SetDeckName(newDeckName);
                StatsSaveLoadManager.SaveStats(playerStats);
                StartCoroutine(UpdateDeckUI(newDeckName));
                // The play dropdown lists only 40-card decks; one listed under the old name is relisted.
                if (deckAssignmentManager.deckDropdown.options.Exists(option => option.text == oldDeckName)) deckAssignmentManager.UpdateDeckDropdown();

                SetLogText(string.Format(LeanLocalization.GetTranslationText("Deck_UpdatedName"), oldDeckName, newDeckName));
            }
        }
    }

    /// <summary>
    /// Refuses to delete the deck the campaign has selected. Otherwise removes it from both
    /// dictionaries, the row list and the scene, saves, clears the assignment views and leaves no
    /// deck selected.
    /// </summary>
    void DeleteSelectedDeck()
    {
        PlayerStats playerStats = StatsSaveLoadManager.LoadStats();
        if (selectedDeck != null)
        {
            string deckName = selectedDeck.GetDeckName();

            PlayerCampaign campaignData = CampaignSaveLoadManager.LoadCampaign();
            if (campaignData.selectedCampaignDeck == deckName)
            {
                Debug.LogWarning("El mazo seleccionado está en uso en la campaña y no se puede eliminar.");
                SetLogText(string.Format(LeanLocalization.GetTranslationText("Deck_CannotDeleteInUse"), deckName));
                return;
            }

            if (playerStats.playerDecks != null && playerStats.playerDeckCards != null)
            {
                playerStats.playerDecks.Remove(deckName);
                playerStats.playerDeckCards.Remove(deckName);
            }
            else
            {
                Debug.LogError("playerDecks o playerDeckCards es null.");
            }

            decks.Remove(selectedDeck);
            Destroy(selectedDeck.gameObject);
            StatsSaveLoadManager.SaveStats(playerStats);

            SetLogText(string.Format(LeanLocalization.GetTranslationText("Deck_DeleteDeck"), deckName));

            deckAssignmentManager.ClearDeckScrollView();
            deckAssignmentManager.ClearDeckStatsUI();
            deckAssignmentManager.UpdateCardsCollection();

            selectedDeck = null;
            deckAssignmentManager.DeselectDeck();
            deckAssignmentManager.UpdateDeckDropdown();
        }
    }

    void NeedMoreCards()
    {
        SetLogText(LeanLocalization.GetTranslationText("Deck_40CardsNeeded"));
    }

    /// <summary>
    /// Replaces only the card list stored under the deck's name; the per-card counts in
    /// playerDeckCards are untouched. If the name is not a key yet, the assignment adds it.
    /// </summary>
    public void UpdateDeckCards(UI_Deck deck, List<string> newCards)
    {
        PlayerStats playerStats = StatsSaveLoadManager.LoadStats();
        playerStats.playerDecks[deck.GetDeckName()] = newCards;
        StatsSaveLoadManager.SaveStats(playerStats);
    }

    /// <summary>
    /// Destroys every row and rebuilds the list from saved stats, selecting a deck among the new
    /// rows.
    /// </summary>
    public void RefreshDecksList()
    {
        foreach (Transform child in decksListScrollViewContent)
        {
            Destroy(child.gameObject);
        }

        decks.Clear();
        selectedDeck = null;
        LoadDecksFromStats();
    }

    public UI_Deck GetDeckByName(string deckName)
    {
        return decks.Find(deck => deck.GetDeckName() == deckName);
    }
    /// <summary>
    /// A new message cancels any running fade and restores full opacity first, so each message gets
    /// its own full display time.
    /// </summary>
    public void SetLogText(string message)
    {
        if (logCoroutine != null)
        {
            StopCoroutine(logCoroutine);
            logText.color = new Color(logText.color.r, logText.color.g, logText.color.b, 1f); // Reset alpha
        }
        logText.text = message;
        logCoroutine = StartCoroutine(ClearLogTextAfterDelay());
    }

    /// <summary>
    /// Shows the text for 2.5 seconds, fades alpha linearly over 1.5 seconds, then clears it. For
    /// example, 0.75 seconds into the fade alpha is 1 - 0.75 / 1.5 = 0.5; Clamp01 keeps the last
    /// frame from going below zero.
    /// </summary>
    private IEnumerator<WaitForSeconds> ClearLogTextAfterDelay()
    {
        yield return new WaitForSeconds(2.5f);
        float fadeDuration = 1.5f;
        float elapsedTime = 0f;
        Color originalColor = logText.color;

        while (elapsedTime < fadeDuration)
        {
            elapsedTime += Time.deltaTime;
            logText.color = new Color(originalColor.r, originalColor.g, originalColor.b, Mathf.Clamp01(1 - (elapsedTime / fadeDuration)));
            yield return null;
        }

        logText.text = "";
        logText.color = new Color(originalColor.r, originalColor.g, originalColor.b, 1f); // Reset alpha
        logCoroutine = null;
    }

    void OnDestroy()
    {
        renameButton.onClick.RemoveListener(RenameSelectedDeck);
        deleteButton.onClick.RemoveListener(DeleteSelectedDeck);
        newDeckButton.onClick.RemoveListener(CreateNewDeck);
    }

    /// <summary>
    /// Adds BeginDrag, Drag and EndDrag callbacks to the row's EventTrigger, creating it if needed,
    /// and leaves the trigger disabled, so dragging stays off until DeckHoverHandler enables it on
    /// a press. Each lambda captures this row.
    /// </summary>
    private void AddEventTriggers(UI_Deck deck)
    {
        if (deck == null)
        {
            return;
        }

        EventTrigger trigger = deck.gameObject.GetComponent<EventTrigger>();
        if (trigger == null)
        {
            trigger = deck.gameObject.AddComponent<EventTrigger>();
        }

        EventTrigger.Entry beginDragEntry = new EventTrigger.Entry { eventID = EventTriggerType.BeginDrag };
        beginDragEntry.callback.AddListener((eventData) => { OnBeginDrag(deck); });
        trigger.triggers.Add(beginDragEntry);

        EventTrigger.Entry dragEntry = new EventTrigger.Entry { eventID = EventTriggerType.Drag };
        dragEntry.callback.AddListener((eventData) => { OnDrag(deck, (PointerEventData)eventData); });
        trigger.triggers.Add(dragEntry);

        EventTrigger.Entry endDragEntry = new EventTrigger.Entry { eventID = EventTriggerType.EndDrag };
        endDragEntry.callback.AddListener((eventData) => { OnEndDrag(deck); });
        trigger.triggers.Add(endDragEntry);

        trigger.enabled = false;

        DeckHoverHandler hoverHandler = deck.gameObject.AddComponent<DeckHoverHandler>();
        hoverHandler.Initialize(trigger);
    }

    private void OnBeginDrag(UI_Deck deck)
    {
        if (deck == null)
        {
            return;
        }

        draggedDeck = deck;
        originalIndex = decks.IndexOf(deck);
    }

    /// <summary>
    /// Moves the row to the pointer and, when the pointer enters another row, swaps the two in
    /// decks and in sibling order. Example: with A, B, C and A dragged over C, decks becomes C, B,
    /// A; C.SetSiblingIndex(0) gives C, A, B and A.SetSiblingIndex(2) gives C, B, A, matching the
    /// list.
    /// </summary>
    private void OnDrag(UI_Deck deck, PointerEventData eventData)
    {
        if (draggedDeck == null)
        {
            return;
        }

        draggedDeck.transform.position = eventData.position;

        foreach (var otherDeck in decks)
        {
            if (otherDeck != draggedDeck && RectTransformUtility.RectangleContainsScreenPoint(otherDeck.GetComponent<RectTransform>(), eventData.position))
            {
                int targetIndex = decks.IndexOf(otherDeck);
                decks[originalIndex] = otherDeck;
                decks[targetIndex] = draggedDeck;
                otherDeck.transform.SetSiblingIndex(originalIndex);
                draggedDeck.transform.SetSiblingIndex(targetIndex);
                originalIndex = targetIndex;
                // Rebuilding at once repositions the rows so the next hit test uses their new
                // rectangles.
                LayoutRebuilder.ForceRebuildLayoutImmediate(decksListScrollViewContent.GetComponent<RectTransform>());
                break;
            }
        }
    }

    /// <summary>
    /// Reapplying the sibling index and rebuilding the layout pull the dragged row from the pointer
    /// position back into its slot. The order is then saved and the trigger disabled, so the next
    /// drag needs a new press.
    /// </summary>
    private void OnEndDrag(UI_Deck deck)
    {
        if (draggedDeck == null)
        {
            return;
        }

        draggedDeck.transform.SetSiblingIndex(originalIndex);
        LayoutRebuilder.ForceRebuildLayoutImmediate(decksListScrollViewContent.GetComponent<RectTransform>());
        SaveDeckOrder();
        draggedDeck = null;

        EventTrigger trigger = deck.GetComponent<EventTrigger>();
        if (trigger != null)
        {
            trigger.enabled = false;
        }
    }

    /// <summary>
    /// Converts the screen point into the scroll content's local space (a null camera is the
    /// screen-space overlay case) and returns the first row index whose rect contains it, or -1
    /// when none does.
    /// </summary>
    private int GetDeckIndexByPosition(Vector3 position)
    {
        for (int i = 0; i < decks.Count; i++)
        {
            RectTransform rectTransform = decks[i].GetComponent<RectTransform>();
            Vector2 localPointerPosition;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(decksListScrollViewContent.GetComponent<RectTransform>(), position, null, out localPointerPosition);

            if (rectTransform.rect.Contains(localPointerPosition))
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// Rows are created by enumerating playerDecks, so the order is stored by building a new
    /// dictionary with keys added in the order of decks. Every row name must be a key in
    /// playerDecks, or the lookup throws KeyNotFoundException.
    /// </summary>
    private void SaveDeckOrder()
    {
        PlayerStats playerStats = StatsSaveLoadManager.LoadStats();
        Dictionary<string, List<string>> newPlayerDecks = new Dictionary<string, List<string>>();

        foreach (UI_Deck deck in decks)
        {
            string deckName = deck.GetDeckName();
            newPlayerDecks[deckName] = playerStats.playerDecks[deckName];
        }

        playerStats.playerDecks = newPlayerDecks; 
        StatsSaveLoadManager.SaveStats(playerStats);
    }
}

/// <summary>
/// Enables a row's drag trigger when the pointer is pressed on it; UI_DeckManager.OnEndDrag
/// disables it again.
/// </summary>
public class DeckHoverHandler : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler
{
    private EventTrigger trigger;

    public void Initialize(EventTrigger eventTrigger)
    {
        trigger = eventTrigger;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (trigger != null)
        {
            trigger.enabled = true;
        }
    }
    public void OnPointerExit(PointerEventData eventData)
    {
    }
    public void OnPointerUp(PointerEventData eventData)
    {
    }
    public void OnPointerEnter(PointerEventData eventData)
    {
    }
}
