/*
 * After a tenth of a second of real time, calls PurificationManager's CallPurify with 1.5.
 */
using System.Collections;
using UnityEngine;

public class EndlessEnd : BaseWave
{
    public override IEnumerator WaveRoutine()
    {
        yield return new WaitForSecondsRealtime(0.1f);
        PurificationManager.instance.CallPurify(1.5f);
    }
}
