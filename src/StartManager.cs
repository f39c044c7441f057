/*
 * Runs the startup scene. Awake loads the deck save, clears its friend-vs-friend, tutorial and
 * campaign flags, saves it again and shows the curtain. Start applies graphics and language
 * settings from PlayerPrefs and fills in defaults on the first run. It then resets the main theme
 * flag and starts a coroutine that plays the theme, closes the curtain and loads scene 1. Start
 * and PlayMainTheme share the MainThemePlaying key: Start sets it to 0, so the theme starts on
 * every launch, and PlayMainTheme then sets it to 1.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using Lean.Localization;
using FMOD;
using FMOD.Studio;
using FMODUnity;

public class StartManager : MonoBehaviour
{
    private CurtainController curtainController;

    public GameObject curtain;

    // FMOD events
    public string mainThemeEventPath = "event:/Music/MainTheme";
    private EventInstance mainThemeInstance;

    private void Awake()
    {
        PlayerDecks playerVariables = DeckSaveLoadManager.LoadDecks();
        
        // Clearing these flags keeps an earlier match mode from carrying over into the menus.
        playerVariables.friendVsFriend = false;
        playerVariables.tutorial = false;
        playerVariables.campaign = false;
        DeckSaveLoadManager.SaveDecks(playerVariables);
        
        curtain.gameObject.SetActive(true);
    }

    private void Start()
    {
        // CurtainController must sit on this same GameObject; CloseCurtine calls it later.
        curtainController = GetComponent<CurtainController>();

        ApplyDefaultGraphicsSettings();
        ApplyDefaultLanguage();

        // Restablecer el estado de la música principal
        PlayerPrefs.SetInt("MainThemePlaying", 0);

        // The settings above are applied before the coroutine starts the music and the scene
        // change.
        StartCoroutine(CloseCurtine());
    }

    private void ApplyDefaultGraphicsSettings()
    {
        // Revisa si ya hay configuraciones guardadas; de lo contrario, usa las configuraciones óptimas
        if (!PlayerPrefs.HasKey("GraphicsQuality"))
        {
            PlayerPrefs.SetInt("GraphicsQuality", 1); // Ajusta el valor según tu preferencia
        }
        // The stored quality level is applied on every start, and level 1 is used when none was
        // saved.
        QualitySettings.SetQualityLevel(PlayerPrefs.GetInt("GraphicsQuality", 1));

        // Configura la resolución máxima y modo de pantalla
        if (!PlayerPrefs.HasKey("ResolutionIndex"))
        {
            // Tamaño de pantalla real detectado
            Vector2Int detectedResolution = new Vector2Int(Screen.currentResolution.width, Screen.currentResolution.height);

            // Lista de resoluciones válidas
            Vector2Int[] validResolutions = new Vector2Int[]
            {
                new Vector2Int(3840, 2160),
                new Vector2Int(3440, 1440),
                new Vector2Int(2560, 1440),
                new Vector2Int(2560, 1080),
                new Vector2Int(1920, 1200),
                new Vector2Int(1920, 1080),
                new Vector2Int(1680, 1050),
                new Vector2Int(1600, 900),
                new Vector2Int(1440, 900),
                new Vector2Int(1366, 768),
                new Vector2Int(1280, 800),
                new Vector2Int(1280, 720)
            };

            // Identificar el índice correspondiente al detectado
            int resolutionIndex = -1;
            // This is an exact width and height match. For example, a 1920x1080 screen stops at
            // index 5.
            for (int i = 0; i < validResolutions.Length; i++)
            {
                if (validResolutions[i].Equals(detectedResolution))
                {
                    resolutionIndex = i;
                    break;
                }
            }

            // If the screen size is not in the list, the index falls back to the last entry, 11
            // (1280x720). ScreenWidth and ScreenHeight still store the detected size.
            if (resolutionIndex == -1)
            {
                resolutionIndex = validResolutions.Length - 1;
            }
            

            // Guardar el índice y las dimensiones en PlayerPrefs
            PlayerPrefs.SetInt("ResolutionIndex", resolutionIndex);
            PlayerPrefs.SetInt("ScreenWidth", detectedResolution.x);
            PlayerPrefs.SetInt("ScreenHeight", detectedResolution.y);
        }

        // Obtener las dimensiones de la resolución almacenada
        int savedResolutionIndex = PlayerPrefs.GetInt("ResolutionIndex", 2); // Valor por defecto: 2
        // The size applied comes from ScreenWidth and ScreenHeight, which on the first run equal
        // the detected screen. If they are missing, the current screen size is used.
        Vector2Int resolution = new Vector2Int(
            PlayerPrefs.GetInt("ScreenWidth", Screen.currentResolution.width),
            PlayerPrefs.GetInt("ScreenHeight", Screen.currentResolution.height)
        );
        // The current fullscreen flag is kept here; the fullscreen mode is set separately below.
        Screen.SetResolution(resolution.x, resolution.y, Screen.fullScreen);

        // Configura el modo de pantalla
        if (!PlayerPrefs.HasKey("ScreenModeIndex"))
        {
            PlayerPrefs.SetInt("ScreenModeIndex", 1); // Por defecto: Pantalla completa sin bordes
        }
        int screenModeIndex = PlayerPrefs.GetInt("ScreenModeIndex", 1);
        FullScreenMode screenMode = FullScreenMode.Windowed;
        // Any index other than 0, 1 or 2 leaves the mode at Windowed.
        switch (screenModeIndex)
        {
            case 0: screenMode = FullScreenMode.ExclusiveFullScreen; break; // Pantalla completa
            case 1: screenMode = FullScreenMode.FullScreenWindow; break;   // Pantalla completa sin bordes
            case 2: screenMode = FullScreenMode.Windowed; break;          // Ventana
        }
        Screen.fullScreenMode = screenMode;

        PlayerPrefs.Save(); // Asegura que las configuraciones de gráficos se guarden
    }



    private void ApplyDefaultLanguage()
    {
        // The system language is chosen only on the first run; after that the stored choice wins.
        if (!PlayerPrefs.HasKey("GameLanguage"))
        {
            string systemLanguage = GetSystemLanguage();
            PlayerPrefs.SetString("GameLanguage", systemLanguage);
            PlayerPrefs.Save();
        }
        
        string selectedLanguage = PlayerPrefs.GetString("GameLanguage");
        LeanLocalization.SetCurrentLanguageAll(selectedLanguage);
    }

    private string GetSystemLanguage()
    {
        SystemLanguage systemLanguage = Application.systemLanguage;
        // Only English and Spanish are mapped; every other system language falls back to English.
        switch (systemLanguage)
        {
            case SystemLanguage.English:
                return "English";
            case SystemLanguage.Spanish:
                return "Spanish";
            default:
                return "English";
        }
    }

    private void PlayMainTheme()
    {
        // The global FMOD parameter MainTheme is set to 0 each time, even when the theme is not
        // started.
        RuntimeManager.StudioSystem.setParameterByName("MainTheme", 0);
        if (!string.IsNullOrEmpty(mainThemeEventPath))
        {
            // Comprar si se debe reproducir la música del menú principal
            if (!PlayerPrefs.HasKey("MainThemePlaying") || PlayerPrefs.GetInt("MainThemePlaying") == 0)
            {
                // Start has just reset the flag to 0, so this branch runs on each launch. It sets
                // the flag to 1 so that later checks skip it.
                mainThemeInstance = RuntimeManager.CreateInstance(mainThemeEventPath);
                mainThemeInstance.start();
                PlayerPrefs.SetInt("MainThemePlaying", 1);
            }
        }
    }

    IEnumerator CloseCurtine()
    {
        PlayMainTheme();

        // There are two 2-second pauses: one between the music starting and the curtain closing,
        // and one before the next scene loads.
        yield return new WaitForSeconds(2f);

        curtainController.CloseCurtain();

        yield return new WaitForSeconds(2f);

        // Loads scene build index 1 asynchronously and yields once per frame until the load
        // finishes.
        AsyncOperation loadScene = SceneManager.LoadSceneAsync(1);

        while(!loadScene.isDone)
        {
            yield return null;
        }

    }
}
