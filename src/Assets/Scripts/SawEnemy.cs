/*
 * Chases the player at speed 12 with an aim offset re-rolled every second between -60 and 59
 * degrees, so its path weaves. On contact it stuns the ship, and it damages any non-saw enemy it
 * hits. When the player dies it turns away and moves at speed 2.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SawEnemy : BaseEnemy
{
    int offset;

    void Start()
    {
        StartCoroutine(SwitchOffset());
    }

    public override void IdleMove()
    {
        CheckExcitement();
        SetTarget(GameChanger.instance.player.transform.position, offset);
        RotateToTarget();
        SetVelocity(12);
    }

    public override void PlayerIsDead()
    {
        runFromPlayer();
        SetVelocity(2);
    }

    public IEnumerator SwitchOffset()
    {
        offset = UnityEngine.Random.Range(-60, 60);
        // Scaled time, so the weave changes direction once per game second.
        yield return new WaitForSeconds(1f);
        StartCoroutine(SwitchOffset());
    }

    public override void ShipHit()
    {
        // Stuns for 0.4 seconds with damage 5 and force 30, skipped while the ship's weapon is
        // named escape.
        Stun(0.4f, 5, 30);
        myAnim.SetTrigger("catch");
    }

    public override void EnemyHit(GameObject hit)
    {
        BaseEnemy enemy = hit.GetComponent<BaseEnemy>();

        // Skips other saws, so Sheilder spawns do not damage each other.
        if (enemy.enemyType != "saw")
        {
            EnemyManager.instance.HitEnemy(hit, 2, 20, 0, gameObject.transform.position);
        }
    }
}
