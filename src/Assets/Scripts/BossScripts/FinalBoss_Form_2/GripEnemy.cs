/*
 * Base for enemies that latch onto the ship. Each frame it either runs the subclass movement hook
 * or, while holding on, the gripping routine.
 */
using UnityEngine;

public class GripEnemy : BaseEnemy
{

    public override void IdleMove()
    {
        LookAtTarget(angleToTarget);

        if (grip == 0)
        {
            if (active)
            {
                GripEnemyMove();
            }
        }
        else if (grip > 0)
        {
            gripping();
        }
    }

    public override void ShipHit()
    {
        GameChanger.instance.sm.setGrip(gameObject);
        touching = true;
        grip = gripStrength;
    }

    public virtual void GripEnemyMove()
    {

    }
}
