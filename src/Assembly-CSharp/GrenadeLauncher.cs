/*
 * Ship weapon that dashes toward the cursor on click and fires a pooled grenade on release if the
 * button was held over 0.5 seconds and ammo remains. A shell child appears once the hold passes
 * that threshold and hides after firing or on disable. The ship drifts forward only while not
 * holding and while ammo remains.
 */
using UnityEngine;

public class GrenadeLauncher : BaseWeapon
{
    GameObject shell;
    float holdTimer;
    bool hold;

    private void Awake()
    {
        // The shell is parented to the ship and turned 180 degrees.
        shell = Instantiate(AddOns.instance.grenadeLauncher, transform.position, Quaternion.Euler(new Vector3(0f, 0f, 180f)), transform);
    }

    public override void OnIdle()
    {
        if (ammo > 0 && !hold) transform.Translate(new Vector3(0f, 3f * Time.deltaTime, 0f)); 
    }

    public override void GoodClick(Vector3 cursor)
    {
        rotateToMouse(cursor);
        SetVelocity(15f);
        hold = true;
    }

    public override void OnHold(Vector3 cursor)
    {
        rotateToMouse(cursor);
        holdTimer += 1f * Time.deltaTime;
        if (holdTimer > 0.5f) shell.SetActive(true);
    }

    public override void OnClickUp(Vector3 cursor)
    {
        // A release before 0.5 seconds fires nothing, though the click has already dashed the ship
        // at speed 15.
        if (holdTimer > 0.5f && ammo > 0)
        {
            ammo--;
            SetAmmoText();
            rotateToMouse(cursor);
            AudioManager.instance.Play("grenadeLauncher");
            PoolManager.instance.pools["grenade"].GetObject(ShipMain.instance.spawnPoint.position, ShipMain.instance.spawnPoint.rotation);
            shell.SetActive(false);
        }
        // The timer and hold flag reset on every release, whether or not a grenade fired.
        holdTimer = 0f;
        hold = false;
    }

    public void OnDisable()
    {
        shell.SetActive(false);
    }
}
