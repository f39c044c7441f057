/*
 * Sets the canvas scaler's width/height match and the curtain's scale from the saved resolution's
 * aspect ratio. This runs at startup and on every GraphicsSettings.OnResolutionChanged, and
 * OnDestroy unsubscribes the handler.
 */
using UnityEngine;
using UnityEngine.UI;

public class CanvasScalerAdjuster : MonoBehaviour
{
    private CanvasScaler canvasScaler;
    public GameObject curtain;

    private void Awake()
    {
        canvasScaler = GetComponent<CanvasScaler>();
        AdjustCanvasScaler(); 

        GraphicsSettings.OnResolutionChanged += AdjustCanvasScaler;
    }

    private void OnDestroy()
    {
        GraphicsSettings.OnResolutionChanged -= AdjustCanvasScaler;
    }

    private void AdjustCanvasScaler()
    {

        // Saved PlayerPrefs sizes win over the current screen. Example: 1920 x 1080 gives 1.777...
        // and matches height; 1920 x 1200 gives 1.6, matches width and scales the curtain to 1.11.
        // Unlisted ratios match height and leave the curtain's scale as it is.
        int width = PlayerPrefs.GetInt("ScreenWidth", Screen.width);
        int height = PlayerPrefs.GetInt("ScreenHeight", Screen.height);

        float aspectRatio = (float)width / height;

        if (Mathf.Approximately(aspectRatio, 1.77777779f))
        {
            canvasScaler.matchWidthOrHeight = 1f;
            curtain.transform.localScale = new Vector3(1.00f, 1.00f, 1.00f);
        }
        else if (Mathf.Approximately(aspectRatio, 2.33333325f))
        {
            canvasScaler.matchWidthOrHeight = 1f;
            curtain.transform.localScale = new Vector3(1.00f, 1.00f, 1.00f);
        }
        else if (Mathf.Approximately(aspectRatio, 1.6f))
        {
            canvasScaler.matchWidthOrHeight = 0f;
            curtain.transform.localScale = new Vector3(1.11f, 1.11f, 1.11f);
        }
        else
        {
            canvasScaler.matchWidthOrHeight = 1f;
        }
    }
}
