using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// Handles scene loading functionality for the UI when play buttons are clicked, including loading the BeatTemple, PlayWithFriends, and Campaign scenes.
/// </summary>
public class UI_LoadScene : MonoBehaviour
{
    public Button playNowButton;
    public Button playWithFriendsButton;
    public Button playCampaignButton;

    private bool isSceneLoading = false;

    void Start()
    {
        // Adding listener for PlayNowButton button with null checks
        if (playNowButton != null)
        {
            // Buttons left unassigned are skipped, so any of them can be left out of the scene.
            playNowButton.onClick.AddListener(LoadGameScene);
        }

        // Adding listener for PlayWithFriendsButton button with null checks
        if (playWithFriendsButton != null)
        {
            playWithFriendsButton.onClick.AddListener(LoadPlayWithFriendsScene);
        }

        // Adding listener for PlayCampaignButton button with null checks
        if (playCampaignButton != null)
        {
            playCampaignButton.onClick.AddListener(LoadCampaignScene);
        }
    }

    /// <summary>
    /// Loads the BeatTemple scene when the PlayNowButton button is clicked.
    /// </summary>
    void LoadGameScene()
    {
        if (!isSceneLoading)
        {
            // The numbers are build-settings scene indices, so reordering the build list changes
            // which scene opens.
            StartCoroutine(LoadSceneAsync(2)); // Assuming scene index 2 is the BeatTemple scene
        }
    }

    /// <summary>
    /// Loads the PlayWithFriends scene when the PlayWithFriendsButton button is clicked.
    /// </summary>
    void LoadPlayWithFriendsScene()
    {
        if (!isSceneLoading)
        {
            StartCoroutine(LoadSceneAsync(4)); // Assuming scene index 4 is the PlayWithFriends scene
        }
    }

    /// <summary>
    /// Loads the Campaign scene when the PlayCampaignButton button is clicked.
    /// </summary>
    void LoadCampaignScene()
    {
        if (!isSceneLoading)
        {
            StartCoroutine(LoadSceneAsync(5)); // Assuming scene index 5 is the Campaign scene
        }
    }

    /// <summary>
    /// Asynchronously loads a scene by index.
    /// </summary>
    /// <param name="sceneIndex">The index of the scene to load.</param>
    /// <returns>IEnumerator for coroutine execution.</returns>
    IEnumerator LoadSceneAsync(int sceneIndex)
    {
        // The flag makes every button ignore clicks until this load finishes, so only one scene
        // load runs at a time.
        isSceneLoading = true;
        float minimumLoadTime = 2.0f; // Minimum time loading animation will be shown
        float startTime = Time.time;

        AsyncOperation asyncOperation = SceneManager.LoadSceneAsync(sceneIndex);
        // While activation is held back, Unity stops the load at a progress of 0.9, and isDone
        // stays false until activation is allowed.
        asyncOperation.allowSceneActivation = false;

        while (!asyncOperation.isDone)
        {
            // Both conditions must hold. A scene that is ready after 0.5 s still waits until 2 s
            // have passed, and a slow load switches as soon as it reaches 0.9.
            if (Time.time - startTime >= minimumLoadTime && asyncOperation.progress >= 0.9f)
            {
                asyncOperation.allowSceneActivation = true;
            }
            yield return null;
        }

        isSceneLoading = false;
    }

    void OnDestroy()
    {
        // Cleaning up listeners to avoid memory leaks
        if (playNowButton != null)
        {
            playNowButton.onClick.RemoveListener(LoadGameScene);
        }
        if (playWithFriendsButton != null)
        {
            playWithFriendsButton.onClick.RemoveListener(LoadPlayWithFriendsScene);
        }
        if (playCampaignButton != null)
        {
            playCampaignButton.onClick.RemoveListener(LoadCampaignScene);
        }
    }
}
