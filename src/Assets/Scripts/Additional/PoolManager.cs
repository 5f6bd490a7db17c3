/*
 * Pools objects so they can be reused. Each GenericPool creates inactive copies of one prefab up
 * front and hands out the first inactive copy, positioned and switched on; an object returns to
 * its pool simply by being deactivated. PoolManager maps names to pools in three dictionaries
 * built from inspector arrays in Awake, and it offers shortcuts for projectiles and named enemies.
 */
using System.Collections.Generic;
using UnityEngine;

public class GenericPool : MonoBehaviour
{
    public List<GameObject> poolList = new List<GameObject>();
    public GameObject pooledObject;
    public int poolSize;
    public bool canResize;

    void Start()
    {
        populatePools();
    }

    /// <summary>
    /// Every call adds poolSize new inactive objects on top of any already in the list. It runs
    /// once from Start and again from PopulateEnemyPools, so a pool of size 10 populated twice
    /// holds 20.
    /// </summary>
    public void populatePools()
    {
        for (int i = 0; i < poolSize; i++)
        {
            GameObject poolObj = Instantiate(pooledObject);
            poolObj.SetActive(false);
            poolList.Add(poolObj);
        }
    }

    public GameObject GetObject(Vector3 position, Quaternion rotation)
    {
        foreach (GameObject obj in poolList)
        {
            if (!obj.activeInHierarchy)
            {
                spawnObj(obj, position, rotation);
                return obj;
            }
        }

        // When no object is free, a resizable pool grows by one and spawns the new copy; otherwise
        // the caller gets null.
        if (canResize)
        {
            poolSize++;
            GameObject poolObj = Instantiate(pooledObject);
            poolList.Add(poolObj);

            spawnObj(poolObj, position, rotation);
            return poolObj;
        }
        return null;
    }

    void spawnObj(GameObject obj, Vector3 position, Quaternion rotation)
    {
        obj.transform.position = position;
        obj.transform.rotation = rotation;
        obj.SetActive(true);
    }
}
public class PoolManager : MonoBehaviour
{
    public static PoolManager instance;

    [System.Serializable]
    public class poolStats
    {
        public string name;
        public GenericPool pool;
    }

    public poolStats[] objPoolHolder;
    public poolStats[] effectPoolHolder;
    public poolStats[] enemyPoolHolder;

    public Dictionary<string, GenericPool> pools = new Dictionary<string, GenericPool>();
    //A dictionary handling all the pools of effects. Not Enemy or Hazards.;
    public Dictionary<string, GenericPool> effectPools = new Dictionary<string, GenericPool>();

    //Enemies get their own Dictionary, because they all will have the same structure (mostly.)
    public Dictionary<string, GenericPool> enemyPools = new Dictionary<string, GenericPool>();

    public GenericPool projectilePool;

    void Awake()
    {
        instance = this;

        // Add throws on a repeated name, so each name must be unique within its array.
        foreach (poolStats ps in objPoolHolder)
        {
            var key = ps.name;
            var value = ps.pool;

            pools.Add(key, value);
        }

        foreach (poolStats ps in effectPoolHolder)
        {
            var key = ps.name;
            var value = ps.pool;

            effectPools.Add(key, value);
        }

        foreach (poolStats ps in enemyPoolHolder)
        {
            var key = ps.name;
            var value = ps.pool;

            enemyPools.Add(key, value);
        }
    }

    public void GetProjectile(Vector3 position, Quaternion rotation, float newSpeed, float newRange, float newDamage, float newStunLength, Color color)
    {
        GameObject proj = projectilePool.GetObject(position, rotation);
        // The projectile prefab needs a Projectile component, and projectilePool must return an
        // object.
        Projectile bP = proj.GetComponent<Projectile>();

        bP.SetProperties(newSpeed, newRange, newDamage, newStunLength, color);
    }

    public void PopulateEnemyPools()
    {
        foreach (var pool in enemyPools.Values)
        {
            pool.populatePools();
        }
    }

    //This should only be called by the event manager and things that don't already have a pool reference
    public void GetEnemyOfType(string type, Vector3 position, Quaternion rotation)
    {
        // Throws KeyNotFoundException when type is not one of the names in enemyPoolHolder.
        GameObject en = enemyPools[type].GetObject(position, rotation);
    }
}
