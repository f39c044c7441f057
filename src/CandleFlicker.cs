/*
 * Each frame eases the light's intensity a small fraction toward a fresh random value between the
 * two limits.
 */
using UnityEngine;

public class CandleFlicker : MonoBehaviour
{
    public Light candleLight;
    public float minIntensity = 0.5f;
    public float maxIntensity = 1.5f;
    public float flickerSpeed = 0.07f;

    private void Update()
    {
        candleLight.intensity = Mathf.Lerp(candleLight.intensity, Random.Range(minIntensity, maxIntensity), flickerSpeed * Time.deltaTime);
    }
}
