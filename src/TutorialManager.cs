using UnityEngine;
using TMPro;
using System.Collections.Generic;
using UnityEngine.UI;
using FMODUnity;
using FMOD.Studio;

/// <summary>
/// Manages the tutorial phases and actions in the game regarding both players.
/// </summary>
public class TutorialManager : MonoBehaviour
{
    /// <summary>
    /// Reference to the tutorial message box GameObject.
    /// </summary>
    public GameObject tutorialBox;

    /// <summary>
    /// Reference to the back of the message box.
    /// </summary>
    public GameObject colliderWalls;

    /// <summary>
    /// Reference to the 'Continue' button in the message box.
    /// </summary>
    public GameObject continueButton;

    /// <summary>
    /// Reference to the text component that displays the tutorial message.
    /// </summary>
    public TextMeshProUGUI tutorialText;

    /// <summary>
    /// A dictionary that links the actions to their corresponding highlighted GameObjects.
    /// </summary>
    private Dictionary<string, GameObject> tutorialDictionary = new Dictionary<string, GameObject>();

    /// <summary>
    /// Array containing all the GameObjects used in the tutorial.
    /// </summary>
    public GameObject[] tutorialGameObjects;

    /// <summary>
    /// Indicates whether the tutorial is active to prevent multiple actions at the same time.
    /// </summary>
    private bool isTutorialActive = false;

    /// <summary>
    /// Queue to store tutorials that need to be shown when the current tutorial is completed.
    /// </summary>
    private Queue<(string actionName, string message)> tutorialQueue = new Queue<(string actionName, string message)>();

    public MusicManager musicManager;

    private AudioSettings audioSettings;
    private EventInstance currentAudioInstance;

    private float previousMusicVolume;
    private float previousSFXVolume;

    private PlayerDecks playerDecks;

    /// <summary>
    /// Ensures the tutorial start works.
    /// </summary>
    void Start()
    {
        audioSettings = FindFirstObjectByType<AudioSettings>();

        // Asegúrate de que la referencia a la caja de tutorial esté asignada
        tutorialBox.SetActive(false);

        // Asignar el método al clic del botón "Continuar"
        Button continueBtn = continueButton.GetComponent<Button>();
        // Continue is wired once, here, and not through the inspector.
        continueBtn.onClick.AddListener(OnContinueButtonClicked);

        // These keys depend on the order of tutorialGameObjects. Reordering the array breaks the
        // highlight mapping. Keys that are not listed show no highlight.
        tutorialDictionary["T1_Starting"] = tutorialGameObjects[0];
        tutorialDictionary["T12_CardInHand"] = tutorialGameObjects[1];
        tutorialDictionary["T3_Draw7Cards"] = tutorialGameObjects[2];
        tutorialDictionary["T4_UpdateInspirationPoints"] = tutorialGameObjects[3];
        tutorialDictionary["T5_RecoveryScoringPhase"] = tutorialGameObjects[4];
        tutorialDictionary["T6_GamePhase"] = tutorialGameObjects[5];
        tutorialDictionary["T14_CardInDiscard"] = tutorialGameObjects[6];
        tutorialDictionary["T23_DiscardOwnCard"] = tutorialGameObjects[7];
        tutorialDictionary["T24_Crowned"] = tutorialGameObjects[8];
        tutorialDictionary["T25_CrownedOpponent"] = tutorialGameObjects[9];

        // All "seen" flags are cleared on every scene start, so each tutorial can appear once per
        // match.
        ResetTutorial();

        playerDecks = DeckSaveLoadManager.LoadDecks();
    }


    /// <summary>
    /// Reset the tutorial PlayerPrefs.
    /// </summary>
    private void ResetTutorial()
    {
        PlayerPrefs.DeleteKey("T1_Starting");
        PlayerPrefs.DeleteKey("T2_RollDice");
        PlayerPrefs.DeleteKey("T3_Draw7Cards");
        PlayerPrefs.DeleteKey("T4_UpdateInspirationPoints");
        PlayerPrefs.DeleteKey("T5_RecoveryScoringPhase");
        PlayerPrefs.DeleteKey("T6_GamePhase");
        PlayerPrefs.DeleteKey("T7_EndTurn");
        PlayerPrefs.DeleteKey("T8_SelectCard");
        PlayerPrefs.DeleteKey("T9_ActivateCard");
        PlayerPrefs.DeleteKey("T10_DeactivateCard");
        PlayerPrefs.DeleteKey("T11_ActivateProtection");
        PlayerPrefs.DeleteKey("T12_CardInHand");
        PlayerPrefs.DeleteKey("T14_CardInDiscard");
        PlayerPrefs.DeleteKey("T15_SheetMusic");
        PlayerPrefs.DeleteKey("T16_Composers");
        PlayerPrefs.DeleteKey("T17_Instruments");
        PlayerPrefs.DeleteKey("T18_InstantActions");
        PlayerPrefs.DeleteKey("T19_PassiveActions");
        PlayerPrefs.DeleteKey("T20_InspirationCost");
        PlayerPrefs.DeleteKey("T21_ConcertPoints");
        PlayerPrefs.DeleteKey("T22_CardDeactivation");
        PlayerPrefs.DeleteKey("T23_DiscardOwnCard");
        PlayerPrefs.DeleteKey("T24_Crowned");
        PlayerPrefs.DeleteKey("T25_CrownedOpponent");
        PlayerPrefs.DeleteKey("T26_DeckDepletion");
        PlayerPrefs.DeleteKey("T28_TempoStrategy");
    }

    /// <summary>
    /// Displays the tutorial message and shows the corresponding GameObject for a specific action.
    /// If the tutorial is already active, the new tutorial is queued and shown afterwards.
    /// </summary>
    /// <param name="actionName">The name of the action being tutorialized.</param>
    /// <param name="text">The message to display in the tutorial.</param>
    public void ShowTutorial(string actionName, string text)
    {
        if (!isTutorialActive)
        {
            // Activar el estado de tutorial
            RuntimeManager.PlayOneShot("event:/SFX/Board/Tutorial Box");
            // While a box is open the game is frozen with timeScale 0, the metronome is paused and
            // the music is ducked. OnContinueButtonClicked undoes all of these.
            musicManager.PauseMetronome();
            LowerVolume();
            isTutorialActive = true;

            // Mostrar el mensaje del tutorial
            tutorialText.text = text;
            tutorialBox.SetActive(true);

            colliderWalls.SetActive(true);

            // Pausar el juego
            Time.timeScale = 0f;

            // The key check avoids a KeyNotFoundException for actions that have no highlight
            // object.
            if (tutorialDictionary.ContainsKey(actionName) && tutorialDictionary[actionName] != null)
            {
                tutorialDictionary[actionName].SetActive(true);
            }

            // The voice-over event path is built from actionName, so every action shown needs a
            // matching FMOD event.
            PlayTutorialAudio(actionName);
        }
        else
        {
            // Requests that arrive while a box is open are queued in order and shown one at a
            // time.
            tutorialQueue.Enqueue((actionName, text));
        }

    }


    /// <summary>
    /// Handles the 'Continue' button click in the tutorial message box.
    /// Resumes the game, hides the message box, and hides the highlighted game objects.
    /// </summary>
    public void OnContinueButtonClicked()
    {
        musicManager.ResumeMetronome();
        StopCurrentAudio();
        RestoreVolume();

        // Desactivar todos los GameObjects del tutorial actual
        foreach (var tutorialObject in tutorialDictionary.Values)
        {
            // All highlight objects are hidden, not just the current one.
            if (tutorialObject != null && tutorialObject.activeSelf)
            {
                tutorialObject.SetActive(false);
            }
        }

        // Ocultar el mensaje del tutorial
        tutorialBox.SetActive(false);
        colliderWalls.SetActive(false);

        // Reanudar el juego
        Time.timeScale = 1f;

        // Resetear estado de tutorial
        isTutorialActive = false;

        // The next queued tutorial opens right away after unpausing, which pauses the game again.
        if (tutorialQueue.Count > 0)
        {
            var nextTutorial = tutorialQueue.Dequeue();
            ShowTutorial(nextTutorial.actionName, nextTutorial.message);
        }
    }

    public void TriggerTutorial(string actionName, string message)
    {
        // The key is marked as seen before the tutorial is shown, so repeat triggers, even queued
        // ones, produce nothing.
        if (!PlayerPrefs.HasKey(actionName))
        {
            PlayerPrefs.SetInt(actionName, 1);
            ShowTutorial(actionName, message);
        }
    }


    /// <summary>
    /// Pauses the game.
    /// </summary>
    public void PauseGame()
    {
        // Both of these do nothing while a tutorial box is open, so they cannot override the
        // tutorial's pause.
        if (!tutorialBox.activeSelf)
        {
            musicManager.PauseMetronome();
            colliderWalls.SetActive(true);
            Time.timeScale = 0f;
        }
    }

    /// <summary>
    /// Resumes the game.
    /// </summary>
    public void ResumeGame()
    {
        if (!tutorialBox.activeSelf)
        {
            musicManager.ResumeMetronome();
            colliderWalls.SetActive(false);
            Time.timeScale = 1f;
        }
    }

    /// <summary>
    /// Platys an specific audio when the player win.
    /// </summary>
    public void WinTutorial()
    {
        // These one-shot instances are started without being stored or released.
        FMODUnity.RuntimeManager.CreateInstance("event:/Voice Over/Win Tutorial").start();
        LowerVolume();
    }

    /// <summary>
    /// Platys an specific audio when the player lose.
    /// </summary>
    public void LooseTutorial()
    {
        FMODUnity.RuntimeManager.CreateInstance("event:/Voice Over/Loose Tutorial").start();
        LowerVolume();
    }

    /// <summary>
    /// Both buses drop to 35 percent. For example, a volume of 1.0 becomes 0.35. The stored values
    /// are overwritten on every call, so a second lower before a restore would save the
    /// already-ducked level.
    /// </summary>
    public void LowerVolume()
    {
        audioSettings.musicBus.getVolume(out previousMusicVolume);
        audioSettings.musicBus.setVolume(previousMusicVolume * 0.35f);

        audioSettings.ambientBus.getVolume(out previousSFXVolume);
        audioSettings.ambientBus.setVolume(previousSFXVolume * 0.35f);
    }

    public void RestoreVolume()
    {
        // Solo reajustar si estamos en tutorial
        if (playerDecks.tutorial)
        {
            audioSettings.musicBus.setVolume(previousMusicVolume);
            audioSettings.ambientBus.setVolume(previousSFXVolume);
        }
    }

    private void PlayTutorialAudio(string actionName)
    {
        string eventPath = "event:/Voice Over/" + actionName;
        currentAudioInstance = FMODUnity.RuntimeManager.CreateInstance(eventPath);

        // Language is a global FMOD parameter: 0 for English and 1 for any other saved language.
        int languageValue = PlayerPrefs.GetString("GameLanguage", "English") == "English" ? 0 : 1;
        FMOD.RESULT result = FMODUnity.RuntimeManager.StudioSystem.setParameterByName("Language", languageValue);
        if (result != FMOD.RESULT.OK)
        {
            Debug.LogError($"Error al establecer el parámetro global Language: {result}");
        }
        result = currentAudioInstance.start();
        if (result != FMOD.RESULT.OK)
        {
            Debug.LogError($"Error al iniciar el evento de audio: {result}");
        }
    }

    private void StopCurrentAudio()
    {
        // Checking isValid keeps Continue working when no voice-over was started or the handle was
        // already released.
        if (currentAudioInstance.isValid())
        {
            currentAudioInstance.stop(FMOD.Studio.STOP_MODE.IMMEDIATE);
            currentAudioInstance.release();
        }
    }
}
