/*
 * Runs a day/night loop that counts time in the current phase and switches phase when that phase's
 * duration is reached. Every frame it blends skybox exposure and the intensity of two lights
 * between their day and night values. A cycle is counted at each day-to-night switch. When the
 * count reaches totalCycles the component disables itself, which other components check as the end
 * of the run.
 */
using UnityEngine;

public class DayNightCycle : MonoBehaviour
{
    public Light dayLight;
    public Light nightLight;
    public float dayDuration = 10f;
    public float nightDuration = 5f;
    public int totalCycles = 5;
    public int cycleCount = 0;
    public float dayExposure = 1f;
    public float nightExposure = 0.2f;
    public float dayTransitionDuration = 2f;
    public float nightTransitionDuration = 2f;

    private float currentExposure = 1f;
    private float currentIntensity = 1f;
    private float currentTime;

    public bool IsDay { get; private set; }
    public bool IsNight { get; private set; }

    private void Start()
    {
        RenderSettings.skybox.SetFloat("_Exposure", dayExposure);
        dayLight.intensity = 1f;
        nightLight.intensity = 0f;
        IsDay = true;
        IsNight = false;
    }

    private void Update()
    {
        currentTime += Time.deltaTime;

        if (IsDay)
        {
            if (currentTime >= dayDuration)
            {
                currentTime = 0f;
                IsDay = false;
                IsNight = true;
                Debug.Log("Night started!");
                // With totalCycles 5, the fifth nightfall disables the script, and the return
                // skips the lighting update for that frame.
                cycleCount++;
                if (cycleCount >= totalCycles)
                {
                    Debug.Log("Day and night cycle completed!");
                    enabled = false; // Disable the script
                    return;
                }
            }
        }
        else if (IsNight)
        {
            if (currentTime >= nightDuration)
            {
                currentTime = 0f;
                IsDay = true;
                IsNight = false;
                Debug.Log("Day started!");
            }
        }

        float transitionDuration = IsDay ? dayTransitionDuration : nightTransitionDuration;
        // t drives the light intensities over the short transition time. With a 2 s day
        // transition, 1 s into day gives t 0.5, so each light is at 0.5.
        float t = Mathf.Clamp01(currentTime / transitionDuration);

        float targetExposure = IsDay ? dayExposure : nightExposure;
        float targetIntensity = IsDay ? 1f : 0f;

        // Exposure blends over the whole phase instead of the transition, and this value is not
        // clamped. For example, 5 s into a 10 s day, exposure is halfway between the night and day
        // values.
        float lerpProgress = IsDay ? currentTime / dayDuration : currentTime / nightDuration;
        currentExposure = Mathf.Lerp(IsDay ? nightExposure : dayExposure, targetExposure, lerpProgress);
        currentIntensity = Mathf.Lerp(IsDay ? 0f : 1f, targetIntensity, t);

        RenderSettings.skybox.SetFloat("_Exposure", currentExposure);
        dayLight.intensity = currentIntensity;
        nightLight.intensity = 1f - currentIntensity;
    }
}
