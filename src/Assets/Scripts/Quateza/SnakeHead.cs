/*
 * Runs a segmented snake boss. Start builds a chain of shrinking tail segments that each trail the
 * one ahead, and FixedUpdate, while alive, picks a movement from attackID in SetState and then
 * drags the tail along with Updatetail. SwapAttacks rerolls attackID every five seconds, and each
 * attack hands back to "follow" when done, using miscCounter as its shared timer. Hits from
 * InflictDamage and from segments only add to damageBuildUp, which DealDamage drains into health
 * every half second, moving through phases two and three and then the death animation as health
 * falls.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SnakeHead : BaseEnemy
{
    public float boostSpeed;
    public float fSpeed = 4f;
    public bool offsetUp;
    /// <summary>
    /// Selects the branch in SetState. It is moved off "follow" by SwapAttacks, SkinnedAnimation
    /// and DeathAnimation, and TailSpin, BigYakRoutine, LilSpit and ChargeAttack set it back to
    /// "follow" when they finish.
    /// </summary>
    private string attackID = "follow";
    private float leading;
    public float straightenSpeed;
    public float offset = 30f;
    public GameObject snake_tail_prefab;
    /// <summary>
    /// Segment objects and their snakeTail scripts sit at matching indexes: index 0 is next to the
    /// head and the last index is the tip of the tail.
    /// </summary>
    public List<GameObject> snake_tail = new List<GameObject>();
    public List<snakeTail> snake_tail_scripts = new List<snakeTail>();
    public GameObject ship;
    private Vector3 shipTarget;
    public bool dead;
    public int number_of_segments;
    private float tail_scale = 0.25f;
    /// <summary>
    /// Anchor that the first segment snaps to; each later segment snaps to the childReturnPos of
    /// the segment ahead of it.
    /// </summary>
    public Transform childReturnPos;
    //Health
    public int phase = 1;
    private int spitAmount = 20;
    /// <summary>
    /// Damage waiting to be applied. DealDamage moves at most 2.5 of it into health each half
    /// second and discards any remainder.
    /// </summary>
    public float damageBuildUp;
    public GameObject bloodBurst;
    public AudioSource scream;
    public AudioSource splat;
    public BoxCollider2D leftFang;
    public BoxCollider2D rightFang;
    public Animator headAnim, tailAnim;
    public snakeTail endOfTail;
    private bool inBattleGrounds;
    private bool offScreen;
    //Colours
    public Color phaseOneColour, phaseTwoColour, phaseThreeColour;

    //Sound Effects
    [Header("Sound Effects")]
    public AudioClip screechSound;
    public AudioClip chargeSound;
    public AudioClip bigYakSound;
    public AudioClip[] yakSounds;
    public AudioClip[] skeletonSounds;

    /// <summary>
    /// Timer shared by whichever attack is running. Most attacks treat 0 as "not started yet", so
    /// it is reset to 0 whenever control returns to follow.
    /// </summary>
    private float miscCounter;
    private int spitCounter;
    private bool yakking;
    /// <summary>
    /// While true, DealDamage returns at once, so hits keep piling into damageBuildUp and are
    /// clamped to 2.5 on the first tick after it clears.
    /// </summary>
    private bool invinsible;
    private bool waiting;
    private int thirdFormWaitTime;

    //When the snake head gets created
    void Start()
    {
        //cam controls
        CamController.instance.defaultCamSize = 10f;
        GameChanger.instance.SetCamSize(CamController.instance.defaultCamSize, 1f);
        GameChanger.instance.overrideMusicSwitcher = true;
        MusicManager.instance.metalTrackFade = 1f;
        MusicManager.instance.SetTrackVolumes(1f, 0, 0, 0.2f);

        // Points the camera controller at the head.
        GameChanger.instance.camCont.target = gameObject;
        ship = GameObject.FindWithTag("PLAYER");
        //spawn in all the segments of the body
        for (int i = 0; i <= number_of_segments; i++)
        {
            //make a new segment and scale it
            snake_tail.Add(Instantiate(snake_tail_prefab, transform.position, transform.rotation));
            // The loop runs from 0 to number_of_segments inclusive, so it builds
            // number_of_segments + 1 segments.
            snake_tail[i].transform.localScale = new Vector3(tail_scale, tail_scale, 0);
            //shrink all the segments down
            tail_scale -= 0.24f / number_of_segments;
            snakeTail skTemp = snake_tail[i].GetComponent<snakeTail>();
            snake_tail_scripts.Add(skTemp);
            //let the segment know its head
            snake_tail_scripts[i].head = this;
            //set each part to follow the preceeding part
            if (i == 0)
            {
                // The first segment trails the head itself.
                snake_tail_scripts[i].target = transform;
                snake_tail_scripts[i].myReturnPos = childReturnPos;
            }
            else
            {
                // Later segments trail the previous segment, forming the front-to-back chain that
                // Updatetail relies on.
                snake_tail_scripts[i].target = snake_tail[i - 1].transform;
                snake_tail_scripts[i].myReturnPos = snake_tail_scripts[i - 1].childReturnPos;
            }
            //determine if this is the end of the body
            if (i == number_of_segments)
            {
                // The final segment is flagged and also remembered in endOfTail.
                snake_tail_scripts[i].endOfTail = true;
                endOfTail = snake_tail_scripts[i];
            }
        }
        //every half second deal damage
        InvokeRepeating("DealDamage", 0.5f, 0.5f);
        //swap routines every 5 seconds
        StartCoroutine(SwapAttacks());
    }
    public void FixedUpdate()
    {
        // Once the screen has blacked out, the head and its whole body are removed.
        if (DeathManager.instance.blackedOut)
        {
            Remove();
        }
        if (alive)
        {
            offScreen = CheckOffScreen();
            // SetState runs before Updatetail so that the segments snap to the head's pose after
            // this step's rotation and movement.
            SetState();
            Updatetail();
        }
    }
    //Switch cases that control movement and spit attacks
    public void SetState()
    {
        SetTarget(GameChanger.instance.player.transform.position, 0);
        LookAtTarget(angleToTarget);
        // grip comes from the base class. While it is non-zero, the attack switch is skipped and
        // the body straightens at rate 5 while gripping() runs.
        if (grip == 0)
        {
            switch (attackID)
            {
            // Does no movement of its own; SkinnedAnimation and DeathAnimation use this state
            // while they play.
            case "still":
                //Speed
                straightenSpeed = 1;
                break;
            case "follow":
            {
                //Offset the vector so it isn't perfect all the time
                straightenSpeed = fSpeed;
                // Swinging the offset between about -60 and 60 makes the head weave toward the
                // player instead of heading straight at it.
                SwitchOffset();
                SetTarget(GameChanger.instance.player.transform.position, offset);
                RotateToTarget();
                SetVelocity(fSpeed);
                break;
            }
            case "tailSpin":
                TailSpin();
                break;
            case "charge":
                ChargeAttack();
                break;
            case "yakAttack":
                SpitAttack();
                break;
            case "bigYak":
                BigYak();
                break;
            case "straight":
                MoveStraight();
                break;
            }
        }
        else
        {
            straightenSpeed = 5;
            gripping();
        }
    }
    /// <summary>
    /// Returns false as soon as the head or any one segment is flagged inside the battleground. It
    /// returns true only when none are, including when the segment list is empty.
    /// </summary>
    public bool CheckOffScreen()
    {
        if (!inBattleGrounds)
        {
            foreach (snakeTail tail in snake_tail_scripts)
            {
                if (tail.inBattleGrounds)
                {
                    return false;
                }
            }
        }
        else
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// Fast straight dash with a low turn rate and a high straighten speed, so the body snaps into
    /// line.
    /// </summary>
    public void MoveStraight()
    {
        turnRate = 1;
        RotateToTarget();
        straightenSpeed = 20;
        SetVelocity(20);
    }
    //Tailspin attack
    public void TailSpin()
    {
        //Start the animation
        if (miscCounter == 0)
        {
            foreach (snakeTail tail in snake_tail_scripts)
            {
                tail.myAnim.SetBool("wings", true);
            }
        }
        // miscCounter counts seconds here: the wings open at 0, the spin runs from 1 s, and
        // everything finishes after 6 s.
        miscCounter += 1 * Time.deltaTime;
        //Start the spin
        if (miscCounter > 1)
        {
            // Straightening grows during the spin, from 18 at 1 s to 33 at 6 s, so the body
            // follows the rotating head more tightly.
            straightenSpeed = miscCounter * 3 + 15;
            transform.Rotate(Vector3.forward * 150 * Time.deltaTime);
        }
        //Stop after 5 seconds
        if (miscCounter > 6)
        {
            foreach (snakeTail tail in snake_tail_scripts)
            {
                tail.myAnim.SetBool("wings", false);
            }
            miscCounter = 0;
            attackID = "follow";
        }
    }
    //A massive spit
    public void BigYak()
    {
        // Trigger and sound play only on the first step, while miscCounter is still 0.
        if (miscCounter == 0)
        {
            myAnim.SetTrigger("bigSpit");
            PlayAudioClip(excitePlayer, bigYakSound, 0.8f, 1f);
        }
        miscCounter += 1 * Time.deltaTime;
        // The head aims at the player for the first second, then holds its direction while
        // spitting.
        if (miscCounter < 1)
        {
            RotateToTarget();
        }
        // yakking stops later frames from starting a second routine while the first is still
        // running.
        if (miscCounter > 1 && !yakking)
        {
            StartCoroutine(BigYakRoutine());
        }
    }
    /// <summary>
    /// Fires 5 volleys of 4 spits, 0.05 s apart, each spread up to 25 degrees either side of the
    /// head's facing. It then waits 0.5 s before handing control back to follow.
    /// </summary>
    IEnumerator BigYakRoutine()
    {
        yakking = true;
        for (int i = 0; i < 5; i++)
        {
            yield return new WaitForSeconds(0.05f);
            PoolManager.instance.pools["spit"].GetObject(transform.position, Quaternion.Euler(new Vector3(0, 0, transform.localEulerAngles.z + Random.Range(-25f, 25f))));
            PoolManager.instance.pools["spit"].GetObject(transform.position, Quaternion.Euler(new Vector3(0, 0, transform.localEulerAngles.z + Random.Range(-25f, 25f))));
            PoolManager.instance.pools["spit"].GetObject(transform.position, Quaternion.Euler(new Vector3(0, 0, transform.localEulerAngles.z + Random.Range(-25f, 25f))));
            PoolManager.instance.pools["spit"].GetObject(transform.position, Quaternion.Euler(new Vector3(0, 0, transform.localEulerAngles.z + Random.Range(-25f, 25f))));
        }
        yield return new WaitForSeconds(0.5f);
        miscCounter = 0;
        attackID = "follow";
        yakking = false;
    }
    /// <summary>
    /// Keeps the head aimed at the player while the lilSpit animation runs; miscCounter only
    /// records that the bool has been set.
    /// </summary>
    public void SpitAttack()
    {
        SetTarget(GameChanger.instance.player.transform.position, 0);
        turnRate = 10;//set responsiveness
        RotateToTarget();
        if (miscCounter == 0)
        {
            miscCounter = 1;
            myAnim.SetBool("lilSpit", true);
        }
    }
    /// <summary>
    /// Each call fires one spit along the head's facing with a randomly pitched yak sound.
    /// Resetting miscCounter lets SpitAttack set the bool again on the next step. The attack ends
    /// after spitAmount (20) spits, or at once if the ship manager reports inDanger.
    /// </summary>
    public void LilSpit()
    {
        PlayAudioClip(excitePlayer, yakSounds[Random.Range(0, yakSounds.Length)], 0.8f, Random.Range(1f, 1.5f));
        spitCounter++;
        PoolManager.instance.pools["spit"].GetObject(transform.position, transform.rotation);
        miscCounter = 0;
        if (spitCounter == spitAmount || GameChanger.instance.sm.inDanger)
        {
            myAnim.SetBool("lilSpit", false);
            turnRate = 2; //reset rotation
            miscCounter = 0;
            spitCounter = 0;
            attackID = "follow";
        }
    }
    /// <summary>
    /// Works in three stages timed by miscCounter. From 0 to 2 s the head backs away while turning
    /// to the player; then a single step launches it at boostSpeed; after half a second more,
    /// everything resets to follow.
    /// </summary>
    public void ChargeAttack()
    {
        SetTarget(GameChanger.instance.player.transform.position, 0);
        if (miscCounter == 0)
        {
            turnRate = 10;//set responsiveness
            PlayAudioClip(excitePlayer, chargeSound, 1F, 1.1f);
        }
        miscCounter += 1 * Time.deltaTime;
        if (miscCounter < 2)
        {
            //straighten the body
            straightenSpeed = 3;
            //telgraph the charge
            transform.Translate(new Vector3(0, -2 * Time.deltaTime, 0));
            RotateToTarget();
            Updatetail();
        }
        else if (miscCounter < 5)
        {
            straightenSpeed = 40;
            SetVelocity(boostSpeed);
            // Jumping the counter to 5 makes the launch branch run only once; what follows is just
            // the 0.5 s wait until 5.5.
            miscCounter = 5;
        }
        if (miscCounter > 5.5)
        {
            turnRate = 2; //reset rotation
            straightenSpeed = 10;
            miscCounter = 0;
            attackID = "follow";
        }
    }
    /// <summary>
    /// Restarting itself before any check keeps the five-second cycle going, even on rounds that
    /// roll nothing.
    /// </summary>
    public IEnumerator SwapAttacks()
    {
        yield return new WaitForSeconds(5f);
        StartCoroutine(SwapAttacks());
        // Rerolls only while following and while the head is strictly inside the arena walls.
        if (attackID != "follow" || !CheckBattleGround())
        {
            yield break;
        }
        float attackRoll = 0;
        //decide what attack to use
        if (phase == 1)
        {
            // Integer Random.Range excludes the maximum, so phase 1 rolls 0 to 149 and can reach
            // only charge or bigYak. Phase 2 and later roll from -100 to 349.
            attackRoll = Random.Range(0, 150);
        }
        else if (phase >= 2)
        {
            attackRoll = Random.Range(-100, 350);
        }
        // Rolls under 50 keep following. In phase 1 that is 50 of 150 values; in later phases it
        // is 150 of 450.
        if (attackRoll < 50)
        {
            yield break;
        }
        if (attackRoll > 50 && attackRoll < 100)
        {
            attackID = "charge";
        }
        else if (attackRoll >= 100 && attackRoll < 150)
        {
            attackID = "bigYak";
        }
        else if (attackRoll >= 150 && attackRoll < 250)
        {
            attackID = "yakAttack";
        }
        else if (attackRoll >= 250)
        {
            attackID = "tailSpin";
        }
    }
    /// <summary>
    /// Phase-two change. It returns to follow, drops two health pickups and recolours the head,
    /// then walks the body every 0.05 s, dropping two coins and particles on each segment and
    /// recolouring it.
    /// </summary>
    public IEnumerator TurnRed()
    {
        attackID = "follow";
        miscCounter = 0;
        MusicManager.instance.SetTrackVolumes(0f, 0f, 1f, 0.3f);
        PlayAudioClip(excitePlayer, screechSound, 1f, 1);
        yield return new WaitForSeconds(0.5f);
        GameChanger.instance.camShaker.StartShake(5f, 0.2f);
        GlitchManager.instance.StartGlitch(1f, 0.1f);
        SpawnHealth();
        SpawnHealth();
        myRend.color = phaseTwoColour;
        SetEyesColour(phaseTwoColour);
        foreach (snakeTail st in snake_tail_scripts)
        {
            yield return new WaitForSeconds(0.05f);
            PoolManager.instance.pools["coins"].GetObject(st.gameObject.transform.position, Quaternion.Euler(new Vector3(0, 0, Random.Range(0, 360))));
            PoolManager.instance.pools["coins"].GetObject(st.gameObject.transform.position, Quaternion.Euler(new Vector3(0, 0, Random.Range(0, 360))));
            SpawnParticles(st.transform, phaseTwoColour, 0.5f);
            st.myRend.color = phaseTwoColour;
        }
    }
    /// <summary>
    /// Phase-three change. The head is invincible and still while every segment is recoloured and
    /// skinned one by one. It then restores the music, the time scale and the ship's time-shield
    /// override, and returns to follow.
    /// </summary>
    public IEnumerator SkinnedAnimation()
    {
        invinsible = true;
        attackID = "still";
        MusicManager.instance.SetTrackVolumes(0f, 0f, 0f, 0f);
        PlayAudioClip(excitePlayer, screechSound, 1f, 1);
        myRend.color = phaseThreeColour;
        myAnim.SetTrigger("skinned");
        leftFang.enabled = false;
        rightFang.enabled = false;
        SetEyesColour(Color.black);
        SpawnHealth();
        SpawnHealth();
        float waittime = 0.2f;
        // The wait per segment shrinks by 5% each time. With 21 segments, the waits total about
        // 0.2 × (1 − 0.95^21) / 0.05 ≈ 2.6 s.
        for (int i = 0; i <= number_of_segments; i++)
        {
            GameChanger.instance.camShaker.StartShake(waittime, 0.2f);
            yield return new WaitForSeconds(waittime);
            SpawnParticles(snake_tail[i].transform, phaseTwoColour, 0.5f);
            snake_tail_scripts[i].myRend.color = phaseThreeColour;
            snake_tail_scripts[i].myAnim.SetTrigger("skinned");
            waittime *= 0.95f; //speeds up the timer for spotaneity 
        }
        yield return new WaitForSeconds(1f);
        GlitchManager.instance.StartGlitch(1f, 0.9f);
        PlayAudioClip(excitePlayer, skeletonSounds[Random.Range(0, skeletonSounds.Length)], 0.8f, Random.Range(1f, 1.5f));
        MusicManager.instance.SetTrackVolumes(0f, 0f, 1f, 0.8f);
        GameChanger.instance.sm.overrideTimeSheild = false;
        TimeManager.instance.targetTimeScale = 1f;
        attackID = "follow";
        miscCounter = 0;
        invinsible = false;
    }
    /// <summary>
    /// Stops and locks the head and marks it not alive, so FixedUpdate stops steering it. It then
    /// pops segments from the tail tip toward the head every 0.05 s before triggering the head's
    /// own dead animation.
    /// </summary>
    public IEnumerator DeathAnimation()
    {
        SetVelocity(0f);
        invinsible = true;
        alive = false;
        attackID = "still";
        MusicManager.instance.SetTrackVolumes(0f, 0f, 0f, 0f);
        PlayAudioClip(excitePlayer, screechSound, 1f, 1);
        for (int i = number_of_segments; i >= 0; i--)
        {
            GameChanger.instance.camShaker.StartShake(0.075f, 0.3f);
            yield return new WaitForSeconds(0.05f);
            SpawnItems(snake_tail[i].transform);
            SpawnParticles(snake_tail[i].transform, phaseTwoColour, 0.5f);
            snake_tail_scripts[i].myAnim.SetTrigger("dead");
            // Purify fires when index 10 is reached, so only bodies with at least 11 segments
            // trigger it.
            if (i == 10)
            {
                PurificationManager.instance.CallPurify(1f);
            }
        }
        myAnim.SetTrigger("dead");
    }
    //deal damage and switch phases
    void DealDamage()
    {
        if (invinsible)
        {
            return;
        }
        // Clamping caps damage at 2.5 per half-second tick, so at most 5 per second, however many
        // hits landed.
        damageBuildUp = Mathf.Clamp(damageBuildUp, 0f, 2.5f);
        health -= damageBuildUp;
        damageBuildUp = 0;
        // Thresholds are fractions of maxHealth. With 100, phase 2 starts below 60 and phase 3
        // below 20. The else-if chain allows at most one change per tick, and phase 3 dies only at
        // 0 or below while the head's renderer is visible.
        if (health < maxHealth * 0.6f && phase == 1)
        {
            //move to phase 2
            phase = 2;
            StartCoroutine(TurnRed());
            // Later phases follow and charge faster.
            fSpeed = 13;
            boostSpeed = 100;
        }
        else if (health < maxHealth * 0.2f && phase == 2)
        {
            //move to phase3
            phase = 3;
            StartCoroutine(SkinnedAnimation());
            fSpeed = 18;
            boostSpeed = 140;
        }
        else if (health <= 0 && phase == 3 && myRend.isVisible)
        {
            phase = 4;
            StartCoroutine(DeathAnimation());
        }
    }
    //smooth out snaky movements
    private void SwitchOffset()
    {
        // offset moves 100 per second and flips direction past ±60, so one swing from -60 to 60
        // takes about 1.2 s.
        if (offsetUp)
        {
            offset += 100 * Time.deltaTime;
            if (offset > 60f)
            {
                offsetUp = false;
            }
        }
        else
        {
            offset -= 100 * Time.deltaTime;
            if (offset < -60f)
            {
                offsetUp = true;
            }
        }
    }
    //call update on all of the tail moves
    public void Updatetail()
    {
        // Runs front to back, so each segment snaps to a predecessor that has already moved this
        // step.
        for (int i = 0; i < snake_tail.Count; i++)
        {
            snake_tail_scripts[i].TailUpdate();
        }
    }
    /// <summary>
    /// Hits do not touch health here. They freeze frames, shake the camera and add to damageBuildUp
    /// for DealDamage to apply.
    /// </summary>
    public override void InflictDamage(float damage, float force, float timeStop, Vector2 bullet)
    {
        TimeManager.instance.StartFreezeFrame(timeStop);
        GameChanger.instance.camShaker.StartShake(0.2f, 0.2f);
        if (phase == 1)
        {
            SpawnParticles(transform, phaseOneColour, 0.3f);
        }
        else
        {
            SpawnParticles(transform, phaseTwoColour, 0.3f);
        }
        damageBuildUp += damage;
    }
    /// <summary>
    /// Contact while following makes the snake grip the ship; during any other attack the player is
    /// stunned instead.
    /// </summary>
    public override void ShipHit()
    {
        if (attackID == "follow")
        {
            GameChanger.instance.sm.setGrip(this.gameObject);
            touching = true;
            grip = gripStrength;
        }
        else
        {
            //player gets stunned
            Stun(1f, 50f, 2f);
        }
    }
    /// <summary>
    /// True only when strictly inside all four walls; a position exactly on a wall counts as
    /// outside.
    /// </summary>
    bool CheckBattleGround()
    {
        float lWall = GameChanger.instance.leftWall.position.x;
        float rWall = GameChanger.instance.rightWall.position.x;
        float tWall = GameChanger.instance.topWall.position.y;
        float bWall = GameChanger.instance.botWall.position.y;
        if (transform.position.x > lWall)
        {
            if (transform.position.x < rWall)
            {
                if (transform.position.y > bWall)
                {
                    if (transform.position.y < tWall)
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }
    public override void OnDeath()
    {
    }
    public void Death()
    {
        Destroy(gameObject);
    }

    /// <summary>
    /// Destroys the head and every spawned segment. The segments were instantiated without a
    /// parent, so each one is destroyed separately.
    /// </summary>
    private void Remove()
    {
        Destroy(this.gameObject);
        foreach (GameObject t in snake_tail)
        {
            Destroy(t);
        }
    }
    /// <summary>
    /// Spawns one pooled health pickup at the head with a random rotation.
    /// </summary>
    public void SpawnHealth()
    {
        float zRot = Random.Range(0, 360);
        PoolManager.instance.pools["health"].GetObject(transform.position, Quaternion.Euler(new Vector3(0, 0, zRot)));
    }
}
