using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AutoDeactivate : MonoBehaviour
{
    public float delay = 5f;

    /// <summary>
    /// Runs on every enable, so showing the object again restarts the full delay.
    /// </summary>
    private void OnEnable()
    {
        // Inicia la corrutina para desactivar el objeto
        StartCoroutine(DeactivateAfterDelay());
    }

    private IEnumerator DeactivateAfterDelay()
    {
        // Espera el tiempo especificado
        yield return new WaitForSeconds(delay);
        // Desactiva el GameObject
        gameObject.SetActive(false);
    }
}
