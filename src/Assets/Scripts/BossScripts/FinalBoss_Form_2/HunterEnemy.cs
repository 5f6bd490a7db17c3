/*
 * Moves a hunter in a loop: it creeps slowly while turning little, then lunges at the player with
 * a fast turn. Each phase lasts a random time.
 */
using UnityEngine;

public class HunterEnemy : GripEnemy
{
    public bool charging;
    private float chargeCounter;

    public AudioClip runSound;
    public AudioSource runPlayer;

    /// <summary>
    /// The first charge lasts 0.5 s and the first wait lasts 3 s. After that, each charge is
    /// redrawn from 0.1–3 s and each wait from 0.5–5 s.
    /// </summary>
    private float chargeTarget = 0.5f;
    private float prepCounter;
    private float prepTarget = 3.0f;


    public override void AdditionalStartFunctions()
    {
        health = maxHealth;
    }

    public override void GripEnemyMove()
    {
        SetTarget(GameChanger.instance.player.transform.position, 0);
        RotateToTarget();
        CheckExcitement();

        if (charging)
        {
            turnRate = 5;
            SetVelocity(20);

            chargeCounter += 1 * Time.deltaTime;
            if (chargeCounter > chargeTarget)
            {
                charging = false;
                chargeCounter = 0;
                chargeTarget = Random.Range(0.1f, 3f);
            }

        }
        else
        {
            turnRate = 1;
            SetVelocity(-2);
            prepCounter += 1 * Time.deltaTime;
            if (prepCounter > prepTarget)
            {
                charging = true;
                prepCounter = 0;
                prepTarget = Random.Range(0.5f, 5f);
            }
        }

        // The animator flag is written every frame, so it always matches the current phase.
        myAnim.SetBool("charging", charging);
    }

    public void Step()
    {
        PlayAudioClip(runPlayer, runSound, 0.1f, Random.Range(1.5f, 2f));

    }

    public override void PlayerIsDead()
    {
        runFromPlayer();
        SetVelocity(10);

    }
}
