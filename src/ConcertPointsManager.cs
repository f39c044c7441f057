/*
 * Each frame, copies both players' concert points from GameManager into every label and slider.
 * Shows the change CardsManager expects each player to get next, and shows a penalty while a deck
 * is empty. Turns on a crown when current points plus that change reach the maximum. GameManager,
 * CardsManager and GameOverManager come from this same object in Awake, while AudioManager and
 * TutorialManager are found in the scene. The frame a crown turns on plays a check sound and
 * writes a localized line to GameLogger.
 */
using FMODUnity;
using Lean.Localization;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static AudioManager;
using static GameManager;
using Slider = UnityEngine.UI.Slider;

public class ConcertPointsManager : MonoBehaviour
{
    public TextMeshProUGUI[] concertPointsTextPlayer1;
    public TextMeshProUGUI[] concertPointsTextPlayer2;
    public TextMeshProUGUI[] maxConcertPointsText;

    public TextMeshProUGUI[] concertPointsNextTextPlayer1;
    public TextMeshProUGUI[] concertPointsNextTextPlayer2;
    public TextMeshProUGUI[] concertPointsPenaltyTextPlayer1;
    public TextMeshProUGUI[] concertPointsPenaltyTextPlayer2;




    public GameObject[] crownPlayer1;
    public GameObject[] crownPlayer2;

    /// <summary>
    /// Crown state from the previous frame, compared with the current one so the sound and log run
    /// only on the off-to-on change; it is stored only when the crown array has entries.
    /// </summary>
    private bool wasCrownActivePlayer1;
    private bool wasCrownActivePlayer2;

    public Slider[] concertPointsSliderPlayer1;
    public Slider[] concertPointsSliderPlayer2;

    /// <summary>
    /// Upcoming change per player from CardsManager, refreshed every frame; it can be negative.
    /// </summary>
    public int totalPointsPlayer1;
    public int totalPointsPlayer2;

    public AudioManager audioManager;

    GameManager gameManager;
    CardsManager cardsManager;
    GameOverManager gameOverManager;
    TutorialManager tutorialManager;

    /// <summary>
    /// Set on any frame a crown would show and cleared only after the tutorial hint is requested,
    /// so outside tutorial mode it stays true.
    /// </summary>
    private bool crownActivatedPlayer1 = false;
    private bool crownActivatedPlayer2 = false;

    void Awake()
    {
        gameManager = GetComponent<GameManager>();
        cardsManager = GetComponent<CardsManager>();
        gameOverManager = GetComponent<GameOverManager>();
        audioManager = FindFirstObjectByType<AudioManager>();
        tutorialManager = FindFirstObjectByType<TutorialManager>();
    }

    private void Update()
    {
        // Only these three references are checked here; the slider arrays are checked below, and
        // every other array is iterated as is, so each must be assigned in the Inspector.
        if (gameManager != null && concertPointsTextPlayer1 != null && concertPointsTextPlayer2 != null)
        {
            

            foreach (var text in concertPointsTextPlayer1)
            {
                if (text != null)
                {
                    text.text = gameManager.concertPointsPlayer1.ToString();
                }
            }

            foreach (var text in concertPointsTextPlayer2)
            {
                if (text != null)
                {
                    text.text = gameManager.concertPointsPlayer2.ToString();
                }
            }

            foreach (var text in maxConcertPointsText)
            {
                if (text != null)
                {
                    // Shown as a denominator, e.g. with MaxConcertPoints 20 the label reads "/20".
                    text.text = "/" + gameManager.MaxConcertPoints.ToString();
                }
            }

            if(concertPointsSliderPlayer1 != null)
            {
                foreach (var slider in concertPointsSliderPlayer1)
                {
                    if(slider != null)
                    {
                        slider.value = gameManager.concertPointsPlayer1;
                        // maxValue follows MaxConcertPoints each frame, so the bar is full when a
                        // player's points reach the maximum.
                        slider.maxValue = gameManager.MaxConcertPoints;
                    }
                }
            }

            if (concertPointsSliderPlayer2 != null)
            {
                foreach (var slider in concertPointsSliderPlayer2)
                {
                    if (slider != null)
                    {
                        slider.value = gameManager.concertPointsPlayer2;
                        slider.maxValue = gameManager.MaxConcertPoints;
                    }
                }
            }

            // Player numbers 1 and 2 are passed every frame; the result feeds both the "next"
            // labels and the crown test below.
            totalPointsPlayer1 = cardsManager.GetTotalConcertPointsForPlayer(1);
            totalPointsPlayer2 = cardsManager.GetTotalConcertPointsForPlayer(2);

            foreach (var text in concertPointsNextTextPlayer1)
            {
                if (text != null)
                {
                    // Positive totals get a plus sign in green, negatives keep their minus sign in
                    // red, and zero clears the label; e.g. 3 shows "+3" and -2 shows "-2".
                    if (totalPointsPlayer1 > 0)
                    {
                        text.text = "+" + totalPointsPlayer1.ToString();
                        text.color = Color.green;
                    }
                    else if (totalPointsPlayer1 < 0)
                    {
                        text.text = totalPointsPlayer1.ToString();
                        text.color = Color.red;
                    }
                    else
                    {
                        text.text = "";
                    }

                }
            }

            foreach (var text in concertPointsNextTextPlayer2)
            {
                if (text != null)
                {
                    if (totalPointsPlayer2 > 0)
                    {
                        text.text = "+" + totalPointsPlayer2.ToString();
                        text.color = Color.green;
                    }
                    else if (totalPointsPlayer2 < 0)
                    {
                        text.text = totalPointsPlayer2.ToString();
                        text.color = Color.red;
                    }
                    else
                    {
                        text.text = "";
                    }

                }
            }

            foreach(var text in concertPointsPenaltyTextPlayer1)
            {
                if (text != null)
                {
                    // The penalty value is shown only while that player's deck count is exactly
                    // zero.
                    if(cardsManager.cardsInDeckPlayer1 == 0)
                    {
                        text.text = gameManager.penaltyPlayer1.ToString();
                    }
                    else
                    {
                        text.text = "";
                    }
                }
            }

            foreach (var text in concertPointsPenaltyTextPlayer2)
            {
                if (text != null)
                {
                    if (cardsManager.cardsInDeckPlayer2 == 0)
                    {
                        text.text = gameManager.penaltyPlayer2.ToString();
                    }
                    else
                    {
                        text.text = "";
                    }
                }
            }


            foreach (var crown in crownPlayer1)
            {
                if (crown != null)
                {
                    // Crown test: current points plus upcoming change against the maximum, e.g. 17
                    // + 3 with a maximum of 20 gives 20 >= 20, so the crown shows.
                    bool playerWouldWin = (totalPointsPlayer1 + gameManager.concertPointsPlayer1) >= gameManager.MaxConcertPoints;
                    crown.SetActive(playerWouldWin);

                    if (playerWouldWin)
                    {
                        crownActivatedPlayer1 = true;
                    }

                }
            }

            // The flag is set again on every frame the crown is on, so in tutorial mode this hint
            // is requested on each of those frames until the game is over.
            if (crownActivatedPlayer1 && gameManager.tutorial && !gameManager.gameOver)
            {
                tutorialManager.TriggerTutorial("T24_Crowned", LeanLocalization.GetTranslationText("T24_Crowned"));
                crownActivatedPlayer1 = false;
            }

           
            foreach (var crown in crownPlayer2)
            {
                if (crown != null)
                {
                    bool playerWouldWin = (totalPointsPlayer2 + gameManager.concertPointsPlayer2) >= gameManager.MaxConcertPoints;
                    crown.SetActive(playerWouldWin);

                    if (playerWouldWin)
                    {
                        crownActivatedPlayer2 = true;
                    }

                }
            }

            if (crownActivatedPlayer2 && gameManager.tutorial && !gameManager.gameOver)
            {
                tutorialManager.TriggerTutorial("T25_CrownedOpponent", LeanLocalization.GetTranslationText("T25_CrownedOpponent"));
                crownActivatedPlayer2 = false;
            }   

            // After a resignation this block is skipped, so no check sound or log plays and the
            // previous-frame flags stop updating.
            if (!gameOverManager.isResign)
            {
                bool currentCrownStateP1 = (totalPointsPlayer1 + gameManager.concertPointsPlayer1) >= gameManager.MaxConcertPoints;
                // Sound and log fire only on the frame this player's crown goes from off to on.
                if (wasCrownActivePlayer1 == false && currentCrownStateP1 == true)
                {
                    audioManager.PlayCheckSfx(audioManager.player1);
                    // The PlayerCheck translation is used as a format string and filled with the
                    // player's colored name.
                    GameLogger.Instance.Log(string.Format(LeanLocalization.GetTranslationText("PlayerCheck"), gameManager.GetColoredPlayerName(1)));

                }
                // Only element 0 is set again here, matching the loop above.
                if (crownPlayer1.Length > 0)
                {
                    crownPlayer1[0].SetActive(currentCrownStateP1);
                    wasCrownActivePlayer1 = currentCrownStateP1;
                }

                // Same off-to-on check for player 2, with player 2's audio source.
                bool currentCrownStateP2 = (totalPointsPlayer2 + gameManager.concertPointsPlayer2) >= gameManager.MaxConcertPoints;
                if (wasCrownActivePlayer2 == false && currentCrownStateP2 == true)
                {
                    audioManager.PlayCheckSfx(audioManager.player2);
                    GameLogger.Instance.Log(string.Format(LeanLocalization.GetTranslationText("PlayerCheck"), gameManager.GetColoredPlayerName(2)));

                }
                if (crownPlayer2.Length > 0)
                {
                    crownPlayer2[0].SetActive(currentCrownStateP2);
                    wasCrownActivePlayer2 = currentCrownStateP2;
                }
            }

        }
    }

   

    

}
