/*
 * Builds a random wave: a camera size, an arena scaled from it (larger when Endless is set), a
 * wave type, one to three spawn sides and a spawn interval. After three seconds it starts
 * EnemySpawn. EnemySpawn builds a weighted pool from the enemies array and fills a spawn list
 * until the summed danger reaches a budget based on difficulty. It registers the list length, then
 * spawns the list in order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RandomWave : BaseWave
{
    public enum Direction { up = 1, down = 2, left = 3, right = 4 }
    public enum WaveType { mixed, solo }
    public enum SpawnBehaviour { standard, burst }

    [System.Serializable]
    public class Enemy
    {
        public string name;
        public int baseChance;
        public float difficultyFactor;
        public int danger;
        public int minDif;
    }

    public Enemy[] enemies;

    private float roomHeight;
    private float roomWidth;
    private float camSize;

    private WaveType wt;
    private SpawnBehaviour sb;

    private float waveSpeed;
    private float waveAmount;

    public bool Endless;

    private List<Direction> directions = new List<Direction>();
    private List<Enemy> spawnPool = new List<Enemy>();

    public override IEnumerator WaveRoutine()
    {
        // Integer Range gives a camera size of 6 to 9. The room is then 3 to 5 times that wide and
        // 2 to 4 times that high, so camSize 8 gives a width from 24 to 40.
        camSize = UnityEngine.Random.Range(6, 10);
        CamController.instance.defaultCamSize = camSize;
        GameChanger.instance.SetCamSize(CamController.instance.defaultCamSize, 3);

        roomWidth = UnityEngine.Random.Range(camSize * 3, camSize * 5);
        roomHeight = UnityEngine.Random.Range(camSize * 2, camSize * 4);

        if (Endless)
        {
            // Endless raises both upper limits to 6 times camSize.
            roomWidth = UnityEngine.Random.Range(camSize * 3, camSize * 6);
            roomHeight = UnityEngine.Random.Range(camSize * 2, camSize * 6);
        }

        GameChanger.instance.SetBattleBounds(roomWidth, roomHeight);

        wt = RandomWaveType();
        sb = RandomSpawnBehaviour();
        GetDirections();
        // A roll of 0 to 4, minus myDifficulty / 10 with integer division, floored at 0.5 s: a
        // roll of 2 at difficulty 15 gives 1 s, and a roll of 0 gives 0.5 s.
        waveSpeed = Mathf.Clamp(UnityEngine.Random.Range(0, 5) - (myDifficulty / 10), 0.5f, 100);

        yield return new WaitForSeconds(3);

        StartCoroutine(EnemySpawn());
    }

    public IEnumerator EnemySpawn()
    {
        spawnPool = CreateEnemyPool();
        List<string> spawnList = new List<string>();

        // A solo wave keeps this first pick for every entry, while a mixed wave draws again on
        // each pass.
        Enemy tempEnemy = spawnPool[UnityEngine.Random.Range(0, spawnPool.Count)];
        // i advances by the enemy's danger, so more dangerous enemies use up the budget of 1 +
        // round(2 × difficulty) faster. For example, a budget of 11 with danger 3 gives 4 entries,
        // at i = 0, 3, 6 and 9.
        for (int i = 0; i < 1 + Mathf.RoundToInt(myDifficulty * 2);)
        {
            if (wt == WaveType.mixed)
            {
                tempEnemy = spawnPool[UnityEngine.Random.Range(0, spawnPool.Count)];
            }

            int i_tick = tempEnemy.danger;

            spawnList.Add(tempEnemy.name);

            i += i_tick;
        }

        // Registers one enemy per list entry before any spawn happens.
        CalculateEnemyNumber(1, spawnList.Count);

        foreach (string i in spawnList)
        {
            int spawnSide = (int)directions[UnityEngine.Random.Range(0, directions.Count)];

            float spawnPos;
            if (spawnSide == (int)Direction.up || spawnSide == (int)Direction.down)
            {
                // The offset spans 45% either side, along the width for the up and down sides and
                // along the height for left and right.
                spawnPos = roomWidth * UnityEngine.Random.Range(-0.45f, 0.45f);
            }
            else
            {
                spawnPos = roomHeight * UnityEngine.Random.Range(-0.45f, 0.45f);
            }

            yield return new WaitForSeconds(waveSpeed);

            EnemySpawner.instance.SpawnSpecificEnemy(i, spawnPos, spawnSide);
        }
    }

    private List<Enemy> CreateEnemyPool()
    {
        List<Enemy> tempList = new List<Enemy>();

        foreach (Enemy i in enemies)
        {
            // The weight is baseChance + round(difficultyFactor × difficulty), so base 2, factor
            // 0.5 and difficulty 6 give 5 copies.
            int difficultyAdjust = Mathf.RoundToInt(i.difficultyFactor * myDifficulty);
            int CalChance = i.baseChance + difficultyAdjust;

            Debug.Log(myDifficulty);

            // Only enemies whose minDif is strictly below the difficulty enter the pool.
            if (i.minDif < myDifficulty)
            {
                for (int j = 0; j < CalChance; j++)
                {
                    tempList.Add(i);
                }
            }
        }

        return tempList;
    }

    private void GetDirections()
    {
        directions.Clear();
        directions.Add(Direction.up);
        directions.Add(Direction.down);
        directions.Add(Direction.left);
        directions.Add(Direction.right);

        // Range(0, 3) gives 0 to 2, and the loop removes temp + 1 random entries, leaving three,
        // two or one sides.
        int temp = UnityEngine.Random.Range(0, 3);
        for (int i = 0; i <= temp; i++)
        {
            directions.RemoveAt(UnityEngine.Random.Range(0, directions.Count));
        }
    }

    private WaveType RandomWaveType()
    {
        // Integer Range excludes the count, so each enum value is equally likely.
        return (WaveType)UnityEngine.Random.Range(0, Enum.GetNames(typeof(WaveType)).Length);
    }

    private SpawnBehaviour RandomSpawnBehaviour()
    {
        return (SpawnBehaviour)UnityEngine.Random.Range(0, Enum.GetNames(typeof(SpawnBehaviour)).Length);
    }
}
