using Lean.Localization;
using TMPro;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Adjusts the localization of leantext. Stores language in player prefs.
/// </summary>
public class LanguageSettings : MonoBehaviour
{
    #region Variables

    [Header("Leantext")]

    private const string LanguagePrefKey = "GameLanguage";

    [Header("UI")]

    public TMP_Dropdown languageDropdown;

    public TMP_Text restartText;

    #endregion

    #region Functions

    void Start()
    {
        // The listener is attached before UpdateDropdown sets the value, so restoring a saved
        // language that differs from the dropdown's current index fires DropdownValueChanged;
        // restartText is hidden afterward to undo that.
        InitializeDropdown();

        // Check if the language preference is set
        if (!PlayerPrefs.HasKey(LanguagePrefKey))
        {
            // If not set, determine the system language and set it as default
            string systemLanguage = GetSystemLanguage();
            // The first launch stores the OS language, mapped to Spanish or English, so later
            // launches ignore OS changes.
            PlayerPrefs.SetString(LanguagePrefKey, systemLanguage);
            PlayerPrefs.Save(); // Immediately save the default
        }

        // Retrieve the saved preference
        string savedLanguage = PlayerPrefs.GetString(LanguagePrefKey);

        // Apply the saved preference directly using SetCurrentLanguageAll
        LeanLocalization.SetCurrentLanguageAll(savedLanguage);

        // Update dropdown UI to reflect the saved language
        UpdateDropdown(savedLanguage);

        // Must come after UpdateDropdown, because setting the dropdown value can show this text
        // through the change listener.
        restartText.gameObject.SetActive(false);
    }

    private void InitializeDropdown()
    {
        // Initialize the dropdown options in code
        languageDropdown.onValueChanged.AddListener(delegate {
            DropdownValueChanged(languageDropdown);
        });

        languageDropdown.options.Clear();
        // Option order is tied to the indexes used in DropdownValueChanged and UpdateDropdown: 0
        // is Spanish, 1 is English.
        languageDropdown.options.Add(new TMP_Dropdown.OptionData() { text = "Spanish" });
        languageDropdown.options.Add(new TMP_Dropdown.OptionData() { text = "English" });
    }

    /// <summary>Applies the saved player preference.</summary>
    private void DropdownValueChanged(TMP_Dropdown dropdown)
    {
        // Any index other than 0 maps to English.
        string selectedLanguage = dropdown.value == 0 ? "Spanish" : "English";
        PlayerPrefs.SetString(LanguagePrefKey, selectedLanguage);
        PlayerPrefs.Save();

        // Directly apply the selected language
        LeanLocalization.SetCurrentLanguageAll(selectedLanguage);

        // Text already built from translations, such as the screen mode options, is not rebuilt,
        // so the player is told to restart.
        restartText.gameObject.SetActive(true);
    }

    /// <summary>Updates the dropdown operations responsible for selecting the language.</summary>
    private void UpdateDropdown(string language)
    {
        // A saved string other than Spanish or English leaves the dropdown on its current index.
        if (language == "Spanish")
        {
            languageDropdown.value = 0;
        }
        else if (language == "English")
        {
            languageDropdown.value = 1;
        }

        languageDropdown.RefreshShownValue();
    }

    /// <summary>Verifies the player's language defined on OS.</summary>
    private string GetSystemLanguage()
    {
        switch (Application.systemLanguage)
        {
            case SystemLanguage.Spanish:
                return "Spanish";
            case SystemLanguage.English:
                return "English";
            default:
                return "English"; // Default language if system language is neither English nor Spanish
        }
    }

    #endregion

}
