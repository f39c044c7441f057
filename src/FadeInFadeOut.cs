using UnityEngine;
using UnityEngine.UI;
using TMPro; // Nￒﾩcessaire pour les composants TextMeshPro

/// <summary>
/// Fades in, holds, then fades out an Image or TextMeshPro text, restarting from transparent each
/// time it is enabled.
/// </summary>
public class FadeInFadeOut : MonoBehaviour
{
    public float fadeInTime = 1f; // Durￒﾩe du fondu en entrￒﾩe
    public float displayTime = 2f; // Durￒﾩe du maintien ￠ l'ￒﾩcran (aprￒﾨs fade-in)
    public float fadeOutTime = 1f; // Durￒﾩe du fondu en sortie
    public bool deactivateOnComplete = true; // Option pour dￒﾩsactiver l'objet ￠ la fin
    public int maxAlpha = 255; // Opacitￒﾩ maximale (0-255)

    private Image fadeImage; // Image ￠ fader
    private TextMeshProUGUI fadeText; // Texte TextMeshPro ￠ fader
    private float timeElapsed = 0f;
    private bool isFadingOut = false; // Indique si on commence le fondu en sortie
    private bool isImage = false; // Indique si on travaille avec une Image

    void Awake()
    {
        InitializeFade();
    }

    void OnEnable()
    {
        // Resetting on enable lets a pooled or reused object play the whole sequence again.
        InitializeFade();
    }

    private void InitializeFade()
    {
        timeElapsed = 0f;
        isFadingOut = false;

        // Rￒﾩcupￒﾩrer le composant Image ou Text
        fadeImage = GetComponent<Image>();
        fadeText = GetComponent<TextMeshProUGUI>();

        if (fadeImage != null)
        {
            isImage = true;
            fadeImage.color = new Color(fadeImage.color.r, fadeImage.color.g, fadeImage.color.b, 0f);
        }
        else if (fadeText != null)
        {
            isImage = false;
            fadeText.color = new Color(fadeText.color.r, fadeText.color.g, fadeText.color.b, 0f);
        }
    }

    void Update()
    {
        timeElapsed += Time.deltaTime; // Incrￒﾩmenter le temps ￩coulￒﾩ

        if (!isFadingOut)
        {
            // Fondu en entrￒﾩe
            if (isImage)
            {
                if (timeElapsed < fadeInTime)
                {
                    // Images scale by maxAlpha, e.g. 128 holds at about 0.5; the text branch below
                    // ignores maxAlpha and uses full opacity.
                    float alpha = Mathf.Clamp01(timeElapsed / fadeInTime) * maxAlpha / 255f;
                    SetAlpha(alpha);
                }
                else if (timeElapsed < fadeInTime + displayTime)
                {
                    // Mainteni
                    SetAlpha(maxAlpha / 255f);
                }
                else
                {
                    // Commencer le fondu en sortie
                    isFadingOut = true;
                    // The timer restarts so the fade-out below measures from zero; the frame that
                    // switches sets no alpha.
                    timeElapsed = 0f; // Rￒﾩinitialiser le temￒﾩoin
                }
            }
            else // Fondu pour TextMeshPro
            {
                if (timeElapsed < fadeInTime)
                {
                    float alpha = Mathf.Clamp01(timeElapsed / fadeInTime);
                    SetAlpha(alpha);
                }
                else if (timeElapsed < fadeInTime + displayTime)
                {
                    // Mainteni
                    SetAlpha(1f); // Opacitￒﾩ maximale pour TextMeshPro
                }
                else
                {
                    // Commencer le fondu en sortie
                    isFadingOut = true;
                    timeElapsed = 0f; // Rￒﾩinitialiser le temￒﾩoin
                }
            }
        }
        else
        {
            // Fondu en sortie
            if (isImage)
            {
                if (timeElapsed < fadeOutTime)
                {
                    float alpha = Mathf.Clamp01(1f - (timeElapsed / fadeOutTime)) * maxAlpha / 255f;
                    SetAlpha(alpha);
                }
                else if (deactivateOnComplete)
                {
                    // Without deactivation the object stays at its last alpha, which may be
                    // slightly above zero since the final step is not forced to zero.
                    gameObject.SetActive(false);
                }
            }
            else // Fondu pour TextMeshPro
            {
                if (timeElapsed < fadeOutTime)
                {
                    float alpha = Mathf.Clamp01(1f - (timeElapsed / fadeOutTime));
                    SetAlpha(alpha);
                }
                else if (deactivateOnComplete)
                {
                    gameObject.SetActive(false);
                }
            }
        }
    }

    private void SetAlpha(float alpha)
    {
        if (isImage)
        {
            fadeImage.color = new Color(fadeImage.color.r, fadeImage.color.g, fadeImage.color.b, alpha);
        }
        else
        {
            fadeText.color = new Color(fadeText.color.r, fadeText.color.g, fadeText.color.b, alpha);
        }
    }
}
