/*
 * Pooled explosion that snaps to its parent's origin when enabled. It damages solid enemy
 * colliders it overlaps and stuns the player if it reaches the ship.
 */
using UnityEngine;

public class Explosion : MonoBehaviour
{
    public float maxDamage;
    public float damageMod;
    public float knockback;

    private void OnEnable()
    {
        transform.localPosition = Vector2.zero;
        Debug.Log(transform.localPosition);
    }

    private void Destroy()
    {
        gameObject.SetActive(false);
    }

    private void OnTriggerEnter2D(Collider2D Other)
    {
        // Trigger colliders are skipped, so only solid bodies are hit.
        if (Other.isTrigger) return;

        if (Other.gameObject.CompareTag("ENEMY"))
        {
            AudioManager.instance.Play("lilBlast");
            bool didDamage = EnemyManager.instance.HitEnemy(Other.gameObject, maxDamage * damageMod, knockback, 0.1f, transform.position);
            // Enemies that take no damage from the hit get CallOnHit with 5 instead.
            if (!didDamage) Other.gameObject.SendMessage("CallOnHit", 5);
        }

        if (Other.gameObject.CompareTag("PLAYER"))
        {
            // Pushes the ship away from the blast centre at force 50, stuns it for 1 second and
            // deals 5 damage.
            ShipMain.instance.Stun(transform.position, 1f, 50f, 5f);
        }
    }
}
