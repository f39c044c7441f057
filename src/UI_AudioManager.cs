using FMOD.Studio;
using FMODUnity; // Importa el espacio de nombres de FMOD en Unity
using System.Collections; // Importa el espacio de nombres de colecciones para usar corutinas
using System.Collections.Generic; // Importa el espacio de nombres de listas genéricas
using UnityEngine;
using UnityEngine.EventSystems; // Importa el espacio de nombres de sistemas de eventos de Unity
using UnityEngine.UI; // Importa el espacio de nombres de elementos de UI de Unity

/// <summary>
/// Plays the main theme and UI sound effects through FMOD, and sets the global MainTheme parameter
/// from campaign progress.
/// </summary>
public class UI_AudioManager : MonoBehaviour
{
    public Button[] buttonAudios; // Array de botones a los que se les aplicará el sonido
    public TMPro.TMP_Dropdown tmpDropdownAudio; // Línea para el dropdown de TextMeshPro en UI
    public string mainThemeEventPath = "event:/Music/MainTheme"; // Ruta del evento de FMOD para el tema principal
    public string hoverEventPath = "event:/SFX/UI/UI Hover"; // Ruta del evento de FMOD para el sonido de hover de botones
    public string clickEventPath = "event:/SFX/UI/UI Click"; // Ruta del evento de FMOD para el sonido de clic de botones
    public string whooshEventPath = "event:/SFX/UI/UI Whoosh"; // Ruta del evento de FMOD para el sonido de Whoosh
    public string moveDeckEventPath = "event:/SFX/Cards/Move Deck"; // Ruta del evento de FMOD para el sonido de cambiar de baraja

    private FMOD.Studio.EventInstance mainThemeInstance;

    void Awake()
    {
        // Runs in Awake so the global parameter is set before the theme instance starts in Start.
        CampaignSoundtrack();
    }

    void Start()
    {
        PlayMainTheme(); // Reproduce el tema principal al inicio

        StartCoroutine(DelayButtonSfx()); // Inicia la corutina para retrasar la asignación de sonidos
    }

    private IEnumerator DelayButtonSfx()
    {
        // Listeners are attached only after this delay, so hovers and clicks in the first 1.5
        // seconds make no sound.
        yield return new WaitForSeconds(1.5f); // Espera 1.5 segundo antes de asignar el sonido

        // Configurar eventos para los botones
        foreach (Button button in buttonAudios)
        {
            if (button != null)
            {
                EventTrigger trigger = button.gameObject.GetComponent<EventTrigger>();
                if (trigger == null)
                {
                    // An existing EventTrigger is reused so that entries added elsewhere are kept.
                    trigger = button.gameObject.AddComponent<EventTrigger>();
                }

                EventTrigger.Entry entryEnter = new EventTrigger.Entry();
                entryEnter.eventID = EventTriggerType.PointerEnter;
                entryEnter.callback.AddListener((data) => { OnButtonHover(); });
                trigger.triggers.Add(entryEnter);

                // Each run adds another listener, so a button listed twice in the array plays the
                // click twice.
                button.onClick.AddListener(OnButtonClick);
            }
        }

        // Configurar eventos para el Dropdown
        if (tmpDropdownAudio != null)
        {
            EventTrigger trigger = tmpDropdownAudio.gameObject.GetComponent<EventTrigger>();
            if (trigger == null)
            {
                trigger = tmpDropdownAudio.gameObject.AddComponent<EventTrigger>();
            }

            EventTrigger.Entry entryEnter = new EventTrigger.Entry();
            entryEnter.eventID = EventTriggerType.PointerEnter;
            entryEnter.callback.AddListener((data) => { OnButtonHover(); });
            trigger.triggers.Add(entryEnter);

            // Fires on value change, not on opening, so reselecting the current option makes no
            // sound.
            tmpDropdownAudio.onValueChanged.AddListener((index) => { OnDropdownClick(); });
        }
    }

    public void OnButtonHover()
    {
        // An empty path in the inspector silences this sound without an error.
        if (!string.IsNullOrEmpty(hoverEventPath))
        {
            RuntimeManager.PlayOneShot(hoverEventPath); // Reproduce el sonido de hover
        }
    }

    public void OnButtonClick()
    {
        if (!string.IsNullOrEmpty(clickEventPath))
        {
            RuntimeManager.PlayOneShot(clickEventPath); // Reproduce el sonido de clic
        }
    }

    private void OnDropdownClick()
    {
        if (!string.IsNullOrEmpty(clickEventPath))
        {
            RuntimeManager.PlayOneShot(clickEventPath); // Reproduce el sonido de clic en el dropdown
        }
    }

    public void Whoosh()
    {
        if (!string.IsNullOrEmpty(whooshEventPath))
        {
            RuntimeManager.PlayOneShot(whooshEventPath); // Reproduce el sonido de Whoosh
        }
    }

    public void MoveDeck()
    {
        if (!string.IsNullOrEmpty(moveDeckEventPath))
        {
            RuntimeManager.PlayOneShot(moveDeckEventPath); // Reproduce el sonido de Mover Baraja
        }
    }

    private void PlayMainTheme()
    {
        if (!string.IsNullOrEmpty(mainThemeEventPath))
        {
            // The PlayerPrefs flag persists across scenes and sessions, so the theme is started
            // only when no earlier start was recorded.
            if (!PlayerPrefs.HasKey("MainThemePlaying") || PlayerPrefs.GetInt("MainThemePlaying") == 0)
            {
                mainThemeInstance = RuntimeManager.CreateInstance(mainThemeEventPath);
                // Called again after the instance is created so the playlist matches progress at
                // start time.
                CampaignSoundtrack();
                mainThemeInstance.start();
                // Only StopMainTheme resets this flag to 0; until then later instances of this
                // component will not start the theme again.
                PlayerPrefs.SetInt("MainThemePlaying", 1);
            }
        }
    }

    /// <summary>
    /// Maps campaign level to playlist value: levels pair up (0-1 gives 1, 2-3 gives 2, up to 26-27
    /// gives 14), 28 gives 15, 29 gives 16, 30-31 gives 17, 32-33 gives 18, and 34 and above give
    /// 19.
    /// </summary>
    private void CampaignSoundtrack()
    {
        if (DeckSaveLoadManager.LoadDecks().campaign == true)
        {
            // Negative levels fall to the default branch and keep this 0.
            int playlistInstance = 0;

            PlayerCampaign data = CampaignSaveLoadManager.LoadCampaign();
            int gameLevel = data.gameLevel;

            switch (gameLevel)
            {
                case 0:
                case 1:
                    playlistInstance = 1;
                    break;
                case 2:
                case 3:
                    playlistInstance = 2;
                    break;
                case 4:
                case 5:
                    playlistInstance = 3;
                    break;
                case 6:
                case 7:
                    playlistInstance = 4;
                    break;
                case 8:
                case 9:
                    playlistInstance = 5;
                    break;
                case 10:
                case 11:
                    playlistInstance = 6;
                    break;
                case 12:
                case 13:
                    playlistInstance = 7;
                    break;
                case 14:
                case 15:
                    playlistInstance = 8;
                    break;
                case 16:
                case 17:
                    playlistInstance = 9;
                    break;
                case 18:
                case 19:
                    playlistInstance = 10;
                    break;
                case 20:
                case 21:
                    playlistInstance = 11;
                    break;
                case 22:
                case 23:
                    playlistInstance = 12;
                    break;
                case 24:
                case 25:
                    playlistInstance = 13;
                    break;
                case 26:
                case 27:
                    playlistInstance = 14;
                    break;
                case 28:
                    playlistInstance = 15;
                    break;
                case 29:
                    playlistInstance = 16;
                    break;
                case 30:
                case 31:
                    playlistInstance = 17;
                    break;
                case 32:
                case 33:
                    playlistInstance = 18;
                    break;
                case 34:
                case 35:
                case 36:
                    playlistInstance = 19;
                    break;
                default:
                    if (gameLevel >= 37)
                    {
                        playlistInstance = 19;
                    }
                    else
                    {
                        playlistInstance = 0;
                    }
                    break;
            }

            FMOD.Studio.System studioSystem = RuntimeManager.StudioSystem;

            // This is a global Studio parameter, so it affects every event that reads MainTheme,
            // not only this instance.
            FMOD.RESULT setMainThemeResult = studioSystem.setParameterByName("MainTheme", playlistInstance);
            if (setMainThemeResult != FMOD.RESULT.OK)
            {
                Debug.LogError($"Error al establecer 'MainTheme' en la instancia: {setMainThemeResult}");
                return;
            }

            Debug.Log($"PlayMainTheme: 'MainTheme' establecido a {playlistInstance}");
        }
        else
        {
            // Outside campaign mode the parameter is always 0.
            FMOD.Studio.System studioSystem = RuntimeManager.StudioSystem;

            FMOD.RESULT setMainThemeResult = studioSystem.setParameterByName("MainTheme", 0);
            if (setMainThemeResult != FMOD.RESULT.OK)
            {
                Debug.LogError($"Error al establecer 'MainTheme' en la instancia: {setMainThemeResult}");
                return;
            }

            Debug.Log($"PlayMainTheme: 'MainTheme' establecido a 0");
        }
    }

    private void StopMainTheme()
    {
        if (mainThemeInstance.isValid())
        {
            // The fade may still be playing after release; FMOD frees the instance once it stops.
            mainThemeInstance.stop(FMOD.Studio.STOP_MODE.ALLOWFADEOUT); // Detener el tema con fade
            mainThemeInstance.release(); // Liberar la instancia del tema
            PlayerPrefs.SetInt("MainThemePlaying", 0);
        }
    }

    void OnDestroy()
    {
        // Remover todos los listeners de los eventos de los botones
        foreach (Button button in buttonAudios)
        {
            if (button != null)
            {
                EventTrigger trigger = button.gameObject.GetComponent<EventTrigger>();
                if (trigger != null)
                {
                    foreach (var entry in trigger.triggers)
                    {
                        // Removes every callback on each trigger entry, including ones not added
                        // by this component.
                        entry.callback.RemoveAllListeners();
                    }
                }
                button.onClick.RemoveListener(OnButtonClick);
            }
        }

        // Remover todos los listeners del evento del Dropdown
        if (tmpDropdownAudio != null)
        {
            tmpDropdownAudio.onValueChanged.RemoveListener((index) => { OnDropdownClick(); });

            EventTrigger trigger = tmpDropdownAudio.gameObject.GetComponent<EventTrigger>();
            if (trigger != null)
            {
                foreach (var entry in trigger.triggers)
                {
                    entry.callback.RemoveAllListeners();
                }
            }
        }
    }
}
