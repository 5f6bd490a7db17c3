/*
 * Each click with ammo costs one round and fires myStats.spread pellets in a fan spaced 5 degrees
 * apart.
 */
using UnityEngine;

public class ShipShotgun : BaseWeapon
{
    public GameObject bullet;

    public override void GoodClick(Vector3 cursor)
    {
        rotateToMouse(cursor);
        if (ammo >= 1)
        {
            GameChanger.instance.camShaker.StartShake(0.2f, 0.2f);
            ammo--;
            SetAmmoText();
            SetVelocity(30);
            ShipMain.instance.muzzleFlash_Anim.SetTrigger("shot");
            AudioManager.instance.Play("ShotGun");
            // This centres the fan on zero; for example, spread 3 gives -5, 0 and 5, and spread 4
            // gives -7.5, -2.5, 2.5 and 7.5.
            float spread = ((myStats.spread - 1) / 2f) * -5;
            for (int i = 0; i < myStats.spread; i++)
            {
                Shoot(spread);
                spread += 5;
            }
        }
    }
}
