/*
 * Large enemy run by a state machine. Idle drifts toward the player while two timers run: after 2
 * seconds it enters stopped with the charge animation, and after 4 it enters spawning. SetState is
 * the only path in this class into charging or dead. SpawnCharger puts a pooled charger at
 * chargerSpawn and returns to idle. A wall hit ends a charge back in idle; a ship hit knocks the
 * impaler back and leaves it stopped.
 */
using UnityEngine;

public class Impaler : StunEnemy
{
    public enum state
    {
        stopped,
        idle,
        spawning,
        charging,
        dead
    }

    public state myState = state.idle;

    public Transform[] spawnPoints;
    
    public float chargeCounter;
    public float spawnCounter;
    public StandaloneHealthManager shm;
    public Transform chargerSpawn;
    public GameObject deathBurst;

    void Start()
    {

    }

    /// <summary>
    /// spawnCounter is not reset by charging, so it carries over between idle periods. The charge
    /// check runs first, and whichever check passes returns for that frame.
    /// </summary>
    public override void IdleMove()
    {
        if (myState == state.dead)
        {
            return;
        }

        SetTarget(GameChanger.instance.player.transform.position, 0);

        // Spawning returns early, so the health check at the end is skipped in that state.
        if(myState == state.spawning)
        {
            RotateToTarget();
            return;
        }

        if(myState == state.stopped)
        {
            RotateToTarget();
        }

        if(myState == state.charging)
        {
            // Holds speed 25 along the current facing without turning until WallHit returns it to
            // idle.
            SetVelocity(25);
        }

        if(myState == state.idle)
        {
            RotateToTarget();

            SetVelocity(2);
            chargeCounter += 1 * Time.deltaTime;
            if (chargeCounter > 2)
            {
                myState = state.stopped;
                myAnim.SetBool("charge", true);
                return;
            }

            spawnCounter += 1 * Time.deltaTime;
            if(spawnCounter > 4)
            {
                myState = state.spawning;
                myAnim.SetTrigger("spawn");
                return;
            }
        }

        // Reads health from the separate StandaloneHealthManager, not the inherited field. The
        // trigger is set again every frame while the value stays below zero.
        if (shm.health < 0)
        {
            myAnim.SetTrigger("dead");
        }
    }

    public void SpawnCharger()
    {
        GameObject charger = PoolManager.instance.enemyPools["charger"].GetObject(chargerSpawn.position, chargerSpawn.rotation);
        ChargerEnemy chargeScript = charger.GetComponent<ChargerEnemy>();
        chargeScript.SetInvincible(0.5f);
        // With the counter at 2, the charger dashes at once if its chargeTime is below 2;
        // otherwise it waits the remaining chargeTime minus 2 seconds.
        chargeScript.chargeCounter = 2f;
        myState = state.idle;
        spawnCounter = 0;
        // Keeps EnemyManager's count in step with the pooled spawn.
        EnemyManager.instance.enemyCounter++;
    }

    public void SetState(state newState)
    {
        myState = newState;
    }

    public void Explosion()
    {
        Instantiate(deathBurst, transform.position, transform.rotation);
    }

    public override void WallHit()
    {
        if(myState != state.dead)
        {
            myState = state.idle;
            chargeCounter = 0;
            myAnim.SetBool("charge", false);
        }
    }

    public override void ShipHit()
    {
        base.ShipHit();
        
        if(myState != state.dead)
        {
            // Stopped does not advance chargeCounter, so the impaler stays stopped until SetState
            // moves it on. The -5 velocity is applied once, as a push backwards.
            myState = state.stopped;
            chargeCounter = 2;
            myAnim.SetBool("charge", false);
            SetVelocity(-5);
        }
    }

    public override void EnemyHit(GameObject hit)
    {
        // Damages every enemy it touches, including its own chargers.
        EnemyManager.instance.HitEnemy(hit, 2, 20, 0, gameObject.transform.position);
    }
}
