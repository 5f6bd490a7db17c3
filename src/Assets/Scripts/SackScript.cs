/*
 * Burst effect that restarts both sack objects and launches four pooled chasers, two from each
 * sack. Each chaser gets 0.2 seconds of invincibility, a 1-second activation delay and a random
 * speed along that sack's facing.
 */
using UnityEngine;

public class SackScript : MonoBehaviour
{
    public GameObject rightSack;
    public GameObject leftSack;

    public void Burst()
    {
        // Disabling and then enabling each sack object runs its disable and enable handling again.
        rightSack.SetActive(false);
        rightSack.SetActive(true);
        leftSack.SetActive(false);
        leftSack.SetActive(true);

        for(int i = 0; i < 2; i++)
        {
            GameObject chaser = PoolManager.instance.enemyPools["chaser"].GetObject(rightSack.transform.position, rightSack.transform.rotation);
            BaseEnemy enemy = chaser.GetComponent<BaseEnemy>();
            enemy.SetInvincible(0.2f);
            enemy.innactiveTime = 1;
            // Integer Random.Range, so the speed is 10 to 59.
            enemy.SetVelocity(Random.Range(10,60));

            GameObject chaser2 = PoolManager.instance.enemyPools["chaser"].GetObject(leftSack.transform.position, leftSack.transform.rotation);
            BaseEnemy enemy2 = chaser2.GetComponent<BaseEnemy>();
            enemy2.SetInvincible(0.2f);
            enemy2.innactiveTime = 1;
            enemy2.SetVelocity(Random.Range(10, 60));
        }

        // Matches the four chasers spawned by the loop.
        EnemyManager.instance.enemyCounter += 4;
    }
}
