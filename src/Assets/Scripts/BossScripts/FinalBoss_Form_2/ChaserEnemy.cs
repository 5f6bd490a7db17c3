/*
 * Drives a grip enemy that walks slowly toward the player and switches to a fast charge with
 * excited eyes once it is within 36 units. When the player dies it flees instead.
 */
using UnityEngine;

public class ChaserEnemy : GripEnemy
{
    public bool charging;
    

    // Start is called before the first frame update
    void Start()
    {
        
    }

    public override void GripEnemyMove()
    {
        SetTarget(GameChanger.instance.player.transform.position, 0);
        RotateToTarget();
        // At exactly 36 units neither branch runs, so the speed and charging flag from the
        // previous frame stay in effect.
        if (distanceFromPlayer > 36)
        {
            if (charging)
            {
                charging = false;
                SetEyes("blink", true);
                SetEyes("excited", false);
                myAnim.SetBool("charging", charging);
            }
            SetVelocity(1);
        }
        else if (distanceFromPlayer < 36)
        {
            if (!charging)
            {
                charging = true;
                SetEyes("blink", false);
                SetEyes("excited", true);
                myAnim.SetBool("charging", charging);
            }
            SetVelocity(11);
        }
    }

    public override void PlayerIsDead()
    {
        runFromPlayer();
        SetVelocity(5);
        myAnim.SetBool("charging", true);

    }
}
