/*
 * Slows time while enemies are within radius of the ship. A coroutine counts enemy colliders in
 * that circle every 0.1 seconds. Update activates the slowdown while the count is positive, fuel
 * lasts and the ship has not overridden the shield, and deactivates it otherwise. Activation takes
 * a time override, stops fuel recharge and zooms in. Deactivate reverses these and stops the sound
 * a quarter second later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShipTimeSheild : MonoBehaviour
{
    public bool active;
    private float fuelPerSecond;
    private float radius;
    public GameObject vignette;
    private int closeCounter;

    private int collisionMask;

    /// <summary>
    /// The buffer holds five colliders, so closeCounter never exceeds 5.
    /// </summary>
    private Collider2D[] enemies = new Collider2D[5];

    private void Start()
    {
        collisionMask = LayerMask.GetMask("enemies", "snakeboss");
        SetStats();
        StartCoroutine(CheckRadius());
    }
    public void Update()
    {
        if (closeCounter > 0 && !ShipMain.instance.overrideTimeSheild)
        {
            // Fuel is drawn on each frame that enemies are close.
            bool hasFuel = FuelCounter.instance.UseFuel(fuelPerSecond);
            if (hasFuel) Activate();
            else Deactivate();
        }
        else Deactivate();
        // Three close enemies add 30 juice per second; nothing is added while the ship is in
        // danger.
        if (ScoreBar.instance && closeCounter != 0 && !ShipMain.instance.inDanger) ScoreBar.instance.AddJuice(closeCounter * 10 * Time.deltaTime, 0.1f);
    }

    private void Activate()
    {
        if (!active)
        {
            // Activates only when TimeManager grants the override; otherwise Update retries on the
            // next frame.
            if (TimeManager.instance.StartTimeOverride(0.3f, 0))
            {
                FuelCounter.instance.recharge = false;
                // Cancelling the pending StopSlowdownAudio keeps the sound playing if the shield
                // reactivates within 0.25 seconds.
                CancelInvoke();
                active = true;
                AudioManager.instance.Play("TimeSlow");
                GameChanger.instance.SetCamSize(CamController.instance.defaultCamSize * 0.9f, 1f);
            }
        }
    }

    public void Deactivate()
    {
        if (active)
        {
            FuelCounter.instance.recharge = true;
            active = false;
            Invoke("StopSlowdownAudio", 0.25f);
            // The camera is left alone while the ship is in danger, so a zoom set for grips is not
            // reset here.
            if (!ShipMain.instance.inDanger) GameChanger.instance.SetCamSize(CamController.instance.defaultCamSize, 10f);
            TimeManager.instance.EndTimeOverride(0);
        }
    }

    private void StopSlowdownAudio()
    {
        AudioManager.instance.StopPlaying("TimeSlow");
    }

    IEnumerator CheckRadius()
    {
        closeCounter = Physics2D.OverlapCircleNonAlloc(transform.position, radius, enemies, collisionMask);

        yield return new WaitForSeconds(0.1f);
        // Each pass starts a new coroutine after its wait, so the radius check repeats for as long
        // as the object stays active.
        StartCoroutine(CheckRadius());
    }

    public void SetStats()
    {
        // Radius and fuel cost come from the first and second values of the timesheild upgrade.
        radius = StatsHolder.instance.GetUpgradeStat("timesheild", 1);
        fuelPerSecond = StatsHolder.instance.GetUpgradeStat("timesheild", 2);
    }
}
