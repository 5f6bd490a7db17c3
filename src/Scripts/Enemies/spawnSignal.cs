using UnityEngine;

public class spawnSignal : MonoBehaviour //script for the growths that appear before enemy spawns to tell player where small enemies are appearing 
{
    public string enemyType; //name of enemy that this sprite is telling of - used to fetch from enemy pool 
    public Color burstColour;
    public Transform spawnPos;

    public SpriteRenderer myRend;

    /// <summary>
    /// enemyType has to be set beforehand; EnemySpawner sets it right after taking the growth from
    /// its pool.
    /// </summary>
    public void spawnEnemy() //spawns the correct enemy as according to 'enemyType'
    {
        PoolManager.instance.GetEnemyOfType(enemyType, spawnPos.position, spawnPos.rotation);

        //pop effect 
        GameObject burst = PoolManager.instance.effectPools["burst"].GetObject(spawnPos.position, spawnPos.rotation);
        ParticleHelper burstVar = burst.GetComponent(typeof(ParticleHelper)) as ParticleHelper;
        burstVar.SetColor(burstColour);
        burstVar.SetSize(new Vector3(1, 1, 1));
        // Shake and sound only play when the growth is rendered by some camera, so spawns off
        // screen stay quiet.
        if (myRend.isVisible == true)
        {
            GameChanger.instance.camShaker.StartShake(0.3f, 0.1f);
            AudioManager.instance.Play("burst");
        }

    }

    public void destroyThis() //so the growth can get turned off 
    {
        gameObject.SetActive(false);
    }
}
