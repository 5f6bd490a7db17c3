/*
 * Drives a ranged enemy through a two-state cycle: it flies to a random point inside the arena
 * walls, then stops, turns to face the player ship and fires a pair of projectiles before picking
 * a new point. IdleMove dispatches on myState; MoveRoutine switches to shooting on arrival and
 * ShootRoutine switches back after three seconds. The shooting flag is set on arrival and cleared
 * by SpawnBullets, so aiming only happens before the volley. Wall hits and collisions with other
 * shooters end the shooting phase early and choose a new destination.
 */
using UnityEngine;

public class ShooterEnemy : BaseEnemy
{
    //shooting enemy 

    bool shooting;
    public float shootTimer;
    public enum enemyState { moving, shooting };
    public enemyState myState;
    Vector2 destination;

    public Transform leftGun, rightGun; //gun bullet spaws 
    public AudioClip gunNoise;


    private void Start()
    {
        myState = enemyState.moving;
        SetDestination();
    }

    public override void IdleMove()
    {
        if (myState == enemyState.moving)
        {
            MoveRoutine();
        }
        if (myState == enemyState.shooting)
        {
            ShootRoutine();
        }
    }



    public void MoveRoutine()
    {
        turnRate = 10;
        SetTarget(destination);
        RotateToTarget();
        SetVelocity(8);

        float distance = Vector2.Distance(transform.position, destination);

        // Arrival means being within one unit; the state switch keeps MoveRoutine from running
        // again, so the "shoot" trigger fires once per arrival.
        if (distance < 1) //if within x distance stop and change to shoot 
        {
            shooting = true; //get ready to shoot 
            myAnim.SetTrigger("shoot");
            myState = enemyState.shooting;
        }
    }

    public void ShootRoutine()
    {
        if (shooting) //shooting is set true at end of past stage
        {
            turnRate = 10;
            SetTarget(ShipMain.instance.transform.position);
            RotateToTarget();
        }

        // The timer adds scaled seconds; once it passes 3 the enemy gets a new destination and the
        // timer resets, so the next shooting phase also lasts three seconds.
        shootTimer += 1f * Time.deltaTime; //shooting lasts for 3 seconds then moves ok
        if (shootTimer > 3f)
        {
            SetDestination();
            myState = enemyState.moving;
            shootTimer = 0;
        }
    }

    public void SetDestination()
    {
        // Each bound is pulled 3 units in from its wall, so with walls at x = -10 and 10 the
        // destination x falls between -7 and 7.
        float xMin = GameChanger.instance.leftWall.position.x + 3; //min and ma destinations the enemy can move to 
        float xMax = GameChanger.instance.rightWall.position.x - 3;
        float yMax = GameChanger.instance.topWall.position.y - 3;
        float yMin = GameChanger.instance.botWall.position.y + 3;

        destination = new Vector2(Random.Range(xMin, xMax), Random.Range(yMax, yMin));
    }

    public override void PlayerIsDead()
    {
        runFromPlayer();
        SetVelocity(2);
    }


    public void SpawnBullets()
    {
        // Clearing shooting stops ShootRoutine from re-aiming, so the enemy keeps the heading it
        // fired on until the phase ends; the negative velocity gives a backward kick.
        shooting = false;
        PlayAudioClip(excitePlayer, gunNoise, 0.5f, Random.Range(0.8f, 1.2f));
        SetVelocity(-15);
        // Both projectiles take the enemy's current z rotation and its renderer colour.
        PoolManager.instance.GetProjectile(rightGun.position, Quaternion.Euler(new Vector3(0, 0, transform.localEulerAngles.z)), 15, 2, 5, 1, myRend.color);
        PoolManager.instance.GetProjectile(leftGun.position, Quaternion.Euler(new Vector3(0, 0, transform.localEulerAngles.z)), 15, 2, 5, 1, myRend.color);
    }

    public override void ShipHit() //hitting ship - stun stop 
    {
        Stun(0.4f, 5, 30);
    }

    public override void WallHit()
    {
        // Zeroing the timer here means a later shooting phase starts from zero instead of carrying
        // over time.
        myState = enemyState.moving;
        shootTimer = 0;
        SetDestination();
    }

    public override void EnemyHit(GameObject hit)
    {
        BaseEnemy hitEnemy = hit.GetComponent<BaseEnemy>();
        // Only other shooters get a reaction: this one leaves its shooting phase and hits the
        // other for 2 damage and 20 force through EnemyManager, which scales the damage by the
        // upgrade stat.
        if (hitEnemy.enemyType == "shooter")
        {
            myState = enemyState.moving;
            shootTimer = 0;
            SetDestination();
            EnemyManager.instance.HitEnemy(hit, 2, 20, 0, gameObject.transform.position);
        }
    }


}
