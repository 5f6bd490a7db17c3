/*
 * Gives each creeper a random size on start and moves it toward the player. Its speed depends on
 * the player's danger flag and on which side of the player's facing it stands.
 */
using UnityEngine;

public class CreeperEnemy : GripEnemy
{

    public bool charging;

    public float currentVelocity;
    public float targetVelocity;

    public AnimationCurve sizeScaler;

    public AudioClip runSound;
    public AudioSource runPlayer;

    public override void AdditionalStartFunctions()
    {
        // Bigger creepers are tougher: a scale of 1.5 gives danger factor 15 and max health
        // round(1.5 × 200 × 1.5) = 450, while a scale of 0.5 gives 50.
        float scale = sizeScaler.Evaluate(Random.Range(0f, 1f));

        transform.localScale = new Vector2(scale, scale);
        dangerFactor = scale * 10;
        maxHealth = Mathf.RoundToInt(scale * 200 * scale);

        health = maxHealth;
    }

    public override void GripEnemyMove()
    {
        SetTarget(GameChanger.instance.player.transform.position, 0);
        RotateToTarget();
        CheckExcitement();

        // This is the angle between the player's up axis and the direction from the player to the
        // creeper. Under 120 degrees the creeper is ahead of or beside the player; at 120 or more
        // it is behind.
        float angle = Vector3.Angle(GameChanger.instance.player.transform.up, transform.position - GameChanger.instance.player.transform.position);

        if (GameChanger.instance.sm.inDanger)
        {
            myAnim.SetBool("charging", true);
            SetVelocity(10);
        }
        else if (angle < 120)
        {
            if (!charging)
            {
                charging = true;
                SetEyes("excited", true);
                myAnim.SetBool("charging", true);

            }
            SetVelocity(13);
        }
        else
        {
            if (charging)
            {
                charging = false;
                SetEyes("excited", false);

            }
            myAnim.SetBool("charging", false);
            SetVelocity(2.5f);
        }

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
