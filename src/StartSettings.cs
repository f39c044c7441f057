/*
 * On Awake, fetches four FMOD buses, applies the saved volumes from PlayerPrefs, restores or
 * records a screen resolution, then applies the saved screen mode, which defaults to fullscreen
 * window. The public setters change the screen mode or one bus volume at once and save the value
 * immediately, so the next Awake restores it. The buses must be fetched before the volumes are
 * loaded or any setter runs.
 */
using UnityEngine;
using FMODUnity;
using FMOD.Studio;

public class StartSettings : MonoBehaviour
{
    /// <summary>
    /// Used only to pick an index on first run; a current resolution that isn't listed stores index
    /// 0.
    /// </summary>
    private readonly Vector2Int[] resolutions = new Vector2Int[]
    {
        new Vector2Int(3840, 2160),  // 3840x2160 4K UHD
        new Vector2Int(3440, 1440),  // 3440x1440 UW QHD
        new Vector2Int(2560, 1440),  // 2560x1440 WQHD
        new Vector2Int(2560, 1080),  // 2560x1080 UW FHD
        new Vector2Int(1920, 1200),  // 1920x1200 WUXGA
        new Vector2Int(1920, 1080),  // 1920x1080 FHD
        new Vector2Int(1680, 1050),  // 1680x1050 WSXGA+
        new Vector2Int(1600, 900),   // 1600x900 HD+
        new Vector2Int(1440, 900),   // 1440x900 WXGA+
        new Vector2Int(1366, 768),   // 1366x768 HD
        new Vector2Int(1280, 800),   // 1280x800 WXGA
        new Vector2Int(1280, 720),   // 1280x720 HD
    };

    private Bus musicBus;
    private Bus sfxBus;
    private Bus ambientBus;
    private Bus masterBus;

    /// <summary>
    /// Raised only when a saved resolution is reapplied at startup, never on first run.
    /// </summary>
    public static event System.Action OnResolutionChanged;

    void Awake()
    {
        musicBus = RuntimeManager.GetBus("bus:/Music");
        sfxBus = RuntimeManager.GetBus("bus:/SFX");
        ambientBus = RuntimeManager.GetBus("bus:/Ambient");
        masterBus = RuntimeManager.GetBus("bus:/");


        // Runs after the buses are assigned, since it sets their volumes.
        LoadInitialAudioValues();
        // Set initial resolution and screen mode to fullscreen window
        SetInitialResolution();
        SetScreenMode(PlayerPrefs.GetInt("ScreenModeIndex", 1)); // Fullscreen Window unless a mode is saved
    }

    private void SetInitialResolution()
    {
        // All three keys must exist; if any one is missing, the device's current resolution is
        // recorded instead.
        if (!PlayerPrefs.HasKey("ResolutionIndex") || !PlayerPrefs.HasKey("ScreenWidth") || !PlayerPrefs.HasKey("ScreenHeight"))
        {
            // Store the device's current resolution as the initial resolution
            Vector2Int maxResolution = new Vector2Int(Screen.currentResolution.width, Screen.currentResolution.height);

            // Example: a 2560x1440 display matches index 2, while 1024x768 matches nothing, so
            // index 0 is saved with width 1024 and height 768.
            int resolutionIndex = 0;
            for (int i = 0; i < resolutions.Length; i++)
            {
                if (resolutions[i].Equals(maxResolution))
                {
                    resolutionIndex = i;
                    break;
                }
            }
            PlayerPrefs.SetInt("ResolutionIndex", resolutionIndex);
            PlayerPrefs.SetInt("ScreenWidth", maxResolution.x);
            PlayerPrefs.SetInt("ScreenHeight", maxResolution.y);
            // On this path the resolution is not changed and no event fires; the display keeps its
            // current resolution.
            PlayerPrefs.Save();
        }
        else
        {
            int savedResolutionIndex = PlayerPrefs.GetInt("ResolutionIndex");
            int screenWidth = PlayerPrefs.GetInt("ScreenWidth");
            int screenHeight = PlayerPrefs.GetInt("ScreenHeight");
            // Keeps the current fullscreen flag; Awake sets the real screen mode right after this.
            Screen.SetResolution(screenWidth, screenHeight, Screen.fullScreen);
            OnResolutionChanged?.Invoke();
        }
    }

    /// <summary>
    /// 0 is exclusive fullscreen, 1 fullscreen window, 2 windowed; any other index falls back to
    /// windowed but is still saved as given.
    /// </summary>
    public void SetScreenMode(int index)
    {
        FullScreenMode screenMode = FullScreenMode.Windowed;
        switch (index)
        {
            case 0:
                screenMode = FullScreenMode.ExclusiveFullScreen;
                break;
            case 1:
                screenMode = FullScreenMode.FullScreenWindow;
                break;
            case 2:
                screenMode = FullScreenMode.Windowed;
                break;
        }
        Screen.fullScreenMode = screenMode;
        PlayerPrefs.SetInt("ScreenModeIndex", index);
        PlayerPrefs.Save();
    }

    private void LoadInitialAudioValues()
    {
        // Until a setter saves a value, the music, SFX and ambient buses start at 0.75 and master
        // at 1.
        float musicVolume = PlayerPrefs.GetFloat("MusicVolume", 0.75f);
        float sfxVolume = PlayerPrefs.GetFloat("SFXVolume", 0.75f);
        float ambientVolume = PlayerPrefs.GetFloat("AmbientVolume", 0.75f);
        float masterVolume = PlayerPrefs.GetFloat("MasterVolume", 1f);

        musicBus.setVolume(musicVolume);
        sfxBus.setVolume(sfxVolume);
        ambientBus.setVolume(ambientVolume);
        masterBus.setVolume(masterVolume);
    }

    /// <summary>
    /// Each setter passes the value on unclamped and saves it at once under the key that
    /// LoadInitialAudioValues reads.
    /// </summary>
    public void SetMusicVolume(float volume)
    {
        musicBus.setVolume(volume);
        PlayerPrefs.SetFloat("MusicVolume", volume);
        PlayerPrefs.Save();
    }

    public void SetSFXVolume(float volume)
    {
        sfxBus.setVolume(volume);
        PlayerPrefs.SetFloat("SFXVolume", volume);
        PlayerPrefs.Save();
    }

    public void SetAmbientVolume(float volume)
    {
        ambientBus.setVolume(volume);
        PlayerPrefs.SetFloat("AmbientVolume", volume);
        PlayerPrefs.Save();
    }

    public void SetMasterVolume(float volume)
    {
        masterBus.setVolume(volume);
        PlayerPrefs.SetFloat("MasterVolume", volume);
        PlayerPrefs.Save();
    }
}
