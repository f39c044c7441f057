using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Maps Space to the turn button, Escape to the menu and Tab to the log for whichever player has
/// both verify objects active. Needs GameManager on the same object.
/// </summary>
public class InputManager : MonoBehaviour
{

    public GameObject player1VerifyA;
    public GameObject player1VerifyB;
    public GameObject player2VerifyA;
    public GameObject player2VerifyB;

    // Assign your buttons in the Inspector
    public Button menuPlayer1;
    public Button logPlayer1;
    public Button menuPlayer2;
    public Button logPlayer2;

    public TurnButton turnButtonP1;
    public TurnButton turnButtonP2;

    private GameManager gameManager;

    void Start()
    {
        gameManager = GetComponent<GameManager>();
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            // Space fires only when the game state, the turn button's current player and both
            // verify objects all point to the same player.
            if (gameManager.currentState == GameManager.GameState.Player1GamePhase && turnButtonP1.currentPlayer == TurnButton.Player.one && player1VerifyA.activeSelf && player1VerifyB.activeSelf)
            {
                // Player 1 input logic

                turnButtonP1.ClickTurnButton();
            }
            else if (gameManager.currentState == GameManager.GameState.Player2GamePhase && turnButtonP2.currentPlayer == TurnButton.Player.two && player2VerifyA.activeSelf && player2VerifyB.activeSelf)
            {
                // Player 2 input logic

                turnButtonP2.ClickTurnButton();
            }
        }

        // Menu
        // Check if Escape key is pressed
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Player 1 is tested first, so if both players' verify objects are active, only player
            // 1's button fires. onClick.Invoke runs the listeners even when the button is not
            // interactable.
            if (player1VerifyA.activeSelf && player1VerifyB.activeSelf)
            {
                // Invoke the button's OnClick event for Player 1
                menuPlayer1.onClick.Invoke();
            }
            else if (player2VerifyA.activeSelf && player2VerifyB.activeSelf)
            {
                // Invoke the button's OnClick event for Player 2
                menuPlayer2.onClick.Invoke();
            }
        }

        // Log
        // Check if Tab key is pressed
        if (Input.GetKeyDown(KeyCode.Tab))
        {
            if (player1VerifyA.activeSelf && player1VerifyB.activeSelf)
            {
                // Invoke the button's OnClick event for Player 1
                logPlayer1.onClick.Invoke();
            }
            else if (player2VerifyA.activeSelf && player2VerifyB.activeSelf)
            {
                // Invoke the button's OnClick event for Player 2
                logPlayer2.onClick.Invoke();
            }
        }
    }
}
