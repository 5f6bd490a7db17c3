/*
 * Spawns 1 + myDifficulty / 2 ticks one at a time, at offset 0 from a random side of a 40 by 30
 * arena, after registering that count.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TickParty : BaseWave
{
    public List<string> spawnPool = new List<string>();

    public override IEnumerator WaveRoutine()
    {
        CalculateEnemyNumber(1, 1 + Mathf.RoundToInt((myDifficulty / 2)));
        CamController.instance.defaultCamSize = 8;
        GameChanger.instance.SetCamSize(CamController.instance.defaultCamSize, 3);
        GameChanger.instance.SetBattleBounds(40, 30);
        yield return new WaitForSecondsRealtime(2);
        for (int i = 0; i < 1 + Mathf.RoundToInt((myDifficulty / 2)); i++)
        {
            int spawnSide = Random.Range(1, 5);
            // myDifficulty / 10 is integer division before the clamp, giving 2 s below difficulty
            // 10, 1 s from 10 to 19, and 0.3 s from 20 up.
            yield return new WaitForSeconds(2 - Mathf.Clamp(myDifficulty / 10, 0, 1.7f));
            EnemySpawner.instance.SpawnSpecificEnemy("tick", 0, spawnSide);
        }
    }

    public override int GetEnemyCap(int difficulty, string enemyType)
    {
        if (enemyType == "tick") { return 1 + Mathf.RoundToInt((difficulty / 2)); }
        return 0;
    }
}
