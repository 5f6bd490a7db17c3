/*
 * Charger that aims at the player while a timer fills, then dashes at speed 15 along its facing.
 * Hitting a wall near or during the dash bounces it back and resets the timer.
 */
using UnityEngine;

public class ChargerEnemy : StunEnemy
{
    public bool charging;
    public float chargeTime;
    public float chargeCounter;

    void Start()
    {

    }

    public override void IdleMove () {

        SetTarget(GameChanger.instance.player.transform.position, 0);
        LookAtTarget (angleToTarget);
        CheckExcitement();

        // charging turns true 0.25 seconds before the dash, to drive the wind-up animation.
        if(chargeCounter > chargeTime - 0.25f)
        {
            charging = true;
        }

        // While the player is gripped, the counter keeps rising but no dash starts; during a dash
        // the velocity is reapplied every frame without turning.
        if (chargeCounter > chargeTime && !GameChanger.instance.sm.gripped)
        {
            SetVelocity(15);
        }
        else
        {
            RotateToTarget();
            chargeCounter += 1*Time.deltaTime;
        }

        myAnim.SetBool("charging", charging);
    }

    public override void WallHit()
    {
        // Only a wall hit within 0.1 seconds of the dash, or during it, resets the charge.
        if(chargeCounter > chargeTime - 0.1f)
        {
            SetVelocity(-10);
            charging = false;
            chargeCounter = 0;
            RotateToTarget();
        }
    }

    /// <summary>
    /// Damages any enemy except the impaler type, which spawns chargers.
    /// </summary>
    public override void EnemyHit(GameObject hit)
    {
        BaseEnemy enemy = hit.GetComponent<BaseEnemy>();
        if(enemy.enemyType != "impaler")
        {
            EnemyManager.instance.HitEnemy(hit, 2, 20, 0, gameObject.transform.position);
        } 
    }
}
