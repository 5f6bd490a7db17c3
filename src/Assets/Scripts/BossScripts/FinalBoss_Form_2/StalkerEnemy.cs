using UnityEngine;

public class StalkerEnemy : GripEnemy
{


    // Start is called before the first frame update
    void Start()
    {

    }

    /// <summary>
    /// Plain pursuit at a fixed speed, with no charge state or eye changes.
    /// </summary>
    public override void GripEnemyMove()
    {
        SetTarget(GameChanger.instance.player.transform.position, 0);
        RotateToTarget();

        SetVelocity(6);
    }

    public override void PlayerIsDead()
    {
        runFromPlayer();
        SetVelocity(5);
    }
}
