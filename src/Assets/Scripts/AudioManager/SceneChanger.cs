/*
 * Singleton that reloads the active scene after fading to black.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneChanger : MonoBehaviour
{
    public static SceneChanger instance;
    public Animator blackScreen;
    bool WaitForInput;

    AsyncOperation aso;

    private void Awake()
    {
        instance = this;
    }

    public void StartLoadNewScene()
    {
        StartCoroutine(LoadNewScene());
    }

    IEnumerator LoadNewScene()
    {
        blackScreen.SetTrigger("fadeOut");
        // A realtime wait, so the one-second fade still elapses before loading when the time scale
        // is 0 or slowed.
        yield return new WaitForSecondsRealtime(1);
        SceneManager.LoadSceneAsync(SceneManager.GetActiveScene().name);
    }
}
