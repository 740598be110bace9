/*
 * Each frame, when no object with targetTag remains, stops game time and activates the chosen
 * object; isFrozen keeps this from repeating.
 */
using UnityEngine;

public class DeathScreen : MonoBehaviour
{
    public string targetTag;
    public GameObject objectToActivate;
    private bool isFrozen;

    private void Update()
    {
        if (GameObject.FindGameObjectsWithTag(targetTag).Length == 0 && !isFrozen)
        {
            FreezeScene();
            ActivateObject();
        }
    }

    private void FreezeScene()
    {
        Time.timeScale = 0f;
        isFrozen = true;
    }

    private void ActivateObject()
    {
        objectToActivate.SetActive(true);
    }
}
