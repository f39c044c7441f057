using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Keeps the button non-interactable until either player's recovery phase is seen, then enables it
/// once.
/// </summary>
public class ButtonDisabler : MonoBehaviour
{
    private Button button;
    public GameManager gameManager;

    void Start()
    {
        // Obtén el componente Button
        button = GetComponent<Button>();

        // Referencia al GameManager
        if (gameManager == null)
        {
            gameManager = FindFirstObjectByType<GameManager>();
        }

        // Comprobar si se encontró el componente Button
        if (button == null)
        {
            Debug.LogError("No se encontró ningún componente Button en este GameObject.");
            return;
        }

        // Comprobar si se encontró el GameManager
        if (gameManager == null)
        {
            Debug.LogError("No se encontró el GameManager en la escena.");
            return;
        }

        // Deshabilitar el botón inicialmente
        button.interactable = false;
    }

    void Update()
    {
        // Verificar el estado del juego en tiempo real
        CheckGameState();
    }

    void CheckGameState()
    {
        // Si la fase es de recuperación de cualquiera de los jugadores
        if (gameManager.currentState == GameManager.GameState.Player1RecoveryPhase ||
            gameManager.currentState == GameManager.GameState.Player2RecoveryPhase)
        {
            // Habilita el botón y deshabilita el script
            button.interactable = true;
            // Disabling the script stops Update, so the button stays interactable after the
            // recovery phase ends.
            this.enabled = false;
        }
    }
}
