/*
 * Runs a tick straight at the player; once within one unit it stops and triggers its explosion
 * animation. On death it drops items and spawns a boom effect from the pool.
 */
using UnityEngine;

public class TickEnemy : BaseEnemy
{

    public AudioClip wetExplosion;
    public bool charging;

    public override void AdditionalStartFunctions()
    {
        charging = false;

    }

    public override void IdleMove()
    {
        SetTarget(GameChanger.instance.player.transform.position, 0);
        RotateToTarget();
        if (distanceFromPlayer > 1)
        {
            if (!charging)
            {
                SetVelocity(10);
            }
        }
        else
        {
            // The charging latch makes the trigger fire only once, and after it this method sets
            // no further speed.
            if (!charging)
            {
                charging = true;

                myAnim.SetTrigger("explosion");
                SetVelocity(0);
            }
        }
    }


    public override void OnDeath()
    {
        SpawnItems(transform);
        PoolManager.instance.effectPools["boom"].GetObject(transform.position, transform.rotation);
        DestroyEnemy();
    }

    public override void PlayerIsDead()
    {

    }
}
