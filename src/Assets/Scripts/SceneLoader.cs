/*
 * Loads the scene named by sceneName, and separately resets the time scale to 1 after the death
 * and victory screens set it to 0.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneLoader : MonoBehaviour
{
    public string sceneName;

    public void LoadScene()
    {
        SceneManager.LoadScene(sceneName);
    }

    public void SetTimeScaleToOne()
    {
        Time.timeScale = 1f;
    }
}
