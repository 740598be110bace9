/*
 * Shows how many cycles remain, which is total minus completed, on a menu image with two texts. It
 * holds them for a set time, then fades all three out and hides them. Update polls the linked
 * day-night component every frame. When its completed count changes, the panel is shown again at
 * full alpha and the hold timer restarts. Start reads the colors and cycle count from the assigned
 * references, so these must be set beforehand.
 */
using UnityEngine;
using UnityEngine.UI;

public class CycleCountDisplay : MonoBehaviour
{
    public DayNightCycle dayNightCycle;
    public Image menuImage;
    public Text cycleText;
    public Text extraText1;
    public float displayTime = 3f;
    public float fadeOutDuration = 1f;

    private float displayTimer;
    private float fadeTimer;
    private bool isFading;
    private Color initialImageColor;
    private Color initialTextColor;
    private Color initialExtraText1Color;
    private int previousCycleCount;
    private bool hasDisplayed;

    private void Start()
    {
        UpdateCycleText();
        initialImageColor = menuImage.color;
        initialTextColor = cycleText.color;
        initialExtraText1Color = extraText1.color;
        SetComponentsActive(true);
        displayTimer = displayTime;
        hasDisplayed = true;
        // Because isFading starts true, the first showing fades out straight away over
        // fadeOutDuration, without waiting through displayTime.
        isFading = true;
        previousCycleCount = dayNightCycle.cycleCount;
    }

    private void UpdateCycleText()
    {
        // For example, with totalCycles 5 and cycleCount 2, the text reads 3.
        int displayedCycleCount = dayNightCycle.totalCycles - dayNightCycle.cycleCount;
        cycleText.text = displayedCycleCount.ToString();
    }

    private void Update()
    {
        if (isFading)
        {
            fadeTimer += Time.deltaTime;
            // t runs from 0 to 1 across fadeOutDuration. With a 1 s fade, 0.25 s in gives t 0.25
            // and alpha 0.75.
            float t = Mathf.Clamp01(fadeTimer / fadeOutDuration);
            float alpha = Mathf.Lerp(1f, 0f, t);
            SetAlpha(alpha);

            if (fadeTimer >= fadeOutDuration)
            {
                SetComponentsActive(false);
                isFading = false;
            }
        }
        else if (menuImage.gameObject.activeSelf && hasDisplayed)
        {
            // The hold countdown only runs while the panel is visible and marked as displayed.
            displayTimer -= Time.deltaTime;
            if (displayTimer <= 0f)
            {
                isFading = true;
                fadeTimer = 0f;
            }
        }

        // Check if the cycle count has changed
        if (dayNightCycle.cycleCount != previousCycleCount)
        {
            previousCycleCount = dayNightCycle.cycleCount;
            SetComponentsActive(true);
            displayTimer = displayTime;
            hasDisplayed = true;
            UpdateCycleText();
            // This cancels any fade in progress, so the new number is held for the full
            // displayTime before it fades.
            isFading = false;
            fadeTimer = 0f;
            SetAlpha(1f);
        }
        else if (!menuImage.gameObject.activeSelf)
        {
            // The flag is cleared once the panel is hidden, so the hold countdown stays idle until
            // a cycle change shows the panel again.
            hasDisplayed = false;
        }
    }

    private void SetAlpha(float alpha)
    {
        Color imageColor = menuImage.color;
        Color textColor = cycleText.color;
        Color extraText1Color = extraText1.color;
        // The image alpha scales from its starting alpha, but both texts take the raw alpha, so
        // text can reach 1 even if it started lower.
        imageColor.a = initialImageColor.a * alpha;
        textColor.a = alpha;
        extraText1Color.a = alpha;
        menuImage.color = imageColor;
        cycleText.color = textColor;
        extraText1.color = extraText1Color;
    }

    private void SetComponentsActive(bool active)
    {
        menuImage.gameObject.SetActive(active);
        cycleText.gameObject.SetActive(active);
        extraText1.gameObject.SetActive(active);
    }
}
