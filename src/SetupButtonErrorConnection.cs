/*
 * Fills an error panel with a message and makes its accept button hide the panel's own GameObject.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class SetupButtonErrorConnection : MonoBehaviour
{
    public TextMeshProUGUI errorMessageText;
    public Button acceptButton;

    public void Setup(string message)
    {
        if (errorMessageText != null)
        {
            errorMessageText.text = message;
        }

        if (acceptButton != null)
        {
            // Clearing old listeners first means repeated Setup calls still leave only one hide
            // handler.
            acceptButton.onClick.RemoveAllListeners();
            acceptButton.onClick.AddListener(DeactivateSelf);
        }
    }

    void DeactivateSelf()
    {
        gameObject.SetActive(false);
    }
}
