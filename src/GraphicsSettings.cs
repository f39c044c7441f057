/*
 * Builds the resolution and screen-mode dropdowns from a fixed size table and localized labels,
 * attaches their change handlers, then reapplies the saved quality level, resolution and screen
 * mode from PlayerPrefs. Each choice stores its index in PlayerPrefs, so the dropdown position,
 * the array position and the saved value must stay aligned. Start has to populate the dropdowns
 * before applying the settings, because applying writes back into the screen-mode dropdown.
 */
using UnityEngine;
using System.Collections.Generic;
using TMPro;
using System;

/// <summary>
/// Sets the game's display options, such as resolution, screen modes and graphics.
/// </summary>

public class GraphicsSettings : MonoBehaviour
{
    #region Variables

    /// <summary>
    /// Toggle i stands for quality level i, so the array order must follow the project's quality
    /// levels.
    /// </summary>
    [Header("UI")]
    /// <summary>Adjustments for graphics quality.</summary>
    public UnityEngine.UI.Toggle[] graphicsToggles; 
    /// <summary>Dropdown for adjusting resolution.</summary>
    public TMP_Dropdown resolutionDropdown;
    /// <summary>Dropdown for adjusting screen modes.</summary>
    public TMP_Dropdown screenModeDropdown; 
    /// <summary>Resolution options of the options menu.</summary>
    private readonly Vector2Int[] resolutions = new Vector2Int[]
    {
        new Vector2Int(3840, 2160), new Vector2Int(3440, 1440), new Vector2Int(2560, 1440),
        new Vector2Int(2560, 1080),new Vector2Int(1920, 1200), new Vector2Int(1920, 1080),
        new Vector2Int(1680, 1050), new Vector2Int(1600, 900), new Vector2Int(1440, 900),
        new Vector2Int(1366, 768), new Vector2Int(1280, 800), new Vector2Int(1280, 720)
    };

    #endregion

    #region Events

    /// <summary>
    /// Static, so listeners attach without holding this component; it is raised only by
    /// SetResolution, not by the startup reapply.
    /// </summary>
    public static event Action OnResolutionChanged;

    #endregion

    #region Functions

    /// <summary>
    /// Initializes the options menu with the saved player preferences.
    /// </summary>
    void Start()
    {
        PopulateResolutionDropdown();
        PopulateScreenModeDropdown();
        ApplyGraphicsSettings(); 
    }

    private void PopulateResolutionDropdown()
    {
        resolutionDropdown.ClearOptions();
        List<string> resolutionStrings = new List<string>();
        foreach (Vector2Int resolution in resolutions)
        {
            // Produces labels such as "1920 x 1080"; the dropdown index equals the array index,
            // which SetResolution relies on.
            resolutionStrings.Add($"{resolution.x} x {resolution.y}");
        }
        resolutionDropdown.AddOptions(resolutionStrings);
        resolutionDropdown.onValueChanged.AddListener(SetResolution);

        // Defaults to index 2, which is 2560 x 1440. Setting the value after the listener is
        // attached calls SetResolution whenever it differs from the dropdown's current value.
        int currentResolutionIndex = PlayerPrefs.GetInt("ResolutionIndex", 2);
        resolutionDropdown.value = currentResolutionIndex;
        resolutionDropdown.RefreshShownValue();
    }

    private void PopulateScreenModeDropdown()
    {
        screenModeDropdown.ClearOptions();
        List<string> screenModeStrings = new List<string> 
        { 

         Lean.Localization.LeanLocalization.GetTranslationText("Fullscreen"),
         Lean.Localization.LeanLocalization.GetTranslationText("Windowed Fullscreen"),
         Lean.Localization.LeanLocalization.GetTranslationText("Windowed")
        }; 

        screenModeDropdown.AddOptions(screenModeStrings);
        screenModeDropdown.onValueChanged.AddListener(SetScreenMode);

        // Defaults to 1, the windowed-fullscreen entry, which matches case 1 in SetScreenMode.
        int currentScreenModeIndex = PlayerPrefs.GetInt("ScreenModeIndex", 1);
        screenModeDropdown.value = currentScreenModeIndex;
        screenModeDropdown.RefreshShownValue();
    }

    /// <summary>
    /// Sets the resolution.
    /// </summary>
    public void SetResolution(int index) 
    {
        // The index must be in the range 0 to 11; it is used directly, with no range check.
        Vector2Int resolution = resolutions[index];

        // Reuses the current fullscreen flag, leaving the actual mode to SetScreenMode.
        Screen.SetResolution(resolution.x, resolution.y, Screen.fullScreen);
        PlayerPrefs.SetInt("ResolutionIndex", index);
        PlayerPrefs.SetInt("ScreenWidth", resolution.x);
        PlayerPrefs.SetInt("ScreenHeight", resolution.y);
        PlayerPrefs.Save();

        // Invoke the resolution changed event
        OnResolutionChanged?.Invoke();
    }

    /// <summary>
    /// Sets the screen modes.
    /// </summary>
    public void SetScreenMode(int index)
    {
        // Any index outside 0 to 2 falls through to Windowed, but that raw index is still saved.
        FullScreenMode mode = FullScreenMode.Windowed; 

        switch (index)
        {
            case 0: 
                mode = FullScreenMode.ExclusiveFullScreen;
                break;
            case 1:
                mode = FullScreenMode.FullScreenWindow;
                break;
            case 2:
                mode = FullScreenMode.Windowed; 
                break;
        }

        Screen.fullScreenMode = mode;
        PlayerPrefs.SetInt("ScreenModeIndex", index);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Sets the graphics.
    /// </summary>
    public void SetGraphics(int qualityLevel)
    {
        QualitySettings.SetQualityLevel(qualityLevel);
        PlayerPrefs.SetInt("GraphicsQuality", qualityLevel);
        PlayerPrefs.Save();   

        UpdateToggleStates(qualityLevel);
    }

    /// <summary>
    /// Applies the graphics settings to the game.
    /// </summary>
    private void ApplyGraphicsSettings()
    {
        // SetGraphics saves the level again and syncs the toggles, so the UI matches after load.
        int qualityLevel = PlayerPrefs.GetInt("GraphicsQuality", 1);
        SetGraphics(qualityLevel);

        int resolutionIndex = PlayerPrefs.GetInt("ResolutionIndex", 2);
        Vector2Int resolution = resolutions[resolutionIndex];

        Screen.SetResolution(resolution.x, resolution.y, Screen.fullScreen);

        int screenModeIndex = PlayerPrefs.GetInt("ScreenModeIndex", 1);
        // Runs after the resolution call, so the saved mode is applied last and persisted again.
        SetScreenMode(screenModeIndex);

        // Update UI to reflect current settings
        screenModeDropdown.value = screenModeIndex;
        screenModeDropdown.RefreshShownValue();
    }

    /// <summary>
    /// Updates the UI states of the graphics settings.
    /// </summary>
    /// <param name="qualityLevel"></param>
    private void UpdateToggleStates(int qualityLevel)
    {
        for (int i = 0; i < graphicsToggles.Length; i++)
        {
            // Exactly one toggle is on, the one whose index equals the level. SetIsOnWithoutNotify
            // keeps toggle listeners from firing again.
            graphicsToggles[i].SetIsOnWithoutNotify(i == qualityLevel);
        }
    }

    #endregion
}
