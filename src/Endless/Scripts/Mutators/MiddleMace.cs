/*
 * After a two-second wait, spawns one mace at the origin with a random length and a speed that
 * grows as the mace gets shorter, passing a coin-flipped final flag.
 */
using System.Collections;
using UnityEngine;

public class MiddleMace : BaseMutator
{
    public override IEnumerator Mutator()
    {
        yield return new WaitForSeconds(2);
        int length = Random.Range(5, 30);
        // Length is 5 to 29, so speedMod runs from 26 down to 2; length 10 with a roll of 3 gives
        // speed 3 × 21 = 63.
        float speedMod = 31 - length;
        float speed = Random.Range(2, 8) * speedMod;

        if (Random.value >= 0.5)
        {
            EnemySpawner.instance.SpawnMace(Vector2.zero, 0, length, speed, true);
        }
        else
        {
            EnemySpawner.instance.SpawnMace(Vector2.zero, 0, length, speed, false);
        }
    }
}
