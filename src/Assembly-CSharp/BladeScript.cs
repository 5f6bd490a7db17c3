/*
 * Keeps the blade on the ship's position and rotation every frame and damages enemies it collides
 * with. The damage grows with how much the rotation's z component changed in the last frame,
 * scaled by swingMod. SetStats must run after myStats is assigned, which Claymore does.
 */
using UnityEngine;

public class BladeScript : MonoBehaviour
{
    public Rigidbody2D rb;
    private float rotSpeed;

    public StatsHolder.weaponStats myStats;
    public GameObject blade;

    private float damage;
    private float swingMod;

    public void Update()
    {
        transform.position = ShipMain.instance.transform.position;
        // Measured before the rotation is copied, so this holds the change in the quaternion's z
        // component over one frame.
        rotSpeed = Mathf.Abs(transform.rotation.z - ShipMain.instance.transform.rotation.z);
        transform.rotation = ShipMain.instance.transform.rotation;
    }

    private void OnCollisionEnter2D(Collision2D Other)
    {
        if (Other.gameObject.CompareTag("ENEMY"))
        {
            Debug.Log(rotSpeed);
            AudioManager.instance.Play("lilBlast");
            // With damage 2, swingMod 10 and rotSpeed 0.1 the hit deals 3. When HitEnemy returns
            // false, the enemy gets CallOnHit with 1 instead.
            bool didDamage = EnemyManager.instance.HitEnemy(Other.gameObject, rotSpeed * swingMod + damage, 30f, 0f, ShipMain.instance.transform.position);
            if (!didDamage) Other.gameObject.SendMessage("CallOnHit", 1);
        }
    }

    public void SetStats()
    {
        // miscOne sets the blade's length along its local y axis.
        blade.transform.localScale = new Vector2(1f, myStats.miscOne);
        damage = myStats.damage;
        swingMod = myStats.miscTwo;
    }
}
