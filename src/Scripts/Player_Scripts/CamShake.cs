/*
 * Shakes the object's local position randomly for a given number of real seconds, easing the shake
 * out at the end, and then returns it to (0, 0, -10).
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CamShake : MonoBehaviour
{
    public static CamShake instance;
    public bool shaking;

    private void Awake()
    {
        instance = this;
    }

    public void StartShake(float duration, float magnitude)
    {
        StartCoroutine(Shake(duration, magnitude));
    }

    public IEnumerator Shake(float duration, float magnitude)
    {
        shaking = true;


        float elapsed = 0.0f;

        // The rest position is fixed instead of read from the transform, so every shake ends at
        // this local position.
        Vector3 originalCamPos = new Vector3(0, 0, -10);

        while (elapsed < duration)
        {
            elapsed += Time.unscaledDeltaTime;

            float percentComplete = elapsed / duration;
            // The damper stays at 1 for the first 75% of the duration, then falls linearly to 0;
            // at 87.5% it is 0.5.
            float damper = 1.0f - Mathf.Clamp(4.0f * percentComplete - 3.0f, 0.0f, 1.0f);

            // map value to [-1, 1]
            float x = Random.value * 2.0f - 1.0f;
            float y = Random.value * 2.0f - 1.0f;
            x *= magnitude * damper;
            y *= magnitude * damper;

            transform.localPosition = new Vector3(x, y, -10);

            yield return null;
        }

        transform.localPosition = originalCamPos;
        shaking = false;
    }
}
