/*
 * Ship weapon that starts the flame effect on click. While the button is held and ammo remains, it
 * pushes the ship at speed 15, spends ammo and spawns from the flame pool about ten times a
 * second. The effect ends on release, on disable or once ammo runs out mid-hold. OnIdle is empty,
 * so the ship does not drift with this weapon.
 */
using UnityEngine;

public class ShipFlameThrower : BaseWeapon
{
    public FlameThrower thrower;
    private bool aiming;
    private float aimtime;
    private float ammoTimer;
    private float counter;

    private void Awake()
    {
        GameObject flame = Instantiate(AddOns.instance.flameThrower, transform.position, Quaternion.identity, transform);
        thrower = flame.GetComponent<FlameThrower>();
    }

    public override void GoodClick(Vector3 cursor)
    {
        thrower.StartFlame();
        rotateToMouse(cursor);
    }

    public override void OnIdle()
    {

    }

    public override void OnHold(Vector3 cursor)
    {
        rotateToMouse(cursor);
        if(ammo > 0)
        {
            // The timer gains 10 per second and passes 1 after about 0.1 seconds, so holding
            // spends roughly 10 ammo per second.
            ammoTimer += 10f * Time.deltaTime;
            if (ammoTimer > 1f)
            {
                ammoTimer = 0f;
                ammo--;
                SetAmmoText();
            }
            SetVelocity(15f);
            // A separate counter at the same rate paces the flame spawns.
            counter += 10f * Time.deltaTime;
            if (counter > 1f)
            {
                counter = 0f;
                PoolManager.instance.pools["flame"].GetObject(ShipMain.instance.spawnPoint.position, ShipMain.instance.spawnPoint.rotation);
            }
        }
        else thrower.EndFlame();
    }

    public override void OnClickUp(Vector3 cursor)
    {
        thrower.EndFlame();
        rotateToMouse(cursor);
    }

    void OnDisable()
    {
        thrower.EndFlame();        
    }
}
