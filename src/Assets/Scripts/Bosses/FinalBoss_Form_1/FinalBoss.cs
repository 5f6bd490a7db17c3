/*
 * Runs the demon form of the final boss as a state machine. While active and idle, it counts
 * toward a scream that spawns enemies, a headbutt when the ship stays close, and a volley of acid
 * shots. Enemy names are drawn from weighted lists built in Start, one per phase, and TurnRed and
 * TurnWhite raise the phase and toughen every attack. When its health drops below zero it
 * deactivates itself and its hands, and EndGame plays the closing sequence.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FinalBoss : MonoBehaviour
{
  
    /// <summary>
    /// Shooting ends inside Shoot, but spawning and headbutt end only through SetIdle, TurnRed or
    /// TurnWhite.
    /// </summary>
    private bossState state;
    public Enemy[] enemies1;
    public Enemy[] enemies2;
    public Enemy[] enemies3;

    /// <summary>
    /// These are weighted pools: an entry with chance 3 appears three times, so against an entry
    /// with chance 1 it is picked 3 times in 4.
    /// </summary>
    private List<string> EnemyList1 = new List<string>();
    private List<string> EnemyList2 = new List<string>();
    private List<string> EnemyList3 = new List<string>();
    public Transform spawnPoint;

    public StandaloneHealthManager shm;
    public Animator myAnim;
    public Animator screenAnim;

    public Collider2D[] colliders;

    public AudioSource scream;
    public AudioSource deathScream;
    public FinalBossColours colourScript;

    public GameObject glassBreak;
    public GameObject credits;

    public FinalBossHand FB_lHand;
    public FinalBossHand FB_rHand;

    public Transform pupil;


    private int phase = 1;

    private int spawnNumber = 3;
    private float screamTimer;
    private float screamTarget = 12;
    public float handSpeed = 3;
    private float headButtTimer = 0;
    private float shootAttackTimer = 0;
    private float acidTimer;

    private float fireRate = 0.5f;


    private float bulletSpeed = 10;

    private float bulletSpread = 15;


    public bool active;

    void Start()
    {
        // The fight starts with slow drums and orchestra at half volume, and with the head drawn
        // behind and its colliders off.
        FinalBossMusicManager.instance.SetTrackVolumes(0, 0.5f, 0.5f, 0, 0);
        moveToBackground();
        
        foreach (Enemy enemy in enemies1)
        {
            // A chance of zero or less adds nothing. Each pool must end up non-empty for its
            // phase, or Spawn indexes an empty list.
            for (int i = 0; i < enemy.chance; i++)
            {
                EnemyList1.Add(enemy.enemyName);
            }
        }
        foreach (Enemy enemy in enemies2)
        {
            for (int i = 0; i < enemy.chance; i++)
            {
                EnemyList2.Add(enemy.enemyName);
            }
        }
        foreach (Enemy enemy in enemies3)
        {
            for (int i = 0; i < enemy.chance; i++)
            {
                EnemyList3.Add(enemy.enemyName);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (active)
        {
            if (state == bossState.idle)
            {
                CheckScream();
                CheckHeadButt();
                CheckShoot();
            }
        }

        if (state == bossState.shooting)
        {
            Shoot();
        }

        if (shm.health < 0)
        {
            Death();
        }

    }


    void CheckScream()
    {
        screamTimer += 1 * Time.deltaTime;

        if (screamTimer > screamTarget)
        {

            state = bossState.spawning;
            screamTimer = 0f;
            myAnim.SetTrigger("scream");
            
        }
    }

    void CheckHeadButt()
    {

        float distance = Vector2.Distance(transform.position, ShipMain.instance.transform.position);

        // The ship must stay within 3 units for over 0.2 s without a break; moving away resets the
        // count.
        if (distance < 3 )
        {
            
            headButtTimer += 1 * Time.deltaTime;

            if (headButtTimer > 0.2f)
            {
                state = bossState.headbutt;
                headButtTimer = 0 ;
                
                myAnim.SetTrigger("headbutt");
            }
        }
        else
        {
            headButtTimer = 0;
        }
    }

    void CheckShoot()
    {
        // The timer grows only while the animator's shooting flag is off, so a volley begins after
        // 7 s of idle time without shooting.
        if (!myAnim.GetBool("shooting"))
        {
           shootAttackTimer += 1 * Time.deltaTime;

            if (shootAttackTimer > 7)
            {
                shootAttackTimer = 0;
                myAnim.SetBool("shooting", true);
                state = bossState.shooting;
            } 
            
        }
        
    }


    void moveToForeground()
    {
        colourScript.SetForeground();
        foreach (Collider2D col in colliders)
        {
            col.enabled = true;

        }
    }

    void moveToBackground()
    {
        colourScript.SetBackground();
        foreach (Collider2D col in colliders)
        {
            col.enabled = false;

        }
    }

    public void Shoot()
    {
        acidTimer += 1 * Time.deltaTime;
        // This continues the timer that CheckShoot zeroed, so a volley lasts just over 8 s; at a
        // fire rate of 0.5 that is about 16 shots.
        shootAttackTimer += 1 * Time.deltaTime;

        if (acidTimer > fireRate)
        {
            Vector3 diff = ShipMain.instance.transform.position - pupil.position;
            // Atan2 gives the angle from the +x axis, and subtracting 90 turns the object's up
            // axis toward the ship. For example, a ship straight to the right gives −90.
            float zRot = Mathf.Atan2(diff.y, diff.x) * Mathf.Rad2Deg - 90;

            GameObject proj = PoolManager.instance.pools["spit"].GetObject(
                pupil.position, Quaternion.Euler(new Vector3(0, 0, zRot + Random.Range(-bulletSpread, bulletSpread))));
            Projectile ps = proj.GetComponent<Projectile>();

            ps.speed = bulletSpeed;
            acidTimer = 0;
        }

        if (shootAttackTimer > 8)
        {
            shootAttackTimer = 0;
            myAnim.SetBool("shooting", false);
            state = bossState.idle;
        }

    }


    public IEnumerator Spawn()
    {
        
        scream.Play();

        // Spawns spawnNumber enemies 0.2 s apart. Each is flung from the spawn point at a
        // whole-degree angle from 140 to 219 and a speed from 30 to 59.
        for (int iter = 0; iter < spawnNumber; iter++)
        {
            string enemy;
            if (phase == 1)
            {
                enemy = EnemyList1[Random.Range(0, EnemyList1.Count)];
            }
            else if (phase == 2)
            {
                enemy = EnemyList2[Random.Range(0, EnemyList2.Count)];

            }
            else
            {
                enemy = EnemyList3[Random.Range(0, EnemyList3.Count)];

            }

            float zRot = Random.Range(140, 220);
            GameObject spawnedEnemy = PoolManager.instance.enemyPools[enemy].GetObject(
                spawnPoint.position, Quaternion.Euler(new Vector3(0, 0, zRot)));
            BaseEnemy bs = spawnedEnemy.GetComponent<BaseEnemy>();

            bs.SetVelocity(Random.Range(30, 60));
            yield return new WaitForSeconds(0.2f);
        }
    }

    public void Death()
    {
        DeActivate();
        state = bossState.dying;
        // colourScript.form follows the phase set by TurnRed and TurnWhite: forms 1 and 2 fade the
        // screen, and form 3 plays the death animation.
        if (colourScript.form <= 2)
        {
            screenAnim.SetTrigger("fade");

        }
        else if(colourScript.form == 3)
        {
            myAnim.SetTrigger("death");
        }
    }

    /// <summary>
    /// Phase 2 settings: health 40, four enemies per scream every 10 s, hands at speed 7, and shots
    /// every 0.3 s at speed 15 with 25° spread.
    /// </summary>
    public void TurnRed()
    {
        state = bossState.idle;
        
        phase = 2;

        FinalBossMusicManager.instance.SetTrackVolumes(0, 0, 0.5f, 0.4f, 0);
        colourScript.form = 2;
        shm.MaxHealth = 40;
        shm.health = 40;

        spawnNumber = 4;
        screamTarget = 10;
        handSpeed = 7;

        bulletSpread = 25;
        bulletSpeed = 15;

        fireRate = 0.3f;

    }

    /// <summary>
    /// Phase 3 raises the same values again: five enemies, a scream every 8 s, hands at speed 9,
    /// and shots every 0.15 s at speed 20 with 35° spread.
    /// </summary>
    public void TurnWhite()
    {
        state = bossState.idle;
        phase = 3;

        FinalBossMusicManager.instance.SetTrackVolumes(0, 0, 0.6f, 0, 0.5f);
        colourScript.form = 3;
        shm.MaxHealth = 40;
        shm.health = 40;

        spawnNumber =5;
        screamTarget = 8;
        handSpeed = 9;

        bulletSpread = 35;
        bulletSpeed = 20;

        fireRate = 0.15f;

    }

    /// <summary>
    /// Uses real-time waits, so it still advances if the time scale is zero. About 5.5 s pass
    /// between the scream and the credits.
    /// </summary>
    public IEnumerator EndGame()
    {
        deathScream.Play();

        yield return new WaitForSecondsRealtime(0.5f);
        EnemyManager.instance.KillAll();
        CamShake.instance.StartShake(10f, 0.7f);

        yield return new WaitForSecondsRealtime(4f);
        glassBreak.SetActive(true);
        FinalBossMusicManager.instance.SetTrackVolumes(0, 0, 0, 0, 0);
        yield return new WaitForSecondsRealtime(1f);
        credits.SetActive(true);

        shm.gameObject.SetActive(false);
        ShipMain.instance.gameObject.SetActive(false);
        StatsHolder.instance.chapter = 5;
        StatsHolder.instance.completed = true;
    }

    /// <summary>
    /// The hands read their own active flag, so clearing it stops them reaching as well.
    /// </summary>
    public void DeActivate()
    {
        active = false;
        FB_lHand.active = false;
        FB_rHand.active = false;
    }

    public void SetIdle()
    {
        state = bossState.idle;
    }


    public enum bossState
    {
        idle,
        spawning,
        shooting,
        headbutt,
        dying,
    }

    /// <summary>
    /// Serializable so that the inspector can edit the name and weight pairs.
    /// </summary>
    [System.Serializable]
    public class Enemy
    {
        public string enemyName;
        public int chance;
    }

}
