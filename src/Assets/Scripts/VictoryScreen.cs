/*
 * Once the day-night component has disabled itself, checks every checkInterval seconds for
 * remaining Enemy-tagged objects. When none are left, it shows the victory object and freezes
 * time.
 */
using UnityEngine;

public class VictoryScreen : MonoBehaviour
{
    public DayNightCycle dayNightCycle;
    public GameObject objectToActivate;
    public float checkInterval = 2f;

    private float timer;

    private void Update()
    {
        if (!dayNightCycle.enabled)
        {
            timer += Time.deltaTime;

            if (timer >= checkInterval)
            {
                timer = 0f;

                if (GameObject.FindGameObjectsWithTag("Enemy").Length == 0)
                {
                    objectToActivate.SetActive(true);
                    Time.timeScale = 0f;
                }
            }
        }
    }
}
