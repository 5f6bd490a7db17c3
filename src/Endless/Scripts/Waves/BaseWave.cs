/*
 * Base class for waves. StartWave stores the difficulty, starts the subclass's WaveRoutine
 * coroutine, and in the same frame asks MutatorManager to maybe start a mutator.
 */
using UnityEngine;
using System.Collections;

public class BaseWave : MonoBehaviour
{
    [Header("Wave Stats")]
    public string waveName;
    public int difficultyCapMin;
    public int difficultyCapMax;
    public int chance;
    public string type;

    [HideInInspector]
    public int myDifficulty;

    void OnEnable()
    {
    }

    public void StartWave(int difficulty)
    {
        myDifficulty = difficulty;
        StartCoroutine(WaveRoutine());
        MutatorManager.instance.GetMutator(difficulty);
    }

    public void CalculateEnemyNumber(int enemiesPerLoop, int loopNumber)
    {
        // Adds enemiesPerLoop × loopNumber to the counter, so 4 per loop over 3 loops adds 12.
        int temp = enemiesPerLoop * loopNumber;
        EnemyManager.instance.enemyCounter += temp;
    }

    public virtual IEnumerator WaveRoutine() {
        yield return new WaitForEndOfFrame();
    }

    /// <summary>
    /// The default cap is 0 for every enemy type, and waves override it.
    /// </summary>
    public virtual int GetEnemyCap(int difficulty, string enemyType)
    {
        return 0;
    }
}
