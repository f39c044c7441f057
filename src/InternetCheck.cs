using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;

/// <summary>
/// Performs an internet connection check of the game by accessing the
/// app's internet reachability status and betting on its current value.
/// </summary>

public class InternetCheck : MonoBehaviour
{
    #region Variables

    [Header("UI")]

    public TextMeshProUGUI messageText;

    public GameObject errorConnection;

    #endregion

    #region Functions

    /// <summary>
    /// Starts a coroutine to check the internet connection every 5 seconds.
    /// </summary>
    void Start()
    {
        StartCoroutine(CheckInternetConnection());
    }

    /// <summary>
    /// Bets on the app's internet reachability status. If the player is not connected to
    /// the internet for about 4 seconds, the first scene is loaded. If the connection is reloaded
    /// while the verification is happening, the message will be decativated.
    /// </summary>
    IEnumerator CheckInternetConnection()
    {
        while (true)
        {
            // Check if internet is available
            if (IsInternetAvailable())
            {
                // Clear the message text if internet is available
                messageText.text = "";
            }
            else
            {
                // Show internet check message
                messageText.text = Lean.Localization.LeanLocalization.GetTranslationText("InternetCheck");

                // Begin waiting for reconnection
                bool confirmedNoInternet = true;

                // Check multiple times before confirming no internet
                for (int i = 0; i < 2; i++) // Checks twice with intervals (4 seconds total)
                {
                    // Two waits of 2 seconds give about 4 seconds of grace before the connection
                    // is treated as lost.
                    yield return new WaitForSeconds(2.0f);

                    if (IsInternetAvailable())
                    {
                        confirmedNoInternet = false; // Internet reconnected during wait
                        break;
                    }
                }

                // Only reached as true when both rechecks found no reachability.
                if (confirmedNoInternet)
                {
                    // Perform actions if no internet confirmed
                    FMODUnity.RuntimeManager.GetBus("bus:/").stopAllEvents(FMOD.Studio.STOP_MODE.ALLOWFADEOUT);
                    // Scene 0 is the first scene in build order; the coroutine ends here so only
                    // one load is started.
                    SceneManager.LoadSceneAsync(0);
                    yield break; // Exit checking loop
                }
                else
                {
                    // Clear the message text if internet is available
                    messageText.text = "";
                }
            }

            // A dropped connection is noticed up to 5 seconds late, and a confirmed drop takes
            // about 4 more.
            yield return new WaitForSeconds(5.0f); // Wait for another 5 seconds before checking again
        }
    }

    /// <summary>
    /// Returns a boolean value based on the internetReachability value.
    /// </summary>
    bool IsInternetAvailable()
    {
        // This only reports whether a network route exists, so a connected network without real
        // internet access still counts as available.
        return Application.internetReachability != NetworkReachability.NotReachable;
    }

    #endregion

}
