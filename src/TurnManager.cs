using UnityEngine;
using TMPro;

/// <summary>
/// Manages the turn sequence and timers for two players.
/// </summary>
public class TurnManager : MonoBehaviour
{
    /// <summary>
    /// Text elements displaying the timer for Player 1.
    /// </summary>
    public TextMeshProUGUI[] timerTextPlayer1;
    
    /// <summary>
    /// Text elements displaying the timer for Player 2.
    /// </summary>
    public TextMeshProUGUI[] timerTextPlayer2;

    /// <summary>
    /// GameObject for Player 1's turn button.
    /// </summary>
    public GameObject turnButtonPlayer1;
    
    /// <summary>
    /// GameObject for Player 2's turn button.
    /// </summary>
    public GameObject turnButtonPlayer2;
    
    /// <summary>
    /// GameObject indicating Player 1's turn text.
    /// </summary>
    public GameObject turnTextPlayer1;
    
    /// <summary>
    /// GameObject indicating Player 2's turn text.
    /// </summary>
    public GameObject turnTextPlayer2;
    
    /// <summary>
    /// GameObject indicating Player 1's turn text for the opponent.
    /// </summary>
    public GameObject turnTextPlayer1Oponent;
    
    /// <summary>
    /// GameObject indicating Player 2's turn text for the opponent.
    /// </summary>
    public GameObject turnTextPlayer2Oponent;

    /// <summary>
    /// GameObjects representing Player 1's screens.
    /// </summary>
    public GameObject[] screenPlayer1;
    
    /// <summary>
    /// GameObjects representing Player 2's screens.
    /// </summary>
    public GameObject[] screenPlayer2;
    
    /// <summary>
    /// GameObjects representing Player 1's opponent screens.
    /// </summary>
    public GameObject[] screenPlayer1Oponent;
    
    /// <summary>
    /// GameObjects representing Player 2's opponent screens.
    /// </summary>
    public GameObject[] screenPlayer2Oponent;

    /// <summary>
    /// GameObjects representing the active turn button for Player 1.
    /// </summary>
    public GameObject turnButtonActivePlayer1;
    
    /// <summary>
    /// GameObjects representing the active turn button for Player 2.
    /// </summary>
    public GameObject turnButtonActivePlayer2;
    
    /// <summary>
    /// Reference to the GameManager.
    /// </summary>
    GameManager gameManager;

    /// <summary>
    /// Initializes the GameManager reference.
    /// </summary>
    private void Awake()
    {
        // GameManager has to be on the same GameObject as this component.
        gameManager = GetComponent<GameManager>();
    }

    /// <summary>
    /// Initializes the turn manager by deactivating all turn text and screens.
    /// </summary>
    private void Start()
    {
        // Desactivar todos los labels de turnos al inicio
        turnTextPlayer1.SetActive(false);
        turnTextPlayer2.SetActive(false);
        turnTextPlayer1Oponent.SetActive(false);
        turnTextPlayer2Oponent.SetActive(false);

        // Desactivar todas las pantallas al inicio
        foreach (GameObject screen in screenPlayer1)
        {
            screen.SetActive(false);
        }

        foreach (GameObject screen in screenPlayer2)
        {
            screen.SetActive(false);
        }

        foreach (GameObject screen in screenPlayer1Oponent)
        {
            screen.SetActive(false);
        }

        foreach (GameObject screen in screenPlayer2Oponent)
        {
            screen.SetActive(false);
        }
    }

    /// <summary>
    /// Updates the timers for Player 1 and Player 2, resetting their colors to white.
    /// </summary>
    private void Update()
    {
        // The timers are rewritten and reset to white every frame, so any colour set elsewhere
        // lasts only until the next Update.
        foreach (TextMeshProUGUI text in timerTextPlayer1)
        {
            text.text = gameManager.countdownTimerPlayer1.ToString();
            text.color = Color.white;
        }

        foreach (TextMeshProUGUI text in timerTextPlayer2)
        {
            text.text = gameManager.countdownTimerPlayer2.ToString();
            text.color = Color.white;
        }
    }

    /// <summary>
    /// Activates the turn elements for Player 1, including text, screens, and turn buttons.
    /// </summary>
    public void ActivatePlayer1TurnButton()
    {
        // Activar el label de turno para el jugador 1
        turnTextPlayer1.SetActive(true);
        turnTextPlayer2.SetActive(false);

        // Activar todas las pantallas del jugador 1 y desactivar las del jugador 2
        foreach (GameObject screen in screenPlayer1)
        {
            screen.SetActive(true);
        }
        foreach (GameObject screen in screenPlayer2)
        {
            screen.SetActive(false);
        }

        /// Cambiar el estado de la flecha
        turnButtonActivePlayer1.SetActive(true);
        // The active button's z is 0.0167 and the inactive one's is 0, so only the current
        // player's button is offset.
        turnButtonActivePlayer2.SetActive(false);

        // Cambiar la posición del botón
        turnButtonPlayer1.transform.localPosition = new Vector3
        (
            turnButtonPlayer1.transform.localPosition.x,
            turnButtonPlayer1.transform.localPosition.y,
            0.0167f
        );

        /// TURNO OPONENTE
        // Activar el label de turno para el jugador 1
        turnTextPlayer2Oponent.SetActive(true);
        // The opponent-view set is swapped the other way round: Player 2's opponent label and
        // screens turn on during Player 1's turn.
        turnTextPlayer1Oponent.SetActive(false);

        // Activar todas las pantallas del jugador 1 y desactivar las del jugador 2
        foreach (GameObject screen in screenPlayer2Oponent)
        {
            screen.SetActive(true);
        }

        foreach (GameObject screen in screenPlayer1Oponent)
        {
            screen.SetActive(false);
        }

        // Cambiar la posición del botón
        turnButtonPlayer2.transform.localPosition = new Vector3
        (
            turnButtonPlayer2.transform.localPosition.x,
            turnButtonPlayer2.transform.localPosition.y,
            0.0f
        );
    }

    /// <summary>
    /// Activates the turn elements for Player 2, including text, screens, and turn buttons.
    /// </summary>
    public void ActivatePlayer2TurnButton()
    {
        // Activar el label de turno para el jugador 2
        turnTextPlayer2.SetActive(true);
        turnTextPlayer1.SetActive(false);

        // Activar todas las pantallas del jugador 2 y desactivar las del jugador 1
        foreach (GameObject screen in screenPlayer2)
        {
            screen.SetActive(true);
        }
        foreach (GameObject screen in screenPlayer1)
        {
            screen.SetActive(false);
        }

        /// Cambiar el estado de la flecha
        turnButtonActivePlayer1.SetActive(false);
        turnButtonActivePlayer2.SetActive(true);

        // Cambiar la posición del botón
        turnButtonPlayer2.transform.localPosition = new Vector3
        (
            turnButtonPlayer2.transform.localPosition.x,
            turnButtonPlayer2.transform.localPosition.y,
            0.0167f
        );

        /// TURNO OPONENTE
        // Activar el label de turno para el jugador 1
        turnTextPlayer1Oponent.SetActive(true);
        turnTextPlayer2Oponent.SetActive(false);

        // Activar todas las pantallas del jugador 1 y desactivar las del jugador 2
        foreach (GameObject screen in screenPlayer1Oponent)
        {
            screen.SetActive(true);
        }

        foreach (GameObject screen in screenPlayer2Oponent)
        {
            screen.SetActive(false);
        }

        // Cambiar la posición del botón
        turnButtonPlayer1.transform.localPosition = new Vector3
        (
            turnButtonPlayer1.transform.localPosition.x,
            turnButtonPlayer1.transform.localPosition.y,
            0.0f
        );
    }
}
