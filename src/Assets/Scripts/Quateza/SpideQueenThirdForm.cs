/*
 * Drives a spider boss's final form. Start sets the music, battle bounds and camera size, and each
 * frame CheckPlayer uses the ship's position to trigger slap or scream animations. ScreamSpawn and
 * DeathSequence are coroutines that release pooled spiders and coins, and Death guards the death
 * trigger so that it runs once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpideQueenThirdForm : MonoBehaviour
{
    public Animator myAnim;
    public AudioSource scream, death;
    /// <summary>
    /// Seconds the ship has spent above y = -3, and seconds since the last scream.
    /// </summary>
    float slapCounter;
    float screamCounter;
    Vector2 hitPoint;
    bool dead;
    public GameObject headExploder;

    // Start is called before the first frame update
    void Start()
    {
        GameChanger.instance.overrideMusicSwitcher = true;
        MusicManager.instance.SetTrackFade(0.1f, 0.1f, 10, 10);
        MusicManager.instance.SetTrackVolumes(0, 0, 1, 0.2f);
        GameChanger.instance.SetBattleBounds(42, 24);
        CamController.instance.defaultCamSize = 12;
        GameChanger.instance.SetCamSize(CamController.instance.defaultCamSize, 3);
    }

    // Update is called once per frame
    void Update()
    {
        if (DeathManager.instance.blackedOut)
        {
            Destroy(gameObject);
        }
        CheckPlayer();
    }
    void CheckPlayer()
    {
        // Slap time builds up only while the ship is above y = -3. After 2 s of that, the queen
        // slaps on the ship's side of x = 0.
        if (ShipMain.instance.transform.position.y > -3)
        {
            slapCounter += 1 * Time.deltaTime;
        }
        screamCounter += 1 * Time.deltaTime;
        if (slapCounter > 2)
        {
            slapCounter = 0;
            if (ShipMain.instance.transform.position.x < 0)
            {
                myAnim.SetTrigger("leftslap");
            }
            else
            {
                myAnim.SetTrigger("rightslap");
            }
        }
        else
        {
            // Screams are checked only on frames with no slap. The counter keeps growing while the
            // ship stays at y = 0 or above, so the scream fires as soon as the ship drops below 0.
            if (screamCounter > 10)
            {
                if (ShipMain.instance.transform.position.y < 0)
                {
                    screamCounter = 0;
                    myAnim.SetTrigger("scream");
                }
            }
        }
    }
    public IEnumerator ScreamSpawn()
    {
        scream.Play();
        // Integer Random.Range excludes the maximum, giving 8 to 15 spiders. They launch 0.1 s
        // apart at speeds of 10 to 49, aimed between 140 and 219 degrees.
        int spiders = Random.Range(8, 16);
        CamShake.instance.StartShake(2, 0.2f);
        for (int i = 0; i < spiders; i++)
        {
            float zRot = Random.Range(140, 220);
            GameObject spider = PoolManager.instance.enemyPools["creeper"].GetObject(transform.position, Quaternion.Euler(new Vector3(0, 0, zRot)));
            BaseEnemy bs = spider.GetComponent<BaseEnemy>();
            bs.innactiveTime = 1;
            bs.SetVelocity(Random.Range(10, 50));
            yield return new WaitForSeconds(0.1f);
        }
    }
    public void ExplodeHead()
    {
        StartCoroutine(DeathSequence());
    }
    public IEnumerator DeathSequence()
    {
        MusicManager.instance.SetTrackVolumes(0f, 0f, 0f, 0.1f);
        headExploder.SetActive(true);
        ShipMain.instance.overrideTimeSheild = true;
        death.Play();
        CamShake.instance.StartShake(5, 0.3f);
        // Spawns 200 coins at 0.025 s of real time each, so about 5 s regardless of time scale;
        // purify starts on the sixth coin.
        for (int i = 0; i < 200; i++)
        {
            if (i == 5)
            {
                PurificationManager.instance.CallPurify(6);
            }
            float zRot = Random.Range(140, 220);
            GameObject coin = PoolManager.instance.pools["coins"].GetObject(headExploder.transform.position, Quaternion.Euler(new Vector3(0, 0, zRot)));
            Rigidbody2D rb = coin.GetComponent<Rigidbody2D>();
            rb.velocity = coin.transform.up * Random.Range(0, 150);
            yield return new WaitForSecondsRealtime(0.025f);
        }
    }
    public void Death()
    {
        // The dead flag makes repeat calls do nothing, so KillAll and the trigger fire once.
        if (!dead)
        {
            dead = true;
            EnemyManager.instance.KillAll();
            //animator gets set to death
            myAnim.SetTrigger("death");
        }
    }
}
