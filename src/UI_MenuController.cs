using UnityEngine;
using UnityEngine.UI;
using Steamworks;
using Mirror;
using System.Linq;

/// <summary>
/// Switches between main-menu panels, moves the camera through the "cameraUI" animator value, and
/// holds the buttons off while a camera move is playing.
/// </summary>
public class UI_MenuController : MonoBehaviour
{
    // Panels 2D
    public CanvasGroup startingPanel; // Starting Panel
    public CanvasGroup playerPanel; // Player Name Panel
    public CanvasGroup playPanel; // Play Panel
    public CanvasGroup deckPanel; // Deck Panel
    public CanvasGroup collectionPanel; // Collection Panel
    public CanvasGroup packsPanel; // Packs Panel
    public CanvasGroup storePanel; // Store Panel
    public CanvasGroup settingsPanel; // Settings Panel

    public GameObject startingPanel3D; // Starting Panel 3D
    public GameObject playerPanel3D; // Player Name Panel
    public GameObject playPanel3D; // Play Panel 3D
    public GameObject deckPanel3D; // Deck Panel 3D
    public GameObject packsPanel3D; // Packs Panel
    public GameObject storePanel3D; // Store Panel 3D

    public GameObject startingPanelBlock; // Clickable block over startingPanel
    public GameObject cardPacks3D; // Used to force card pack update

    public GameObject totalBlock; // Total Screen Blocker

    // Buttons
    public Button playerButton;
    public Image playButton;
    public Image deckButton;
    public Image collectionButton;
    public Image packsButton;
    public Image storeButton;
    public Image settingsButton;

    CSteamID createdLobbyID { get => L_MatchMaking.createdLobbyID; set => L_MatchMaking.createdLobbyID = value; }

    // Animators
    public Animator cameraUIAnimator;
    public GameObject curtain;
    public CurtainController curtainController;
    private int previousCameraUIValue = 0; // Track the last cameraUIValue
    private bool isDelaying = false; // Track if a delay is active

    // Used to track and stop panel deactivation coroutine
    private Coroutine deactivatePanelsCoroutine;

    // Used to track and stop  delayed panel activation
    private Coroutine activatePanelWithDelayCoroutine;

    // External Scripts
    public UI_CardPackAssignmentManager cardPackAssignmentManager;
    public UI_AudioManager audioManager;

    // Whoosh variables
    private bool whooshPlayed = false;



    private void Awake()
    {
        // Activate Curtain
        curtain.SetActive(true);
        StartCoroutine(OpenCurtainAfterDelay(0.5f));

        // Activate Blocker
        totalBlock.SetActive(true);
        // Leaves any running Mirror host or client and the Steam lobby before the menu is shown.
        CloseLobby();
        // Check if playerStats.sav has less than 40 cards when the game starts
        string playerStatsFilePath = Application.persistentDataPath + "/PlayerStats.sav";
        if (System.IO.File.Exists(playerStatsFilePath))
        {
            PlayerStats stats = StatsSaveLoadManager.LoadStats();

            // Check if the player has a total count of cards less than 40
            int totalCards = stats.playerCards != null ? stats.playerCards.Values.Sum() : 0;
            // A save file holding fewer than 40 cards in total, or with no card list, is deleted
            // at startup.
            if (totalCards < 40)
            {
                System.IO.File.Delete(playerStatsFilePath);
                Debug.Log("Archivo playerStats.sav eliminado por tener menos de 40 cartas.");
            }
        }



    }

    private void Update()
    {
        // Check if the animation is moving or reversing
        AnimatorStateInfo stateInfo = cameraUIAnimator.GetCurrentAnimatorStateInfo(0);

        // whooshPlayed makes the sound play once per transition state; it resets when neither
        // transition state is active.
        if (stateInfo.IsName("UI_Camera_Transition") || stateInfo.IsName("UI_Camera_Back"))
        {
            if (!whooshPlayed)
            {
                // Play Whoosh Audio
                audioManager.Whoosh();
                whooshPlayed = true;
            }
        }
        else
        {
            whooshPlayed = false;
        }
    }

    // Method to open curtain after a specified delay
    private System.Collections.IEnumerator OpenCurtainAfterDelay(float delay)
    {
        // Wait for the specified time before opening the curtain
        yield return new WaitForSeconds(delay);

        curtainController.OpenCurtain();

        // Wait some seconds for the curtain to fully open before deactivating the blocker
        yield return new WaitForSeconds(2f);
        // Input stays blocked until 2.5 seconds after Awake: 0.5 for the delay plus 2 for the
        // curtain.
        totalBlock.SetActive(false);
    }

    void Start()
    {
        DeactivateAllButtons();

        StartCoroutine(ButtonsSafe());
    }

    private System.Collections.IEnumerator ButtonsSafe()
    {
        yield return new WaitForSeconds(0.3f); // Wait a bit for panels to activate/deactivate
        // When the starting 3D panel is showing, buttons stay disabled and the play panel is not
        // opened.
        if (!startingPanel3D.activeSelf)
        {
            ActivateAllButtons();
            
            // Activate packsButton
            packsButton.GetComponent<Button>().interactable = true;

            yield return new WaitForSeconds(1.7f); // Wait a bit for initial animation

            // Activate playPanel
            ActivatePlayPanel();

        }
    }

    private void SetCanvasGroupVisibility(CanvasGroup group, bool isVisible)
    {
        // Alpha, interaction and raycasts are all set together, so a hidden panel does not catch
        // clicks.
        group.alpha = isVisible ? 1 : 0;
        group.interactable = isVisible;
        group.blocksRaycasts = isVisible;
    }

    public void DeactivateAllPanels()
    {
        // Deactivate every panel
        SetCanvasGroupVisibility(startingPanel, false);
        startingPanelBlock.SetActive(false);

        SetCanvasGroupVisibility(playPanel, false);
        playPanel3D.SetActive(false);
        if (playButton != null)
            playButton.color = new Color(playButton.color.r, playButton.color.g, playButton.color.b, 0.18f);

        SetCanvasGroupVisibility(deckPanel, false);
        deckPanel3D.SetActive(false);
        if (deckButton != null)
            deckButton.color = new Color(deckButton.color.r, deckButton.color.g, deckButton.color.b, 0.18f);

        SetCanvasGroupVisibility(collectionPanel, false);
        if (collectionButton != null)
            collectionButton.color = new Color(collectionButton.color.r, collectionButton.color.g, collectionButton.color.b, 0.18f);

        SetCanvasGroupVisibility(packsPanel, false);
        if (packsButton != null)
            packsButton.color = new Color(packsButton.color.r, packsButton.color.g, packsButton.color.b, 0.18f);

        SetCanvasGroupVisibility(storePanel, false);
        if (storeButton != null)
            storeButton.color = new Color(storeButton.color.r, storeButton.color.g, storeButton.color.b, 0.18f);

        SetCanvasGroupVisibility(settingsPanel, false);

        SetCanvasGroupVisibility(playerPanel, false);

        storePanel3D.SetActive(false);
        playerPanel3D.SetActive(false);

        // Stop previous coroutine if it exists
        if (deactivatePanelsCoroutine != null)
        {
            StopCoroutine(deactivatePanelsCoroutine);
        }
        // Start delayed deactivation of panels
        deactivatePanelsCoroutine = StartCoroutine(DeactivatePanels3DWithDelay());
    }

    private System.Collections.IEnumerator DeactivatePanels3DWithDelay()
    {
        // Wait for 1.5 seconds before deactivating specific panels
        yield return new WaitForSeconds(1.5f);

        startingPanel3D.SetActive(false);
        packsPanel3D.SetActive(false);
        cardPacks3D.SetActive(false);
    }

    public void ActivatePanel(CanvasGroup panelToActivate, GameObject panelToActivate3D = null, Image buttonToActivate = null, int cameraUIValue = 0)
    {
        // Deactivate all panels first
        DeactivateAllPanels();

        // Set cameraUI value in the animator
        cameraUIAnimator.SetInteger("cameraUI", cameraUIValue);

        // A camera change delays the panel by 1.5 s and disables buttons; staying on the same
        // camera value shows the panel at once.
        if (cameraUIValue != previousCameraUIValue)
        {
            // Stop any ongoing delay coroutine
            if (activatePanelWithDelayCoroutine != null)
            {
                StopCoroutine(activatePanelWithDelayCoroutine);
            }

            // Cameraui needs a transition -> delay activation
            isDelaying = true;
            DeactivateAllButtons();

            // Activate panel3D before transition
            if (!packsPanel3D.activeSelf)
            {
                // Only the panel being requested for camera value 1 is turned on early, so it is
                // visible while the camera moves.
                packsPanel3D.SetActive(cameraUIValue == 1 && panelToActivate3D == packsPanel3D);
            }
            if (!startingPanel3D.activeSelf)
            {
                startingPanel3D.SetActive(cameraUIValue == 1 && panelToActivate3D == startingPanel3D);
            }


            activatePanelWithDelayCoroutine = StartCoroutine(ActivatePanelWithDelay(panelToActivate, panelToActivate3D, buttonToActivate, cameraUIValue, 1.5f));

            // Update the previous cameraUIValue
            previousCameraUIValue = cameraUIValue;
        }
        else
        {
            // No delay needed, activate immediately
            ActivatePanelImmediate(panelToActivate, panelToActivate3D, buttonToActivate, cameraUIValue);
        }
    }

    private System.Collections.IEnumerator ActivatePanelWithDelay(CanvasGroup panelToActivate, GameObject panelToActivate3D, Image buttonToActivate, int cameraUIValue, float delay)
    {
        yield return new WaitForSeconds(delay);

        // Activate the panel after the delay
        ActivatePanelImmediate(panelToActivate, panelToActivate3D, buttonToActivate, cameraUIValue);

        // Force packs update if necessary
        if (panelToActivate3D == packsPanel3D)
        {
            cardPacks3D.SetActive(true);
            cardPackAssignmentManager.UpdateCardPackAnimation();
        }

        // Re-enable buttons
        isDelaying = false;
        // Buttons stay off while the starting 3D panel is shown, matching ButtonsSafe.
        if (!startingPanel3D.activeSelf)
        {
            ActivateAllButtons();
        }
    }

    private void ActivatePanelImmediate(CanvasGroup panelToActivate, GameObject panelToActivate3D = null, Image buttonToActivate = null, int cameraUIValue = 0)
    {
        // Activate the specified panels
        SetCanvasGroupVisibility(panelToActivate, true);

        if (panelToActivate3D != null)
        {
            panelToActivate3D.SetActive(true);
        }

        // Change the color of the button associated to the panel
        if (buttonToActivate != null)
        {
            buttonToActivate.color = new Color(buttonToActivate.color.r, buttonToActivate.color.g, buttonToActivate.color.b, 1.0f);
        }

    }

    public void DeactivateAllButtons()
    {
        // Disable all buttons interaction
        playerButton.interactable = false;
        playButton.GetComponent<Button>().interactable = false;
        deckButton.GetComponent<Button>().interactable = false;
        collectionButton.GetComponent<Button>().interactable = false;
        packsButton.GetComponent<Button>().interactable = false;
        storeButton.GetComponent<Button>().interactable = false;
        settingsButton.GetComponent<Button>().interactable = false;
    }

    public void ActivateAllButtons()
    {
        // Enable all buttons interaction
        playerButton.interactable = true;
        playButton.GetComponent<Button>().interactable = true;
        deckButton.GetComponent<Button>().interactable = true;
        collectionButton.GetComponent<Button>().interactable = true;

        // The packs button is left disabled while its own panel is open.
        if (packsPanel.interactable)
        {
            packsButton.GetComponent<Button>().interactable = false;
        }
        else
        {
            packsButton.GetComponent<Button>().interactable = true;
        }
        storeButton.GetComponent<Button>().interactable = true;
        settingsButton.GetComponent<Button>().interactable = true;
    }

    // Play Panel
    public void ActivatePlayPanel()
    {
        // Prevent the play button from spamming
        if (!isDelaying)
        {
            // Playpanel uses value 0 for cameraUI
            ActivatePanel(playPanel, playPanel3D, playButton, 0);
        }
    }

    // Deck Panel
    public void ActivateDeckPanel()
    {
        // Prevent the deck button from spamming
        if (!isDelaying)
        {
            // Deckpanel uses value 0 for cameraUI
            ActivatePanel(deckPanel, deckPanel3D, deckButton, 0);
        }
    }

    // Collection Panel
    public void ActivateCollectionPanel()
    {
        // Prevent the collection button from spamming
        if (!isDelaying)
        {
            // Collectionpanel uses value 0 for cameraUI
            ActivatePanel(collectionPanel, null, collectionButton, 0);
        }
    }

    // Packs Panel
    public void ActivatePacksPanel()
    {
        // Prevent the packs button from spamming
        if (!isDelaying)
        {
            // Packspanel uses value 1 for cameraUI
            ActivatePanel(packsPanel, packsPanel3D, packsButton, 1);
        }
    }

    // Starting Panel
    public void ActivateStartingPanel()
    {
        // Prevent the button from spamming
        if (!isDelaying)
        {
            StartCoroutine(ActivateStartingPanelWithDelay());
        }
    }

    private System.Collections.IEnumerator ActivateStartingPanelWithDelay()
    {
        // Wait for 1 second before activating the starting panel
        yield return new WaitForSeconds(1f);

        // Activate Panel
        ActivatePanel(startingPanel, startingPanel3D, null, 1);
        // The click block is shown only after ActivatePanel runs, since DeactivateAllPanels hides
        // it.
        startingPanelBlock.SetActive(true);
    }

    public void ActivateStorePanel()
    {
        // Prevent the store button from spamming
        if (!isDelaying)
        {
            ActivatePanel(storePanel, storePanel3D, storeButton, 0);
        }
    }

    // Settings Panel
    public void ActivateSettingsPanel()
    {
        // Prevent the settings button from spamming
        if (!isDelaying)
        {
            // Settings Panel uses value 0 for cameraUI
            ActivatePanel(settingsPanel, null, null, 0);
        }
    }

    // Player Panel
    public void ActivatePlayerPanel()
    {
        // Prevent the player button from spamming
        if (!isDelaying)
        {
            // Playerpanel uses value 0 for cameraUI
            ActivatePanel(playerPanel, playerPanel3D, null, 0);
        }
    }


    void CloseLobby()
    {
        // Check if a server or client is running and stop it
        if (NetworkServer.active)
        {
            NetworkManager.singleton.StopHost();
            Debug.Log("Host detenido y lobby cerrado.");
        }
        else if (NetworkClient.active)
        {
            NetworkManager.singleton.StopClient();
            Debug.Log("Cliente detenido y lobby cerrado.");
        }

        // Check if a Steam lobby was created and leave it
        if (createdLobbyID.IsValid())
        {
            SteamMatchmaking.LeaveLobby(createdLobbyID);
            Debug.Log("Se dejó el lobby creado.");
            // Clearing the ID makes a later call skip LeaveLobby.
            createdLobbyID = CSteamID.Nil; // Reset ID to avoid errors on future lobbies
        }
    }

    public void ExitGame()
    {
        // Check if the player has a valid playerStats file and less than 40 cards when exiting
        PlayerStats stats = StatsSaveLoadManager.LoadStats();

        // Check if the player has a total count of cards less than 40
        int totalCards = stats.playerCards != null ? stats.playerCards.Values.Sum() : 0;
        // A null card list counts as zero cards, so its save file is removed on exit as well.
        if (totalCards < 40)
        {
            // Delete the existing playerStats file if it has less than 40 cards
            string playerStatsFilePath = Application.persistentDataPath + "/PlayerStats.sav";
            if (System.IO.File.Exists(playerStatsFilePath))
            {
                System.IO.File.Delete(playerStatsFilePath);
                Debug.Log("Archivo playerStats.sav eliminado por tener menos de 40 cartas.");
            }
        }

        // Quit the game
        Application.Quit();
    }
}
