/*
 * Slow enemy that turns toward the ship, creeps at speed 1 and spawns a pooled saw at spawnPoint
 * every 3 seconds, raising the enemy count first.
 */
using UnityEngine;

public class Sheilder : BaseEnemy
{
    float spawnCounter;
    public Transform spawnPoint;

    public override void IdleMove()
    {
        SetTarget(ShipMain.instance.transform.position, 0);
        RotateToTarget();
        SetVelocity(1); 
        spawnCounter += 1 * Time.deltaTime;
        if(spawnCounter > 3)
        {
            EnemyManager.instance.enemyCounter++;
            PoolManager.instance.GetEnemyOfType("saw", spawnPoint.position, spawnPoint.rotation);
            // Resets to 0 rather than subtracting 3, so time past the threshold is dropped.
            spawnCounter = 0;
        }
    }
}
