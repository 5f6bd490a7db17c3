/*
 * Sets the camera and arena from inspector values, waits three seconds, then starts one EnemySpawn
 * coroutine per SpawnRoutine so that all routines run side by side. Each routine builds its own
 * pool with EnemySpawner.CreatePool and registers its own enemy count. It then spawns amount
 * enemies per loop, waiting a difficulty-scaled delay before each spawn, on sides drawn from its
 * spawnSide list and at offsets scaled by room size.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MultiPurposeWave : BaseWave
{
    public enum Direction { up = 1, down = 2, left = 3, right = 4 }
    public enum WaveType { mixed, constant }

    [System.Serializable]
    public class Enemy
    {
        public string name;
        public int chance;
    }

    [System.Serializable]
    public class SpawnRoutine
    {
        public string myname;
        [Range(1, 10)]
        public int i_base;
        [Range(0, 2)]
        public float i_mod;
        [Range(0, 10)]
        public float t_base;
        [Range(0, 1)]
        public float t_mod;
        public int amountToSpawn;
        public Direction[] spawnSide;
        public WaveType waveType;
        /// <summary>
        /// The offsets are fractions of roomWidth for the up and down sides and of roomHeight for
        /// the left and right sides.
        /// </summary>
        [Range(-0.5f, 0.5f)]
        public float spawnPosMin;
        [Range(-0.5f, 0.5f)]
        public float spawnPosMax;
        public string[] enemyNames;
        public int[] enemyChances;

        /// <summary>
        /// Refilled at wave start from enemyNames and enemyChances.
        /// </summary>
        public List<string> spawnPool = new List<string>();
    }

    [Header("Multi Purpose")]
    public float roomHeight;
    public float roomWidth;
    public float camSize;

    public SpawnRoutine[] spawnRoutines;

    private string enemyType;

    public override IEnumerator WaveRoutine()
    {
        CamController.instance.defaultCamSize = camSize;
        GameChanger.instance.SetCamSize(CamController.instance.defaultCamSize, 3);
        GameChanger.instance.SetBattleBounds(roomWidth, roomHeight);
        yield return new WaitForSeconds(3);

        // All routines start in the same frame, and none waits for another to finish.
        foreach (SpawnRoutine i in spawnRoutines)
        {
            i.spawnPool = EnemySpawner.instance.CreatePool(i.enemyNames, i.enemyChances, myDifficulty);
            StartCoroutine(EnemySpawn(i.i_base, i.i_mod, i.t_base, i.t_mod, i.spawnSide, i.waveType, i.spawnPosMin, i.spawnPosMax, i.spawnPool, i.amountToSpawn));
        }
    }

    public IEnumerator EnemySpawn(int i_base, float i_mod, float t_base, float t_mod, Direction[] side, WaveType type, float spawnPosMin, float spawnPosMax, List<string> enemies, int amount)
    {
        CalculateEnemyNumber(amount, i_base + Mathf.RoundToInt(myDifficulty * i_mod));
        if (type == WaveType.constant)
        {
            // A constant routine picks one name from its pool and spawns only that name. enemyType
            // is a field shared by all routines, but each routine keeps its own pick in its local
            // list.
            enemyType = enemies[Random.Range(0, enemies.Count)];
            enemies = new List<string> { enemyType }; //every spawn of this routine is that one enemy
        }

        for (int j = 0; j < i_base + Mathf.RoundToInt(myDifficulty * i_mod); j++)
        {
            for (int i = 0; i < amount; i++)
            {
                // The chosen Direction is cast to its number, 1 to 4, and passed on as the spawn
                // side.
                int spawnSide = (int)side[Random.Range(0, side.Length)];

                float spawnPos;
                if (spawnSide == (int)Direction.up || spawnSide == (int)Direction.down)
                {
                    spawnPos = roomWidth * Random.Range(spawnPosMin, spawnPosMax);
                }
                else
                {
                    spawnPos = roomHeight * Random.Range(spawnPosMin, spawnPosMax);
                }

                yield return new WaitForSeconds(t_base - Mathf.Clamp(myDifficulty * t_mod, 0, 100));

                EnemySpawner.instance.SpawnEnemyFromPool(enemies, spawnPos, spawnSide);
            }
        }
    }
}
