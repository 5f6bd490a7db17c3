using System.Collections.Generic;
using UnityEngine;

public class EnemySpawner : MonoBehaviour
{
    //instance
    public static EnemySpawner instance;
 
    //lists for storing enemy available for this wave
    public enemyType[] enemies; //all the enemies available in this level 

    /// <summary>
    /// Filled once in Awake; a name listed twice in enemies makes Dictionary.Add throw there.
    /// </summary>
    Dictionary<string, enemyType> enemyPool = new Dictionary<string, enemyType>();


    [System.Serializable]
    public class enemyType
    {
        public string name;
        public float minCurse;


    }


    private void Awake()
    {
        instance = this;

        //this loop will fill the enemyPool dictionary with the enemies from 'enemies' arrau by name 
        for (int i = 0; i < enemies.Length; i++)
        {
            enemyPool.Add(enemies[i].name, enemies[i]);
        }

    }

    /// <summary>
    /// pool must not be empty: Random.Range(0, 0) returns 0, and indexing an empty list throws.
    /// </summary>
    public void SpawnEnemyFromPool(List<string> pool, float spawnPosition, int spawnSide)
    {
        string randomEnemy = ChooseRandomEnemy(pool); //generate random enemy 
        SpawnSpecificEnemy(randomEnemy, spawnPosition, spawnSide);


    }

    public void SpawnMace(Vector3 position, float rotation, int length, float speed, bool clockwise)
    {

        GameObject spawnedMace = PoolManager.instance.enemyPools["mace"].GetObject(position, Quaternion.Euler(new Vector3(0, 0, rotation)));
        MaceSetup maceSetup = spawnedMace.GetComponent(typeof(MaceSetup)) as MaceSetup;
        //stetups
        maceSetup.SetUp(length, speed, clockwise);

    }

    /// <summary>
    /// No enemy is spawned here: a growth is placed at a wall and given the name, and
    /// spawnSignal.spawnEnemy brings it in later. spawnSide is 1 top, 2 bottom, 3 left, 4 right,
    /// and any other value leaves growth null. spawnPosition is x on top and bottom, y on left and
    /// right; growths sit 0.5 inside the wall, rotated per wall.
    /// </summary>
    public void SpawnSpecificEnemy(string enemyName, float spawnPosition, int spawnSide)
    {
        //thiis method takes a string enemy name parameter, fetches from enemypool, and spawns this enemy at specified location 

        GameObject growth = null;

        if (spawnSide == 1)
        {
            growth = PoolManager.instance.pools["growths"].GetObject(new Vector3(spawnPosition, GameChanger.instance.topWall.position.y - 0.5f, 0), Quaternion.Euler(new Vector3(0, 0, 180)));
        }

        if (spawnSide == 2)
        {
            growth = PoolManager.instance.pools["growths"].GetObject(new Vector3(spawnPosition, GameChanger.instance.botWall.position.y + 0.5f, 0), Quaternion.Euler(new Vector3(0, 0, 0)));
        }

        if (spawnSide == 3)
        {
            growth = PoolManager.instance.pools["growths"].GetObject(new Vector3(GameChanger.instance.leftWall.position.x + 0.5f, spawnPosition, 0), Quaternion.Euler(new Vector3(0, 0, 270)));
        }

        if (spawnSide == 4)
        {
            growth = PoolManager.instance.pools["growths"].GetObject(new Vector3(GameChanger.instance.rightWall.position.x - 0.5f, spawnPosition, 0), Quaternion.Euler(new Vector3(0, 0, 90)));
        }

        spawnSignal signal = growth.GetComponent(typeof(spawnSignal)) as spawnSignal;

        signal.enemyType = enemyName; //string saying which enemy to spawn

    }


    /// <summary>
    /// Builds a weighted list: each allowed name appears enemyChance[i] times, so a uniform pick
    /// follows the weights. Example: chances 3 and 1 give 75% and 25%. Only names with minCurse
    /// strictly below difficulty qualify; every name must be in enemyPool, and enemyChance must be
    /// at least as long as enemyNames.
    /// </summary>
    public List<string> CreatePool(string[] enemyNames, int[] enemyChance, int difficulty) //add enemy names on side and say how likely to appear
    {
        //choose enemy pool for this particular wave 
        List<string> enemiesInPool = new List<string>();

        for (int i = 0; i < enemyNames.Length; i++)
        {
            if (enemyPool[enemyNames[i]].minCurse < difficulty) //if the enemy is allowed to spawn at current curse level 
            {
                for (int z = 0; z < enemyChance[i]; z++)  //spawn each type 'enemyChance' times
                {
                    enemiesInPool.Add(enemyNames[i]);
                }
            }
        }

        return enemiesInPool;


    }

    string ChooseRandomEnemy(List<string> enemiesInPool)
    {
        //chooses a random enemy from given wave's enemy pool 

        return enemiesInPool[Random.Range(0, enemiesInPool.Count)];
    }


}
