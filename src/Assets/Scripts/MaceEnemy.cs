/*
 * Spinning mace. Each frame it rotates the main object at speed degrees per second in the chosen
 * direction, while its eyes track the player. Touching the ship stuns it and shakes the camera.
 * Damage only lowers health and triggers the dead animation, with no knockback, freeze frame or
 * drops.
 */
using UnityEngine;

public class MaceEnemy : BaseEnemy
{
    [Header("Mace Properties")]
    public GameObject main;
    public Transform bolt;
    public float speed;
    public bool clockwise;

    public void Start()
    {
        
    }

    public override void IdleMove()
    {   
        if (clockwise)
        {
            // Scaled by deltaTime, so speed is in degrees per second. MaceSetup.SetUp sets both
            // speed and direction.
            main.transform.Rotate(Vector3.forward * speed * Time.deltaTime);
        }
        else
        {
            main.transform.Rotate(Vector3.forward * -speed * Time.deltaTime);
        }

        SetTarget(GameChanger.instance.player.transform.position, 0);
        LookAtTarget(angleToTarget);

        CheckExcitement();
    }

    public override void ShipHit()
    {
        // Stuns the ship for 1 second with force 50 and damage 3, following ShipMain.Stun's
        // argument order as used in BaseEnemy.Stun.
        ShipMain.instance.Stun(gameObject.transform.position, 1f, 50, 3);
        CamShake.instance.StartShake(0.2f, 0.5f);
    }

    /// <summary>
    /// Replaces the base method entirely: invinsible and alive are not checked, and the dead
    /// trigger is set on every hit that leaves health at or below zero.
    /// </summary>
    public override void InflictDamage(float damage, float knockback, float timeStop, Vector2 bullet)
    {
        SpawnParticles(transform, myRend.color, 0.5f);
        health -= damage;
        if (health <= 0)
        {
            myAnim.SetTrigger("dead");
        }
    }

    public override void EnemyHit(GameObject hit)
    {
        EnemyManager.instance.HitEnemy(hit, 5, 50, 0.02f, gameObject.transform.position);
    }

    public override void OnDeath()
    {
        myAnim.SetTrigger("dead");
    } 
}
