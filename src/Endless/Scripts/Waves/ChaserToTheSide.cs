/*
 * Registers the chaser count, sets camera size 6 and a 30 by 12 arena, and waits two real-time
 * seconds. It then spawns chasers from side 3 or 4 at half-second intervals.
 */
using System.Collections;
using UnityEngine;

public class ChaserToTheSide : BaseWave
{
    public override IEnumerator WaveRoutine()
    {
        // myDifficulty / 2 is integer division, so difficulty 5 gives 3 + 2 = 5 chasers, the same
        // count the loop below uses.
        CalculateEnemyNumber(1, 3 + Mathf.RoundToInt((myDifficulty / 2)));
        CamController.instance.defaultCamSize = 6;
        GameChanger.instance.SetCamSize(CamController.instance.defaultCamSize, 3);
        GameChanger.instance.SetBattleBounds(30, 12);
        yield return new WaitForSecondsRealtime(2);
        for (int i = 0; i < 3 + Mathf.Round((myDifficulty / 2)); i++)
        {
            yield return new WaitForSeconds(0.5f);
            // Range(3, 5) excludes 5, so only side 3 or side 4 is chosen.
            int spawnSide = Random.Range(3, 5);
            EnemySpawner.instance.SpawnSpecificEnemy("chaser", Random.Range(-5, 5), spawnSide);
        }
    }

    public override int GetEnemyCap(int difficulty, string enemyType)
    {
        if (enemyType == "chaser") { return 3 + Mathf.RoundToInt((difficulty / 2)); }
        return 0;
    }
}
