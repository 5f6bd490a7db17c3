/*
 * In a 30 by 12 arena, after two real-time seconds, spawns a pair of runners from sides 3 and 4
 * every second. A second coroutine spawns chasers from side 1 or 2 every two seconds at the same
 * time.
 */
using System.Collections;
using UnityEngine;

public class RunnerCorridor : BaseWave
{
    public override IEnumerator WaveRoutine()
    {
        // Counts two runners per loop over 1 + round(0.8 × difficulty) loops, then adds the chaser
        // count directly. Difficulty 5 gives 10 runners and 1 + 2 = 3 chasers.
        CalculateEnemyNumber(2, 1 + Mathf.RoundToInt(myDifficulty * 0.8f));
        EnemyManager.instance.enemyCounter += 1 + Mathf.RoundToInt((myDifficulty / 2));
        CamController.instance.defaultCamSize = 6;
        GameChanger.instance.SetCamSize(CamController.instance.defaultCamSize, 3);
        GameChanger.instance.SetBattleBounds(30, 12);
        yield return new WaitForSecondsRealtime(2);

        // Started without being awaited, so chasers spawn while the runner loop runs.
        StartCoroutine(SpawnChasers());

        for (int i = 0; i < 1 + Mathf.RoundToInt(myDifficulty * 0.8f); i++)
        {
            yield return new WaitForSeconds(1);
            EnemySpawner.instance.SpawnSpecificEnemy("runner", Random.Range(-5, 5), 3);
            EnemySpawner.instance.SpawnSpecificEnemy("runner", Random.Range(-5, 5), 4);
        }
    }

    public IEnumerator SpawnChasers()
    {
        for (int i = 0; i < 1 + Mathf.RoundToInt((myDifficulty / 2)); i++)
        {
            yield return new WaitForSeconds(2);
            // Range(1, 3) gives side 1 or 2 only.
            int spawnSide = Random.Range(1, 3);
            EnemySpawner.instance.SpawnSpecificEnemy("chaser", Random.Range(-12, 12), spawnSide);
        }
    }

    public override int GetEnemyCap(int difficulty, string enemyType)
    {
        if (enemyType == "runner") { return 1 + Mathf.RoundToInt((difficulty / 2)); }
        if (enemyType == "chaser") { return 1 + Mathf.RoundToInt((difficulty / 2)); }
        return 0;
    }
}
