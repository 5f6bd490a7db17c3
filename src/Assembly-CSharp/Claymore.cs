/*
 * Ship weapon that spawns a blade and extends it once the button is held past 0.2 seconds. While
 * extended it slows time, zooms the camera in and burns fuel. A shorter click dashes the ship
 * toward the cursor instead. FoldIn undoes every effect of extending and runs on release, on
 * disable and when fuel runs out. The blade's BladeScript receives this weapon's stats once, in
 * Start.
 */
using UnityEngine;

public class Claymore : BaseWeapon
{
    public GameObject claymore;
    public Animator claymoreAnim;
    public BladeScript bladeScript;
    /// <summary>
    /// Seconds the current press has been held; reset on every release.
    /// </summary>
    float holdTimer;

    public ParticleSystem ps;

    private bool isOut;
    private float fuelPerSecond;

    private void Start()
    {
        // Instantiated without a parent, so the blade is not part of the ship's hierarchy and
        // follows it through BladeScript.
        claymore = Instantiate(AddOns.instance.claymore, transform.position, Quaternion.identity);
        claymoreAnim = claymore.GetComponent<Animator>();
        ps = claymore.GetComponentInChildren<ParticleSystem>();
        bladeScript = claymore.GetComponentInChildren<BladeScript>();
        bladeScript.myStats = myStats;
        bladeScript.SetStats();
        ps.Stop();
        // miscThree is the fuel amount handed to UseFuel on each frame while the blade is out.
        fuelPerSecond = myStats.miscThree;
    }
    public override void OnIdle()
    {
        if (isOut)
        {
            bool hasFuel = FuelCounter.instance.UseFuel(fuelPerSecond);
            if (!hasFuel) FoldIn();
            // The ship drifts forward at 10 units per second with the blade out and at 6 with it
            // folded.
            transform.Translate(new Vector3(0f, 10f * Time.deltaTime, 0f));
        }
        else transform.Translate(new Vector3(0f, 6f * Time.deltaTime, 0f));
    }

    public override void GoodClick(Vector3 cursor)
    {

    }

    public override void OnHold(Vector3 cursor)
    {
        rotateToMouse(cursor);
        holdTimer += 1f * Time.deltaTime;
        // The extend sequence repeats on every held frame past 0.2 seconds that has fuel; calls
        // after the first only reapply the same state.
        if (holdTimer > 0.2f && FuelCounter.instance.UseFuel(fuelPerSecond))
        {
            FuelCounter.instance.recharge = false;
            TimeManager.instance.StartTimeOverride(0.3f, TimeManager.TimeOverrideAllowance.player);
            GameChanger.instance.SetCamSize(CamController.instance.defaultCamSize*0.8f, 10f);
            claymoreAnim.SetBool("out", true);
            isOut = true;
            ps.Play();
        }
    }

    public override void OnClickUp(Vector3 cursor)
    {
        // A release before 0.2 seconds counts as a tap, which dashes the ship toward the cursor at
        // speed 10.
        if (holdTimer < 0.2f)
        {
            rotateToMouse(cursor);
            SetVelocity(10f);
        }
        FoldIn();
        holdTimer = 0f;
    }

    public void OnDisable()
    {
        // Folding on disable restores time, fuel recharge and the camera when the weapon is
        // switched away in mid-swing.
        FoldIn();
    }

    public void FoldIn()
    {
        ps.Stop();
        FuelCounter.instance.recharge = true;
        TimeManager.instance.EndTimeOverride(TimeManager.TimeOverrideAllowance.player);
        claymoreAnim.SetBool("out", false);
        GameChanger.instance.SetCamSize(CamController.instance.defaultCamSize, 10f);
        isOut = false;
    }
}
