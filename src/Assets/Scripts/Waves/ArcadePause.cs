/*
 * Shows the panel and starts a TimeManager override. It waits length seconds of real time, which
 * Time.timeScale does not slow, then ends the override and hides the panel.
 */
using System.Collections;
using UnityEngine;

public class ArcadePause : MonoBehaviour
{
    public static ArcadePause instance;
    public GameObject panel;
    public float length = 3;

    void OnEnable()
    {
        instance = this;
    }

    public void StartPause()
    {
        StartCoroutine(Pause());
    }

    IEnumerator Pause()
    {
        panel.SetActive(true);
        TimeManager.instance.StartTimeOverride(0, 100);
        yield return new WaitForSecondsRealtime(length);
        TimeManager.instance.EndTimeOverride(100);
        panel.SetActive(false);
    }
}
