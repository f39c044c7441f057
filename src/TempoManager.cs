using UnityEngine;
using TMPro;
using System.Collections.Generic;
using System.Linq;
using Mirror;
using Lean.Localization;

/// <summary>
/// Manages the tempo of the game, including tempo locking, visual indicators, and synchronization across clients.
/// </summary>
public class TempoManager : MonoBehaviour
{
    /// <summary>
    /// Flag to check if the tempo changed during a turn.
    /// </summary>
    public bool tempoChangedThisTurn = false;

    /// <summary>
    /// Duration of the tempo movement animation.
    /// </summary>
    private float moveDuration = 0.8f;

    /// <summary>
    /// Delegate for handling tempo change events.
    /// </summary>
    /// <param name="newTempo">The new tempo state.</param>
    public delegate void TempoChangeHandler(TempoState newTempo);

    /// <summary>
    /// Event triggered when the tempo changes.
    /// </summary>
    public event TempoChangeHandler OnTempoChanged;

    /// <summary>
    /// Current state of the tempo.
    /// </summary>
    public TempoState currentTempo;

    /// <summary>
    /// GameObject representing the metronome for Player 1.
    /// </summary>
    public GameObject metronomePlayer1;

    /// <summary>
    /// GameObject representing the metronome for Player 2.
    /// </summary>
    public GameObject metronomePlayer2;

    /// <summary>
    /// Texts indicating the current tempo on the metronomes.
    /// </summary>
    public TextMeshProUGUI[] metronomeText;

    /// <summary>
    /// Target position for Player 1's metronome.
    /// </summary>
    private Vector3 targetPositionPlayer1;

    /// <summary>
    /// Target position for Player 2's metronome.
    /// </summary>
    private Vector3 targetPositionPlayer2;

    /// <summary>
    /// Movement speed for Player 1's metronome.
    /// </summary>
    private float moveSpeedPlayer1;

    /// <summary>
    /// Movement speed for Player 2's metronome.
    /// </summary>
    private float moveSpeedPlayer2;

    /// <summary>
    /// Known tempo states in the game.
    /// </summary>
    public enum TempoState { Adagio, Andante, Moderato, Allegro, Presto, None }

    /// <summary>
    /// Remaining turns for tempo lock.
    /// </summary>
    public int tempoLockTurnsRemaining = 0;

    /// <summary>
    /// Remaining turns displayed for tempo lock.
    /// </summary>
    public TextMeshProUGUI[] textTempoLockTurnsRemaining;

    /// <summary>
    /// Sources that have locked the tempo indefinitely.
    /// </summary>
    private List<string> tempoLockSources = new List<string>();

    /// <summary>
    /// Tempo lock durations for each source.
    /// </summary>
    private Dictionary<string, int> tempoLockDurations = new Dictionary<string, int>();

    /// <summary>
    /// Tempo state that is currently locked.
    /// </summary>
    public TempoState lockedTempoState;

    /// <summary>
    /// Icons indicating a fermata lock.
    /// </summary>
    public GameObject[] fermataIcons;

    /// <summary>
    /// Icons indicating a metronome lock.
    /// </summary>
    public Animator[] iconX;

    /// <summary>
    /// Previously remaining tempo lock turns.
    /// </summary>
    private int previousTempoLockTurnsRemaining;

    /// <summary>
    /// Time elapsed since the last tempo lock feedback check.
    /// </summary>
    private float timeSinceLastCheck;

    /// <summary>
    /// Reference to the GameManager handling the game's state.
    /// </summary>
    private GameManager gameManager;

    /// <summary>
    /// Reference to the TutorialManager.
    /// </summary>
    private TutorialManager tutorialManager;

    /// <summary>
    /// Initializes the TempoManager and sets up initial references and states.
    /// </summary>
    private void Start()
    {
        // GameManager and TutorialManager are found once here; ChangeState below dereferences
        // gameManager, so these lookups must stay ahead of the first ChangeState call.
        gameManager = FindFirstObjectByType<GameManager>();
        tutorialManager = FindFirstObjectByType<TutorialManager>();
        // Moderato maps to x = 0 on both metronomes, so the game opens with both markers centred.
        // The log line only fires if the field's default differs from Moderato; its default is
        // Adagio, the first enum member, so it does fire.
        ChangeState(TempoState.Moderato);
        SetFermataIconsActive(false);
    }

    /// <summary>
    /// Updates the positions of the metronomes and manages tempo lock feedback.
    /// </summary>
    private void Update()
    {
        // MoveTowards with a speed of distance / moveDuration makes every tempo move take about
        // 0.8 seconds, however far the marker travels.
        if (metronomePlayer1 != null)
            metronomePlayer1.transform.position = Vector3.MoveTowards(metronomePlayer1.transform.position, targetPositionPlayer1, moveSpeedPlayer1 * Time.deltaTime);
        if (metronomePlayer2 != null)
            metronomePlayer2.transform.position = Vector3.MoveTowards(metronomePlayer2.transform.position, targetPositionPlayer2, moveSpeedPlayer2 * Time.deltaTime);

        // Lock feedback is checked only once per second against the value seen at the previous
        // check. A lock that is placed and removed within the same second therefore logs nothing.
        timeSinceLastCheck += Time.deltaTime;
        if (timeSinceLastCheck >= 1.0f)
        {
            timeSinceLastCheck = 0;

            // 999 or more is the indefinite-lock value set in UpdateTempoLockState. Log messages
            // are written only on transitions into or out of zero turns, so a lock that simply
            // counts down does not repeat its message.
            if (previousTempoLockTurnsRemaining == 0 && tempoLockTurnsRemaining >= 999)
            {
                GameLogger.Instance.Log(LeanLocalization.GetTranslationText("TempoLockedIndefinitely"));
            }
            else if (previousTempoLockTurnsRemaining == 0 && tempoLockTurnsRemaining >= 1 && tempoLockTurnsRemaining < 999)
            {
                GameLogger.Instance.Log(string.Format(LeanLocalization.GetTranslationText("TempoLockedForTurns"), tempoLockTurnsRemaining));
            }
            else if (previousTempoLockTurnsRemaining > 0 && tempoLockTurnsRemaining == 0)
            {
                GameLogger.Instance.Log(LeanLocalization.GetTranslationText("TempoUnlocked"));
            }

            // The snapshot is kept only here, which makes each transition log exactly once.
            previousTempoLockTurnsRemaining = tempoLockTurnsRemaining;
        }
    }

    /// <summary>
    /// Changes the tempo to a new state if it is not locked.
    /// </summary>
    /// <param name="newTempo">The new tempo state.</param>
    public void ChangeState(TempoState newTempo)
    {
        // While any lock is active the call is ignored completely. Markers, text and the change
        // event all stay on the locked tempo, and the request is not kept for later.
        if (tempoLockTurnsRemaining > 0) return;

        // The log entry, the tutorial trigger, the event and the tempoChangedThisTurn flag fire
        // only on a real change. Setting the same tempo again still re-targets the markers below.
        if (currentTempo != newTempo)
        {
            //Log the tempo change before updating it
            GameLogger.Instance.Log(LeanLocalization.GetTranslationText(newTempo.ToString()));

            // TriggerTutorial shows each key at most once per PlayerPrefs reset, so this pop-up
            // appears on the first tempo change of a tutorial game only.
            if (gameManager.tutorial && !gameManager.gameOver)
            {
                // Trigger tutorial  
                tutorialManager.TriggerTutorial("T28_TempoStrategy", LeanLocalization.GetTranslationText("T28_TempoStrategy"));
            }

            // The tempo is assigned before the event is invoked, so listeners that read
            // currentTempo already see the new value.
            currentTempo = newTempo;
            OnTempoChanged?.Invoke(newTempo);
            tempoChangedThisTurn = true;
        }

        currentTempo = newTempo;
        SetTargetPosition(newTempo);
        foreach (TextMeshProUGUI text in metronomeText)
        {
            // This check can only be false here if a lock was set in between. The early return
            // above already stops the call when locked.
            if (tempoLockTurnsRemaining == 0)
            {
                text.text = newTempo.ToString();
            }            
        }
    }

    /// <summary>
    /// Locks the tempo for a specified number of turns from a specific source.
    /// </summary>
    /// <param name="turns">Number of turns to lock the tempo.</param>
    /// <param name="sourceId">Identifier for the lock source.</param>
    public void LockTempo(int turns, string sourceId)
    {
        // Re-locking from the same source overwrites its remaining turns instead of adding to
        // them. For example, 3 turns left then LockTempo(2) leaves 2.
        if (tempoLockDurations.ContainsKey(sourceId))
            tempoLockDurations[sourceId] = turns;
        else
            tempoLockDurations.Add(sourceId, turns);

        UpdateTempoLockState();
    }

    /// <summary>
    /// Decreases the remaining turns for all tempo locks.
    /// </summary>
    public void DecreaseLockDurations()
    {
        // Expired keys are gathered first and removed afterwards, because a Dictionary cannot be
        // changed while it is being enumerated.
        List<string> keysToRemove = new List<string>();

        // Itera a través de las claves para decrementar el temporizador
        foreach (string key in tempoLockDurations.Keys.ToList()) // ToList para evitar modificación durante iteración
        {
            // Every timed lock loses one turn per call, so the caller decides what counts as one
            // turn.
            tempoLockDurations[key]--;
            if (tempoLockDurations[key] <= 0)
            {
                keysToRemove.Add(key);
            }
        }

        // Remover y desbloquear aquellos con tiempo agotado
        foreach (var key in keysToRemove)
        {
            tempoLockDurations.Remove(key);
            // The timed key is also removed from the indefinite list, so an ID used for both kinds
            // of lock ends both once the timer expires.
            UnlockTempoIfNeeded(key);
        }

        UpdateTempoLockState();
    }

    /// <summary>
    /// Updates the tempo lock state based on the current locks.
    /// </summary>
    private void UpdateTempoLockState()
    {
        // Indefinite sources and timed durations are tracked separately and combined here into one
        // number.
        bool isIndefiniteLock = tempoLockSources.Count > 0;
        bool isTimedLock = tempoLockDurations.Any(kvp => kvp.Value > 0);

        if (isIndefiniteLock || isTimedLock)
        {
            if (isTimedLock)
            {
                // The longest timed lock wins. For example, locks of 2 and 4 show 4. A timed lock
                // also takes priority over an indefinite one in the displayed count.
                tempoLockTurnsRemaining = tempoLockDurations.Values.Max();
            }
            else
            {
                // 999 is the value that Update and UpdateVisualIndicators treat as "indefinite".
                tempoLockTurnsRemaining = 999; // Large number to represent indefinite lock
            }
        }
        else
        {
            tempoLockTurnsRemaining = 0; // No locks active
        }

        UpdateVisualIndicators();
    }

    /// <summary>
    /// Updates visual indicators for tempo lock based on the current lock state.
    /// </summary>
    private void UpdateVisualIndicators()
    {
        // The fermata icons and the turn-count text show only while locked, and the metronome
        // tempo text shows only while unlocked.
        SetFermataIconsActive(tempoLockTurnsRemaining > 0);
        SetMetronomeTextActive(tempoLockTurnsRemaining <= 0);
        SetXIconsActive(tempoLockTurnsRemaining > 0);
        foreach (var text in textTempoLockTurnsRemaining)
        {
            if (text != null)
                text.text = tempoLockTurnsRemaining >= 999 ? "" : tempoLockTurnsRemaining.ToString();
        }
    }

    /// <summary>
    /// Locks the tempo indefinitely from a specific source.
    /// </summary>
    /// <param name="sourceId">Identifier for the lock source.</param>
    public void LockTempoIndefinitely(string sourceId)
    {
        // Duplicate source IDs are ignored, so a single unlock call removes the source.
        if (!tempoLockSources.Contains(sourceId))
        {
            tempoLockSources.Add(sourceId);
        }
        UpdateTempoLockState();
    }

    /// <summary>
    /// Unlocks the tempo for a specific source if needed.
    /// </summary>
    /// <param name="sourceId">Identifier for the lock source.</param>
    public void UnlockTempoIfNeeded(string sourceId)
    {
        // Removing an ID that is not in the list does nothing. The state is only recomputed once
        // no indefinite source is left.
        tempoLockSources.Remove(sourceId);
        if (tempoLockSources.Count == 0)
        {
            UpdateTempoLockState();
        }
    }

    /// <summary>
    /// Activates or deactivates the fermata icons.
    /// </summary>
    /// <param name="active">Whether to activate the fermata icons.</param>
    private void SetFermataIconsActive(bool active)
    {
        for (int i = 0; i < fermataIcons.Length; i++)
        {
            if (fermataIcons[i] != null)
                fermataIcons[i].SetActive(active);
        }
    }

    /// <summary>
    /// Activates or deactivates the X icons representing locked tempo.
    /// </summary>
    /// <param name="active">Whether to activate the X icons.</param>
    private void SetXIconsActive(bool active)
    {
        // The X icons are driven through an Animator bool rather than SetActive, so their state
        // change goes through the animator.
        foreach (var icon in iconX) 
        {
            if (icon != null)
                icon.SetBool("IsActive", active);
        }
    }

    /// <summary>
    /// Activates or deactivates the metronome text elements.
    /// </summary>
    /// <param name="active">Whether to activate the metronome text elements.</param>
    private void SetMetronomeTextActive(bool active)
    {
        foreach (var text in metronomeText)
        {
            if (text.gameObject != null)
                text.gameObject.SetActive(active);
        }
    }

    /// <summary>
    /// Resets the flag indicating whether the tempo changed this turn.
    /// </summary>
    public void ResetTempoChangeFlag()
    {
        tempoChangedThisTurn = false;
    }
    
    /// <summary>
    /// Sets the target positions for the metronomes based on the new tempo.
    /// </summary>
    /// <param name="newTempo">The new tempo state.</param>
    private void SetTargetPosition(TempoState newTempo){
        // Player 2's axis is mirrored: Presto lies at negative x for Player 2 but positive x for
        // Player 1, so the two markers always sit opposite each other.
        float newXPositionPlayer1 = CalculateNewXPositionPlayer1(newTempo);
        float newXPositionPlayer2 = CalculateNewXPositionPlayer2(newTempo);
        
        // Only x changes. y and z are kept from the marker's current position.
        targetPositionPlayer1 = new Vector3(newXPositionPlayer1, metronomePlayer1.transform.position.y, metronomePlayer1.transform.position.z);
        targetPositionPlayer2 = new Vector3(newXPositionPlayer2, metronomePlayer2.transform.position.y, metronomePlayer2.transform.position.z);

        // The speed is fixed when the move starts. For example, going from Adagio to Presto covers
        // 0.6612 units, which at 0.8 s gives about 0.8265 units per second.
        moveSpeedPlayer1 = Vector3.Distance(metronomePlayer1.transform.position, targetPositionPlayer1) / moveDuration;
        moveSpeedPlayer2 = Vector3.Distance(metronomePlayer2.transform.position, targetPositionPlayer2) / moveDuration;
    }

    /// <summary>
    /// Calculates the new X position for Player 1's metronome based on the tempo.
    /// </summary>
    /// <param name="tempo">The current tempo state.</param>
    /// <returns>The new X position.</returns>
    private float CalculateNewXPositionPlayer1(TempoState tempo){
        switch (tempo){
            // The steps are evenly spaced at 0.1653 units, with Moderato at the centre.
            case TempoState.Adagio: return -0.3306f;
            case TempoState.Andante: return -0.1653f;
            case TempoState.Moderato: return 0f;
            case TempoState.Allegro: return 0.1653f;
            case TempoState.Presto: return 0.3306f;
            default: return 0f;
        }
    }

    /// <summary>
    /// Calculates the new X position for Player 2's metronome based on the tempo.
    /// </summary>
    /// <param name="tempo">The current tempo state.</param>
    /// <returns>The new X position.</returns>
    private float CalculateNewXPositionPlayer2(TempoState tempo){
        switch (tempo){
            case TempoState.Presto: return -0.3306f;
            case TempoState.Allegro: return -0.1653f;
            case TempoState.Moderato: return 0f;
            case TempoState.Andante: return 0.1653f;
            case TempoState.Adagio: return 0.3306f;
            default: return 0f;
        }
    }

    /// <summary>
    /// Inspector context-menu entries for testing tempos from the editor. They still respect the
    /// lock.
    /// </summary>
    [ContextMenu("Set Tempo to Adagio")]
    public void SetTempoToAdagio()
    {
        ChangeState(TempoState.Adagio);
    }

    [ContextMenu("Set Tempo to Andante")]
    public void SetTempoToAndante()
    {
        ChangeState(TempoState.Andante);
    }

    [ContextMenu("Set Tempo to Moderato")]
    public void SetTempoToModerato()
    {
        ChangeState(TempoState.Moderato);
    }

    [ContextMenu("Set Tempo to Allegro")]
    public void SetTempoToAllegro()
    {
        ChangeState(TempoState.Allegro);
    }

    [ContextMenu("Set Tempo to Presto")]
    public void SetTempoToPresto()
    {
        ChangeState(TempoState.Presto);
    }
}
