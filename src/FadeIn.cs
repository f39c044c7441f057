using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fades an Image, or else a TextMeshPro text, from transparent up to a target alpha after a delay.
/// </summary>
public class FadeIn : MonoBehaviour
{
    public float fadeInTime = 1f; // Durￒﾩe du fondu ￠ l'entrￒﾩe
    public float delay = 1f;     // Dￒﾩlai avant le fondu
    public bool deactivateOnComplete = true; // Dￒﾩsactiver l'objet ￠ la fin du fondu

    public int targetAlpha = 255; // Alpha cible (0-255)

    private Image fadeImage;
    private TextMeshProUGUI fadeText;
    private float timeElapsed = 0f;
    private bool isImage = false;
    private float targetAlphaNormalized; // Alpha cible normalisￒﾩ (0-1)

    void Awake()
    {
        fadeImage = GetComponent<Image>();
        fadeText = GetComponent<TextMeshProUGUI>();

        // Converts the 0-255 inspector value to 0-1, e.g. 128 gives about 0.5; values outside
        // 0-255 are clamped.
        targetAlphaNormalized = Mathf.Clamp01(targetAlpha / 255f); // Normaliser ￠ [0, 1]

        if (fadeImage != null)
        {
            isImage = true;
            fadeImage.color = new Color(fadeImage.color.r, fadeImage.color.g, fadeImage.color.b, 0f); // Initialiser transparent
        }
        else if (fadeText != null)
        {
            isImage = false;
            fadeText.color = new Color(fadeText.color.r, fadeText.color.g, fadeText.color.b, 0f); // Initialiser transparent
        }
    }

    void Update()
    {
        timeElapsed += Time.deltaTime;

        // Alpha grows linearly with time after the delay and is capped at the target, e.g. delay
        // 1, fade 2 and 2 s elapsed give 0.5.
        if (timeElapsed > delay)
        {
            // Calcul de l'alpha actuel avec plafonnement
            float currentAlpha = Mathf.Clamp((timeElapsed - delay) / fadeInTime, 0f, targetAlphaNormalized);

            // Appliquer l'alpha actuel
            if (isImage)
            {
                fadeImage.color = new Color(fadeImage.color.r, fadeImage.color.g, fadeImage.color.b, currentAlpha);
            }
            else
            {
                fadeText.color = new Color(fadeText.color.r, fadeText.color.g, fadeText.color.b, currentAlpha);
            }

            // Dￒﾩsactiver l'objet ￠ la fin du fondu
            if (currentAlpha >= 1f && deactivateOnComplete)
            {
                // Only a target of 255 can reach 1, so with a lower target the object stays active
                // at that alpha.
                gameObject.SetActive(false);
            }
        }
    }





}
