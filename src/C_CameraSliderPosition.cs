/*
 * Drives the camera's z position from a UI slider whose upper limit grows with the campaign's game
 * level. After a 1.05 s delay it loads the campaign, sets the slider range for that level,
 * restores the saved value and moves the camera. It then hooks the slider and a mouse-wheel helper
 * so later changes keep moving the camera. The slider's value is written back into the campaign
 * save when this component is destroyed.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class C_CameraSliderPosition : MonoBehaviour
{
    public Slider cameraSlider;
    public GameObject CameraObject;
    /// <summary>
    /// Lower bound of the slider at every level and the fallback position when nothing is saved;
    /// level 0 also uses it as the upper bound, giving a zero-width range.
    /// </summary>
    private float initialZ = -5.64f;
    private float currentMinZ;
    private float currentMaxZ;
    /// <summary>
    /// Stays null until GoAhead loads the campaign, so OnDestroy skips saving if the object is
    /// destroyed during the delay.
    /// </summary>
    PlayerCampaign campaign;

    void Start()
    {
        StartCoroutine(GoAhead());
    }

    IEnumerator GoAhead()
    {
        yield return new WaitForSeconds(1.05f);

        campaign = CampaignSaveLoadManager.LoadCampaign();

        ConfigureSlider(campaign.gameLevel);

        float savedZ = campaign.sliderPositionZ;
        // A saved value of exactly 0 is treated as unset and replaced by -5.64. Unity's Slider
        // clamps the assigned value to the range set just above, so a value saved at a higher
        // level is pulled down to this level's maximum.
        cameraSlider.value = savedZ != 0f ? savedZ : initialZ;

        // Called directly because the listener is only added below, so the assignment above does
        // not move the camera by itself.
        UpdateObjectPosition(cameraSlider.value);

        // At level 0 the range is -5.64 to -5.64, so the slider could not move and is hidden.
        if (campaign.gameLevel == 0)  // set slider inactive
        {
            cameraSlider.gameObject.SetActive(false);
        }
        else
        {
            cameraSlider.gameObject.SetActive(true);
        }

        cameraSlider.onValueChanged.AddListener(UpdateObjectPosition);
        // Wheel input changes slider.value, which fires the listener added above, so scrolling and
        // dragging both move the camera.
        cameraSlider.gameObject.AddComponent<MouseWheelSliderControl>().Initialize(cameraSlider);
    }

    /// <summary>
    /// Maps game level to the slider's upper bound while the lower bound stays at -5.64. Each level
    /// raises the maximum by about 0.17 to 0.19, e.g. level 1 gives -5.47 and level 36 gives 0.56;
    /// any unlisted level, including negatives and 37 or above, gets 1.00.
    /// </summary>
    void ConfigureSlider(int gameLevel)
    {
        switch (gameLevel)
        {
            case 0:
                currentMinZ = initialZ;
                currentMaxZ = -5.64f;
                break;
            case 1:
                currentMinZ = initialZ;
                currentMaxZ = -5.47f;
                break;
            case 2:
                currentMinZ = initialZ;
                currentMaxZ = -5.30f;
                break;
            case 3:
                currentMinZ = initialZ;
                currentMaxZ = -5.13f;
                break;
            case 4:
                currentMinZ = initialZ;
                currentMaxZ = -4.96f;
                break;
            case 5:
                currentMinZ = initialZ;
                currentMaxZ = -4.79f;
                break;
            case 6:
                currentMinZ = initialZ;
                currentMaxZ = -4.61f;
                break;
            case 7:
                currentMinZ = initialZ;
                currentMaxZ = -4.43f;
                break;
            case 8:
                currentMinZ = initialZ;
                currentMaxZ = -4.26f;
                break;
            case 9:
                currentMinZ = initialZ;
                currentMaxZ = -4.09f;
                break;
            case 10:
                currentMinZ = initialZ;
                currentMaxZ = -3.92f;
                break;
            case 11:
                currentMinZ = initialZ;
                currentMaxZ = -3.75f;
                break;
            case 12:
                currentMinZ = initialZ;
                currentMaxZ = -3.58f;
                break;
            case 13:
                currentMinZ = initialZ;
                currentMaxZ = -3.41f;
                break;
            case 14:
                currentMinZ = initialZ;
                currentMaxZ = -3.24f;
                break;
            case 15:
                currentMinZ = initialZ;
                currentMaxZ = -3.07f;
                break;
            case 16:
                currentMinZ = initialZ;
                currentMaxZ = -2.9f;
                break;
            case 17:
                currentMinZ = initialZ;
                currentMaxZ = -2.73f;
                break;
            case 18:
                currentMinZ = initialZ;
                currentMaxZ = -2.54f;
                break;
            case 19:
                currentMinZ = initialZ;
                currentMaxZ = -2.37f;
                break;
            case 20:
                currentMinZ = initialZ;
                currentMaxZ = -2.2f;
                break;
            case 21:
                currentMinZ = initialZ;
                currentMaxZ = -2.03f;
                break;
            case 22:
                currentMinZ = initialZ;
                currentMaxZ = -1.86f;
                break;
            case 23:
                currentMinZ = initialZ;
                currentMaxZ = -1.69f;
                break;
            case 24:
                currentMinZ = initialZ;
                currentMaxZ = -1.51f;
                break;
            case 25:
                currentMinZ = initialZ;
                currentMaxZ = -1.34f;
                break;
            case 26:
                currentMinZ = initialZ;
                currentMaxZ = -1.17f;
                break;
            case 27:
                currentMinZ = initialZ;
                currentMaxZ = -1.00f;
                break;
            case 28:
                currentMinZ = initialZ;
                currentMaxZ = -0.83f;
                break;
            case 29:
                currentMinZ = initialZ;
                currentMaxZ = -0.66f;
                break;
            case 30:
                currentMinZ = initialZ;
                currentMaxZ = -0.47f;
                break;
            case 31:
                currentMinZ = initialZ;
                currentMaxZ = -0.30f;
                break;
            case 32:
                currentMinZ = initialZ;
                currentMaxZ = -0.13f;
                break;
            case 33:
                currentMinZ = initialZ;
                currentMaxZ = 0.04f;
                break;
            case 34:
                currentMinZ = initialZ;
                currentMaxZ = 0.21f;
                break;
            case 35:
                currentMinZ = initialZ;
                currentMaxZ = 0.38f;
                break;
            case 36:
                currentMinZ = initialZ;
                currentMaxZ = 0.56f;
                break;
            default:
                currentMinZ = initialZ;
                currentMaxZ = 1.00f;
                break;
        }
        cameraSlider.minValue = currentMinZ;
        cameraSlider.maxValue = currentMaxZ;
    }

    /// <summary>
    /// Only z changes; x and y are kept. Transform.position returns a Vector3 value, so the
    /// modified copy must be assigned back. Does nothing when no camera object is assigned.
    /// </summary>
    void UpdateObjectPosition(float zValue)
    {
        if (CameraObject != null)
        {
            Vector3 position = CameraObject.transform.position;
            position.z = zValue;
            CameraObject.transform.position = position;
        }
    }

    void OnDestroy()
    {
        // Guardar la posición del slider en la campaña al destruir el objeto
        if (campaign != null)
        {
            // Reloads instead of reusing the copy from GoAhead, so changes other components saved
            // since then are kept and only sliderPositionZ is replaced.
            campaign = CampaignSaveLoadManager.LoadCampaign();
            campaign.sliderPositionZ = cameraSlider.value;
            CampaignSaveLoadManager.SaveCampaign(campaign);
        }
    }

    // Clase para manejar el control de la rueda del mouse
    public class MouseWheelSliderControl : MonoBehaviour
    {
        private Slider slider;

        public void Initialize(Slider sliderToControl)
        {
            slider = sliderToControl;
        }

        /// <summary>
        /// Each frame with wheel movement, moves the slider by half its range per unit of input: at
        /// level 1 the range is 0.17, so input 0.1 adds 0.0085. The slider clamps the result; at
        /// level 0 the range is zero and nothing changes.
        /// </summary>
        void Update()
        {
            float scrollInput = Input.GetAxis("Mouse ScrollWheel");
            if (scrollInput != 0)
            {
                slider.value += scrollInput * (slider.maxValue - slider.minValue) * 0.5f;
            }
        }
    }
}
