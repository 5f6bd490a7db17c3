/*
 * Registers the charger count, sets camera size 6 and a 30 by 12 arena, and waits two real-time
 * seconds. It then spawns chargers from side 3 or 4 at half-second intervals.
 */
using System.Collections;
using UnityEngine;

public class ChargerToTheSide : BaseWave
{
    public override IEnumerator WaveRoutine()
    {
        // myDifficulty / 4 is integer division, so difficulty 7 gives 1 + 1 = 2 chargers, the same
        // count the loop below uses.
        CalculateEnemyNumber(1, 1 + Mathf.RoundToInt((myDifficulty / 4)));
        CamController.instance.defaultCamSize = 6;
        GameChanger.instance.SetCamSize(CamController.instance.defaultCamSize, 3);
        GameChanger.instance.SetBattleBounds(30, 12);
        // This real-time wait ignores Time.timeScale, unlike the scaled half-second waits below.
        yield return new WaitForSecondsRealtime(2);
        for (int i = 0; i < 1 + Mathf.Round((myDifficulty / 4)); i++)
        {
            yield return new WaitForSeconds(0.5f);
            int spawnSide = Random.Range(3, 5);
            EnemySpawner.instance.SpawnSpecificEnemy("charger", Random.Range(-5, 5), spawnSide);
        }
    }

    public override int GetEnemyCap(int difficulty, string enemyType)
    {
        if (enemyType == "charger") { return 1 + Mathf.RoundToInt(difficulty / 4); }
        return 0;
    }
}
