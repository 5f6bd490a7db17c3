/*
 * Pooled projectile. OnEnable copies the active weapon's stats and launches it. A range timer, or
 * a wall or shield hit, turns it into an explosion, and enemy hits deal damage that halves with
 * each enemy pierced.
 */
using System.Collections;
using UnityEngine;

public class Bullet : MonoBehaviour
{
    public GameObject sheildHit;
    public GameObject enemyHit;

    GameObject contact;

    public float myDamage;
    public float myPiercing;

    public Rigidbody2D rbe;
    public Animator myAnim;
    public BoxCollider2D myCollide;

    public Vector3 explosionSize;
    public Vector3 defaultSize;

    public StatsHolder.weaponStats myStats = new StatsHolder.weaponStats();

    public static int bVariation;

    void OnEnable()
    {

        // Stats are read from the ship's active weapon on every activation, since the object is
        // reused after DestroyBullet deactivates it.
        myStats = ShipMain.instance.activeWeapon.myStats;
        myDamage = myStats.damage;
        myPiercing = myStats.piercing;
        contact = null;
        transform.localScale = myStats.defaultSize;
        StartCoroutine(RangeFalloff());
        bVariation = 0;
        rbe.velocity = transform.up * myStats.shotSpeed;
    }

    public IEnumerator RangeFalloff()
    {
        // This uses scaled WaitForSeconds, so range is flight time and stretches when time is
        // slowed.
        yield return new WaitForSeconds(myStats.range);
        StartExplosion();
    }

    void StartExplosion()
    {
        transform.localScale = myStats.explosionSize;
        rbe.velocity = transform.up * 0;
        myAnim.SetTrigger("explode");
    }

    void DestroyBullet()
    {
        gameObject.SetActive(false);
    }

    private void OnTriggerEnter2D(Collider2D Other)
    {
        // Trigger colliders are ignored; only solid colliders count.
        if (Other.isTrigger)
        {
            return;
        }

        if (Other.gameObject.CompareTag("WALL"))
        {
            StartExplosion();
        }

        if (Other.gameObject.CompareTag("SHEILD"))
        {
            FindObjectOfType<AudioManager>().Play("blockShot");
            Instantiate(sheildHit, transform.position, Quaternion.Euler(new Vector3(0,0,-transform.eulerAngles.z)));
            StartExplosion();
        }

        if (Other.gameObject.CompareTag("ENEMY"))
        {
            // The same enemy is not hit twice in a row.
            if (contact != Other.gameObject)
            {
                AudioManager.instance.Play("lilBlast");
                contact = Other.gameObject;
                if (!EnemyManager.instance.HitEnemy(contact, myDamage, myStats.knockback, myStats.timeStop, ShipMain.instance.transform.position))
                {
                    // When HitEnemy returns false, the enemy gets CallOnHit through SendMessage
                    // instead.
                    Other.gameObject.SendMessage("CallOnHit", myDamage);
                }

                myPiercing -= 1;
                // With piercing 2 and damage 10, the first enemy takes 10 and the second takes 5,
                // leaving piercing 0, so the bullet is deactivated.
                myDamage -= myDamage / 2;
            }
            if (myPiercing <= 0)
            {
                DestroyBullet();
            }
        }
    }
}
