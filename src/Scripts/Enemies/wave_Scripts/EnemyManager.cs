using System.Collections.Generic;
using UnityEngine;

public class EnemyManager : MonoBehaviour
{
    public static EnemyManager instance;
    //own script easier to control, counts how many enemies there are on screen and in note 

    public int enemyCounter;

    public float dangerCounter;

    /// <summary>
    /// enemiesOnScreen and enemiesOnScreenScripts are parallel lists: index i in one matches index
    /// i in the other, so every add and remove has to touch both at the same position.
    /// </summary>
    public List<GameObject> enemiesOnScreen = new List<GameObject>();

    public List<BaseEnemy> enemiesOnScreenScripts = new List<BaseEnemy>();

    private void Awake()
    {
        instance = this;
    }

    private void Update()
    {
        // Rebuilt every frame; only enemies that are currently rendered add their dangerFactor.
        dangerCounter = 0;

        for (int i = 0; i < enemiesOnScreen.Count; i++)
        {
            enemiesOnScreenScripts[i].distanceFromPlayer = GetDistance(enemiesOnScreen[i]);

            if (enemiesOnScreenScripts[i].myRend.isVisible)
            {
                dangerCounter = dangerCounter + enemiesOnScreenScripts[i].dangerFactor;

            }
        }
    }

    /// <summary>
    /// Returns squared distance, so compare it against squared values; while the ship is dead every
    /// enemy reads 1000.
    /// </summary>
    public float GetDistance(GameObject enemy)
    {
        if (ShipMain.dead == false)
        {
            return (ShipMain.instance.transform.position - enemy.transform.position).sqrMagnitude;
        }

        return 1000;


    }

    public void AddEnemy(GameObject toAdd)
    {
        enemiesOnScreen.Add(toAdd); //add it to all the different lists it needs to be in 

        BaseEnemy toAddScript = toAdd.GetComponent<BaseEnemy>();
        enemiesOnScreenScripts.Add(toAddScript);

    }

    public void RemoveEnemyFromList(GameObject toRemove)
    {
        // toRemove has to be in the list; its index is used to remove from both lists.
        int pos = enemiesOnScreen.IndexOf(toRemove);
        enemiesOnScreen.RemoveAt(pos); //remove from all the different lists it needs to be in 

        // Traps are not counted in enemyCounter, so only non-traps lower it and can end the wave.
        if (enemiesOnScreenScripts[pos].trap == false)
        {
            enemiesOnScreenScripts.RemoveAt(pos);
            enemyCounter = enemyCounter - 1;
            CheckEnemies();
        } //no need to clear list as traps die on spawn 

        else
        {
            enemiesOnScreenScripts.RemoveAt(pos);
        }

    }

    public void KillAll()
    {
        foreach (BaseEnemy x in enemiesOnScreenScripts)
        {
            x.OnDeath();
        }
    }

    public void SilenceEnemies()
    {
        foreach (BaseEnemy x in enemiesOnScreenScripts)
        {
            x.Silence();
        }
    }

    public void CheckEnemies()
    {
        //this  will check whether there are no more enemies active on the map, if there are not next wave will be called 
        //prevents openworld waves from triggering too early. waves wont trigger if there are too many enemies active 
        //it checks every time RemoveEnemyFromList removes a non-trap enemy 


        if (enemyCounter == 0 && ShipMain.dead == false)
        {
            GameChanger.instance.NextWave();
        }
    }


    public void ShipExplosion()
    {
        for (int i = 0; i < enemiesOnScreenScripts.Count; i++)
        {
            // Every listed enemy, traps included, takes 0.5 damage and force 10, with the ship's
            // position as the effector.
            enemiesOnScreenScripts[i].InflictDamage(0.5f, 10, 0, ShipMain.instance.transform.position);
        }
    }

    public bool HitEnemy(GameObject enemy, float damage, float force, float timeStop, Vector2 effector)
    {
        //a function that is called to hit an enemy and inflict their damage, it could be called by the ship, by FGs sneezes, by turrets etc. 
        //an enemy can be hit and arent guaranteed to get a damge boost 

        damage = damage * StatsHolder.instance.GetUpgradeStat("damage", 1);

        int pos = enemiesOnScreen.IndexOf(enemy);
        if (pos != -1)
        {
            enemiesOnScreenScripts[pos].InflictDamage(damage, force, timeStop, effector);
            return true;
        }
        else
        {
            return false;
        }
    }
}
