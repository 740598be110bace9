/*
 * Reads IsDay each frame to enable dayScript during day and nightScript during night, disabling
 * the other. Either reference may be left unassigned, since every toggle checks for null.
 */
using UnityEngine;

public class WaveController : MonoBehaviour
{
    public DayNightCycle dayNightCycle;
    public MonoBehaviour dayScript;
    public MonoBehaviour nightScript;

    private void Start()
    {
        ActivateDayScript();
    }

    private void Update()
    {
        // The day-night component disables itself right after the last nightfall, while IsDay is
        // false. So from then on the night script stays enabled.
        if (dayNightCycle.IsDay)
        {
            ActivateDayScript();
            DeactivateNightScript();
        }
        else
        {
            ActivateNightScript();
            DeactivateDayScript();
        }
    }

    private void ActivateDayScript()
    {
        if (dayScript != null)
        {
            dayScript.enabled = true;
        }
    }

    private void DeactivateDayScript()
    {
        if (dayScript != null)
        {
            dayScript.enabled = false;
        }
    }

    private void ActivateNightScript()
    {
        if (nightScript != null)
        {
            nightScript.enabled = true;
        }
    }

    private void DeactivateNightScript()
    {
        if (nightScript != null)
        {
            nightScript.enabled = false;
        }
    }
}
