/*
 * Reacts to a hit by spawning a pooled particle at this object, aimed toward the ship, and shaking
 * the camera. Only when vitleOrgan is set is the damage also added to shm.
 */
using UnityEngine;

public class Damager : MonoBehaviour
{
    public bool vitleOrgan;
    public StandaloneHealthManager shm;
    public string vitalParticles;
    public string nonVitalParticles;

    public void CallOnHit(float damage)
    {
        Vector2 distance = ShipMain.instance.transform.position - transform.position;
        // The -90 turns the particle's up axis toward the ship. For example, a ship straight to
        // the right gives 0 - 90 = -90 degrees.
        float angle = Mathf.Atan2(distance.y, distance.x) * Mathf.Rad2Deg - 90;
        if (vitleOrgan)
        {
            shm.AddDamage(damage);
            GameObject newParticle = PoolManager.instance.effectPools[vitalParticles].GetObject(transform.position, Quaternion.Euler(new Vector3(0, 0, angle)));
            CamShake.instance.StartShake(0.2f, 0.1f);
        }
        else
        {
            GameObject newParticle = PoolManager.instance.effectPools[nonVitalParticles].GetObject(transform.position, Quaternion.Euler(new Vector3(0, 0, angle)));
            CamShake.instance.StartShake(0.2f, 0.1f);
        }
    }
}
