/*
 * Runs the marionette form as a state machine. While idle it drifts toward the ship, and it
 * periodically sprints at the ship, bursts out groups of enemies and shakes when the ship sits
 * close. Its checks leave idle together with an animator trigger, and SetRun or SetIdle move it on
 * from there. On start it takes over the music, registers with FinalBossManager and builds
 * weighted enemy pools, one per phase. TurnRed and TurnWhite recolour it and refill its health,
 * and TurnRed also raises its speeds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MarionetScript : MonoBehaviour
{
    private bossState state;

    public Rigidbody2D myRB;
    public Animator myAnim;
    public StandaloneHealthManager shm;
    public Transform followPoint;

    /// <summary>
    /// These timers advance only while idle, and the colour changes do not reset them.
    /// </summary>
    private float spawnTimer;
    private float runStartTimer;
    private float runTimer;

    public Enemy[] enemies1;
    public Enemy[] enemies2;
    public Enemy[] enemies3;

    private List<string> EnemyList1 = new List<string>();
    private List<string> EnemyList2 = new List<string>();
    private List<string> EnemyList3 = new List<string>();

    private int idleSpeed = 3;
    private int runSpeed = 8;

    private float runLength = 3;
    private float spawnLength = 8;

    private int phase = 1;

    public BodyPart[] bodyParts;
    public MarionetStringScript[] strings;
    public SpriteRenderer[] sprites;
    public SpriteRenderer[] outlines;

    public Color SecondFormColour;
    public Color ThirdFormColour;


    public Gradient lineGradient2;
    public Gradient lineGradient3;


    public void Start()
    {

        // Sets the music override flag and fades the regular music to zero; the boss tracks then
        // start with only the creepy drums.
        GameChanger.instance.overrideMusicSwitcher = true;
        MusicManager.instance.SetTrackFade(10, 10, 10, 10);
        MusicManager.instance.SetTrackVolumes(0, 0, 0, 0);

        // The marionette re-registers on every start, so the manager's references point at this
        // instance.
        FinalBossManager.instance.marionet = gameObject;
        FinalBossManager.instance.marionetScript = this;

        // Same weighting as the demon: chance is the number of copies, and an empty pool makes
        // Spawn fail for that phase.
        foreach (Enemy enemy in enemies1)
        {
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


        CamController.instance.defaultCamSize = 10;
        GameChanger.instance.SetCamSize(CamController.instance.defaultCamSize, 3);
        FinalBossMusicManager.instance.SetTrackVolumes(0.6f, 0, 0, 0, 0);
    }



    private void Update()
    {
        if (state == bossState.running)
        {

            // The direction is measured from followPoint, not from the body's origin.
            Vector2 dir = (ShipMain.instance.transform.position - followPoint.transform.position).normalized;
            runTimer += 1 * Time.deltaTime;

            // The frame that ends the run still applies runSpeed; idle speed takes over on the
            // next frame.
            if (runTimer > runLength)
            {
                runTimer = 0;
                myAnim.SetBool("run", false);
                state = bossState.idle;
            }

            myRB.velocity = dir * runSpeed;
        }
        else if (state == bossState.idle)
        {

            Vector2 dir = (ShipMain.instance.transform.position - followPoint.transform.position).normalized;
            myRB.velocity = dir * idleSpeed;

            // All three checks run in the same frame. If more than one fires, the last state
            // written wins, so shaking overrides spawning, though every animator trigger still
            // fires.
            CheckRun();
            CheckSpawn();
            CheckSides();
        }
    }

    public void CheckSpawn()
    {
        spawnTimer += 1 * Time.deltaTime;

        if (spawnTimer > spawnLength)
        {
            spawnTimer = 0;
            myAnim.SetTrigger("spawn");
            state = bossState.spawning;
        }

    }
    public void CheckSides()
    {
        float xDif = Mathf.Abs(ShipMain.instance.transform.position.x - followPoint.transform.position.x);
        float yDif = Mathf.Abs(ShipMain.instance.transform.position.y - followPoint.transform.position.y);

        // There is no timer here, so shaking starts on the first idle frame that the ship is this
        // close.
        if (xDif < 3 && yDif < 2)
        {

            myAnim.SetTrigger("shake");
            state = bossState.shaking;
        }

    }

    public void CheckRun()
    {
        runStartTimer += 1 * Time.deltaTime;
        // After 6 idle seconds it raises the run flag and leaves idle; the actual sprint begins
        // only when SetRun is called.
        if (runStartTimer > 6)
        {

            runStartTimer = 0;
            myAnim.SetBool("run", true);
            state = bossState.spawning;
        }


    }

    public void SetRun()
    {
        state = bossState.running;
    }

    public IEnumerator Spawn()
    {
        // One enemy type is chosen per burst, so all four spawned enemies match.
        string enemy =string.Empty;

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

        // Four copies are spawned 0.05 s apart, each thrown from followPoint at a whole-degree
        // angle from 0 to 359 with speed 30.
        for (int i = 0; i < 4; i++)
        {
            float zRot = Random.Range(0, 360);
            GameObject spawnedEnemy = PoolManager.instance.enemyPools[enemy].GetObject(
                followPoint.transform.position, Quaternion.Euler(new Vector3(0, 0, zRot)));
            BaseEnemy bs = spawnedEnemy.GetComponent<BaseEnemy>();

            bs.SetVelocity(30);
            yield return new WaitForSeconds(0.05f);
        }

    }

    public void SetIdle()
    {
        state = bossState.idle;
    }

    public void Death()
    {
        foreach(MarionetStringScript s in strings)
        {
            s.dead = true;
        }
        state = bossState.dying;
        myAnim.SetTrigger("dead");


    }

    /// <summary>
    /// Passes straight through to FinalBossManager, which advances the fight's form.
    /// </summary>
    public void NextForm()
    {
        FinalBossManager.instance.NextForm();
    }


    /// <summary>
    /// Phase 2: louder creepy drums with metal, the second-form colour on strings and sprites,
    /// health refilled to 100, idle speed 6, run speed 10 for 4 s, and a burst every 6 s.
    /// </summary>
    public void TurnRed()
    {
        phase = 2;
        FinalBossMusicManager.instance.SetTrackVolumes(1f, 0.0f, 0.0f, 0.4f, 0);

        foreach (MarionetStringScript marionetString in strings)
        {
            marionetString.myLine.colorGradient = lineGradient2;
        }

        foreach(SpriteRenderer sprite in sprites)
        {
            sprite.color = SecondFormColour;
        }

        shm.MaxHealth = 100;
        shm.health = 100;

        idleSpeed = 6;
        runSpeed = 10;
        runLength = 4;
        spawnLength = 6;

        SetIdle();
    }

    /// <summary>
    /// Phase 3 keeps the phase 2 speeds and music targets. It swaps each body part to its skeleton
    /// sprite, hides the outlines and refills health to 100.
    /// </summary>
    public void TurnWhite()
    {
        phase = 3;

        FinalBossMusicManager.instance.SetTrackVolumes(1f, 0.0f, 0.0f, 0.4f, 0);

        foreach(BodyPart part in bodyParts)
        {
            part.myRend.color = ThirdFormColour;
            part.myRend.sprite = part.skeletonSprite;
        }

        foreach (SpriteRenderer sprite in outlines)
        {
            sprite.enabled = false;

        }

        foreach (MarionetStringScript marionetString in strings)
        {
            marionetString.myLine.colorGradient = lineGradient3;
        }

        shm.MaxHealth = 100;
        shm.health = 100;
        SetIdle();




    }

    public enum bossState
    {
        idle,
        shaking,
        spawning,
        running,
        dying,

    }

    /// <summary>
    /// Serializable name-and-weight pair edited in the inspector.
    /// </summary>
    [System.Serializable]
    public class Enemy
    {
        public string enemyName;
        public int chance;
    }

    [System.Serializable]
    public class BodyPart
    {
        public string name;
        public SpriteRenderer myRend;
        public Sprite skeletonSprite;
    }

}
