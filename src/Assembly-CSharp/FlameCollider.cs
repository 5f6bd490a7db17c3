/*
 * Pooled flame hitbox. Each time it is enabled it copies the active weapon's stats and scales
 * their damage by the damage upgrade. It then grows from startSize to endSize over lifetime
 * seconds and deactivates itself. While alive it damages solid enemy colliders it enters.
 */
using UnityEngine;

public class FlameCollider : MonoBehaviour
{
    public float myDamage;

    public Vector2 startSize;
    public Vector2 endSize;
    public float lifetime;
    private float counter;
    private float lerpTime;

    public StatsHolder.weaponStats myStats = new StatsHolder.weaponStats();

    private void OnEnable()
    {
        myStats = GameChanger.instance.sm.activeWeapon.myStats;
        // A weapon damage of 2 with an upgrade of 1.5 gives 3.
        myDamage = myStats.damage * StatsHolder.instance.GetUpgradeStat("damage", 1);
        transform.localScale = startSize;
    }

    void Update()
    {
        counter += 1f * Time.deltaTime;
        lerpTime += Time.deltaTime / lifetime;
        // Scale follows elapsed time over lifetime; Vector2.Lerp clamps that ratio at 1.
        transform.localScale = Vector2.Lerp(startSize, endSize, counter / lifetime);
        if (counter > lifetime)
        {
            // The counters reset before deactivating, so the next pooled reuse starts again from
            // startSize.
            lerpTime = 0f;
            counter = 0f;
            gameObject.SetActive(false);
        }

    }

    private void OnTriggerEnter2D(Collider2D Other)
    {
        if (Other.isTrigger) return;

        if (Other.gameObject.CompareTag("ENEMY"))
        {
            AudioManager.instance.Play("lilBlast");
            bool didDamage = EnemyManager.instance.HitEnemy(Other.gameObject, myDamage, 0f, 0f, ShipMain.instance.transform.position);
            if (!didDamage) Other.gameObject.SendMessage("CallOnHit", 1);
        }
    }
}
