/*
 * Pooled grenade launched forward at 10 units per second when enabled. On hitting a wall or an
 * enemy it deactivates and spawns a pooled explosion at its position.
 */
using UnityEngine;

public class Grenade : MonoBehaviour
{
    public Rigidbody2D myRB;

    private void OnEnable()
    {
        Debug.Log(transform.rotation);
        myRB.velocity = transform.up * 10f;
    }

    public void Explode()
    {
        gameObject.SetActive(false);

        // The explosion takes the ship's rotation, not the grenade's.
        PoolManager.instance.pools["grenade-explosion"].GetObject(transform.position, ShipMain.instance.transform.rotation);
    }

    private void OnCollisionEnter2D(Collision2D Other)
    {
        if (Other.gameObject.CompareTag("WALL")) Explode();
        if (Other.gameObject.CompareTag("ENEMY")) Explode();
    }
}
