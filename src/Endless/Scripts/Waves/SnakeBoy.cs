/*
 * Sets camera size 10 and a 40 by 30 arena, spawns the snakeBoy prefab at the inspector-set
 * position and rotation, then waits one real-time second.
 */
using System.Collections;
using UnityEngine;

public class SnakeBoy : BaseWave {

    public GameObject snakeBoy;

    public Vector3 position;
    public Quaternion rotation;

    public override IEnumerator WaveRoutine()
    {
        CamController.instance.defaultCamSize = 10;
        GameChanger.instance.SetCamSize(CamController.instance.defaultCamSize, 3);
        GameChanger.instance.SetBattleBounds(40, 30);
        Instantiate(snakeBoy, position, rotation);
        yield return new WaitForSecondsRealtime(1);
    }
}
