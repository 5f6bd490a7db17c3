/*
 * Singleton for the player's ship. On Start it reads upgrades, adds a BaseWeapon component for
 * each equipped weapon and enables the primary one. Each frame it recomputes grip and touch totals
 * from the on-screen enemies and calls the active weapon's OnIdle. SwitchWeapons enables only the
 * named weapon; setGrip and Stun enter the escape and stunned weapons through it. InflictDamage
 * updates the health bar and starts Death at zero health.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShipMain : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; weapons and projectiles reach the ship through this field.
    /// </summary>
    public static ShipMain instance = null;

    /// <summary>
    /// Both flags are static and are reset to false in Start.
    /// </summary>
    public static bool paused;
    public static bool dead;

    public bool invinsible;
    public bool inDanger;
    public bool overrideTimeSheild;

    public float maxHealth;
    /// <summary>
    /// Replaced by the health upgrade value in Start.
    /// </summary>
    private float health = 10;
    public Transform healthBar;

    public Animator muzzleFlash_Anim;
    public Transform spawnPoint;

    public Animator myAnim;
    public Rigidbody2D myRB;
    public SpriteRenderer mySR;
    public Collider2D myColl;

    public Transform bloodSpawn;
    public float bloodTimer;

    public List<BaseWeapon> weaponsList;

    public EscapeWeapon escape;
    public Stunned stunned;
    public BaseWeapon primaryWeapon;
    public BaseWeapon activeWeapon;
    public BaseWeapon prevWeapon;
    public ShipTimeSheild timeSheild;
    /// <summary>
    /// Holds the squared shield range: an upgrade value of 4 is stored as 16.
    /// </summary>
    private float timeSheildRange;

    public GameObject[] enemiesOnScreen;
    public int closeCounter;
    public int additionalCloseObjects;
    /// <summary>
    /// Summed grip of the on-screen enemies plus extraGrip, rebuilt every frame by
    /// CalculateEnemyCloseness.
    /// </summary>
    public float gripCounter;
    public float gripDamageCounter;
    public float extraGrip;
    /// <summary>
    /// Number of on-screen enemies flagged as touching the ship.
    /// </summary>
    public float touchCounter;
    public GameObject gripEnemy;
    public bool gripped;
    public Vector3 gripPoint;

    public GameObject bloodBurst;
    public GameObject deathBurst;
    public GameObject screenPieces;

    private void Awake()
    {
        instance = this;
    }

    private void AddEquippedWeapons()
    {
        // The primary weapon is whichever equipped weapon has slot 0; if several do, the last
        // added wins.
        foreach (StatsHolder.weaponReference weapon in StatsHolder.instance.weaponRefs)
        {
            if (weapon.equipped) AddWeaponScript(weapon);
        }

        activeWeapon = primaryWeapon;
        prevWeapon = primaryWeapon;
        activeWeapon.enabled = true;

        HUD_Manager.instance.ChangeWeaponTo(primaryWeapon.myName);
        // Sorting by slot after adding fixes the order CycleWeapons walks, so slots 3, 0, 1 become
        // 0, 1, 3.
        weaponsList.Sort((a, b) => a.slot.CompareTo(b.slot));

        GameChanger.instance.player = gameObject;
        GameChanger.instance.sm = this;
        ShuffleHud.instance.SetHud(mySR.sprite);
    }

    public void AddWeaponScript(StatsHolder.weaponReference weapon)
    {
        // The type string is resolved by name at runtime, so it must name a BaseWeapon subclass.
        BaseWeapon baseWeapon = gameObject.AddComponent(System.Type.GetType(weapon.type)) as BaseWeapon;

        baseWeapon.myName = weapon.name;
        weaponsList.Add(baseWeapon);
        baseWeapon.CalculateStats();
        baseWeapon.slot = weapon.slot;
        if (weapon.slot == 0) primaryWeapon = baseWeapon;
        // Every added weapon starts disabled; only the one chosen in AddEquippedWeapons or
        // SwitchWeapons runs.
        baseWeapon.enabled = false;
    }

    void Start()
    {
        myAnim = gameObject.GetComponent<Animator>();
        myRB = gameObject.GetComponent<Rigidbody2D>();
        paused = false;
        dead = false;
        timeSheildRange = StatsHolder.instance.GetUpgradeStat("timesheild", 1);
        // Squared once here.
        timeSheildRange *= timeSheildRange;
        AddEquippedWeapons();
        maxHealth = StatsHolder.instance.GetUpgradeStat("health", 1);
        health = maxHealth;
    }

    void Update()
    {
        CalculateEnemyCloseness();
        // OnIdle is skipped while the game is paused or the ship is dead.
        if (!GameChanger.instance.paused && !dead) activeWeapon.OnIdle();
    }

    public void InflictDamage(Vector2 attacker, float damage)
    {
        AudioManager.instance.Play("Crunch");
        bloodSpawn.up = new Vector2(attacker.x - transform.position.x, attacker.y - transform.position.y);
        PoolManager.instance.effectPools["spurt"].GetObject(bloodSpawn.position, bloodSpawn.rotation);
        // The ship loses half the incoming damage, so 3 damage removes 1.5 health.
        float actualDamage = damage * 0.5f;
        if (!invinsible)
        {
            health = Mathf.Clamp(health - actualDamage, 0, maxHealth);
            HealthBar.instance.DrawBar(health);
            // Checking dead keeps a second Death coroutine from starting.
            if (health <= 0 && !dead) StartCoroutine(Death());
        }
        // Score juice is taken even while invincible, at 15 per point of raw damage, so 3 damage
        // removes 45.
        if (ScoreBar.instance) ScoreBar.instance.RemoveJuice(damage * 15f);
    }

    /// <summary>
    /// Sets dead first, so Update stops driving weapons. The two waits split the sequence into
    /// three phases: zoom and freeze; explosion and hiding the ship; then camera shake and screen
    /// pieces placed under DeathManager.
    /// </summary>
    public IEnumerator Death()
    {
        dead = true;
        timeSheild.Deactivate();
        EnemyManager.instance.SilenceEnemies();
        CamController.instance.zoomSpeed = 200f;
        CamController.instance.targetCamSize = 1f;
        TimeManager.instance.StartFreezeFrame(0.75f);
        yield return new WaitForSeconds(0.01f);
        EnemyManager.instance.ShipExplosion();
        DeathManager.instance.CallDeath();
        Debug.Log("works");
        mySR.enabled = false;
        myColl.enabled = false;
        gripped = false;
        AudioManager.instance.Play("death");
        AudioManager.instance.StopPlaying("screaming");
        Instantiate(deathBurst, transform.position, Quaternion.Euler(Vector3.up));
        yield return new WaitForSeconds(0.1f);
        CamShake.instance.StartShake(0.5f, 1f);
        CamController.instance.zoomSpeed = 50f;
        CamController.instance.targetCamSize = CamController.instance.defaultCamSize;
        GameObject screenBits = Instantiate(screenPieces, transform.position, Quaternion.Euler(Vector3.up));
        screenBits.transform.SetParent(DeathManager.instance.gameObject.transform);
        screenBits.transform.localPosition = new Vector3(0f, 0f, 0f);
        screenBits.transform.localScale = new Vector3(40f, 40f, 40f);
    }

    public void Destroy()
    {
        gameObject.SetActive(false);
    }

    public void GrippedActions()
    {
        // Grip damage applies only while some enemy touches the ship, at most every 0.2 seconds. A
        // gripDamageCounter of 5 gives 0.5 + 0.5 = 1 damage per tick, which InflictDamage halves
        // to 0.5.
        if (touchCounter > 0 && Time.time > bloodTimer)
        {
            bloodTimer = Time.time + 0.2f;
            InflictDamage(gripEnemy.transform.position, 0.5f + (gripDamageCounter * 0.1f));
        }
    }

    public void SwitchWeapons(string nextName)
    {
        // Returning on the same name keeps prevWeapon from being overwritten.
        if (activeWeapon.myName == nextName) return;
        // Escape and stunned are never stored as prevWeapon, so EscapeWeapon switches back to a
        // real weapon.
        if (activeWeapon.myName != "escape" && activeWeapon.myName != "stunned") prevWeapon = activeWeapon;
        // If no weapon has this name, all are disabled and activeWeapon stays as it was.
        for (int i = 0; i < weaponsList.Count; i++)
        {
            if (weaponsList[i].myName == nextName)
            {
                activeWeapon = weaponsList[i];
                weaponsList[i].enabled = true;
            }
            else weaponsList[i].enabled = false;
        }
        HUD_Manager.instance.selecting = false;
        HUD_Manager.instance.ChangeWeaponTo(nextName);
        ShuffleHud.instance.SetHud(mySR.sprite);
    }

    public void RefillHealth(float refill)
    {
        health = Mathf.Clamp(health + refill, 0, maxHealth);
        HealthBar.instance.DrawBar(health);
    }

    public void RefillWeapons(float percent)
    {
        for (int i = 0; i < weaponsList.Count; i++)
        {
            if (weaponsList[i].myStats.hasAmmo)
            {
                // With maxAmmo 10 and percent 0.3 this adds 3, and the clamp below keeps the total
                // at or under 10.
                weaponsList[i].ammo += Mathf.RoundToInt(weaponsList[i].myStats.maxAmmo * percent);
                weaponsList[i].ammo = Mathf.Clamp(weaponsList[i].ammo, 0, weaponsList[i].myStats.maxAmmo);
            }
        }
    }

    public void CalculateEnemyCloseness()
    {
        // Totals restart from extraGrip every frame rather than accumulating.
        gripCounter = extraGrip;
        gripDamageCounter = 0;
        touchCounter = 0;

        // Indexes enemiesOnScreenScripts by the count of enemiesOnScreen, so the two lists must
        // stay the same length.
        for (var i = 0; i < EnemyManager.instance.enemiesOnScreen.Count; i++)
        {
            BaseEnemy target = EnemyManager.instance.enemiesOnScreenScripts[i];
            if (target.grip != 0f)
            {
                gripCounter += target.grip;
                gripDamageCounter += target.gripDamage;
            }
            if (target.touching) touchCounter++;
        }
    }

    public void Stun(Vector2 enemy, float stunLength, float force, float damage)
    {
        Vector2 relativePosition = new Vector2(enemy.x - transform.position.x, enemy.y - transform.position.y);
        // The ship is thrown directly away from the hit point at the given force.
        myRB.velocity = -relativePosition.normalized * force;
        // Switching first makes ReinableIn reach the stunned weapon rather than the one that was
        // active.
        SwitchWeapons("stunned");
        activeWeapon.ReinableIn(stunLength);
        TimeManager.instance.StartFreezeFrame(0.05f);
        InflictDamage(enemy, damage);
    }

    public void setGrip(GameObject gripTarg)
    {
        gripEnemy = gripTarg;
        bloodTimer = 0f;
        // The grip point is taken from the ship's position only when no enemy was counted as
        // touching in the last pass; otherwise the earlier point is kept.
        if (touchCounter == 0) gripPoint = transform.position;
        // The entry effects run only on the first grip, since EscapeWeapon's OnEnable sets
        // gripped.
        if (!gripped)
        {
            GameChanger.instance.camShaker.StartShake(0.2f, 0.3f);
            TimeManager.instance.StartFreezeFrame(0.2f);
            GameChanger.instance.camCont.zoomSpeed = 20;
            GameChanger.instance.camCont.targetCamSize = 3;
            SwitchWeapons("escape");
        }
    }

    public void OnCollisionEnter2D(Collision2D other)
    {
        // Hitting a wall stuns the ship for 1 second, pushes it away from the first contact point
        // at force 25 and deals 3 damage.
        if (other.gameObject.CompareTag("WALL")) Stun(other.contacts[0].point, 1f, 25f, 3f);
    }

    public void CycleWeapons(bool forward)
    {
        int weaponIndex = weaponsList.IndexOf(activeWeapon);
        if (forward && weaponIndex < weaponsList.Count - 1)
        {
            Debug.Log("Cycled Right, Found Weapon");
            weaponIndex++;
        }
        else if (forward && weaponIndex == weaponsList.Count - 1)
        {
            Debug.Log("Cycled Right, No Weapon");
            // Forward cycling wraps from the last index back to index 2, so indices 0 and 1 are
            // never reached by cycling; with five weapons, 4 goes to 2.
            weaponIndex = 2;//primaryIndex
        }
        else if (!forward && weaponIndex > 2)
        {
            Debug.Log("Cycled Left, Found Weapon");
            weaponIndex--;
        }
        else if (!forward && weaponIndex == 2)//primary
        {
            Debug.Log("Cycled Left, No Weapon");
            // Backward cycling wraps from index 2 to the last index.
            weaponIndex = weaponsList.Count - 1;
        }
        Debug.Log(weaponIndex);
        SwitchWeapons(weaponsList[weaponIndex].myName);
    }
}
