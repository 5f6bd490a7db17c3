/*
 * Pooled rail projectile. When enabled it copies the active weapon's stats and scales their damage
 * by the damage upgrade. It hits solid enemy colliders it enters with the weapon's knockback and
 * time stop.
 */
using UnityEngine;

public class Rail : MonoBehaviour
{
    public float myDamage;
    public float myPiercing;

    public StatsHolder.weaponStats myStats = new StatsHolder.weaponStats();

    private void OnEnable()
    {
        myStats = GameChanger.instance.sm.activeWeapon.myStats;
        myDamage = myStats.damage * StatsHolder.instance.GetUpgradeStat("damage", 1);
        myPiercing = myStats.piercing;
    }

    private void DestroyBullet()
    {
        gameObject.SetActive(false);
    }

    private void OnTriggerEnter2D(Collider2D Other)
    {
        if (Other.isTrigger) return;

        if (Other.gameObject.CompareTag("ENEMY"))
        {
            AudioManager.instance.Play("lilBlast");
            bool didDamage = EnemyManager.instance.HitEnemy(Other.gameObject, myDamage, myStats.knockback, myStats.timeStop, ShipMain.instance.transform.position);
            // Enemies that take no damage get CallOnHit with the damage value itself rather than a
            // fixed number.
            if (!didDamage) Other.gameObject.SendMessage("CallOnHit", myDamage);
        }
    }
}
