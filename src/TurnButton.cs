using UnityEngine;
using Mirror;
using FMODUnity;
using FMOD.Studio;

/// <summary>
/// Represents a turn button for a player in the game.
/// </summary>
public class TurnButton : MonoBehaviour
{
    /// <summary>
    /// Represents the two players in the game.
    /// </summary>
    public enum Player { one, two }
    
    /// <summary>
    /// The current player associated with this turn button.
    /// </summary>
    public Player currentPlayer;
    
    /// <summary>
    /// The game manager controlling the overall game state.
    /// </summary>
    public GameManager gameManager;
    
    /// <summary>
    /// The GameObject representing the text indicating the end of the turn.
    /// </summary>
    public GameObject endTurnText;
    
    /// <summary>
    /// The GameObject representing the countdown timer for the player.
    /// </summary>
    public GameObject textTimePlayer;

    public string fmodEventPathTurnButtonSfx;
    private EventInstance countdownInstance;

    /// <summary>
    /// Initializes the GameManager reference.
    /// </summary>
    private void Awake()
    {
        gameManager = FindFirstObjectByType<GameManager>();
    }

    /// <summary>
    /// Handles the mouse click event to trigger the button action.
    /// </summary>
    private void OnMouseDown()
    {
        // The click is applied locally first and then relayed to the other side.
        PerformAction();
        SendTurnButtonClickInfo();
    }

    public void ClickTurnButton()
    {
        PerformAction();
        SendTurnButtonClickInfo();
    }

    private void Start()
    {
        // A single reusable countdown instance is kept, positioned on this button.
        countdownInstance = RuntimeManager.CreateInstance("event:/SFX/Board/Countdown");
        var attributes = RuntimeUtils.To3DAttributes(gameObject);
        countdownInstance.set3DAttributes(attributes);
    }

    /// <summary>
    /// Performs the action associated with the turn button for the current player.
    /// </summary>
    public void PerformAction()
    {
        // Lógica para finalizar el turno de un jugador
        if (currentPlayer == Player.one) gameManager.EndTurn(1);
        if (currentPlayer == Player.two) gameManager.EndTurn(2);
        
        endTurnText.SetActive(false);
        // These coordinates match OnMouseExit. Ending the turn returns the timer to its non-hover
        // layout and scale.
        textTimePlayer.transform.localPosition = new Vector3(-13.2f, -0.61f, textTimePlayer.transform.localPosition.z);
        textTimePlayer.transform.localScale = new Vector3(1f, 1f, 1f);
    }


    // Send turn button click info to the other side
    private void SendTurnButtonClickInfo()
    {
        // Exactly one of the two flags is set, naming which player's button was clicked.
        O_InfoMessage message = new O_InfoMessage
        {
            turnButtonP1Clicking = currentPlayer == Player.one,
            turnButtonP2Clicking = currentPlayer == Player.two
        };

        // A host relays to every connection except its own local one, so the local click is not
        // applied twice. A pure client sends to the server instead.
        if (NetworkServer.active)
        {
            foreach (var conn in NetworkServer.connections.Values)
            {
                if (conn != NetworkServer.localConnection)
                {
                    conn.Send(message);
                }
            }
        }
        else if (NetworkClient.active)
        {
            NetworkClient.Send(message);
        }
    }

    /// <summary>
    /// Handles the mouse hover event to display relevant information about the turn button.
    /// </summary>
    private void OnMouseEnter()
    {
        // Si estamos en la fase de juego, mostramos el texto y cambiamos la posición del botón
        if (gameManager.currentState == GameManager.GameState.Player1GamePhase ||
            gameManager.currentState == GameManager.GameState.Player2GamePhase)
        {
            // Activamos los labels y cambiamos la posición del botón de finalizar turno
            endTurnText.SetActive(true);
            // On hover the timer shrinks to a third of its size and moves aside to make room for
            // the end-turn label.
            textTimePlayer.transform.localPosition = new Vector3(-8.27f, -2.87f, textTimePlayer.transform.localPosition.z);
            textTimePlayer.transform.localScale = new Vector3(0.33f, 0.33f, 0.33f);
        }
    }

    /// <summary>
    /// Handles the mouse exit event to hide information when the mouse leaves the turn button area.
    /// </summary>
    private void OnMouseExit()
    {
        // Si estamos en la fase de juego, ocultamos el texto y movemos la posición del botón
        if (gameManager.currentState == GameManager.GameState.Player1GamePhase ||
            gameManager.currentState == GameManager.GameState.Player2GamePhase)
        {
            // Ocultamos los labels y movemos la posición del botón de finalizar turno
            endTurnText.SetActive(false);
            textTimePlayer.transform.localPosition = new Vector3(-13.2f, -0.61f, textTimePlayer.transform.localPosition.z);
            textTimePlayer.transform.localScale = new Vector3(1f, 1f, 1f);
        }
    }

    public void TurnButtonSfx()
    {
        RuntimeManager.PlayOneShotAttached(fmodEventPathTurnButtonSfx, gameObject);
    }

    public void StartCountdown()
    {
        // The start is skipped if the countdown is already playing, so calling this every frame
        // does not restart the sound.
        countdownInstance.getPlaybackState(out PLAYBACK_STATE state);
        if (state != PLAYBACK_STATE.PLAYING)
        {
            countdownInstance.start();
        }
    }

    public void StopCountdown()
    {
        // After a stop and release the handle is no longer usable, so a fresh instance is created
        // immediately for the next StartCountdown.
        countdownInstance.stop(STOP_MODE.IMMEDIATE);
        countdownInstance.release();

        countdownInstance = RuntimeManager.CreateInstance("event:/SFX/Board/Countdown");
        var attributes = RuntimeUtils.To3DAttributes(gameObject);
        countdownInstance.set3DAttributes(attributes);
    }

    public void PlayTimeOverSound()
    {
        string soundPath = "event:/SFX/Board/Time Over";
        RuntimeManager.PlayOneShotAttached(soundPath, gameObject);
    }

}
