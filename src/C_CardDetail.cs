using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Enlarges a card by 15% on hover and plays a hover sound, but only while its Button exists and is
/// interactable.
/// </summary>
public class C_CardDetail : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public string cardNameKey;
    public TextMeshProUGUI cardName;
    public TextMeshProUGUI cardType;
    public TextMeshProUGUI cardSubtype;
    public TextMeshProUGUI cardConcertPoints;
    public TextMeshProUGUI cardInspirationPoints;
    public TextMeshProUGUI cardDescription;
    public Image artworkImage;
    public Image cardBackgroundImage;
    public Image[] flagImage;             // Imagen de la bandera de la carta
    public TextMeshProUGUI amountText;

    private Vector3 originalScale;
    private float scaleMultiplier = 1.15f; // Multiplicador de escala
    public string hoverEventPath = "event:/SFX/UI/UI Hover"; // Ruta al evento de Hover en FMOD
    private Button cardButton; // Referencia al componente Button

    void Start()
    {
        // The base scale is captured once. Hover animations always head for this value or a
        // multiple of it, so they do not build up.
        originalScale = transform.localScale; // Guardar la escala original
        cardButton = GetComponent<Button>();
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        // Escalar hacia arriba solo si el botón es interactuable
        if (cardButton != null && cardButton.interactable)
        {
            // Stopping the running tween before starting the new one keeps enter and exit from
            // fighting over the scale. This also stops any other coroutine on this component.
            StopAllCoroutines();
            StartCoroutine(ScaleTo(transform, originalScale * scaleMultiplier, 0.2f));

            // Reproducir el sonido al pasar el cursor
            FMODUnity.RuntimeManager.PlayOneShot(hoverEventPath);
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        // Escalar hacia la escala original solo si el botón es interactuable
        if (cardButton != null && cardButton.interactable)
        {
            StopAllCoroutines();
            StartCoroutine(ScaleTo(transform, originalScale, 0.2f));
        }
    }

    private System.Collections.IEnumerator ScaleTo(Transform target, Vector3 targetScale, float duration)
    {
        // Each tween starts from the current scale, so an interrupted tween continues smoothly
        // from where it was.
        Vector3 startScale = target.localScale;
        float elapsedTime = 0f;

        while (elapsedTime < duration)
        {
            elapsedTime += Time.deltaTime;
            target.localScale = Vector3.Lerp(startScale, targetScale, elapsedTime / duration);
            yield return null;
        }

        // Asegurarse de que el objeto termine exactamente en la escala objetivo
        target.localScale = targetScale;
    }
}
