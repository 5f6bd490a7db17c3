/*
 * Base class for pooled 2D enemies. OnEnable resets health, flags and eyes, registers the enemy
 * with EnemyManager, and starts a timer that sets active after innactiveTime. Each frame, Update
 * calls the overridable IdleMove while the enemy is active and alive and the player lives; once
 * the player has died it calls PlayerIsDead instead. Subclasses steer by calling SetTarget to
 * compute angleToTarget, then RotateToTarget, then SetVelocity, which pushes along transform.up.
 * Damage goes through InflictDamage, which either starts a knockback coroutine or calls OnDeath
 * for effects and pooled drops. Collisions are routed by tag to the empty hooks ShipHit, WallHit
 * and EnemyHit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BaseEnemy : MonoBehaviour
{

    /// <summary>
    /// Gates IdleMove. It is false after enable until ActivateIn finishes, and during Knockback, so
    /// the enemy does not steer while being pushed.
    /// </summary>
    [HideInInspector]
    public bool active = true;

    /// <summary>
    /// Cleared by OnDeath, so a second lethal hit does not run OnDeath again.
    /// </summary>
    [HideInInspector]
    public bool alive = true;

    [Header("Components")]
    public bool trap;
    public Animator myAnim;
    public Rigidbody2D rbe;
    public SpriteRenderer myRend;
    public AudioSource excitePlayer;
    public AudioSource deathPlayer;

    [Header("Properties")]
    public string enemyType;
    public float maxHealth;
    public float health;
    public float turnRate;
    /// <summary>
    /// CheckExcitement compares distanceFromPlayer with the square of this range, and gripping does
    /// the same with gripRange, so distanceFromPlayer is read as a squared distance.
    /// </summary>
    public float excitementRange;
    public float dangerFactor;
    public float innactiveTime;
    /// <summary>
    /// Freeze-frame length passed to TimeManager on death; a hit the enemy survives uses half of
    /// it.
    /// </summary>
    public float freezeTime;

    [Header("Drop Rates")]
    public int coins;
    
    [Header("Eyes")]
    public GameObject[] myEyes;
    /// <summary>
    /// Used in parallel with myEyes: the eye loops run to myEyes.Length but index this array, so it
    /// needs at least as many entries.
    /// </summary>
    public EyeScript[] myEyeScripts;

    [Header("AudioClips")]
    public AudioClip[] deathSounds;
    public AudioClip[] excitedSounds;

    [Header("Grip Properties")]
    public float gripStrength;
    public float gripFollowSpeed;
    public float gripDamage;
    public float gripRange;
    [HideInInspector]
    public float grip;
    [HideInInspector]
    public BaseCRTEffect crt;

    [HideInInspector]
    public bool touching;
    [HideInInspector]
    public bool excited;
    [HideInInspector]
    public bool invinsible;

    [HideInInspector]
    public Vector3 target;
    [HideInInspector]
    public Vector2 direction;
    [HideInInspector]
    public Quaternion angleToTarget;
    [HideInInspector]
    public float distanceFromPlayer;




    private void Awake() {
        // Looked up in Awake because Awake runs once, while OnEnable runs again on every reuse
        // from a pool.
        crt = FindObjectOfType(typeof(BaseCRTEffect)) as BaseCRTEffect;
    }

    /// <summary>
    /// Runs each time the object is taken from a pool, restoring the state that OnDeath and
    /// Knockback change. RotateToTarget runs before SetVelocity so the launch speed of 20 follows
    /// the eased facing.
    /// </summary>
    public void OnEnable() {
        distanceFromPlayer = 1000;
        RotateToTarget();
        health = maxHealth;
        alive = true;
        active = false;
        ActivateEyes();
        SetVelocity(20f);
        EnemyManager.instance.AddEnemy(gameObject);
        // Runs after the base reset, so overrides such as NanoBot's size and health changes are
        // not overwritten by the line setting health to maxHealth.
        AdditionalStartFunctions();

        StartCoroutine(ActivateIn());
    }

    public virtual void AdditionalStartFunctions()
    {

    }

    /// <summary>
    /// Uses scaled time, so a lowered timeScale delays activation.
    /// </summary>
    public IEnumerator ActivateIn()
    {
        yield return new WaitForSeconds(innactiveTime);
        active = true;
    }

    public virtual void Update()
    {
        // This branch checks active but not alive, so a dead enemy that is still active also runs
        // PlayerIsDead each frame after the ship dies.
        if (ShipMain.dead && active)
        {
            PlayerIsDead();
            return;
        }

        if (active && alive && !ShipMain.dead)
        {
            IdleMove();
        }
    }

    /// <summary>
    /// Toggles only on a crossing. Entering the squared range sets the excited eye animation and
    /// plays a random clip at pitch 0.8 to 1.2; leaving the range undoes both. At exactly the
    /// boundary nothing changes. excitedSounds must be non-empty, because an empty array gives
    /// index 0.
    /// </summary>
    public void CheckExcitement()
    {
        if (distanceFromPlayer < excitementRange * excitementRange && !excited)
        {
            excited = true;
            SetEyes("excited", true);
            PlayAudioClip(excitePlayer, excitedSounds[Random.Range(0, excitedSounds.Length)], 0.5f, Random.Range(0.8f, 1.2f));
        }

        if (distanceFromPlayer > excitementRange * excitementRange && excited)
        {
            excited = false;
            SetEyes("excited", false);
            excitePlayer.Stop();
        }
    }
    
    public void PlayAudioClip(AudioSource source, AudioClip clip, float volume, float pitch)
    {
        // Skipped while the player is dead, so death sounds are silent after the ship dies.
        if(!ShipMain.dead)
        {
            source.clip = clip;
            source.volume = volume;
            source.pitch = pitch;
            source.Play();
        }
    }

    public void Silence()
    {
        excitePlayer.Stop();
    }

    public virtual void IdleMove()
    {
        
    }

    public virtual void PlayerIsDead()
    {

    }

    public void SpawnParticles(Transform location, Color color, float size)
    {
        // Particle effects are skipped entirely at 30 fps or less.
        if (FrameCounter.m_lastFramerate > 30.0f)
        {
            GameObject particle = PoolManager.instance.effectPools["explosion"].GetObject(location.position, location.rotation);
            ParticleHelper helper = particle.GetComponent(typeof(ParticleHelper)) as ParticleHelper;
            helper.SetColor(color);
            helper.SetSize(new Vector3(size, size, size));
        }

    }

    /// <summary>
    /// Only stores angleToTarget; nothing turns until RotateToTarget is called. The -90 converts
    /// the Atan2 angle, measured from +x, into a rotation of transform.up: a target straight above
    /// gives 90 - 90 = 0, the identity. An offset of 180 faces away, which is how runFromPlayer
    /// uses it.
    /// </summary>
    public void SetTarget(Vector3 setTo, float offset = 0)
    {
        target = setTo;
        Vector3 dif = (target - transform.position);
        float getAngle = (Mathf.Atan2(dif.y, dif.x) * Mathf.Rad2Deg) - 90 + offset;
        angleToTarget = Quaternion.AngleAxis(getAngle, Vector3.forward);
    }

    /// <summary>
    /// Uses the stored target rather than reading the player, and turns instantly instead of
    /// easing.
    /// </summary>
    public void SnapToPlayer()
    {
        direction = new Vector2(target.x - transform.position.x, target.y - transform.position.y);
        transform.up = direction;
    }

    public void RotateToTarget()
    {
        // The factor deltaTime*turnRate eases the rotation. For example, turnRate 5 at 60 fps
        // closes about 8% of the remaining angle per frame. Slerp clamps factors above 1, which
        // snaps straight to the target.
        transform.rotation = Quaternion.Slerp(transform.rotation, angleToTarget, Time.deltaTime * turnRate);
    }

    public void LookAtTarget(Quaternion targetAngle) {
        for(int i =0;i<myEyes.Length;i++) {
            myEyeScripts[i].RotateToTarget(targetAngle);
        }
    }

    public void runFromPlayer()
    {
        SetTarget(ShipMain.instance.transform.position, 180);
        RotateToTarget();
    }

    public void SetVelocity(float speed)
    {
        // The direction comes from the current facing, so call this after rotating; a negative
        // speed pushes the enemy backwards.
        rbe.velocity = transform.up * speed;
    }

    public void DestroyEnemy()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// timeStop is not read here. Health keeps falling on hits after death, but OnDeath runs only
    /// once because alive is checked first. A hit the enemy survives shakes the camera, spawns
    /// small particles, freezes frames if the sprite is visible, then starts Knockback.
    /// </summary>
    public virtual void InflictDamage(float damage, float knockback, float timeStop, Vector2 bullet)
    {
        if (invinsible)
            return;

        health -= damage;

        if (health <= 0)
        {
            if (alive)
                OnDeath();
        }
        else 
        {
            GameChanger.instance.camShaker.StartShake(0.1f,0.1f);
            SpawnParticles(transform, myRend.color, 0.2f);
            if (myRend.isVisible)
            {
                TimeManager.instance.StartFreezeFrame(freezeTime / 2);
            }

            StartCoroutine(Knockback(knockback, bullet));
        }
    }

    public virtual void OnDeath()
    {
        // Stops IdleMove. OnDeath itself never disables the object; DestroyEnemy does that.
        alive = false;

        if (deathSounds.Length > 0) {
            PlayAudioClip(deathPlayer, deathSounds[Random.Range(0, deathSounds.Length)], Random.Range(0.6f, 0.8f), Random.Range(0.8f, 1.2f));
        }

        AudioManager.instance.Play("bigBlast");
        GameChanger.instance.camShaker.StartShake(0.4f, 0.2f);
        SetVelocity(0);
        SpawnParticles(transform, myRend.color, 0.4f);
        transform.up = Vector3.up;
        DeactivateEyes();
        myAnim.SetTrigger("dead");
        SpawnItems(transform);

        if (myRend.isVisible)
        {
            TimeManager.instance.StartFreezeFrame(freezeTime);
        }
    }

    /// <summary>
    /// Each drop rolls an integer from 1 to 100, since integer Random.Range excludes its max. A
    /// drop spawns when the roll exceeds the upgrade stat, so a stat of 70 gives a 30% chance.
    /// Coins spawn coins plus the truncated soulDrop stat, each at a random whole-degree angle.
    /// </summary>
    public void SpawnItems(Transform location)
    {
        float ammoDrop = UnityEngine.Random.Range(1, 101);
        if (ammoDrop > StatsHolder.instance.GetUpgradeStat("ammoDrop",1))
        {
            float rotation = UnityEngine.Random.Range(0, 360);
            GameObject drop = PoolManager.instance.pools["ammo"].GetObject(location.position, Quaternion.Euler(new Vector3(0, 0, rotation)));
        }

        float healthDrop = UnityEngine.Random.Range(1, 101);
        if (healthDrop > StatsHolder.instance.GetUpgradeStat("healthDrop", 1))
        {
            float rotation = UnityEngine.Random.Range(0, 360);
            GameObject drop = PoolManager.instance.pools["health"].GetObject(location.position, Quaternion.Euler(new Vector3(0, 0, rotation)));
        }

        int soulDrop = coins + (int)StatsHolder.instance.GetUpgradeStat("soulDrop",1);
        for (int i = 0; i < soulDrop; i++)
        {
            float dir = UnityEngine.Random.Range(0, 360);
            GameObject drop = PoolManager.instance.pools["coins"].GetObject(location.position, Quaternion.Euler(new Vector3(0, 0, dir)));
        }

        
        // In Arcade mode, also feeds maxHealth*5 to the score bar.
        if (StatsHolder.instance.Arcade)
        {
            ScoreBar.instance.AddJuice(maxHealth * 5, 1);
            return;
        }

    }

    /// <summary>
    /// Pushes directly away from the hit point and suspends steering for force/5 seconds of real
    /// time, clamped to 0.01 to 2. For example, force 20 gives 4, which is clamped to 2 seconds.
    /// Real time keeps freeze frames from lengthening it. The local direction hides the field of
    /// the same name.
    /// </summary>
    public IEnumerator Knockback(float force, Vector2 effector)
    {
        active = false;
        Vector2 direction = new Vector2(transform.position.x - effector.x, transform.position.y - effector.y);
        rbe.velocity = direction.normalized * force;
        yield return new WaitForSecondsRealtime(Mathf.Clamp(force / 5, 0.01f, 2f));
        active = true;
    }

    public void SetEyes(string parameter, bool transistionTo)
    {
        for (int i = 0; i < myEyes.Length; i++)
        {
            myEyeScripts[i].SetAnim(parameter, transistionTo);
        }
    }

    public void SetEyesColour(Color colour)
    {
        for (int i = 0; i < myEyes.Length; i++)
        {
            myEyeScripts[i].SetColour(colour);
        }
    }

    public void DeactivateEyes()
    {
        for (int i = 0; i < myEyes.Length; i++)
        {
            myEyeScripts[i].Deactivate();
        }
    }

    public void ActivateEyes()
    {
        for (int i = 0; i < myEyes.Length; i++)
        {
            myEyeScripts[i].Activate();
        }
    }

    public virtual void WallHit()
    {

    }

    public virtual void ShipHit()
    {

    }

    public virtual void EnemyHit(GameObject hit)
    {

    }

    /// <summary>
    /// Tags are checked independently, and each matching hook runs.
    /// </summary>
    private void OnCollisionEnter2D(Collision2D Other)
    {
        if (Other.gameObject.CompareTag("PLAYER"))
        {
            ShipHit();
        }

        if (Other.gameObject.CompareTag("WALL"))
        {
            WallHit();
        }

        if (Other.gameObject.CompareTag("ENEMY"))
        {
            EnemyHit(Other.gameObject);
        }
       
    }

    private void OnCollisionExit2D(Collision2D Other)
    {
        if (Other.gameObject.CompareTag("PLAYER"))
        {
            touching = false;
        }
    }

    /// <summary>
    /// Pairs with AddEnemy in OnEnable, so EnemyManager drops enemies returned to the pool.
    /// </summary>
    public void OnDisable()
    {
        distanceFromPlayer = 100;
        EnemyManager.instance.RemoveEnemyFromList(gameObject);
    }

    /// <summary>
    /// Steers at the player and follows at gripFollowSpeed until touching, then holds still. grip
    /// is zeroed once the squared distance exceeds gripRange squared.
    /// </summary>
    public virtual void gripping()
    {
        SetTarget(GameChanger.instance.player.transform.position, 0);
        RotateToTarget();
        if (!touching)
        {
            SetVelocity(gripFollowSpeed);
        }
        else
        {
            SetVelocity(0);
        }

        if (distanceFromPlayer > gripRange * gripRange)
        {
            grip = 0;
        }

    }

    /// <summary>
    /// No stun while the ship's active weapon is named escape. The arguments are passed on
    /// reordered: length, then force, then damage.
    /// </summary>
    public void Stun(float stunLength, float stunDamage, float stunForce)
    {
        if (ShipMain.instance.activeWeapon.name != "escape")
        {
            ShipMain.instance.Stun(gameObject.transform.position, stunLength, stunForce, stunDamage);
        }
    }

    public void SetInvincible(float time)
    {
        StartCoroutine(InvincibilityRoutine(time));
    }

    /// <summary>
    /// Waits in real time, so freeze frames do not extend invincibility. If calls overlap, the
    /// first one to finish clears invinsible.
    /// </summary>
    IEnumerator InvincibilityRoutine(float time)
    {
        invinsible = true;
        yield return new WaitForSecondsRealtime(time);
        invinsible = false;
    }
}
