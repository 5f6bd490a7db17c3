/*
 * Spawns creepers in rounds, one from each of the four sides per round, in a 30 by 20 arena. It
 * registers four enemies per round before starting.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CreeperParty : BaseWave
{
    public List<string> spawnPool = new List<string>();

    public override IEnumerator WaveRoutine()
    {
        // There are 1 + myDifficulty / 2 rounds with integer division, so difficulty 5 gives 3
        // rounds and 12 creepers.
        CalculateEnemyNumber(4, 1 + Mathf.RoundToInt((myDifficulty / 2)));
        CamController.instance.defaultCamSize = 8;
        GameChanger.instance.SetCamSize(CamController.instance.defaultCamSize, 3);
        GameChanger.instance.SetBattleBounds(30, 20);
        yield return new WaitForSecondsRealtime(2);
        for (int i = 0; i < 1 + Mathf.RoundToInt((myDifficulty / 2)); i++)
        {
            // The wait before each round is 5 − difficulty, held between 2 and 5 seconds:
            // difficulty 1 waits 4 seconds, and difficulty 3 or more waits 2.
            yield return new WaitForSeconds(Mathf.Clamp(5 - myDifficulty, 2, 5));
            EnemySpawner.instance.SpawnSpecificEnemy("creeper", Random.Range(-10, 10), 1);
            EnemySpawner.instance.SpawnSpecificEnemy("creeper", Random.Range(-10, 10), 2);
            // Sides 3 and 4 use offsets from -8 to 7, while sides 1 and 2 use -10 to 9.
            EnemySpawner.instance.SpawnSpecificEnemy("creeper", Random.Range(-8, 8), 3);
            EnemySpawner.instance.SpawnSpecificEnemy("creeper", Random.Range(-8, 8), 4);
        }
    }

    public override int GetEnemyCap(int difficulty, string enemyType)
    {
        if (enemyType == "creeper") { return 1 + Mathf.RoundToInt((difficulty / 2f)) * 4; }
        return 0;
    }
}
