/*
 * Base component for the ship's weapons. ShipMain adds one subclass per equipped weapon, enables
 * only the active one and calls its OnIdle every frame. On enable the weapon reloads its stats for
 * its current level from StatsHolder and puts its sprite on the ship. Subclasses override the
 * empty hooks for idle, click, hold and release, and move the ship or spawn pooled bullets through
 * SetVelocity, Shoot and rotateToMouse.
 */
using UnityEngine;

[System.Serializable]
public class BaseWeapon : MonoBehaviour
{
    public int slot;
    public string myName;
    public StatsHolder.weaponStats myStats;
    public int ammo;
    public float nextShot;
    private int dryFireCounter;
    public Sprite weaponSprite;

    void Start()
    {
        // Unity runs OnEnable before Start on the first activation, so the stats CalculateStats
        // loaded are already here to fill the magazine.
        ammo = myStats.maxAmmo;
        SetAmmoText();
    }

    public void CalculateStats()
    {
        StatsHolder.weaponReference weapon = StatsHolder.instance.weaponsDict[myName];
        // Stats are indexed by the weapon's current level, so that level must be a valid index
        // into stats.
        myStats = weapon.stats[weapon.level];
        weaponSprite = StatsHolder.instance.weaponsDict[myName].weaponSprite;
        SetAmmoText();
    }

    public void SetAmmoText()
    {
        // Skipped while myStats is null, so the HUD is not updated before stats are loaded.
        if (myStats != null) HUD_Manager.instance.SetAmmoText(ammo, myStats.hasAmmo);
    }

    public virtual void OnEnable()
    {
        CalculateStats();
        ShipMain.instance.mySR.sprite = weaponSprite;
    }

    public void OnClick(Vector3 cursor)
    {
        PoolManager.instance.pools["clicks"].GetObject(new Vector3(cursor.x, cursor.y, 0f), transform.rotation);
        // A weapon with ammo and an empty magazine only plays the dry-fire sound and turns toward
        // the cursor; a weapon without ammo always reaches GoodClick.
        if (myStats.hasAmmo && ammo <= 0)
        {
            AudioManager.instance.Play("dryfire");
            rotateToMouse(cursor);
        }
        else GoodClick(cursor);
    }

    public virtual void GoodClick(Vector3 cursor)
    {

    }

    public virtual void OnHold(Vector3 cursor)
    {

    }

    public virtual void OnClickUp(Vector3 cursor)
    {

    }

    public virtual void OnIdle()
    {

    }

    public virtual void ReinableIn(float time)
    {

    }

    public void SetVelocity(float velocity)
    {
        ShipMain.instance.myRB.velocity = transform.up * velocity;
    }

    public void Shoot(float offset)
    {
        // The offset is added in degrees about z to the spawn point's rotation, so an offset of 10
        // turns the bullet 10 degrees from the ship's facing.
        PoolManager.instance.pools["bullets"].GetObject(ShipMain.instance.spawnPoint.position, ShipMain.instance.spawnPoint.rotation * Quaternion.Euler(0f, 0f, offset));
    }

    public void rotateToMouse(Vector3 cursor)
    {
        // The z difference is dropped, so transform.up points along the flat direction from the
        // weapon to the cursor.
        Vector2 relativePosition = new Vector2(cursor.x - transform.position.x, cursor.y - transform.position.y);
        transform.up = relativePosition;
    }
}
