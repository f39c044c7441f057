using UnityEngine;

public class CameraFOVAdjuster : MonoBehaviour
{
    private Camera cam;

    void Awake()
    {
        cam = GetComponent<Camera>();
        AdjustCameraFOV();
        GraphicsSettings.OnResolutionChanged += AdjustCameraFOV; // Suscribirse al evento
    }

    void OnDestroy()
    {
        // Unsubscribing keeps the event from calling into a destroyed camera component.
        GraphicsSettings.OnResolutionChanged -= AdjustCameraFOV; // Desuscribirse para evitar errores
    }

    void AdjustCameraFOV()
    {
        // Obtener el tamaño de la pantalla
        int screenWidth = PlayerPrefs.GetInt("ScreenWidth", Screen.width);
        int screenHeight = PlayerPrefs.GetInt("ScreenHeight", Screen.height);

        // For example, 1920x1200 gives 1.6 (63°), and 1920x1080 gives about 1.778 (60°). 1366x768
        // misses 16:9 under Approximately's tiny tolerance, but it still gets 60°.
        float aspectRatio = (float)screenWidth / screenHeight;

        if (Mathf.Approximately(aspectRatio, 16f / 9f) || Mathf.Approximately(aspectRatio, 21f / 9f))
        {
            // Si es 16:9 o 21:9, mantener el FOV normal (60°)
            cam.fieldOfView = 60f;
        }
        else if (Mathf.Approximately(aspectRatio, 16f / 10f))
        {
            // Si es 16:10, aumentar el FOV a 63°
            cam.fieldOfView = 63f;
        }
        else
        {
            // Para otras resoluciones, mantener el FOV predeterminado
            cam.fieldOfView = 60f;
        }
    }
}
