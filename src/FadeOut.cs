using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fades an Image or TextMeshPro text from fully opaque to transparent after a delay.
/// </summary>
public class FadeOut : MonoBehaviour
{
    public float fadeOutTime = 1f; // Durￒﾩe du fondu de sortie
    public float delay = 1f;      // Dￒﾩlai avant le dￒﾩbut du fondu
    public bool deactivateOnComplete = true; // Dￒﾩsactiver l'objet ￠ la fin du fondu

    private Image fadeImage;      // Rￒﾩfￒﾩrence au composant Image (si attachￒﾩ ￠ une image)
    private TextMeshProUGUI fadeText; // Rￒﾩfￒﾩrence au composant TextMeshProUGUI (si attachￒﾩ ￠ un texte)
    private float timeElapsed = 0f;

    private bool isImage = false; // Indique si on travaille avec une image

    void Awake()
    {
        fadeImage = GetComponent<Image>();
        fadeText = GetComponent<TextMeshProUGUI>();

        if (fadeImage != null)
        {
            isImage = true;
            fadeImage.color = new Color(fadeImage.color.r, fadeImage.color.g, fadeImage.color.b, 1f);
        }
        else if(fadeText != null)
        {
            isImage = false;
            fadeText.color = new Color(fadeText.color.r, fadeText.color.g, fadeText.color.b, 1f);
        }

        
    }

    void Update()
    {
        timeElapsed += Time.deltaTime;

        if (timeElapsed > delay)
        {
            // Alpha drops linearly and is not clamped, e.g. delay 1, fade 2 and 2 s elapsed give
            // 0.5; later it goes negative.
            float alpha = (timeElapsed - delay) / fadeOutTime;
            alpha = 1 - alpha; // Inversion de l'alpha
            if (isImage)
            {
                fadeImage.color = new Color(fadeImage.color.r, fadeImage.color.g, fadeImage.color.b, alpha);
            }
            else
            {
                fadeText.color = new Color(fadeText.color.r, fadeText.color.g, fadeText.color.b, alpha);
            }

            // Deactivates on the first frame alpha reaches zero or less; if deactivation is off,
            // alpha keeps being set to negative values.
            if (alpha <= 0 && deactivateOnComplete)
            {
                this.gameObject.SetActive(false);
            }
        }
    }
}
