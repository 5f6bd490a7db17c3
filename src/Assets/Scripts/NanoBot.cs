/*
 * Splitting enemy. It spawns at size 0.14 with a random speed and turn rate and homes on the ship.
 * Reproduce splits it into two pooled copies at 0.8 of its scale while the scale is above 0.06 and
 * the enemy count is below 30.
 */
using UnityEngine;

public class NanoBot : GripEnemy
{
    int speed;
    public AnimationCurve sizeScaler;
    public Transform leftSpawner;
    public Transform rightSpawner;

    public override void AdditionalStartFunctions()
    {
        SetSize(0.14f);
        // Integer Random.Range excludes its max, so speed is 5 to 9; turnRate is a float from 1 to
        // 10.
        speed = Random.Range(5, 10);
        turnRate = UnityEngine.Random.Range(1f, 10f);
    }

    public void SetSize(float size)
    {
        Debug.Log(size);
        transform.localScale = new Vector2(size, size);
        // Health scales with the square of size: 0.14 gives 200*0.0196 = 3.92, rounded to 4, and
        // 0.112 gives 2.51, rounded to 3.
        maxHealth = Mathf.RoundToInt((size * 200) * size);
        health = maxHealth;
    }

    public override void Update()
    {
        base.Update();

        // The grip animation is on unless the ship reports it is in danger.
        if (GameChanger.instance.sm.inDanger)
            myAnim.SetBool("grip", false);
        else
            myAnim.SetBool("grip", true);

    }

    public override void GripEnemyMove()
    {
        SetTarget(ShipMain.instance.transform.position, 0);
        RotateToTarget();
        SetVelocity(speed);
        myAnim.SetBool("grip", false);
    }

    public void Reproduce()
    {
        // Each split raises this bot's speed by 1, capped at 15, and its turnRate by 1 with no
        // cap.
        speed = Mathf.Clamp(speed + 1, 5, 15);
        turnRate++;

        // Scales across generations go 0.14, 0.112, 0.0896, 0.0717, 0.0573; the 0.0573 children
        // can no longer split. The parent is not removed here.
        if (transform.localScale.x > 0.06f && EnemyManager.instance.enemyCounter < 30)
        {
            GameObject left = PoolManager.instance.enemyPools["nanobot"].GetObject(leftSpawner.position, leftSpawner.rotation);
            NanoBot leftNano = left.GetComponent<NanoBot>();
            leftNano.SetSize(transform.localScale.x * 0.8f);
            leftNano.SetVelocity(15);

            GameObject right = PoolManager.instance.enemyPools["nanobot"].GetObject(rightSpawner.position, rightSpawner.rotation);
            NanoBot rightNano = right.GetComponent<NanoBot>();
            rightNano.SetSize(transform.localScale.x * 0.8f);
            rightNano.SetVelocity(15);

            EnemyManager.instance.enemyCounter += 2;
        }
    }

    public override void PlayerIsDead()
    {
        runFromPlayer();
        // Flees at a speed proportional to scale; for example, 0.14 gives 7.
        SetVelocity(transform.localScale.x * 50);
    }
}
