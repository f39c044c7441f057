using System.Collections;
using UnityEngine;

/// <summary>
/// Short-lived carrier that outlives the scene change, waits for the menu's InternetCheck and
/// passes the error message to its popup.
/// </summary>
public class ErrorConnection : MonoBehaviour
{
    private string menuManagerName = "MenuManager"; 
    private InternetCheck internetCheck;
    private SetupButtonErrorConnection setupButtonErrorConnection;

    public void StartErrorHandling(string message)
    {
        StartCoroutine(FindAndActivateErrorConnection(message));
    }

    private IEnumerator FindAndActivateErrorConnection(string message)
    {
        // Intentar encontrar el MenuManager con un tiempo de espera
        while (internetCheck == null)
        {
            GameObject menuManager = GameObject.Find(menuManagerName);
            if (menuManager != null)
            {
                internetCheck = menuManager.GetComponent<InternetCheck>();
            }

            if (internetCheck == null)
            {
                Debug.Log("Waiting to find MenuManager with InternetCheck script...");
                yield return new WaitForSeconds(1.0f); // Esperar 1 segundo antes de volver a intentar
            }
        }

        // Una vez encontrado el MenuManager y el InternetCheck
        if (internetCheck.errorConnection != null)
        {
            // Activar el objeto errorConnection y mostrar el mensaje de error
            setupButtonErrorConnection = internetCheck.errorConnection.GetComponent<SetupButtonErrorConnection>();
            if (setupButtonErrorConnection != null)
            {
                internetCheck.errorConnection.SetActive(true);
                setupButtonErrorConnection.Setup(message);
                // The object is destroyed only when the popup was shown; if setup fails it stays
                // alive.
                Destroy(gameObject); // El objeto instanciado se destruye después de que el mensaje se ha mostrado
            }
            else
            {
                Debug.LogError("SetupButtonErrorConnection script not found on errorConnection GameObject!");
            }
        }
        else
        {
            Debug.LogError("errorConnection GameObject not found in InternetCheck!");
        }
    }
}
