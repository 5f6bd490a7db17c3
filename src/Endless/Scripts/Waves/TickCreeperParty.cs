/*
 * Spawns ticks and creepers from random sides of a 40 by 30 arena, one per loop, each drawn from a
 * weighted pool built by EnemySpawner.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TickCreeperParty : BaseWave
{
    public List<string> spawnPool = new List<string>();

    public override IEnumerator WaveRoutine()
    {
        // Registers 1 + myDifficulty enemies, the same count the loop below spawns.
        CalculateEnemyNumber(1, 1 + Mathf.RoundToInt((myDifficulty)));
        // CreatePool receives weight 1 for tick and 2 for creeper, plus the difficulty.
        spawnPool = EnemySpawner.instance.CreatePool(new string[] { "tick", "creeper" }, new int[] { 1, 2 }, myDifficulty);
        CamController.instance.defaultCamSize = 8;
        GameChanger.instance.SetCamSize(CamController.instance.defaultCamSize, 3);
        GameChanger.instance.SetBattleBounds(40, 30);
        yield return new WaitForSecondsRealtime(2);
        for (int i = 0; i < 1 + Mathf.RoundToInt((myDifficulty)); i++)
        {
            int spawnSide = Random.Range(1, 5);
            // myDifficulty / 10 is integer division, so the delay is 2 s below difficulty 10, 1 s
            // from 10 to 19, and 0.3 s from 20 up.
            yield return new WaitForSeconds(2 - Mathf.Clamp(myDifficulty / 10, 0, 1.7f));
            EnemySpawner.instance.SpawnEnemyFromPool(spawnPool, Random.Range(-5, 5), spawnSide);
        }
    }

    public override int GetEnemyCap(int difficulty, string enemyType)
    {
        if (enemyType == "tick") { return 1 + Mathf.RoundToInt(difficulty * 0.33f); }
        if (enemyType == "creeper") { return 1 + Mathf.RoundToInt(difficulty * 0.66f); }
        return 0;
    }
}
