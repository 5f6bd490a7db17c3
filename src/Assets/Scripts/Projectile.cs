/*
 * Pooled enemy bullet. On enable it flies along its facing and starts a timer that explodes it
 * after range seconds. Hitting the player stuns and explodes it, and hitting a wall or an enemy
 * also explodes it. Explode only stops it and starts the animation; DestroyBullet disables the
 * object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Projectile : MonoBehaviour
{
    public Rigidbody2D myRb;
    public Animator myAnim;
    public SpriteRenderer myRend;

    public float speed;
    public float range;
    public float damage;
    public float stunLength;

    private void OnEnable()
    {
        StartCoroutine(StartExplosion());
        myRb.velocity = transform.up * speed;
    }

    /// <summary>
    /// Changing range here does not affect the timer started in OnEnable, which read range when it
    /// began. The velocity is reset because the one set on enable used the old speed.
    /// </summary>
    public void SetProperties(float newSpeed, float newRange, float newDamage, float newStunLength, Color color)
    {
        speed = newSpeed;
        range = newRange;
        damage = newDamage;
        stunLength = newStunLength;
        myRend.color = color;
        myRb.velocity = transform.up * speed;
    }

    private void OnTriggerEnter2D(Collider2D Other)
    {
        if (Other.gameObject.CompareTag("PLAYER"))
        {
            Stun(stunLength, damage);
            Explode();
        }

        if (Other.gameObject.CompareTag("WALL"))
        {
            Explode();
        }

        if (Other.gameObject.CompareTag("ENEMY"))
        {
            GameObject enemy = Other.gameObject;
            // When EnemyManager.HitEnemy returns false, the enemy is sent a CallOnHit message
            // carrying the damage instead.
            if (!EnemyManager.instance.HitEnemy(enemy, damage, stunLength, 0, transform.position))
            {
               Other.gameObject.SendMessage("CallOnHit", damage); 
            }  

            Explode();
        }
    }

    public void DestroyBullet()
    {
        gameObject.SetActive(false);
    }

    private void CallOnHit()
    {
        Explode();
    }

    public IEnumerator StartExplosion()
    {
        // Scaled time, so range is a lifetime in seconds; the distance flown is about speed times
        // range.
        yield return new WaitForSeconds(range);
        Explode();
    }

    public void Explode()
    {
        // Zeroes velocity; the object stays active until DestroyBullet is called.
        myRb.velocity = transform.up * 0;
        myAnim.SetTrigger("explode");
    }

    public void Stun(float stunLength, float stunDamage)
    {
        if (ShipMain.instance.activeWeapon.name != "escape")
        {
            // Fixed knockback force of 25, and no stun while the ship's weapon is named escape.
            ShipMain.instance.Stun(gameObject.transform.position, stunLength, 25f, stunDamage);
        }
    }
}
