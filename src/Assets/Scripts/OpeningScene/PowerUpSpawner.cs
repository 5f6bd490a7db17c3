/*
 * Repeatedly waits a random whole number of real seconds, then spawns a random power-up at a
 * random spot.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PowerUpSpawner : MonoBehaviour
{
    public GameObject[] powerUps;
    /// <summary>
    /// This static flag is shared by every spawner, so only one countdown runs at a time.
    /// </summary>
    public static bool counting;
    public int minTime, maxTime;
    private int timeRange;

    private void Start()
    {
        counting = false;
    }

    void Update()
    {
        if (!counting)
        {
            timeRange = Random.Range(minTime, maxTime);

            StartCoroutine(powerUpCounter());
            counting = true;
        }
    }


    IEnumerator powerUpCounter()
    {
        yield return new WaitForSecondsRealtime(timeRange);
        // Integer Random.Range excludes the maximum, giving x from -6 to 5 and y from -3 to 2.
        int xPos = Random.Range(-6, 6);
        int yPos = Random.Range(-3, 3);
        Instantiate(powerUps[Random.Range(0, powerUps.Length)], new Vector3(xPos, yPos, 0), this.transform.rotation);
        counting = false;
    }
}
