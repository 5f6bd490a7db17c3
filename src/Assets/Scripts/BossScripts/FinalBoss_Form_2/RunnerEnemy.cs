/*
 * Keeps a runner heading straight at the ship at a constant speed of 5, and fleeing at speed 2
 * once the player is dead.
 */
using UnityEngine;

public class RunnerEnemy : GripEnemy
{

    // Start is called before the first frame update
    void Start()
    {
         
    }

    public override void GripEnemyMove()
    {
        CheckExcitement();
        SetTarget(ShipMain.instance.transform.position, 0);
        RotateToTarget();
        SetVelocity(5);



    }

    public override void PlayerIsDead()
    {
        runFromPlayer();
        SetVelocity(2);
    }
}
