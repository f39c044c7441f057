/*
 * Shows each player's inspiration points as a row of bulbs, each with a mesh renderer and an
 * optional light. Start resets every bulb to the empty material with its light off. Update
 * compares the GameManager's point counts with the cached counts and starts a coroutine when one
 * changes. That coroutine lights new bulbs upward from the old count, then dims lost bulbs
 * downward to the new count, flashing each bulb's light and playing a one-shot FMOD sound on it.
 */
using UnityEngine;
using System.Collections;
using FMODUnity;

public class InspirationPointsManager : MonoBehaviour
{
    public GameObject[] inspirationPointsPlayer1Objects;
    public GameObject[] inspirationPointsPlayer2Objects;
    public Light[] inspirationLightsPlayer1;
    public Light[] inspirationLightsPlayer2;
    public Material inspirationReadyMaterial;
    public Material inspirationEmptyMaterial;

    private GameManager gameManager;

    /// <summary>
    /// Count of bulbs this component last showed as lit for each player; Update and
    /// UpdateInspirationPoints read these to find which bulbs changed.
    /// </summary>
    private int currentInspirationPointsPlayer1;
    private int currentInspirationPointsPlayer2;

    public string fmodEventPathInspirationBulbSfx = "event:/SFX/Board/Inspiration Bulb";
    public string fmodEventPathInspirationBulbOffSfx = "event:/SFX/Board/Inspiration Bulb Off";

    private void Awake()
    {
        // Initialize the GameManager component
        gameManager = GetComponent<GameManager>();
    }

    private void Start()
    {
        InitializeInspirationPoints(inspirationPointsPlayer1Objects, inspirationLightsPlayer1);
        InitializeInspirationPoints(inspirationPointsPlayer2Objects, inspirationLightsPlayer2);
    }

    private void Update()
    {
        // After game over the bulbs are frozen, even if the counts in GameManager keep changing.
        if (gameManager.currentState != GameManager.GameState.GameOver)
        {
            if (gameManager.inspirationPointsPlayer1 != currentInspirationPointsPlayer1)
            {
                StartCoroutine(UpdateInspirationPoints(inspirationPointsPlayer1Objects, inspirationLightsPlayer1, gameManager.inspirationPointsPlayer1, 1));
                // The cache must be updated after StartCoroutine, not before. The coroutine reads
                // the old count before its first yield, and it uses that count as the lower edge
                // of the range to light.
                currentInspirationPointsPlayer1 = gameManager.inspirationPointsPlayer1;
            }

            if (gameManager.inspirationPointsPlayer2 != currentInspirationPointsPlayer2)
            {
                StartCoroutine(UpdateInspirationPoints(inspirationPointsPlayer2Objects, inspirationLightsPlayer2, gameManager.inspirationPointsPlayer2, 2));
                currentInspirationPointsPlayer2 = gameManager.inspirationPointsPlayer2;
            }
        }
    }

    /// <summary>
    /// Sets every bulb to the empty material and switches off its light. A bulb with no
    /// MeshRenderer keeps its material, and a bulb whose index has no matching light is skipped.
    /// </summary>
    private void InitializeInspirationPoints(GameObject[] inspirationPointsObjects, Light[] inspirationLights)
    {
        for (int i = 0; i < inspirationPointsObjects.Length; i++)
        {
            MeshRenderer meshRenderer = inspirationPointsObjects[i].GetComponent<MeshRenderer>();
            if (meshRenderer != null)
            {
                meshRenderer.material = inspirationEmptyMaterial;
            }

            if (i < inspirationLights.Length)
            {
                inspirationLights[i].enabled = false;
            }
        }
    }

    /// <summary>
    /// Bulbs are animated one at a time, because each flash is yielded before the next bulb starts.
    /// For example, going from 2 to 4 points lights indices 2 then 3, taking about 0.15 s each.
    /// Going from 4 to 1 dims indices 3, 2, then 1.
    /// </summary>
    private IEnumerator UpdateInspirationPoints(GameObject[] inspirationPointsObjects, Light[] inspirationLights, int points, int playerNumber)
    {
        int currentPoints = playerNumber == 1 ? currentInspirationPointsPlayer1 : currentInspirationPointsPlayer2;

        // Add points progressively
        for (int i = 0; i < inspirationPointsObjects.Length; i++)
        {
            MeshRenderer meshRenderer = inspirationPointsObjects[i].GetComponent<MeshRenderer>();

            // Gain points
            if (meshRenderer != null && i >= currentPoints && i < points)
            {
                meshRenderer.material = inspirationReadyMaterial;
            }

            // The sound and the flash happen only for indices that have a light. Bulbs beyond the
            // lights array change material with no sound and no delay.
            if (i < inspirationLights.Length && i >= currentPoints && i < points)
            {
                // Play inspiration bulb SFX
                InspirationBulbSfx(inspirationPointsObjects[i]);

                yield return StartCoroutine(FlashLight(inspirationLights[i]));
            }
        }

        // Lose points
        for (int i = inspirationPointsObjects.Length - 1; i >= 0; i--)
        {
            // Only indices in the range [points, currentPoints) are lost. This range is empty when
            // the count grew, so this loop does nothing on a gain.
            if (i < currentPoints && i >= points)
            {
                if (i < inspirationLights.Length)
                {
                    // Play inspiration bulb off SFX
                    InspirationBulbOffSfx(inspirationPointsObjects[i]);

                    yield return StartCoroutine(FlashLightOff(inspirationLights[i]));
                }

                MeshRenderer meshRenderer = inspirationPointsObjects[i].GetComponent<MeshRenderer>();
                if (meshRenderer != null)
                {
                    meshRenderer.material = inspirationEmptyMaterial;
                }
            }
        }

        // Update the respective player's current points
        if (playerNumber == 1)
        {
            currentInspirationPointsPlayer1 = points;
        }
        else
        {
            currentInspirationPointsPlayer2 = points;
        }
    }

    /// <summary>
    /// Briefly pulses the light up to an intensity of 0.01 and back down over 0.15 s, then disables
    /// it. Because t grows only after each yield, the first frame of each half uses the start value
    /// of the Lerp.
    /// </summary>
    private IEnumerator FlashLight(Light light)
    {
        // Turn on the light
        light.enabled = true;

        // Define the duration for a complete flash cycle
        float totalTime = 0.15f;
        float halfTime = totalTime / 2;
        float initialIntensity = 0f;  // Start from fully off (0)

        // Phase 1: Fade from 0 to 0.01
        float t = 0f;
        while (t < halfTime)
        {
            light.intensity = Mathf.Lerp(initialIntensity, 0.01f, t / halfTime);
            yield return null;
            t += Time.deltaTime;
        }

        // Phase 2: Fade from 0.01 back to 0
        t = 0f;
        while (t < halfTime)
        {
            light.intensity = Mathf.Lerp(0.01f, initialIntensity, t / halfTime);
            yield return null;
            t += Time.deltaTime;
        }

        // Ensure the light is off at the end
        light.enabled = false;
    }

    /// <summary>
    /// Runs the same pulse as FlashLight but in half the time, 0.075 s, giving removed bulbs a
    /// quicker blink.
    /// </summary>
    private IEnumerator FlashLightOff(Light light)
    {
        // Turn on the light
        light.enabled = true;

        // Define the duration for a complete flash cycle
        float totalTime = 0.075f;
        float halfTime = totalTime / 2;
        float initialIntensity = 0f;  // Start from fully off (0)

        // Phase 1: Fade from 0 to 0.01
        float t = 0f;
        while (t < halfTime)
        {
            light.intensity = Mathf.Lerp(initialIntensity, 0.01f, t / halfTime);
            yield return null;
            t += Time.deltaTime;
        }

        // Phase 2: Fade from 0.01 back to 0
        t = 0f;
        while (t < halfTime)
        {
            light.intensity = Mathf.Lerp(0.01f, initialIntensity, t / halfTime);
            yield return null;
            t += Time.deltaTime;
        }

        // Ensure the light is off at the end
        light.enabled = false;
    }

    /// <summary>
    /// Attaches the one-shot event to the given bulb, so the sound is positioned at that bulb.
    /// </summary>
    public void InspirationBulbSfx(GameObject gameObject)
    {
        // Play sound effect
        RuntimeManager.PlayOneShotAttached(fmodEventPathInspirationBulbSfx, gameObject);
    }

    public void InspirationBulbOffSfx(GameObject gameObject)
    {
        // Play sound effect
        RuntimeManager.PlayOneShotAttached(fmodEventPathInspirationBulbOffSfx, gameObject);
    }
}
