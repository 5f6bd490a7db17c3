/*
 * Holding builds spin-up time, and once it exceeds myStats.miscOne the gun fires one round per
 * rateOfFire seconds while ammo lasts. The shooting flag links the hold and release handlers.
 * Releasing stops both sounds, restores the camera size and clears spin-up. A release before
 * firing started applies SetVelocity(30) instead.
 */
using UnityEngine;

public class ShipMinigun : BaseWeapon
{

    bool hold;

    float revUp;

    bool shooting;

    public override void GoodClick(Vector3 cursor)
    {
        rotateToMouse(cursor);
    }

    public override void OnHold(Vector3 cursor)
    {
        // The spin sound plays after 0.1 seconds of holding and stops once firing begins.
        if (revUp > 0.1f && shooting == false)
        {
            AudioManager.instance.noInteruptPlay("spin");
        }
        // Unscaled time keeps spin-up speed independent of the game's time scale.
        revUp += 1 * Time.unscaledDeltaTime;
        hold = true;
        rotateToMouse(cursor);
        if(ammo < 1)
        {
            AudioManager.instance.StopPlaying("MiniGun");
            shooting = false;
        }
        else if (revUp > myStats.miscOne)
        {
            // The flag makes the fire sound and the 80% camera zoom start once per burst, not
            // every frame.
            if(shooting == false)
            {
                AudioManager.instance.Play("MiniGun");
                CamController.instance.targetCamSize = CamController.instance.defaultCamSize * 0.8f;
                shooting = true;
            }
            if (Time.time > nextShot)
            {
                nextShot = Time.time + myStats.rateOfFire;
                ShootMinigun();
            }
        }
        
    }

    public override void OnClickUp(Vector3 cursor)
    {
        // A short press that never reached firing acts as a dash rather than a shot.
        if (shooting == false)
        {
            rotateToMouse(cursor);
            SetVelocity(30);
        }
        AudioManager.instance.StopPlaying("MiniGun");
        AudioManager.instance.StopPlaying("spin");
        shooting = false;
        CamController.instance.targetCamSize = CamController.instance.defaultCamSize;
        revUp = 0;
    }

    void ShootMinigun()
    {
        ShipMain.instance.muzzleFlash_Anim.SetTrigger("shot");
        GameChanger.instance.camShaker.StartShake(0.1f, 0.3f);
        if (ammo != 0)
        {
            Shoot(Random.Range(-myStats.spread, myStats.spread));   
            ammo--;
            SetAmmoText();
        }     
    }

    private void OnDisable()
    {
        CancelInvoke();
        AudioManager.instance.StopPlaying("MiniGun");
    }
}
