/*
 * Waits two seconds, then spawns four maces that share one random length and speed, each moved in
 * diagonally from a screen corner by the same distance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FourCornersMaces : BaseMutator
{
    //maces spawn at all four corners of the screen 


    public override IEnumerator Mutator()
    {
        yield return new WaitForSeconds(2);


        // The int overload excludes the maximum, so length is 0 to 14.
        int length = Random.Range(0, 15);


        // Shorter maces get a larger multiplier: length 5 gives speedMod 10, so speed is 10 to 39
        // times 10, which is 100 to 390.
        float speedMod = (15 - length); //since smaller maces are faster, shorten the duration 

        float speed = Random.Range(10, 40) * speedMod;

        float disFromEdge = 0;
        // The inset is based on the smaller of width and height, at 5% to 100% of it.
        if (GameChanger.instance.width < GameChanger.instance.height)
        {
            disFromEdge = GameChanger.instance.width * Random.Range(0.05f, 1);
        }
        else
        {
            disFromEdge = GameChanger.instance.height * Random.Range(0.05f, 1);
        }


        Vector2 tlMOD = new Vector2(disFromEdge, -disFromEdge);
        Vector2 trMOD = new Vector2(-disFromEdge, -disFromEdge);
        Vector2 blMOD = new Vector2(disFromEdge, disFromEdge);
        Vector2 brMOD = new Vector2(-disFromEdge, disFromEdge);




        // The top pair uses rotation 0 and the bottom pair 180, and the spin direction alternates
        // so opposite corners turn the same way.
        EnemySpawner.instance.SpawnMace(GameChanger.instance.topLeft + tlMOD, 0, length, speed, true);
        EnemySpawner.instance.SpawnMace(GameChanger.instance.botLeft + blMOD, 180, length, speed, false);
        EnemySpawner.instance.SpawnMace(GameChanger.instance.topRight + trMOD, 0, length, speed, false);
        EnemySpawner.instance.SpawnMace(GameChanger.instance.botRight + brMOD, 180, length, speed, true);


    }



}
