/*
 * Spawns saws one at a time from side 1 in a 40 by 30 arena, after registering 1 + myDifficulty /
 * 2 of them, with integer division.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SawParty : BaseWave
{
    public override IEnumerator WaveRoutine()
    {
        CalculateEnemyNumber(1, 1 + Mathf.RoundToInt((myDifficulty / 2)));
        CamController.instance.defaultCamSize = 8;
        GameChanger.instance.SetCamSize(CamController.instance.defaultCamSize, 3);
        GameChanger.instance.SetBattleBounds(40, 30);
        yield return new WaitForSecondsRealtime(2);
        for (int i = 0; i < 1 + Mathf.RoundToInt((myDifficulty / 2)); i++)
        {
            // The delay before each saw is 5 − difficulty, held between 2 and 5 seconds, so
            // difficulty 2 waits 3 s.
            yield return new WaitForSeconds(Mathf.Clamp(5 - myDifficulty, 2, 5));
            EnemySpawner.instance.SpawnSpecificEnemy("saw", Random.Range(-10, 10), 1);
        }
    }

    public override int GetEnemyCap(int difficulty, string enemyType)
    {
        if (enemyType == "creeper") { return 1 + Mathf.RoundToInt((difficulty / 2f)) * 4; }
        return 0;
    }
}
