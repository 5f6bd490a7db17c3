/*
 * Controls Time.timeScale. Without an override, it applies targetTimeScale every frame. While an
 * override is active, the scale stays as set by the highest-priority StartTimeOverride until a
 * caller with at least that priority ends it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TimeManager : MonoBehaviour
{
    public static TimeManager instance;
    public float currentTimeScale;
    public float targetTimeScale = 1;
    public bool overrideTimeScale;
    int currentPriortry;

    public static class TimeOverrideAllowance
    {
        public const int player = 1;
        public const int grappled = 6;
    }

    void Awake()
    {
        instance = this;
    }

    // Update is called once per frame
    void Update()
    {
        if (!overrideTimeScale)
        {
            ScaleTime();
        }
    }

    public void StartFreezeFrame(float length)
    {
        // Cancels any running freeze, so a new freeze restarts its timer at priority 5.
        StopAllCoroutines();
        StartCoroutine(FreezeFrame(length));
    }

    IEnumerator FreezeFrame(float length)
    {
        StartTimeOverride(0, 5);

        yield return new WaitForSecondsRealtime(length);
        EndTimeOverride(5);
    }

    public bool StartTimeOverride(float time, int priority)
    {
        // An equal or higher priority wins. For example, during a priority 6 override a freeze
        // frame at priority 5 is refused, and its EndTimeOverride(5) is ignored as well.
        if (priority >= currentPriortry)
        {
            currentPriortry = priority;
            Time.timeScale = time;
            if (time != 0) {
            // Scales the physics step with time, giving 0.01 at half speed. At a scale of 0 the
            // previous step is kept.
            Time.fixedDeltaTime = Time.timeScale * 0.02f;
            }
            overrideTimeScale = true;
            return true;
        }
        return false;
    }

    public void EndTimeOverride(int priority)
    {
        if (priority >= currentPriortry) {
            currentPriortry = 0;
            overrideTimeScale = false;
        }
    }

    public void ScaleTime()
    {
        Time.timeScale = targetTimeScale;
        Time.fixedDeltaTime = Time.timeScale * 0.02f;
    }
}
