/*
 * Ship weapon that shows a kamikaze shell on click and dashes at speed 20. Holding past 0.5
 * seconds cocks it. Releasing while cocked detonates the shell with this weapon's damage, spends
 * one ammo and launches the ship at maxLaunchSpeed times the shell's power. Release or disable
 * hides the shell and clears the hold state.
 */
using UnityEngine;

public class Kamikaze : BaseWeapon
{
    private float holdTimer;
    private bool hold;
    private bool cocked;
    GameObject kamikaze;
    KamikazeShell kamikazeScript;

    private float maxLaunchSpeed = 50f;

    private void Awake()
    {
        kamikaze = Instantiate(AddOns.instance.kamikaze, transform);
        kamikazeScript = kamikaze.GetComponent<KamikazeShell>();
    }

    public override void OnIdle()
    {
        if (!hold  && ammo > 0) transform.Translate(new Vector3(0f, 3f * Time.deltaTime, 0f));
    }

    public override void GoodClick(Vector3 cursor)
    {
        rotateToMouse(cursor);
        SetVelocity(20f);
        hold = true;
        kamikaze.SetActive(true);
    }

    public override void OnHold(Vector3 cursor)
    {
        rotateToMouse(cursor);
        holdTimer += 1f * Time.deltaTime;
        // The cocked flag keeps this block to one run per hold.
        if (holdTimer > 0.5f && !cocked)
        {
            cocked = true;
            SetAmmoText();
        }
    }

    public override void OnClickUp(Vector3 cursor)
    {
        hold = false;
        holdTimer = 0f;
        if (cocked)
        {
            cocked = false;
            // damageBase must be set before Explode.
            kamikazeScript.damageBase = myStats.damage;
            kamikazeScript.Explode();
            ammo--;
            SetAmmoText();
            // A shell power of 0.6 gives a launch speed of 50 × 0.6 = 30.
            float total = maxLaunchSpeed * kamikazeScript.power;
            SetVelocity(total);
        }
        kamikaze.SetActive(false);
    }

    private void OnDisable()
    {
        cocked = false;
        hold = false;
        holdTimer = 0f;
        kamikaze.SetActive(false);
    }
}
