/*
 * Spawns a pooled explosion at the ship's spawn point and scales its size, sound and damage by
 * power.
 */
using UnityEngine;

public class KamikazeShell : MonoBehaviour
{
    public float power;

    public float damageBase;

    public float maxSize;

    public void Explode()
    {
        GameObject newExplode = PoolManager.instance.pools["kamikaze-explosion"].GetObject(ShipMain.instance.spawnPoint.position, ShipMain.instance.spawnPoint.rotation);
        float size = maxSize * power;
        newExplode.transform.localScale = new Vector3(size, size, size);
        AudioSource audioSource = newExplode.GetComponent<AudioSource>();
        // Higher power gives lower pitch and louder volume; for example, power 0.5 gives pitch 1.0
        // and volume 0.75.
        audioSource.pitch = 1.5f - power;
        audioSource.volume = 0.25f + power;
        Explosion explode = newExplode.GetComponentInChildren<Explosion>();
        explode.maxDamage = damageBase * power;
    }
}
